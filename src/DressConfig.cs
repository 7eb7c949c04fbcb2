/*
 * Holds a fixed table of dress entries keyed by strings such as "p001_hat". Each entry pairs a
 * '#'-separated list of slot names with an offset string, a skin prefix and a mutex category. Dic
 * fills the shared static dictionary on its first call and returns it. Lis and Tem each call Dic
 * first, so either one can be the first entry point. Tem looks up one entry by a colon-joined key,
 * and Lis gathers every entry whose key begins with a colon-terminated prefix.
 */
using System;
using System.Collections.Generic;

public class DressConfig
{
	public string key;
	public string skinPrefix;
	public string mutexCategory;
	/// <summary>
	/// Slot names are packed into one string separated by '#'; an empty string, as in the hair
	/// entry, lists no slots.
	/// </summary>
	public string slotNames;
	/// <summary>
	/// Kept as raw text; entries hold either two or three comma-separated numbers inside braces,
	/// and nothing in this class parses them.
	/// </summary>
	public string offset;

	/// <summary>
	/// Joins every argument with a trailing ':' into a prefix and returns each entry whose key plus
	/// ':' starts with it, in the dictionary's enumeration order. Lis("p001_hat") builds
	/// "p001_hat:", which matches "p001_hat" but not "p001_hatx". With no arguments the prefix is
	/// empty and every entry is returned. A null argument throws when ToString is called on it.
	/// </summary>
	public static List<DressConfig> Lis(params object[] keys)
	{
		DressConfig.Dic();
		string keyPrefix = "";
		foreach (object obj in keys)
		{
			keyPrefix = keyPrefix + obj.ToString() + ":";
		}
		List<DressConfig> list = new List<DressConfig>();
		foreach (KeyValuePair<string, DressConfig> keyValuePair in DressConfig.msData)
		{
			// Appending ':' to the stored key lets a whole-key argument match exactly, while a
			// shorter prefix must still end on a segment boundary.
			if ((keyValuePair.Key.ToString() + ":").StartsWith(keyPrefix))
			{
				list.Add(keyValuePair.Value);
			}
		}
		return list;
	}

	/// <summary>
	/// Fills the dictionary only once, on the first call from any of the three static methods, and
	/// returns the shared instance itself, so a change a caller makes to it is seen by every later
	/// lookup.
	/// </summary>
	public static Dictionary<string, DressConfig> Dic()
	{
		if (!DressConfig.msIsInit)
		{
			// The flag is raised before filling, so a call made again during the fill returns the
			// dictionary as it stands instead of adding the same keys twice, which Add would
			// reject with an exception.
			DressConfig.msIsInit = true;
			DressConfig dressConfig = new DressConfig();
			dressConfig.key = "p001_mclothes";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "armls#armlx#armlxh#armrs#armrx#armrxh#body#bodyd#bodyh#bodyhd#bodyq#bodyqd#legq#legsh#legshd#legsp#lingh#pifeng#pifengd#pijianl#pijianld#pijianlh#pijianr#pijianrd#pijianrh#shoeslw#shoeslwh#shoesrw#shoesrwh";
			dressConfig.offset = "{0, 630,0}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_mhat";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "hat#hath";
			dressConfig.offset = "{0, 304,0}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_mmask";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "mask";
			dressConfig.offset = "{0, 304,0}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_mshoes";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "shoesl#shoeslh#shoeslq#shoesr#shoesrh#shoesrq";
			dressConfig.offset = "{0, 635,0}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_mtail";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "tail#taill#taillh#taillq#taillx1#taillx2#tailr#tailrh#tailrq#tailrx1#tailrx2#tailt#tailt1#tailt2#tailt3#tailt22#tailtzsh#taily#tailzs";
			dressConfig.offset = "{0, 590,0}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_mtop";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "armls#armlx#armrs#armrx#body#bodyd#bodyh#bodyq#bodyqq#lingh#pifeng#pifengd#pijianl#pijianlh#pijianlq#pijianr#pijianrh#pijianrq";
			dressConfig.offset = "{0, 490,0}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_mwaist";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "waist#waisth#waistx";
			dressConfig.offset = "{0, 304}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_mwing";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "wingl#wingr";
			dressConfig.offset = "{0, 630}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_dress";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "arml#armlh#armr#armrh#armsl#armsr#body#bodyh#bodyq#bodyqx#skirt#skirtc#skirth#skirtk#skirtq#skirts#skirtx#skirtx1#skirtx2#skirtz";
			dressConfig.offset = "{0, 590}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_hair";
			dressConfig.skinPrefix = "fenrefen";
			dressConfig.mutexCategory = "";
			// The hair entry is the only one with a skin prefix and no slot list, and its prefix
			// is the same string as the first ModelConfig key.
			dressConfig.slotNames = "";
			dressConfig.offset = "{0, 130}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_hat";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "hat#hath";
			dressConfig.offset = "{0, 20}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_mask";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "mask";
			dressConfig.offset = "{0, 304}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_neck";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "neck";
			dressConfig.offset = "{0, 630}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_shoes";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "shoesl#shoeslh#shoesls#shoeslx#shoesr#shoesrh#shoesrs#shoesrx";
			dressConfig.offset = "{0, 590}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_tail";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "mbodyxh#wei#weibaijis#weibaijix#weibail#weibails#weibailx#weibais#weibaix#weibaiz#weibaizl#weibaizlx#weijil#weijilc#weijilh#weijilhx#weijilhz#weijilq#weijir#weijirc#weijirh#weijirhx#weijirhz#weijirq#weijixs#weijixx#weitou#weiyao#weiyaoz";
			dressConfig.offset = "{0, 20}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_top";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "marml#marmr#mbody#mbodyh#mbodyq#mbodys";
			dressConfig.offset = "{0, 20}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_waist";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "waist#waistl#waistr";
			dressConfig.offset = "{0, 20}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
			dressConfig = new DressConfig();
			dressConfig.key = "p001_wing";
			dressConfig.skinPrefix = "";
			dressConfig.mutexCategory = "";
			dressConfig.slotNames = "wingl#wingr";
			dressConfig.offset = "{0, 20}";
			DressConfig.msData.Add(dressConfig.key, dressConfig);
		}
		return DressConfig.msData;
	}

	/// <summary>
	/// Joins the arguments with ':' and returns the matching entry, or null when none exists. Keys
	/// are not normalised: Tem("p001", "hat") looks for "p001:hat" and misses "p001_hat", which
	/// only Tem("p001_hat") finds. An empty argument list throws on keys[0].
	/// </summary>
	public static DressConfig Tem(params object[] keys)
	{
		DressConfig.Dic();
		string fullKey = keys[0].ToString();
		if (keys.Length > 1)
		{
			for (int i = 1; i < keys.Length; i++)
			{
				fullKey = fullKey + ":" + keys[i].ToString();
			}
		}
		DressConfig result;
		if (DressConfig.msData.TryGetValue(fullKey, out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Shared by every caller for the life of the process and filled only through Dic.
	/// </summary>
	protected static Dictionary<string, DressConfig> msData = new Dictionary<string, DressConfig>();
	protected static bool msIsInit = false;
}
