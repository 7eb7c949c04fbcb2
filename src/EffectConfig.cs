/*
 * Provides a fixed table of effect entries, each naming a prefab path under
 * "Prefabs/spineeffect/", a bone name, an animation name, a type and a draw order. Dic builds the
 * shared dictionary on first use and returns it. Lis and Tem call Dic before reading, so the table
 * is ready whichever one is called first. Tem returns one entry by a colon-joined key, and Lis
 * returns all entries under a colon-terminated prefix.
 */
using System;
using System.Collections.Generic;

public class EffectConfig
{
	public string key;
	public string boneName;
	public string aniName;
	public int type;
	/// <summary>
	/// Path with no file extension; each entry's path ends in the same text that follows "p001_" in
	/// its key.
	/// </summary>
	public string path;
	/// <summary>
	/// Only the first entry uses 1; the other fourteen use -1.
	/// </summary>
	public int order;

	/// <summary>
	/// Matching works on colon-separated segments, not on underscores. Lis("p001_dress") builds
	/// "p001_dress:", which no stored key plus ':' starts with, so it returns an empty list.
	/// Lis("p001_dress_11_1") returns that single entry, and no arguments return every entry.
	/// </summary>
	public static List<EffectConfig> Lis(params object[] keys)
	{
		EffectConfig.Dic();
		string keyPrefix = "";
		foreach (object obj in keys)
		{
			keyPrefix = keyPrefix + obj.ToString() + ":";
		}
		List<EffectConfig> list = new List<EffectConfig>();
		foreach (KeyValuePair<string, EffectConfig> keyValuePair in EffectConfig.msData)
		{
			if ((keyValuePair.Key.ToString() + ":").StartsWith(keyPrefix))
			{
				list.Add(keyValuePair.Value);
			}
		}
		return list;
	}

	/// <summary>
	/// Adds fifteen entries on the first call only; later calls go straight to returning the same
	/// dictionary. Dictionary.Add throws on a key that is already present, so each new row needs a
	/// distinct key.
	/// </summary>
	public static Dictionary<string, EffectConfig> Dic()
	{
		if (!EffectConfig.msIsInit)
		{
			// Set before filling, so a nested call during the fill does not try to add the rows a
			// second time.
			EffectConfig.msIsInit = true;
			EffectConfig effectConfig = new EffectConfig();
			effectConfig.key = "p001_dress_11_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/dress_11_1";
			effectConfig.order = 1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_dress_15_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/dress_15_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_dress_21_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/dress_21_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_dress_27_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/dress_27_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_dress_30_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/dress_30_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_dress_46_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/dress_46_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_tail_7_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/tail_7_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_tail_15_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/tail_15_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_tail_16_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/tail_16_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_tail_19_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/tail_19_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_tail_22_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/tail_22_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_tail_25_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/tail_25_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_tail_28_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/tail_28_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_tail_29_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/tail_29_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
			effectConfig = new EffectConfig();
			effectConfig.key = "p001_tail_32_1";
			effectConfig.boneName = "all";
			effectConfig.aniName = "aniIdle";
			effectConfig.type = 0;
			effectConfig.path = "Prefabs/spineeffect/tail_32_1";
			effectConfig.order = -1;
			EffectConfig.msData.Add(effectConfig.key, effectConfig);
		}
		return EffectConfig.msData;
	}

	/// <summary>
	/// Builds the lookup key by joining every argument with ':' and returns null when it is absent,
	/// so callers must check the result. Tem("p001_tail_7_1") finds that entry. An empty argument
	/// list throws on keys[0], and a null argument throws on ToString.
	/// </summary>
	public static EffectConfig Tem(params object[] keys)
	{
		EffectConfig.Dic();
		string fullKey = keys[0].ToString();
		if (keys.Length > 1)
		{
			for (int i = 1; i < keys.Length; i++)
			{
				fullKey = fullKey + ":" + keys[i].ToString();
			}
		}
		EffectConfig result;
		if (EffectConfig.msData.TryGetValue(fullKey, out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Static and shared across the process; it only grows, and only inside Dic.
	/// </summary>
	protected static Dictionary<string, EffectConfig> msData = new Dictionary<string, EffectConfig>();
	protected static bool msIsInit = false;
}
