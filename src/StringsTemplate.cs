/*
 * Holds a fixed table of text shown to the player, keyed by short names and stored as Chinese
 * strings: labels for sharing, info, the store, tip popups and numbered days. It uses the same
 * lazy pattern as the product table. The first call to Lis, Dic or Tem fills a static dictionary
 * once, and every later call reads it. Tem finds one row by an exact key built by joining its
 * arguments with colons. Lis gathers every row whose key plus a colon starts with the joined
 * prefix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One text row: key is the lookup name and text is the string shown on screen.
/// </summary>
public class StringsTemplate {

    public string key;
    public string text;

    /// <summary>
    /// No key in this table contains a colon, so a single argument matches at most one exact key.
    /// Lis("P040_day1") yields only that row, not the other six day rows, because the prefix is
    /// "P040_day1:". Grouping by a shared stem such as "P040" returns nothing, and calling with no
    /// arguments returns every row.
    /// </summary>
    public static List<StringsTemplate> Lis(params object[] keys) {
        Dic();
        string key = "";
        foreach (object item in keys) {
            key += item.ToString() + ":";
        }
        List<StringsTemplate> list = new List<StringsTemplate>();
        foreach (var item in msData) {
            if ((item.Key.ToString() + ":").StartsWith(key)) {
                list.Add(item.Value);
            }
        }
        return list;
    }

    /// <summary>
    /// Static and process-wide, so every screen reads the same text table.
    /// </summary>
    protected static Dictionary<string, StringsTemplate> msData = new Dictionary<string, StringsTemplate>();

    /// <summary>
    /// Marked true as filling begins, so the rows are added only once.
    /// </summary>
    protected static bool msIsInit = false;

    /// <summary>
    /// Hands back the live table itself, so changes made through it are visible to Lis and Tem.
    /// Keys must stay unique because Dictionary.Add throws on a repeat. Texts may repeat, though:
    /// the two get-all store keys share one string.
    /// </summary>
    public static Dictionary<string, StringsTemplate> Dic() {
        if (!msIsInit) {
            msIsInit = true;

            // Each row is created, filled and added under its own key; a new row repeats this
            // pattern with a new, unique key.
            StringsTemplate item = new StringsTemplate();
            item.key = "Share";
            item.text = "分享";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Email";
            item.text = "邮件";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Photos";
            item.text = "相册";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Info";
            item.text = "信息";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "contactUs";
            item.text = "联系我们";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "likeUs";
            item.text = "关注我们";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "rateUs";
            item.text = "为我们点赞";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Next";
            item.text = "继续";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Getfree";
            item.text = "免费获得";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "P040_collect";
            item.text = "领取奖励";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "P040_day1";
            item.text = "第1天";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "P040_day2";
            item.text = "第2天";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "P040_day3";
            item.text = "第3天";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "P040_day4";
            item.text = "第4天";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "P040_day5";
            item.text = "第5天";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "P040_day6";
            item.text = "第6天";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "P040_day7";
            item.text = "第7天";
            msData.Add(item.key, item);

            // Uses the same text as P040_collect under a separate key; the rows are independent,
            // so editing one leaves the other unchanged.
            item = new StringsTemplate();
            item.key = "P052_LevelUp";
            item.text = "领取奖励";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Tips_1";
            item.text = "广告还未准备就绪，请稍后再试。";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Tips_2";
            item.text = "无法连接网络，请稍后再试。";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Store_getall";
            item.text = "解锁全部游戏内容,并移除广告";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Store_noads";
            item.text = "移除广告";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Store_items";
            item.text = "解锁道具";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Store_restore";
            item.text = "恢复购买";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Store_buy";
            item.text = "解锁";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Store_getfree";
            item.text = "免费获得";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Store_p003_nail_kiki";
            item.text = "琪琪美甲";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Store_p001_hair1_kiki";
            item.text = "琪琪发型 1";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Store_p002_hair2_kiki";
            item.text = "琪琪发型 2";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Store_p004_face_fifi";
            item.text = "菲菲脸画";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Store_p001_hair1_fifi";
            item.text = "菲菲发型 1";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Showstore_getall";
            item.text = "解锁全部游戏内容,并移除广告";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Showstore_buy";
            item.text = "解锁此游戏";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "Showstore_watchads";
            item.text = " 观看视频解锁";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "TipsPop_buy";
            item.text = "兑换";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "TipsPop_cancel";
            item.text = "取消";
            msData.Add(item.key, item);

            item = new StringsTemplate();
            item.key = "TipsPop_tips";
            item.text = "你没有足够的金币！";
            msData.Add(item.key, item);
        }
        return msData;
    }

    /// <summary>
    /// Reads keys[0] before anything else, so it needs at least one non-null argument. Further
    /// arguments are joined with colons: Tem("Store", "buy") builds "Store:buy" and returns null,
    /// because the row is stored as "Store_buy".
    /// </summary>
    public static StringsTemplate Tem(params object[] keys) {
        Dic();
        System.Text.StringBuilder sb = new System.Text.StringBuilder(keys[0].ToString());
        // Skipped for a single argument, which is the only form that can match rows here.
        if (keys.Length > 1) {
            for (int i = 1; i < keys.Length; i++) {
                sb.Append(":").Append(keys[i].ToString());
            }
        }
        StringsTemplate item;
        // An unknown key yields null rather than throwing, so callers reading .text must handle
        // that case.
        if (msData.TryGetValue(sb.ToString(), out item)) {
            return item;
        }
        return null;
    }

}
