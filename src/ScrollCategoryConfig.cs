/*
 * Holds a fixed table of scroll-category settings and hands out entries by exact key or by key
 * prefix. Dic fills one shared static dictionary on its first call. Lis and Tem both call Dic
 * first, so callers need no setup step. Tem joins its arguments with colons and returns the one
 * matching entry or null. Lis joins them with a trailing colon and collects every entry whose key
 * plus a colon begins with that text, all read from the same dictionary instance that Dic returns.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
 
/// <summary>
/// Each instance is a plain record of public fields. This class sets them only inside Dic and reads
/// back only key, so what the other values mean lies with the code that consumes the entries.
/// </summary>
public class ScrollCategoryConfig
{
  
/// <summary>
/// Dictionary key under which Dic stores the entry. It must be unique among entries because
/// Dictionary.Add throws ArgumentException on a repeated key.
/// </summary>
public string key;
public bool isAtlas;
public bool IsDiyIcon;
public bool isPutGuest;
public string unicornKey;
/// <summary>
/// Kept as text rather than a number, with values such as "24" or "24+3" in the table below.
/// Nothing in this class parses it, so any reader of the field must handle the plus form and the
/// empty value of the last entry.
/// </summary>
public string itemsCount;
public bool multiSelect;
public bool clickCancelAble;
public bool iconDragRemove;
public bool isCanDrag;
/// <summary>
/// Path strings are stored as given. The first nine entries use a UI/P001/icon root here, while the
/// later filled entries use a Sprites/P001/icon root, though their itemsIconDirectory values still
/// point under UI/P001/icon.
/// </summary>
public string iconPath;
public string IconChanged;
public string IconName;
public string itemsIconDirectory;
public bool IsRightIcon;
/// <summary>
/// Every filled entry uses 1 for IconScale and 30 for padding; only the last, blank entry has 0 for
/// both.
/// </summary>
public float IconScale;
public float padding;
/// <summary>
/// getType is 0 and getTypeValue is empty in every entry of the table.
/// </summary>
public int getType;
public string getTypeValue;

    /// <summary>
    /// Builds a prefix from the arguments, each followed by a colon, and returns every entry whose
    /// key plus a colon starts with it, in the dictionary's enumeration order. For example
    /// Lis("p001_hat") makes "p001_hat:", which matches "p001_hat" but would not match "p001_hats"
    /// or "p001_mhat"; the appended colon stops a shorter key from matching a longer one. With no
    /// arguments the prefix is empty, so every entry, the blank one included, is returned.
    /// </summary>
    public static List<ScrollCategoryConfig> Lis(params object[] keys)
    {
        // Ensures the table is filled before it is enumerated; without this a first call would see
        // an empty dictionary and return no entries.
        Dic();
        string key = "";
        foreach (var item in keys)
        {
            // Each argument is turned into text with ToString, so a null argument throws
            // NullReferenceException. The arguments ("p001", "hat") would give "p001:hat:", which
            // matches none of the current keys because none contain a colon.
            key += item.ToString() + ":";
        }
        // A new list is made on each call, so callers may change it freely, though the entries in
        // it are the shared instances held by the dictionary.
        List<ScrollCategoryConfig> list = new List<ScrollCategoryConfig>();
        foreach (var item in msData)
        {
            // Appending the colon to the stored key lets an exact key match the trailing-colon
            // prefix: "p001_hat" plus ":" equals "p001_hat:".
            if ((item.Key + ":").StartsWith(key))
            {
                list.Add(item.Value);
            }
        }
        return list;
    }

    /// <summary>
    /// Shared by all callers for the life of the program; Dic fills it once and later calls only
    /// read it.
    /// </summary>
    protected static Dictionary<string, ScrollCategoryConfig> msData = new Dictionary<string, ScrollCategoryConfig>();
    /// <summary>
    /// Guards the one-time fill in Dic so the entries are not added a second time, which would
    /// throw on the first repeated key.
    /// </summary>
    protected static bool msIsInit = false;
	
    /// <summary>
    /// Fills the table on the first call and returns the same dictionary instance on every call.
    /// Each block below builds one entry and adds it under its own key.
    /// </summary>
    public static Dictionary<string, ScrollCategoryConfig> Dic()
    {
        if (!msIsInit)
        {
            // The flag is set before the entries are added; the fill itself runs only on the call
            // that finds the flag false.
            msIsInit = true;
            // One variable is reused, but each block assigns a new instance before setting fields,
            // so no two entries share an object.
            ScrollCategoryConfig config = null;

		        // Entries from here through p001_mwing use iconPath UI/P001/icon/boys, except this
		        // first one, whose iconPath and itemsIconDirectory point at the girls folder.
		        config = new ScrollCategoryConfig();
		        config.key = "p001_mbg";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "24";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "UI/P001/icon/girls";
		        config.IconChanged = "";
		        config.IconName = "bg";
		        config.itemsIconDirectory = "UI/P001/icon/girls/bg";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        // Adding under config.key makes the key set above the lookup key that Tem and Lis
		        // search for.
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_mclothes";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "24+3";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "UI/P001/icon/boys";
		        config.IconChanged = "";
		        config.IconName = "mclothes";
		        config.itemsIconDirectory = "UI/P001/icon/boys/mclothesicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_mhat";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "31+1";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "UI/P001/icon/boys";
		        config.IconChanged = "";
		        config.IconName = "mhat";
		        config.itemsIconDirectory = "UI/P001/icon/boys/mhaticon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_mmask";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "21+1";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "UI/P001/icon/boys";
		        config.IconChanged = "";
		        config.IconName = "mmask";
		        config.itemsIconDirectory = "UI/P001/icon/boys/mmaskicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_mshoes";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "23+3";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "UI/P001/icon/boys";
		        config.IconChanged = "";
		        config.IconName = "mshoes";
		        config.itemsIconDirectory = "UI/P001/icon/boys/mshoesicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_mtail";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "23+3";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "UI/P001/icon/boys";
		        config.IconChanged = "";
		        config.IconName = "mtail";
		        config.itemsIconDirectory = "UI/P001/icon/boys/mtailicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_mtop";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "23+3";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "UI/P001/icon/boys";
		        config.IconChanged = "";
		        config.IconName = "mtop";
		        config.itemsIconDirectory = "UI/P001/icon/boys/mtopicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_mwaist";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "22+1";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "UI/P001/icon/boys";
		        config.IconChanged = "";
		        config.IconName = "mwaist";
		        config.itemsIconDirectory = "UI/P001/icon/boys/mwaisticon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_mwing";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "17+1";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "UI/P001/icon/boys";
		        config.IconChanged = "";
		        config.IconName = "mwing";
		        config.itemsIconDirectory = "UI/P001/icon/boys/mwingicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        // p001_bg repeats the itemsCount, IconName and itemsIconDirectory of p001_mbg but
		        // stores its iconPath under Sprites rather than UI. Entries from here through
		        // p001_neck use that Sprites root.
		        config = new ScrollCategoryConfig();
		        config.key = "p001_bg";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "24";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "Sprites/P001/icon/girls";
		        config.IconChanged = "";
		        config.IconName = "bg";
		        config.itemsIconDirectory = "UI/P001/icon/girls/bg";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        // From here the itemsIconDirectory values sit directly under UI/P001/icon rather
		        // than in a girls or boys subfolder, up to p001_wing.
		        config = new ScrollCategoryConfig();
		        config.key = "p001_dress";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "47+3";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "Sprites/P001/icon/girls";
		        config.IconChanged = "";
		        config.IconName = "dress";
		        config.itemsIconDirectory = "UI/P001/icon/dressicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_hair";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "36+3";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "Sprites/P001/icon/girls";
		        config.IconChanged = "";
		        config.IconName = "hair";
		        config.itemsIconDirectory = "UI/P001/icon/hairicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_hat";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "39+1";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "Sprites/P001/icon/girls";
		        config.IconChanged = "";
		        config.IconName = "hat";
		        config.itemsIconDirectory = "UI/P001/icon/haticon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_mask";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "23+1";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "Sprites/P001/icon/girls";
		        config.IconChanged = "";
		        config.IconName = "mask";
		        config.itemsIconDirectory = "UI/P001/icon/maskicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_shoes";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "26+3";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "Sprites/P001/icon/girls";
		        config.IconChanged = "";
		        config.IconName = "shoes";
		        config.itemsIconDirectory = "UI/P001/icon/shoesicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_tail";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "32+3";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "Sprites/P001/icon/girls";
		        config.IconChanged = "";
		        config.IconName = "tail";
		        config.itemsIconDirectory = "UI/P001/icon/tailicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_top";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "32+3";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "Sprites/P001/icon/girls";
		        config.IconChanged = "";
		        config.IconName = "top";
		        config.itemsIconDirectory = "UI/P001/icon/topicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_waist";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "26+1";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "Sprites/P001/icon/girls";
		        config.IconChanged = "";
		        config.IconName = "waist";
		        config.itemsIconDirectory = "UI/P001/icon/waisticon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        config = new ScrollCategoryConfig();
		        config.key = "p001_wing";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "28+1";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "Sprites/P001/icon/girls";
		        config.IconChanged = "";
		        config.IconName = "wing";
		        config.itemsIconDirectory = "UI/P001/icon/wingicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        // p001_neck returns to the girls subfolder for itemsIconDirectory.
		        config = new ScrollCategoryConfig();
		        config.key = "p001_neck";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "35+1";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = true;
		        config.iconPath = "Sprites/P001/icon/girls";
		        config.IconChanged = "";
		        config.IconName = "neck";
		        config.itemsIconDirectory = "UI/P001/icon/girls/neckicon";
		        config.IsRightIcon = false;
		        config.IconScale = 1f;
		        config.padding = 30f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

		        // The final entry is stored under the empty string with blank text, false flags
		        // and zero scale and padding. So Tem("") returns it and Lis with no arguments
		        // includes it. Its isCanDrag is false, unlike every other entry.
		        config = new ScrollCategoryConfig();
		        config.key = "";
		        config.isAtlas = false;
		        config.IsDiyIcon = false;
		        config.isPutGuest = false;
		        config.unicornKey = "";
		        config.itemsCount = "";
		        config.multiSelect = false;
		        config.clickCancelAble = false;
		        config.iconDragRemove = false;
		        config.isCanDrag = false;
		        config.iconPath = "";
		        config.IconChanged = "";
		        config.IconName = "";
		        config.itemsIconDirectory = "";
		        config.IsRightIcon = false;
		        config.IconScale = 0f;
		        config.padding = 0f;
		        config.getType = 0;
		        config.getTypeValue = "";
		        msData.Add(config.key, config);

        }

        // Callers get the live dictionary, not a copy, so adding or removing entries through it
        // changes what Lis and Tem find.
        return msData;
    }
	
	/// <summary>
	/// Joins the arguments with colons, without a trailing colon, and returns the entry stored
	/// under exactly that key, or null when there is none. For example Tem("p001_hat") looks up
	/// "p001_hat", while Tem("p001", "hat") looks up "p001:hat" and returns null with the current
	/// table.
	/// </summary>
	public static ScrollCategoryConfig Tem(params object[] keys)
    {
        Dic();
        // keys[0] is read without a length check, so calling Tem with no arguments throws
        // IndexOutOfRangeException; a null argument throws on ToString.
        StringBuilder sb = new StringBuilder(keys[0].ToString());
        if (keys.Length > 1)
        {
            for (int i = 1; i < keys.Length; i++)
            {
                // The separator goes before each later part, giving "a:b:c" for three arguments.
                sb.Append(":").Append(keys[i].ToString());
            }
        }
        // TryGetValue lets an unknown key return null instead of raising the KeyNotFoundException
        // the indexer would throw.
        if (msData.TryGetValue(sb.ToString(), out var t))
        {
            return t;
        }
        return null;
    }
}
