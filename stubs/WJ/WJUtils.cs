// Stand-in for the maker's native bridge WJUtils and its NativeAction codes (channel, device, ads, purchases, helpers); shows nothing, pays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

/// Action codes of WJUtils.CallAction_Void; the game also passes the plain codes 16, 128 and 7000.
public enum NativeAction { NETWORKINFO = 1 }

public static class WJUtils
{
    /// The channel the game runs as: the environment variable GAME_CHANNEL (e.g. "HUAWEI"),
    /// else a plain channel that none of the game's channel branches names.
    const string ChannelSetting = "GAME_CHANNEL";
    const string DefaultChannel = "DEFAULT";
    /// How long a rewarded video or an interstitial "plays", in game seconds (unscaled, as an ad ignores the game's time scale).
    const float AdSeconds = 1f;
    const string PrefsPrefix = "WJUtils.";

    /// Only tests set this; Engine.Resetting clears it. While false every purchase answers unpaid.
    public static bool paid;
    public static bool s_removeAdsByPurchaseAnything;

    public enum ChartboostLocation { ChartboostLocationStart, ChartboostLocationGameStartup, ChartboostLocationResume }

    public static event Action<int> OnAdsClick;
    public static event Action OnInterstitialStart, OnInterstitialStop, OnInterstitialFail, OnBannerShow;
    public static event Action<string, int> OnGetFreeRewardVideoStart, OnGetFreeRewardVideoClose;
    public static event Action<string> OnIapFail, OnSubscription;

    static bool bannerVisible;
    static string lastRewardVideoKey = "";
    static readonly Dictionary<string, float> lastClicks = new Dictionary<string, float>();

    static WJUtils()
    {
        Engine.Resetting += () =>
        {
            paid = false; s_removeAdsByPurchaseAnything = false; bannerVisible = false;
            lastRewardVideoKey = ""; lastClicks.Clear();
            OnAdsClick = null; OnInterstitialStart = null; OnInterstitialStop = null; OnInterstitialFail = null;
            OnBannerShow = null; OnGetFreeRewardVideoStart = null; OnGetFreeRewardVideoClose = null;
            OnIapFail = null; OnSubscription = null;
        };
    }

    // ----- the device and the SDK -----

    public static void Start(string packageName, string appKey) => Debug.Log("WJUtils.Start " + packageName);
    public static void SetTorvilorNativeAndroidVersion(int version) => Debug.Log("WJUtils.SetTorvilorNativeAndroidVersion " + version);
    public static void CallAction_Void(int action, string arg) => Debug.Log("WJUtils.CallAction_Void " + action + " \"" + arg + "\"");
    public static string GetChannelName()
    {
        var channel = Environment.GetEnvironmentVariable(ChannelSetting);
        return string.IsNullOrEmpty(channel) ? DefaultChannel : channel;
    }
    /// A fixed id: the same device on every run (the game reads its last 6 hex digits).
    public static string GetDeviceUID() => "5f3a9c0e7b21d4a6";
    public static bool IsNetworkAvailable() => true;
    public static bool IsWifiNetworkAvailable() => true;
    public static bool IsUseNewAndroidAdRule() => false;
    public static bool IsMoreGameEnabled() => true;
    public static void InitPromote() => Debug.Log("WJUtils.InitPromote");
    public static void ShowForParentDialog(string appId, string url) => Debug.Log("WJUtils.ShowForParentDialog " + appId + " " + url);
    public static void ShowMessageBox(string message) => Debug.Log("WJUtils.ShowMessageBox " + message);
    public static void OpenURL(string url) => Debug.Log("WJUtils.OpenURL " + url);

    // ----- ads: always ready; banners show and hide, videos and interstitials play for AdSeconds -----

    public static void ShowAds(string adId, char type, int position, int bgType) => ShowBanner();
    public static void ShowBanner()
    {
        bannerVisible = true;
        Debug.Log("WJUtils.ShowBanner");
        OnBannerShow?.Invoke();
    }
    public static void HideAds() => bannerVisible = false;
    public static bool IsAdsReallyVisible() => bannerVisible;
    /// A plain 728x90 pixel banner.
    public static Vector2 GetAdsRealSize(char type) => new Vector2(728, 90);

    public static bool IsInterstitialReady() => true;
    public static void ShowChartboost(ChartboostLocation location)
    {
        Debug.Log("WJUtils.ShowChartboost " + location);
        OnInterstitialStart?.Invoke();
        After(AdSeconds, () => OnInterstitialStop?.Invoke());
    }

    public static bool IsGetFreeRewardVideoReady(bool flag, string lockKey) => true;
    /// The video plays for AdSeconds, then closes as watched to the end: the key is unlocked and Close(key, 1) raised.
    public static void PlayGetFreeRewardVideo(string lockKey, bool flag = false)
    {
        Debug.Log("WJUtils.PlayGetFreeRewardVideo " + lockKey);
        lastRewardVideoKey = lockKey;
        OnGetFreeRewardVideoStart?.Invoke(lockKey, 0);
        After(AdSeconds, () =>
        {
            SetGetFreeUnlocked(lockKey, true);
            OnGetFreeRewardVideoClose?.Invoke(lockKey, 1);
        });
    }
    public static string GetLastRewardVideoLockKey() => lastRewardVideoKey;
    public static bool IsGetFreeUnlocked(string lockKey) => GetFlag("getFree." + lockKey);
    public static void SetGetFreeUnlocked(string lockKey, bool unlocked) => SetFlag("getFree." + lockKey, unlocked);
    public static bool IsAdsRemoved() => GetFlag("adsRemoved");
    public static void SetAdsRemoved(bool removed) => SetFlag("adsRemoved", removed);

    // ----- purchases: unpaid unless a test set `paid` -----

    /// Unpaid: the callback gets tag 0 (every caller passes -1 and takes any other tag as failure) and
    /// OnIapFail gets "PAY_CANCEL". Paid: the callback gets the tag passed in and the id is recorded as bought.
    public static void InAppPurchase(int tag, string iapId, Action<int, string> callback)
    {
        Debug.Log("WJUtils.InAppPurchase " + iapId + (paid ? ": paid" : ": cancelled"));
        if (paid)
        {
            SetInAppPurchased(iapId, true);
            callback?.Invoke(tag, iapId);
            return;
        }
        callback?.Invoke(0, "PAY_CANCEL");
        OnIapFail?.Invoke("PAY_CANCEL");
    }
    public static bool IsInAppPurchased(string iapId, string orIapId = null) =>
        GetFlag("iap." + iapId) || (orIapId != null && GetFlag("iap." + orIapId));
    public static void SetInAppPurchased(string iapId, bool purchased) => SetFlag("iap." + iapId, purchased);

    /// The bridge's own product list: the in-app ids of the game's StoreTemplate table (src/StoreTemplate.cs),
    /// copied here as data because this assembly can't see the game's, each at a plain price of 0.99 USD.
    static readonly string[] productIds = new[] { "lb20201023sgames", "lb20200921seggs", "lb20201023snoads", "lb20201103slibby",
        "lb20201023srevive", "lb20201023sgold", "lb20201023shatch", "lb20201023ssuit" }
        .Concat(Enumerable.Range(1, 17).Select(i => "lb20201023segg" + i)).ToArray();
    public static List<object> GetProductInfoList() => productIds.Select(id => (object)new Dictionary<string, object>
    {
        ["productID"] = id, ["productPrice"] = "$0.99", ["productPriceNumber"] = 0.99f,
        ["productCurrencyCode"] = "USD", ["productDescription"] = "",
    }).ToList();

    // ----- helpers -----

    public static GameObject FindGameObjectByNameInAllChildren(GameObject root, string name) =>
        root == null ? null : root.transform.FindDeep(name, false)?.gameObject;
    public static T FindComponent<T>(GameObject root, string childName)
    {
        var go = FindGameObjectByNameInAllChildren(root, childName);
        return go == null ? default : go.GetComponent<T>();
    }
    public static GameObject AddChild(GameObject parent, GameObject child, bool layerFollowParent)
    {
        if (child == null) return null;
        child.transform.SetParent(parent.transform, false);
        if (layerFollowParent)
            foreach (var t in child.transform.AllDescendantsAndSelf()) t.gameObject.layer = parent.layer;
        return child;
    }
    /// False while less than `interval` seconds have passed since the last true answer for `key`.
    public static bool CanClick(string key, float interval)
    {
        float now = Time.realtimeSinceStartup;
        if (lastClicks.TryGetValue(key, out var last) && now - last < interval) return false;
        lastClicks[key] = now;
        return true;
    }
    public static int RandomInt(int n) => UnityEngine.Random.Range(0, n);
    public static string GetTemporaryFolderPath()
    {
        var dir = Path.Combine(Application.persistentDataPath, "temp");
        Directory.CreateDirectory(dir);
        return dir + Path.DirectorySeparatorChar;
    }
    public static void SaveTextureToDisk(Texture2D texture, string path) => File.WriteAllBytes(path, texture.EncodeToPNG());

    // ----- state kept by the bridge -----

    static bool GetFlag(string key) => PlayerPrefs.GetInt(PrefsPrefix + key, 0) == 1;
    static void SetFlag(string key, bool value)
    {
        PlayerPrefs.SetInt(PrefsPrefix + key, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// Runs `action` after `seconds` of unscaled game time, from a hidden runner kept across scenes.
    static void After(float seconds, Action action) => Runner.Get().StartCoroutine(Wait(seconds, action));
    static IEnumerator Wait(float seconds, Action action)
    {
        float end = Time.unscaledTime + seconds;
        while (Time.unscaledTime < end) yield return null;
        action();
    }

    class Runner : MonoBehaviour
    {
        static Runner runner;
        public static Runner Get()
        {
            if (runner == null)
            {
                var go = new GameObject("WJUtils");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            return runner;
        }
    }
}
