/*
 * Holds a fixed table of store products, each keyed by a short name and carrying an in-app
 * purchase id. The table is built in memory the first time any static accessor runs. Lis and Tem
 * both call Dic before reading, so no caller has to set the table up first. Tem joins its
 * arguments with colons and looks up that exact key, while Lis returns every entry whose key, plus
 * a trailing colon, starts with the joined prefix. No key here contains a colon, so only
 * single-argument lookups can match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One product row. Icon, GetFreeKey and GetFreeNewRule are empty strings in every row of this
/// table, so only key and IapId carry data.
/// </summary>
public class StoreTemplate {

    /// <summary>
    /// Same string as the dictionary key the row is stored under in msData.
    /// </summary>
    public string key;
    public string Icon;
    public string IapId;
    public string GetFreeKey;
    public string GetFreeNewRule;

    /// <summary>
    /// Builds the prefix by appending a colon after each argument, then scans every entry. Example:
    /// Lis("Egg1") gives the prefix "Egg1:", which matches "Egg1:" but not "Egg10:" or "Egg11:", so
    /// the colon stops a short key from catching longer ones. With no arguments the prefix is empty
    /// and every entry is returned. Results come back in dictionary enumeration order, and an empty
    /// list, not null, is returned when nothing matches.
    /// </summary>
    public static List<StoreTemplate> Lis(params object[] keys) {
        Dic();
        string key = "";
        foreach (object item in keys) {
            key += item.ToString() + ":";
        }
        List<StoreTemplate> list = new List<StoreTemplate>();
        foreach (var item in msData) {
            if ((item.Key.ToString() + ":").StartsWith(key)) {
                list.Add(item.Value);
            }
        }
        return list;
    }

    /// <summary>
    /// Shared by every caller for the life of the process; Dic fills it once and nothing here
    /// clears it.
    /// </summary>
    protected static Dictionary<string, StoreTemplate> msData = new Dictionary<string, StoreTemplate>();

    /// <summary>
    /// Set before the rows are added, so later calls to Dic skip straight to returning the table.
    /// </summary>
    protected static bool msIsInit = false;

    /// <summary>
    /// Returns the live dictionary rather than a copy, so anything a caller adds or removes changes
    /// what Lis and Tem see. Adding a second row with an existing key would make Dictionary.Add
    /// throw.
    /// </summary>
    public static Dictionary<string, StoreTemplate> Dic() {
        if (!msIsInit) {
            msIsInit = true;

            StoreTemplate item = new StoreTemplate();
            item.key = "GetAll";
            item.Icon = "";
            item.IapId = "lb20201023sgames";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            // Every row follows this pattern: fill the fields, then add the row under item.key.
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Eggs";
            item.Icon = "";
            item.IapId = "lb20200921seggs";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "NoAds";
            item.Icon = "";
            item.IapId = "lb20201023snoads";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Fenrefen";
            item.Icon = "";
            item.IapId = "lb20201103slibby";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Revive";
            item.Icon = "";
            item.IapId = "lb20201023srevive";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Gold";
            item.Icon = "";
            item.IapId = "lb20201023sgold";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Hatch";
            item.Icon = "";
            item.IapId = "lb20201023shatch";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Suit";
            item.Icon = "";
            item.IapId = "lb20201023ssuit";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg1";
            item.Icon = "";
            item.IapId = "lb20201023segg1";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg2";
            item.Icon = "";
            item.IapId = "lb20201023segg2";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg3";
            item.Icon = "";
            item.IapId = "lb20201023segg3";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg4";
            item.Icon = "";
            item.IapId = "lb20201023segg4";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg5";
            item.Icon = "";
            item.IapId = "lb20201023segg5";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg6";
            item.Icon = "";
            item.IapId = "lb20201023segg6";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg7";
            item.Icon = "";
            item.IapId = "lb20201023segg7";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg8";
            item.Icon = "";
            item.IapId = "lb20201023segg8";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg9";
            item.Icon = "";
            item.IapId = "lb20201023segg9";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg10";
            item.Icon = "";
            item.IapId = "lb20201023segg10";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg11";
            item.Icon = "";
            item.IapId = "lb20201023segg11";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg12";
            item.Icon = "";
            item.IapId = "lb20201023segg12";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg13";
            item.Icon = "";
            item.IapId = "lb20201023segg13";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg14";
            item.Icon = "";
            item.IapId = "lb20201023segg14";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg15";
            item.Icon = "";
            item.IapId = "lb20201023segg15";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg16";
            item.Icon = "";
            item.IapId = "lb20201023segg16";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);

            item = new StoreTemplate();
            item.key = "Egg17";
            item.Icon = "";
            item.IapId = "lb20201023segg17";
            item.GetFreeKey = "";
            item.GetFreeNewRule = "";
            msData.Add(item.key, item);
        }
        return msData;
    }

    /// <summary>
    /// Needs at least one argument because keys[0] is read unconditionally: an empty call throws,
    /// and a null argument fails on ToString. Arguments are joined with colons, so Tem("Egg", 3)
    /// looks up "Egg:3", which is absent and yields null, while Tem("Egg3") finds the row.
    /// </summary>
    public static StoreTemplate Tem(params object[] keys) {
        Dic();
        System.Text.StringBuilder sb = new System.Text.StringBuilder(keys[0].ToString());
        // The loop starts at index 1 because keys[0] already seeded the builder; a single argument
        // skips the join.
        if (keys.Length > 1) {
            for (int i = 1; i < keys.Length; i++) {
                sb.Append(":").Append(keys[i].ToString());
            }
        }
        StoreTemplate item;
        // Unknown keys return null, so a caller that reads a field straight off the result must
        // pass a key that exists.
        if (msData.TryGetValue(sb.ToString(), out item)) {
            return item;
        }
        return null;
    }

}
