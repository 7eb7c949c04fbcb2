/*
 * Holds scroll item settings and lists the msData entries whose key starts with the given key
 * parts joined by colons.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ScrollItemsConfig
{
	public string key;
	public bool isAtlas;
	public bool isPutGuest;
	public int dragoutType;
    public string modelName;
	public float IconScale;
	public string IconPosition;
	public string iconPath;
    public bool IsDiyIcon;
    public string IconName;
    public string IconChanged;
    public string IconDrag;
    public string contentFile;
    public string getTypeValue;
    public int getType;
    public string IsUsedNow;
    public int EffectCount;
    public static List<ScrollItemsConfig> Lis(params object[] keys)
		{
			Dic();
			string prefix="";
			// Keys (3,"a") give prefix "3:a:"; with no keys it stays empty, so every entry
			// matches.
			foreach( object key in keys ){
				prefix=prefix+key.ToString()+":";
			}
			List<ScrollItemsConfig> result=new List<ScrollItemsConfig>();
			foreach(KeyValuePair<string,ScrollItemsConfig> kv in msData)
			{
				// The added colon lets "3:a" match but not "3:ab".
				if( (kv.Key+":").StartsWith(prefix) ){
					result.Add( kv.Value );
				}

			}
			return result;

		}
}
