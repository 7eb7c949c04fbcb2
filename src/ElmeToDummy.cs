/*
 * Implements InterfaceNativeBridge with methods whose bodies are all empty, so any ad, capping,
 * connectivity or SDK call made through it does nothing and raises no error. It holds no state,
 * makes no Java lookups and needs no InitNativeBridge call before its other methods. It therefore
 * behaves the same in the Editor as on a device. Unlike the Android class, it also declares
 * SetGoogleAnalyticsId.
 */
using UnityEngine;

public class ElmeToDummy : InterfaceNativeBridge
{
    /// <summary>
    /// Ignores the GameObject name. No callback names are registered, so this class never calls any
    /// method on that object.
    /// </summary>
    public void InitNativeBridge(string _obj_name)
    {
    }

    /// <summary>
    /// Has nothing to start, so calling it before or after InitNativeBridge makes no difference.
    /// </summary>
    public void Init()
    {
    }
    #region Connectivity

    /// <summary>
    /// Connectivity values are discarded, so any integer, including zero or a negative one, is
    /// accepted without effect.
    /// </summary>
    public void AutoCacheDelayFailed(int _delay)
    {
    }

    public void AutoCacheDelayIdle(int _delay)
    {
    }

    public void AutoCacheDelaySuccess(int _delay)
    {
    }

    public void ConnectionSpeedLimit(int _limit)
    {
    }

    #endregion

    #region Ads

    /// <summary>
    /// Debug mode, load and show requests all return at once. A Show with no prior Load does not
    /// fail, and this class raises no event for it.
    /// </summary>
    public void SetDebugMode(bool _state)
    {
    }
        
    public void LoadInterstitial()
    {
    }

    public void ShowInterstitial()
    {
    }

    public void AutoCacheInterstitial(bool _state)
    {
    }

    public void InterstitialCacheLimit(int _limit)
    {
    }
        
    public void LoadInterstitialVideo()
    {
    }

    public void ShowInterstitialVideo()
    {
    }

    public void AutoCacheInterstitialVideo(bool _state)
    {
    }

    public void InterstitialVideoCacheLimit(int _limit)
    {
    }

    public void InterstitialVideoDuration(int _duration)
    {
    }

    public void LoadRewardedVideo()
    {
    }

    public void ShowRewardedVideo()
    {
    }

    public void AutoCacheRewardedVideo(bool _state)
    {
    }

    public void RewardedVideoCacheLimit(int _limit)
    {
    }
    
    /// <summary>
    /// The closeable-video flag and all panel calls, animated or not, are ignored here.
    /// </summary>
    public void SetCloseableVideo(bool _state)
    {
    }

    public void LoadPanel()
    {
    }

    public void ShowPanel(bool _animated)
    {
    }

    public void HidePanel(bool _animated)
    {
    }

    public void AutoCachePanel(bool _state)
    {
    }

    public void PanelCacheLimit(int _limit)
    {
    }

    /// <summary>
    /// Accepts an id and discards it. The Android class has no method with this name.
    /// </summary>
    public void SetGoogleAnalyticsId(string _id)
    {
    }

    #endregion

    #region CPP

    /// <summary>
    /// Capping flags and limits in this region are discarded, so setting them has no effect on
    /// anything this class does.
    /// </summary>
    public void SetCampaignCappingState(bool _state)
    {
    }
        
    public void SetCreativeCappingState(bool _state)
    {
    }

    public void SetGameCappingState(bool _state)
    {
    }
        
    public void SetCampaignInRowCappingState(bool _state)
    {
    }
        
    public void SetCreativeInRowCappingState(bool _state)
    {
    }

    public void SetGameInRowCappingState(bool _state)
    {
    }
        
    public void SetCampaignMaxLoadsCappingState(bool _state)
    {
    }
        
    public void SetCreativeMaxLoadsCappingState(bool _state)
    {
    }
        
    public void SetGameMaxLoadsCappingState(bool _state)
    {

    }
        
    public void SetCampaignsCappedByAdType(bool _state)
    {
    }
        
    public void SetCreativeCappedByAdType(bool _state)
    {
    }

    public void SetGamesCappedByAdType(bool _state)
    {
    }
        
    public void SetCampaignsInRowLimit(int _limit)
    {
    }
        
    public void SetCreativeInRowLimit(int _limit)
    {
    }
        
    public void SetGameInRowLimit(int _limit)
    {
    }
        
    public void SetCappingPerCampaign(int _limit)
    {
    }

    public void SetCappingPerCreative(int _limit)
    {
    }

    public void SetCappingPerGame(int _limit)
    {
    }

    #endregion

    #region SDK

    /// <summary>
    /// Does nothing here, the same as in the Android class.
    /// </summary>
    public void Print(string _tag, string _message)
    {
    }

    public void TrackInstall()
    {
    }
        
    /// <summary>
    /// The production id and tracking URL are ignored, including null or empty values.
    /// </summary>
    public void SetProductionAppId(string _production_app_id)
    {
    }

    public void SetInstallTrackingUrl(string _tracking_url)
    {
    }
        
    /// <summary>
    /// Name-based event registration is ignored, and the strings are not stored anywhere.
    /// </summary>
    public void SetInterstitialEvents(
        string _object,
        string _interstitialLoadedMethodName,
        string _interstitialOpenedMethodName,
        string _interstitialClickedMethodName,
        string _interstitialClosedMethodName,
        string _interstitialNoFillMethodName,
        string _interstitialErrorMethodName
        )
    {
    }

    public void SetInterstitialVideoEvents(
        string _object,
        string _interstitialVideoLoadedMethodName,
        string _interstitialVideoOpenedMethodName,
        string _interstitialVideoClosedMethodName,
        string _interstitialVideoCompletedMethodName,
        string _interstitialVideoClickedMethodName,
        string _interstitialVideoNoFillMethodName,
        string _interstitialVideoErrorMethodName
        )
    {
    }

    public void SetRewardedVideoEvents(
        string _object,
        string _rewardedVideoLoadedMethodName,
        string _rewardedVideoOpenedMethodName,
        string _rewardedVideoClosedMethodName,
        string _rewardedVideoCompletedMethodName,
        string _rewardedVideoClickedMethodName,
        string _rewardedVideoNoFillMethodName,
        string _rewardedVideoErrorMethodName
        )
    {
    }

    public void SetPanelEvents(
        string _object,
        string _panelLoaded,
        string _panelShow,
        string _panelClick,
        string _panelNoFill,
        string _panelError
        )
    {
    }
        
    /// <summary>
    /// The production app id request name is dropped, as is the delegate passed to the overload
    /// further down.
    /// </summary>
    public void SetProductionAppIdRequest(string _object, string _production_app_id_request)
    {
    }

    /// <summary>
    /// Delegates passed to these setters are neither kept nor invoked.
    /// </summary>
    public void SetInterstitialEventCallbacks(
        EventCallbackDelegate _OnInterstitialLoadedCallback,
        EventCallbackDelegate _OnInterstitialOpenedCallback,
        EventCallbackDelegate _OnInterstitialClickedCallback,
        EventCallbackDelegate _OnInterstitialClosedCallback,
        EventCallbackDelegate _OnInterstitialNoFillCallback,
        EventCallbackDelegate _OnInterstitialErrorCallback
    )
    {
    }

    public void SetInterstitialVideoEventCallbacks(
        EventCallbackDelegate _OnInterstitialVideoLoadedCallback,
        EventCallbackDelegate _OnInterstitialVideoOpenedCallback,
        EventCallbackDelegate _OnInterstitialVideoClosedCallback,
        EventCallbackDelegate _OnInterstitialVideoCompletedCallback,
        EventCallbackDelegate _OnInterstitialVideoClickedCallback,
        EventCallbackDelegate _OnInterstitialVideoNoFillCallback,
        EventCallbackDelegate _OnInterstitialVideoErrorCallback
    )
    {
    }

    public void SetRewardedVideoEventCallbacks(
            EventCallbackDelegate _OnRewardedVideoLoadedCallback,
            EventCallbackDelegate _OnRewardedVideoOpenedCallback,
            EventCallbackDelegate _OnRewardedVideoClosedCallback,
            EventCallbackDelegate _OnRewardedVideoCompletedCallback,
            EventCallbackDelegate _OnRewardedVideoClickedCallback,
            EventCallbackDelegate _OnRewardedVideoNoFillCallback,
            EventCallbackDelegate _OnRewardedVideoErrorCallback
    )
    {
    }
    
    public void SetPanelEventCallbacks(
            EventCallbackDelegate _OnPanelLoadedCallback,
            EventCallbackDelegate _OnPanelShowCallback,
            EventCallbackDelegate _OnPanelClickCallback,
            EventCallbackDelegate _OnPanelNoFillCallback,
            EventCallbackDelegate _OnPanelErrorCallback
        )
    {
    }

    public void SetProductionAppIdRequest(EventCallbackDelegate _production_app_id_request)
    {
    }

    #endregion
}
