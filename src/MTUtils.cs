/*
 * Measures how long the player spends in a game, a mini-game, the main app and each page, and
 * reports ad and in-app purchase events through MagicTavernHelper.Track together with the current
 * network state. Every timer reads time from SubscriptionManager.Instance, so that singleton must
 * be available. Init subscribes to WJUtils events: interstitial and rewarded-video starts, like an
 * app pause, settle game time and bank page time, while their close or a resume restart the clocks
 * so time spent away is left out. StartGame must run before EnterPage with a previous page, and
 * before GetPagePlayTimeDictString, because it creates the page dictionary.
 */
using TORVILOR;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Globalization;

/// <summary>
/// MT添加平台需要统计的信息的接口类
/// </summary>
public class MTUtils : MonoSingleton<MTUtils>
{
    /// <summary>
    /// Seconds accumulated since the last StartGame; it grows only when SettlePlayTime or
    /// OnApplicationQuit adds the open interval.
    /// </summary>
    public double playtime                                          //玩游戏的时间
    {
        get
        {
            return m_Playtime;
        }
    }

    /// <summary>
    /// Seconds accumulated since the last StartMiniGame; SettlePlayTime adds to it every time it
    /// runs, whether or not a mini-game name is set.
    /// </summary>
    public double playminigametime                                          //玩游戏的时间
    {
        get
        {
            return m_PlayMiniGametime;
        }
    }

    private double m_Playtime;
    private double m_PlayMiniGametime;
    /// <summary>
    /// Start of the open interval for m_Playtime; every settle or resume moves it to now.
    /// </summary>
    private System.DateTime m_SessionStartTime;

    private System.DateTime m_SessionMiniGameStartTime;
    private string m_GameName;
    private string m_miniGameName;

    public string gameName
    {
        get
        {
            return m_GameName;
        }
    }
    public string minigameName
    {
        get
        {
            return m_miniGameName;
        }
    }

    private Dictionary<string, double> m_PagePlayTimeDict;          //每个页面的游戏时间
    /// <summary>
    /// Page seconds banked while the page clock was interrupted by ads or a pause; EnterPage adds
    /// the final interval and credits the total to the page being left.
    /// </summary>
    private double m_TempPagePlayTime;
    private System.DateTime m_PageSessionStartTime;
    /// <summary>
    /// Set by EnterPage and used by OnApplicationQuit to credit the page that is open at exit.
    /// </summary>
    private string m_CurrentPage;

    public static int MTInterstitialSource = 0;

    /// <summary>
    /// In this class only SettlePlayTime changes it, adding the game interval while m_GameName is
    /// "MainApp"; StartGame does not reset it.
    /// </summary>
    public double mainappPlaytime = 0;

    /// <summary>
    /// Stays 1 until setStartGameSource stores another value.
    /// </summary>
    private int m_startGameSource = 1;

    /// <summary>
    /// 设置当前小游戏启动的广告
    /// </summary>
    /// <param name="source"></param>
    public void setStartGameSource(int source)
    {
        m_startGameSource = source;
    }
    
    /// <summary>
    /// 获取小游戏启动的广告ID
    /// </summary>
    /// <returns></returns>
    public int getStartGameSource()
    {
        return m_startGameSource;
    }

    /// <summary>
    /// Every timestamp in this class comes from here, i.e. SubscriptionManager's server-time
    /// estimate, which uses the device's UTC clock until a server time has been fetched.
    /// </summary>
    private System.DateTime GetServerDateTimeNow()
    {
        //使用时间工具方法从网上获取的时间
        return SubscriptionManager.Instance.GetServerDateTimeNow();
    }
    /// <summary>
    /// 获取网络情况数字
    /// </summary>
    /// <returns></returns>
    public int GetNetworkStyle()
    {
        // Wi-Fi takes priority: 1 when Wi-Fi is available, 2 when only another connection is, 3
        // when neither is; GetMTAdsNetState maps the same three cases to strings.
        bool netState = WJUtils.IsNetworkAvailable();
        bool wifiState = WJUtils.IsWifiNetworkAvailable();
        if (wifiState == true)
        {
            return 1;
        }
        else if (netState == true && wifiState == false)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }

    public string GetMTAdsNetState()
    {
        bool netState = WJUtils.IsNetworkAvailable();
        bool wifiState = WJUtils.IsWifiNetworkAvailable();
        if (wifiState == true)
        {
            return "ReachableViaLocalAreaNetwork";
        }
        else if (netState == true && wifiState == false)
        {
            return "ReachableViaCarrierDataNetwork";
        }
        else
        {
            return "NotReachable";
        }
    }


    protected override void Init()
    {
        base.Init();
        // All three clocks start when the singleton initializes, so intervals before StartGame or
        // StartMiniGame are measured from here.
        m_SessionStartTime = GetServerDateTimeNow();
        m_SessionMiniGameStartTime = GetServerDateTimeNow();
        m_PageSessionStartTime = GetServerDateTimeNow();

        // Click types 1, 2 and 3 map to banner, interstitial and rewarded video, and other types
        // are not tracked; the rewarded-video event passes getFreeType from
        // CalneNor.CalneNor.instance.
        WJUtils.OnAdsClick += delegate (int type) {
            if (type == 1)
            {
                MagicTavernHelper.Track("banner", 4, 1, "", GetMTAdsNetState());
            }
            else if (type == 2)
            {
                MagicTavernHelper.Track("interstitial", 4, 1, "", GetMTAdsNetState());
            }
            else if (type == 3)
            {
                MagicTavernHelper.Track("rewardedVideo", 4, (int)CalneNor.CalneNor.instance.getFreeType, "", GetMTAdsNetState());
            }
        };

        //插屏动画播放时记录本次会话游戏时长
        WJUtils.OnInterstitialStart += delegate () {
            if (m_GameName != "")
            {
                // SettlePlayTime closes the game and mini-game intervals; the page interval is
                // banked separately in m_TempPagePlayTime, because page time reaches the
                // dictionary only through EnterPage.
                SettlePlayTime();
                System.TimeSpan ts = GetServerDateTimeNow() - m_PageSessionStartTime;
                if (ts.TotalSeconds > 0)
                {
                    m_TempPagePlayTime += ts.TotalSeconds;
                }
                m_PageSessionStartTime = GetServerDateTimeNow();
            }

            MagicTavernHelper.Track("interstitial", 1, 1, "", GetMTAdsNetState());
        };

        //插屏动画播放关闭时，重设本轮会话游戏时长计数
        WJUtils.OnInterstitialStop += delegate () {
            // Restarting all three clocks at close discards the time the interstitial was on
            // screen, while totals and banked time are kept.
            if (m_GameName != "")
            {
                m_SessionStartTime = GetServerDateTimeNow();
                m_SessionMiniGameStartTime = GetServerDateTimeNow();
                m_PageSessionStartTime = GetServerDateTimeNow();
            }

            MagicTavernHelper.Track("interstitial", 2, 1, "", GetMTAdsNetState());
        };

        //插屏广告播放失败上报情况
        WJUtils.OnInterstitialFail += delegate () {

            //NetworkNotReachable或者NotReady或者Cooldown
            if (GetNetworkStyle() == 3)
            {
                // The failure reason is chosen in order: no network first, then an interstitial
                // that is not ready; anything else is reported as cooldown.
                MagicTavernHelper.Track("interstitial", 3, 1, "NetworkNotReachable", GetMTAdsNetState());
            }
            else
            {
                if (!WJUtils.IsInterstitialReady())
                {
                    MagicTavernHelper.Track("interstitial", 3, 1, "NotReady", GetMTAdsNetState());
                }
                else
                {
                    MagicTavernHelper.Track("interstitial", 3, 1, "Cooldown", GetMTAdsNetState());
                }
            }
        };

        // Banks time in the same way as the interstitial start, then sends a rewarded-video event;
        // lockKey and rewarded are not used.
        WJUtils.OnGetFreeRewardVideoStart += delegate (string lockKey, int rewarded) {
            if (m_GameName != "")
            {
                SettlePlayTime();
                System.TimeSpan ts = GetServerDateTimeNow() - m_PageSessionStartTime;
                if (ts.TotalSeconds > 0)
                {
                    m_TempPagePlayTime += ts.TotalSeconds;
                }
                m_PageSessionStartTime = GetServerDateTimeNow();
            }

            MagicTavernHelper.Track("rewardedVideo", 1, (int)CalneNor.CalneNor.instance.getFreeType, "", GetMTAdsNetState());
        };
        //激励视频关闭时，重设本轮会话游戏时长计数
        WJUtils.OnGetFreeRewardVideoClose += delegate (string lockKey, int rewarded) {
            // Only restarts the clocks; no tracking event is sent on close.
            if (m_GameName != "")
            {
                m_SessionStartTime = GetServerDateTimeNow();
                m_SessionMiniGameStartTime = GetServerDateTimeNow();
                m_PageSessionStartTime = GetServerDateTimeNow();
            }

        };
        WJUtils.OnBannerShow += delegate () {
            MagicTavernHelper.Track("banner", 1, 1, "", MTUtils.Instance.GetMTAdsNetState());
        };

        // Only "PAY_CANCEL" and "PAY_FAILED" are tracked, with 1 and 2 as the third argument and
        // the purchase type and source from CalneNor.CalneNor.instance; other messages are
        // ignored.
        WJUtils.OnIapFail += delegate (string message) {
            if (message == "PAY_CANCEL")
            {
                MagicTavernHelper.Track("iap", 2, 1,   CalneNor.CalneNor.instance.iapType,   CalneNor.CalneNor.instance.iapSource);

            }
            else if (message == "PAY_FAILED")
            {
                MagicTavernHelper.Track("iap", 2, 2,   CalneNor.CalneNor.instance.iapType,   CalneNor.CalneNor.instance.iapSource);
            }

        };
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        // Resuming restarts the clocks so time in the background is not counted; pausing settles
        // game time and banks the page interval, as the ad start handlers do.
        if (pauseStatus == false)
        {
            if (m_GameName != "")
            {
                m_SessionStartTime = GetServerDateTimeNow();
                m_SessionMiniGameStartTime = GetServerDateTimeNow();
                m_PageSessionStartTime = GetServerDateTimeNow();
            }
        }
        else
        {
            if (m_GameName != "")
            {
                SettlePlayTime();
                System.TimeSpan ts = GetServerDateTimeNow() - m_PageSessionStartTime;
                if (ts.TotalSeconds > 0)
                {
                    m_TempPagePlayTime += ts.TotalSeconds;
                }
                m_PageSessionStartTime = GetServerDateTimeNow();
            }
        }
    }

    /// <summary>
    /// 将游戏时长统计到列表中
    /// </summary>
    public void SettlePlayTime()
    {
        // Each clock adds the interval since its start, then restarts at now. A zero or negative
        // interval, for instance when the time estimate moves backwards, is not added, but the
        // clock still restarts. Example: a session started 90 s ago adds 90 to m_Playtime.
        System.TimeSpan ts = GetServerDateTimeNow() - m_SessionStartTime;
        if (ts.TotalSeconds > 0)
        {
            m_Playtime += ts.TotalSeconds;
        }
        m_SessionStartTime = GetServerDateTimeNow();

        System.TimeSpan miniGameSpan = GetServerDateTimeNow() - m_SessionMiniGameStartTime;
        if (miniGameSpan.TotalSeconds > 0)
        {
            Debug.LogError("curTime = " + GetServerDateTimeNow() + ",lastTime = " + m_SessionMiniGameStartTime + "," + miniGameSpan.TotalSeconds);
            m_PlayMiniGametime += miniGameSpan.TotalSeconds;
        }
        m_SessionMiniGameStartTime = GetServerDateTimeNow();

        // The main-app total reuses the game interval ts from above, so while the game name is
        // "MainApp" it grows by the same seconds as m_Playtime.
        if (m_GameName == "MainApp")
        {
            if (ts.TotalSeconds > 0)
            {
                mainappPlaytime += ts.TotalSeconds;
            }
        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="gameName">游戏名称</param>
    public void StartGame(string gameName)
    {
        // Resets game time and page statistics but not mini-game time; EnterPage and
        // GetPagePlayTimeDictString depend on the dictionary created here.
        m_Playtime = 0;
        m_SessionStartTime = GetServerDateTimeNow();
        m_GameName = gameName;

        m_PagePlayTimeDict = new Dictionary<string, double>();
        m_TempPagePlayTime = 0;
        m_PageSessionStartTime = GetServerDateTimeNow();
    }

    /// <summary>
    /// 开始小游戏
    /// </summary>
    /// <param name="minigameName">小游戏名称</param>
    public void StartMiniGame(string minigameName)
    {
        // Resets only mini-game state; the game clock and page statistics keep running.
        m_SessionMiniGameStartTime = GetServerDateTimeNow();
        m_PlayMiniGametime = 0;
        m_miniGameName = minigameName;
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    /// <param name="gameName">游戏名称</param>
    public void EndGame(string gameName)
    {
        // Settles before clearing the name, because the pause and ad handlers skip timing once
        // m_GameName is empty; the gameName argument is not used.
        SettlePlayTime();
        m_GameName = "";
    }

    /// <summary>
    /// 小游戏结束
    /// </summary>
    /// <param name="gameName">游戏名称</param>
    public void EndMiniGame(string gameName)
    {
        // Settles both clocks, so the game total also gets the interval up to now; the argument is
        // unused, and the timers never read m_miniGameName.
        SettlePlayTime();
        m_miniGameName = "";

    }

    /// <summary>
    /// 进入页面
    /// </summary>
    /// <param name="pageNumber">当前页面号</param>
    /// <param name="lastPageNumber">上个页面号</param>
    public void EnterPage(string pageNumber, string lastPageNumber)
    {
        // With an empty lastPageNumber nothing is credited and the page clock is not restarted, so
        // the time since its last start counts toward the page being entered.
        m_CurrentPage = pageNumber;
        if (!string.IsNullOrEmpty(lastPageNumber))
        {
            // Credits the last page with its banked time plus the open interval, adding to earlier
            // visits. Example: 20 s on page "3", an interstitial (20 banked), then 10 s more;
            // EnterPage("4", "3") adds 30 to page "3".
            System.TimeSpan ts = GetServerDateTimeNow() - m_PageSessionStartTime;
            if (ts.TotalSeconds > 0)
            {
                m_TempPagePlayTime += ts.TotalSeconds;
            }
            m_PageSessionStartTime = GetServerDateTimeNow();

            if (m_PagePlayTimeDict.TryGetValue(lastPageNumber, out double pagePlayTime))               //如果页面存在
            {
                m_PagePlayTimeDict[lastPageNumber] = pagePlayTime + m_TempPagePlayTime;
            }
            else
            {
                m_PagePlayTimeDict[lastPageNumber] = m_TempPagePlayTime;
            }
        }
        // Cleared in both branches so banked time never carries over to the next page.
        m_TempPagePlayTime = 0;
    }

    /// <summary>
    /// 获取每个页面的游戏时间
    /// </summary>
    /// <returns></returns>
    public string GetPagePlayTimeDictString()
    {
        StringBuilder pagePlayTimeDictSb = new StringBuilder();
        pagePlayTimeDictSb.Append("{");                                               //保存游戏结束时的日志
        // Values are truncated to whole seconds and a trailing comma is kept, e.g. {3:30,4:12,};
        // an empty dictionary gives {}.
        foreach (KeyValuePair<string, double> kvp in m_PagePlayTimeDict)
        {
            string key = kvp.Key;
            int value = (int)kvp.Value;
            string dictStr = key + ":" + value + ",";
            pagePlayTimeDictSb.Append(dictStr);
        }
        pagePlayTimeDictSb.Append("}");                                               //保存游戏结束时的日志

        return pagePlayTimeDictSb.ToString();
    }

    public void OnApplicationQuit()
    {
        // For a running game other than "MainApp", EnterPage with an empty next page closes the
        // current page. The open game interval is then added directly, without restarting the
        // clock or touching mini-game time, before the gameEnd event is sent.
        if (m_GameName != "" && m_GameName != "MainApp")
        {
            EnterPage("", m_CurrentPage);

            System.TimeSpan ts = GetServerDateTimeNow() - m_SessionStartTime;
            if (ts.TotalSeconds > 0)
            {
                m_Playtime += ts.TotalSeconds;
            }
            MagicTavernHelper.Track("gameEnd", m_GameName, m_Playtime, 1);
        }
    }


    /// <summary>
    /// 根据店铺id获取当前产品的数值价格
    /// </summary>
    /// <param name="productInfoList"></param>
    /// <param name="iapId"></param>
    /// <param name="isMagicTavern"></param>
    /// <returns></returns>
    public static string GetProductNumericPriceByIapId(List<object> productInfoList, string iapId , bool isMagicTavern)
    {
        // Same lookup as DeerCSUtils.GetProductNumericPriceByIapId: the numeric field first, in
        // hundredths as an integer when the flag is set (4.99 becomes "499") or two invariant
        // decimals otherwise; then the digits of productPrice after any non-digit prefix; "0" when
        // nothing matches.
        foreach (Dictionary<string, object> productInfo in productInfoList)
        {
            if ((string)productInfo["productID"] == iapId)
            {
                if (productInfo.ContainsKey("productPriceNumber"))
                {
                    if (isMagicTavern)
                    {
                        return Convert.ToInt32((Convert.ToSingle(productInfo["productPriceNumber"])) * 100).ToString();
                    }
                    else
                    {
                        return ((float)Convert.ToSingle(productInfo["productPriceNumber"])).ToString("F2", System.Globalization.CultureInfo.InvariantCulture);  //为了csv，不显示千分位，只显示小数点后两位
                    }
                    
                }
                //old
                string origPrice = (string)productInfo["productPrice"];
                int pos = 0;
                foreach (char c in origPrice)
                {
                    if (c >= '0' && c <= '9')
                        break;
                    pos++;
                }
                if (pos < origPrice.Length)
                {
                    if (isMagicTavern)
                    {
                        return Convert.ToInt32((Convert.ToSingle(origPrice.Substring(pos))) * 100).ToString();
                    }
                    else
                    {
                        return ((float)Convert.ToSingle(origPrice.Substring(pos))).ToString("F2", System.Globalization.CultureInfo.InvariantCulture);  //为了csv，不显示千分位，只显示小数点后两位
                    }
                }
            }
        }

        return "0";
    }

    public static string GetProductNumericPriceByIapId(string iapId, bool isMagicTavern)
    {
        return GetProductNumericPriceByIapId(WJUtils.GetProductInfoList(), iapId, isMagicTavern);
    }


    public static string GetProductCurrencyCodeByIapId(List<object> productInfoList, string iapId)
    {
        // The first matching entry that carries productCurrencyCode wins; "USD" is returned
        // otherwise.
        foreach (Dictionary<string, object> productInfo in productInfoList)
        {
            if ((string)productInfo["productID"] == iapId)
            {
                if (productInfo.ContainsKey("productCurrencyCode"))
                {
                    return (string)productInfo["productCurrencyCode"];
                }
            }
        }
        return "USD";
    }

    public static string GetProductCurrencyCodeByIapId(string iapId)
    {
        return GetProductCurrencyCodeByIapId(WJUtils.GetProductInfoList(),iapId);
    }
}
