/*
 * Finds ScrollItemsConfig entries in a shared static table by a key built from one or more parts.
 */
using System.Collections.Generic;

public partial class ScrollItemsConfig
{
	protected static Dictionary<string, ScrollItemsConfig> msData = new Dictionary<string, ScrollItemsConfig>();
	protected static bool msIsInit = false;
	
	public static ScrollItemsConfig Tem(params object[] keys)
	{
		Dic();

		System.Text.StringBuilder builder = new System.Text.StringBuilder(keys[0].ToString());

		ScrollItemsConfig tem;
		if (keys.Length > 1)
		{
			for (int i = 1; i < keys.Length; i++)
			{
				// Parts are joined with colons, so Tem(3, "a") looks up "3:a".
				builder.Append(":").Append(keys[i].ToString());
			}

		}

		// A missing key returns null instead of throwing.
		if (msData.TryGetValue(builder.ToString(), out tem))
		{
			return tem;
		}

		return null;
	}

	

}
