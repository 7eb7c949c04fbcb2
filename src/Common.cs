/*
 * Static helpers that wrap WJUtils for purchase checks, banner and Chartboost ads, and product
 * price lookup. Most purchase checks resolve a StoreTemplate's IapId and pass it together with the
 * "GetAll" bundle's IapId, so owning that bundle also counts. When no template is found, the item
 * counts as purchased, and DEBUG makes most of these checks return true. Ad calls check
 * CHANNEL_TEST and IsAdsRemoved first, and IsAdsRemoved in turn depends on the GetAll purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using CalneNor;
using TORVILOR;

public class Common
{
	public static bool CHANNEL_TEST = false;

	public static bool DEBUG = false;

	/// <summary>
	/// Checks only the GetAll bundle, with no second id, and ignores DEBUG.
	/// </summary>
	public static bool IsInAppPurchased()
    {
        return WJUtils.IsInAppPurchased(StoreTemplate.Tem("GetAll").IapId, null);
    }

	public static bool IsGamePurchased()
    {
        if (DEBUG)
        {
            return true;
        }
		return WJUtils.IsInAppPurchased(StoreTemplate.Tem("Game").IapId, StoreTemplate.Tem("GetAll").IapId);
	}

	/// <summary>
	/// A storeKey is used only when no template is passed in; if neither yields a template, the
	/// result is true.
	/// </summary>
	public static bool IsGamePurchased(StoreTemplate tp, string storeKey = null)
	{
		if(DEBUG)
		{
			return true;
		}
		if (tp == null && !string.IsNullOrEmpty(storeKey))
			tp = StoreTemplate.Tem(storeKey);
		if (tp == null)
			return true;
		return WJUtils.IsInAppPurchased(tp.IapId, StoreTemplate.Tem("GetAll").IapId);
	}

	public static bool IsPurchased(string storeKey = null)
	{
		if(DEBUG)
		{
			return true;
		}
		StoreTemplate tp = null;
		if (!string.IsNullOrEmpty(storeKey))
			tp = StoreTemplate.Tem(storeKey);
		if (tp == null)
			return true;
		return WJUtils.IsInAppPurchased(tp.IapId, StoreTemplate.Tem("GetAll").IapId);
	}

	/// <summary>
	/// A null id is treated as already owned.
	/// </summary>
	public static bool IsPurchasedIapId(string iapId)
	{
		if(DEBUG)
		{
			return true;
		}
		if (iapId == null)
			return true;
		return WJUtils.IsInAppPurchased(iapId, StoreTemplate.Tem("GetAll").IapId);
	}

	public static bool IsItemsPurchased()
	{
		if(DEBUG)
		{
			return true;
		}
		StoreTemplate tp = StoreTemplate.Tem("Items");
		if (tp == null)
			return true;
		return WJUtils.IsInAppPurchased(tp.IapId, StoreTemplate.Tem("GetAll").IapId);
	}

	static bool sIsGetFreeType1 = true;
	public static bool IsGetFreeType1(){ return sIsGetFreeType1; }

	public static string GetIapGetAllPrice()
    {
        return GetProductPriceByIapId(StoreTemplate.Tem("GetAll").IapId);
    }

    public static string GetIapPrice(string storeKey)
    {
        return GetProductPriceByIapId(StoreTemplate.Tem(storeKey).IapId);
    }

	/// <summary>
	/// Logs a rewardedVideo tracking event with the reason first. The result is true when either
	/// the video is ready or the network is up, so having network but no ready video still returns
	/// true after "NotReady" is logged.
	/// </summary>
	public static bool IsGetFreeRewardVideoReady()
	{
		if(!WJUtils.IsNetworkAvailable())
			MagicTavernHelper.Track ("rewardedVideo", 3, (int)CalneNor.CalneNor.instance.getFreeType , "NetworkNotReachable", MTUtils.Instance.GetMTAdsNetState ());
		else if(!WJUtils.IsGetFreeRewardVideoReady(false, ""))
			MagicTavernHelper.Track ("rewardedVideo", 3, (int)CalneNor.CalneNor.instance.getFreeType , "NotReady", MTUtils.Instance.GetMTAdsNetState ());
		return WJUtils.IsGetFreeRewardVideoReady(false, "") || WJUtils.IsNetworkAvailable();
	}

    public enum AdsPosition
    {
        Top,
        Bottom
    };
	public static AdsPosition s_lastAdPos = AdsPosition.Bottom;
    public static void ShowAds(AdsPosition adPos)
    {
		if (CHANNEL_TEST)
			return;
        if (IsAdsRemoved())
            return;
        // Saved only after the checks pass, so skipped calls leave the remembered position
        // unchanged.
        s_lastAdPos = adPos;
		// Top maps to -1 and Bottom maps to -2, passed as the banner background type.
		int bannerBgType = (adPos == AdsPosition.Top) ? (-1) : (-2);
		WJUtils.ShowAds("", '5', -2, bannerBgType);
    }

	public static AdsPosition GetAdsLastPos()
	{
		return s_lastAdPos;
	}

	public static void ShowAdsLastPos()
	{
		ShowAds(s_lastAdPos);
	}

	public static Vector2 GetAdsRealSize()
	{
		if (CHANNEL_TEST)
			return Vector2.zero;
        if (IsAdsRemoved())
            return Vector2.zero;
		return WJUtils.GetAdsRealSize('5');
	}

	/// <summary>
	/// Ads count as removed either through WJUtils directly or when GetAll is bought and the
	/// channel lets purchases remove ads.
	/// </summary>
	public static bool IsAdsRemoved()
	{
		if(WJUtils.IsAdsRemoved())
		{
			return true;
		}
		if (IsInAppPurchased() && WJChannelUtils.IsAllowIapRemoveAds())
		{
			return true;
		}
		return false;
	}

	public static bool IsAdsReallyVisible()
	{
		return WJUtils.IsAdsReallyVisible();
	}

	public static void ShowChartBoostOutGame()
	{
		if (IsAdsRemoved())
			return;
		WJUtils.ShowChartboost(WJUtils.ChartboostLocation.ChartboostLocationStart);
	}

	public static void ShowChartBoostInGame()
	{
		if (IsAdsRemoved())
			return;
		WJUtils.ShowChartboost(WJUtils.ChartboostLocation.ChartboostLocationGameStartup);
	}

	public static void ShowChartBoostResume()
	{
		if (IsAdsRemoved())
			return;
		WJUtils.ShowChartboost(WJUtils.ChartboostLocation.ChartboostLocationResume);
	}

	/// <summary>
	/// Each entry must be a dictionary with "productID" and "productPrice" keys. The first matching
	/// entry wins, and an empty list or no match gives "unknown".
	/// </summary>
	public static string GetProductPriceByIapId(List<object> productInfoList, string iapId)
	{
		foreach (Dictionary<string, object> productInfo in productInfoList)
		{
			if ((string) productInfo["productID"] == iapId)
				return (string) productInfo["productPrice"];
		}
		return "unknown";
	}

    public static string GetProductPriceByIapId(string iapId)
    {
        return GetProductPriceByIapId((List<object>)WJUtils.GetProductInfoList(), iapId);
    }

    /// <summary>
    /// True only when WJUtils reports the new rule and the channel is not "HUAWEI".
    /// </summary>
    public static bool IsNewAndroidRule(){
		if (WJUtils.IsUseNewAndroidAdRule() && WJUtils.GetChannelName() != "HUAWEI") {
			return true;
		}
		return false;
	}
}
