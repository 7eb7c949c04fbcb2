/*
 * Supplies localised strings keyed by colon-joined names. On the first Dic call it chooses between
 * Chinese and English text, using the language setting read through
 * TORVILOR.IScriptableObjectReader. Lis and Tem call Dic first, then search or look up in the
 * cached dictionary.
 */
using System;
using System.Collections.Generic;

public class FenrefenStringsTemplate
{
	public string key;
	public string text;

	public static List<FenrefenStringsTemplate> Lis(params object[] keys)
	{
		FenrefenStringsTemplate.Dic();
		string keyPrefix = "";
		foreach (object obj in keys)
		{
			keyPrefix = keyPrefix + obj.ToString() + ":";
		}
		List<FenrefenStringsTemplate> list = new List<FenrefenStringsTemplate>();
		foreach (KeyValuePair<string, FenrefenStringsTemplate> keyValuePair in FenrefenStringsTemplate.msData)
		{
			if ((keyValuePair.Key.ToString() + ":").StartsWith(keyPrefix))
			{
				list.Add(keyValuePair.Value);
			}
		}
		return list;
	}

	public static Dictionary<string, FenrefenStringsTemplate> Dic()
	{
		if (!FenrefenStringsTemplate.msIsInit)
		{
			FenrefenStringsTemplate.msIsInit = true;
			// The language is checked only once, and the flag stays set, so changing the setting
			// later does not replace the cached text. The comparison uses the lower-cased enum
			// name, so any value other than "chinese" falls back to English.
			if (TORVILOR.IScriptableObjectReader<TORVILOR.SettingReader, TORVILOR.SettingAsset>.ScriptableObject.Language.ToString().ToLower() == "chinese")
			{
				FenrefenStringsTemplate fenrefenStringsTemplate = new FenrefenStringsTemplate();
				fenrefenStringsTemplate.key = "tip:nonetwork01";
				fenrefenStringsTemplate.text = "没有网络，请连接网络后重试！";
				FenrefenStringsTemplate.msData.Add(fenrefenStringsTemplate.key, fenrefenStringsTemplate);
			}
			else
			{
				FenrefenStringsTemplate fenrefenStringsTemplate = new FenrefenStringsTemplate();
				fenrefenStringsTemplate.key = "tip:nonetwork01";
				fenrefenStringsTemplate.text = "No internet connection. Please check your internet connection and try again!";
				FenrefenStringsTemplate.msData.Add(fenrefenStringsTemplate.key, fenrefenStringsTemplate);
			}
		}
		return FenrefenStringsTemplate.msData;
	}

	/// <summary>
	/// The single stored key contains a colon, so Tem("tip", "nonetwork01") joins to
	/// "tip:nonetwork01" and finds it, and Lis("tip") returns it too.
	/// </summary>
	public static FenrefenStringsTemplate Tem(params object[] keys)
	{
		FenrefenStringsTemplate.Dic();
		string fullKey = keys[0].ToString();
		if (keys.Length > 1)
		{
			for (int i = 1; i < keys.Length; i++)
			{
				fullKey = fullKey + ":" + keys[i].ToString();
			}
		}
		FenrefenStringsTemplate result;
		if (FenrefenStringsTemplate.msData.TryGetValue(fullKey, out result))
		{
			return result;
		}
		return null;
	}

	protected static Dictionary<string, FenrefenStringsTemplate> msData = new Dictionary<string, FenrefenStringsTemplate>();
	protected static bool msIsInit = false;
}
