/*
 * Forwards the ad, capping and SDK calls of InterfaceNativeBridge to a Java bridge object on
 * Android, using Unity's JNI helper classes. InitNativeBridge must run first. It reads the current
 * Unity activity and its application context, gets the Java bridge from a static getInstance call,
 * and registers callback method names on a named Unity GameObject. Each later method checks that
 * the cached Java references exist and returns silently if they don't. As a result, calls made in
 * the Editor or before initialization do nothing. Event wiring here goes only by GameObject and
 * method names, because the delegate-based setters have empty bodies.
 */
using UnityEngine;

/// <summary>
/// Holds three Java references that stay null until InitNativeBridge has run outside the Editor.
/// They are the shared state that every forwarding method checks before calling into Java.
/// </summary>
public class ElmeToAndroid : InterfaceNativeBridge
{
    /// <summary>
    /// Java object returned by the bridge class's getInstance. The forwarding methods use
    /// AndroidJavaObject.CallStatic on it, which invokes static Java methods on the object's class.
    /// </summary>
    private AndroidJavaObject nativeBridge = null;
    /// <summary>
    /// The current Unity activity, read from UnityPlayer.currentActivity. Most Load, Show, cache
    /// and connectivity calls pass it as the first Java argument.
    /// </summary>
    private AndroidJavaObject activity = null;
    /// <summary>
    /// Application context of that activity. Only LoadPanel, ShowPanel and HidePanel check it and
    /// pass it to Java.
    /// </summary>
    private AndroidJavaObject context = null;
    
    /// <summary>
    /// _obj_name is the GameObject name given to Java together with the fixed method names below.
    /// Calling this again overwrites the three cached references and registers the names again.
    /// </summary>
    public void InitNativeBridge(string _obj_name)
    {
        // Skip initialization in Editor
        if (Application.isEditor)
        {
            return;
        }
        
        // The using block disposes only the Java class handle. The activity and context objects
        // read through it are kept in fields and outlive the block.
        using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
            context = activity.Call<AndroidJavaObject>("getApplicationContext");
        }
        
        // The handlers are registered inside this block, after nativeBridge is assigned, because
        // each Set...Events method returns early while nativeBridge is null. Moving these calls
        // before the assignment would register nothing.
        using (var nativeBridgeClass = new AndroidJavaClass("com.calnenor.ane.AirCalneNor.unity.UnityBridge"))
        {
            nativeBridge = nativeBridgeClass.CallStatic<AndroidJavaObject>("getInstance", activity);
            
            // Each string names a method on the _obj_name GameObject. They are passed
            // positionally, so their order must match the parameter order of the Set...Events
            // methods; swapping two would attach a handler to the wrong event.
            SetInterstitialEvents(_obj_name, "OnInterstitialLoadedCallback", "OnInterstitialOpenedCallback", "OnInterstitialClickedCallback", "OnInterstitialClosedCallback", "OnInterstitialNoFillCallback", "OnInterstitialErrorCallback");
            SetInterstitialVideoEvents(_obj_name, "OnInterstitialVideoLoadedCallback", "OnInterstitialVideoOpenedCallback", "OnInterstitialVideoClosedCallback", "OnInterstitialVideoCompletedCallback", "OnInterstitialVideoClickedCallback", "OnInterstitialVideoNoFillCallback", "OnInterstitialVideoErrorCallback");
            SetRewardedVideoEvents(_obj_name, "OnRewardedVideoLoadedCallback", "OnRewardedVideoOpenedCallback", "OnRewardedVideoClosedCallback", "OnRewardedVideoCompletedCallback", "OnRewardedVideoClickedCallback", "OnRewardedVideoNoFillCallback", "OnRewardedVideoErrorCallback");
            SetPanelEvents(_obj_name, "OnPanelLoadedCallback", "OnPanelShowCallback", "OnPanelClickCallback", "OnPanelNoFillCallback", "OnPanelErrorCallback");
            // Registers a single method name for the production app id request, separate from the
            // four ad event groups.
            SetProductionAppIdRequest(_obj_name, "RequestProductionAppId");
        }
    }
    
    /// <summary>
    /// Calls the Java Init with the activity. If InitNativeBridge has not run, both fields are null
    /// and the call is skipped without an error or log.
    /// </summary>
    public void Init()
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("Init", activity);
    }

    #region Connectivity

    /// <summary>
    /// The Connectivity methods pass the activity and the integer unchanged. No range check or unit
    /// conversion happens here, so zero or negative values reach Java as given.
    /// </summary>
    public void AutoCacheDelayFailed(int _delay)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("AutoCacheDelayFailed", activity, _delay);
    }

    public void AutoCacheDelayIdle(int _delay)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("AutoCacheDelayIdle", activity, _delay);
    }

    public void AutoCacheDelaySuccess(int _delay)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("AutoCacheDelaySuccess", activity, _delay);
    }

    public void ConnectionSpeedLimit(int _limit)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("ConnectionSpeedLimit", activity, _limit);
    }

    #endregion

    #region Ads

    /// <summary>
    /// Forwards the flag together with the activity.
    /// </summary>
    public void SetCloseableVideo(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCloseableVideo", activity, _state);
    }

    /// <summary>
    /// Unlike most calls in this region, this passes only the flag and not the activity, yet it
    /// still returns early when the activity is null.
    /// </summary>
    public void SetDebugMode(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetDebugMode", _state);
    }

    /// <summary>
    /// Load and Show are separate Java calls. This class tracks no load state, so calling Show
    /// before a load has finished is passed through unchanged.
    /// </summary>
    public void LoadInterstitial()
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("LoadInterstitial", activity);
    }

    public void ShowInterstitial()
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("ShowInterstitial", activity);
    }

    /// <summary>
    /// Cache flags and limits are forwarded with the activity exactly as given. A zero or negative
    /// limit is not rejected here.
    /// </summary>
    public void AutoCacheInterstitial(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("AutoCacheInterstitial", activity, _state);
    }

    public void InterstitialCacheLimit(int _limit)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("InterstitialCacheLimit", activity, _limit);
    }

    public void LoadInterstitialVideo()
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("LoadInterstitialVideo", activity);
    }

    public void ShowInterstitialVideo()
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("ShowInterstitialVideo", activity);
    }

    public void AutoCacheInterstitialVideo(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("AutoCacheInterstitialVideo", activity, _state);
    }

    public void InterstitialVideoCacheLimit(int _limit)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("InterstitialVideoCacheLimit", activity, _limit);
    }
    
    /// <summary>
    /// Sends only the duration, without the activity, though the activity null check still applies.
    /// </summary>
    public void InterstitialVideoDuration(int _duration)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("InterstitialVideoDuration", _duration);
    }

    /// <summary>
    /// The same separate load and show pair as the interstitial calls, routed to the rewarded video
    /// Java methods.
    /// </summary>
    public void LoadRewardedVideo()
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("LoadRewardedVideo", activity);
    }

    public void ShowRewardedVideo()
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("ShowRewardedVideo", activity);
    }

    public void AutoCacheRewardedVideo(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("AutoCacheRewardedVideo", activity, _state);
    }

    public void RewardedVideoCacheLimit(int _limit)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("RewardedVideoCacheLimit", activity, _limit);
    }

    /// <summary>
    /// LoadPanel, ShowPanel and HidePanel also require the application context and pass it after
    /// the activity. If getApplicationContext had returned null, only these three calls are skipped
    /// while the others still go through.
    /// </summary>
    public void LoadPanel()
    {
        if (null == nativeBridge || null == activity || null == context)
        {
            return;
        }
        nativeBridge.CallStatic("LoadPanel", activity, context);
    }

    /// <summary>
    /// _animated is passed as the third Java argument, after the activity and context.
    /// </summary>
    public void ShowPanel(bool _animated)
    {
        if (null == nativeBridge || null == activity || null == context)
        {
            return;
        }
        nativeBridge.CallStatic("ShowPanel", activity, context, _animated);
    }

    public void HidePanel(bool _animated)
    {
        if (null == nativeBridge || null == activity || null == context)
        {
            return;
        }
        nativeBridge.CallStatic("HidePanel", activity, context, _animated);
    }

    /// <summary>
    /// The panel's cache flag and cache limit take only the activity, not the context, so they do
    /// not depend on the context lookup.
    /// </summary>
    public void AutoCachePanel(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("AutoCachePanel", activity, _state);
    }

    public void PanelCacheLimit(int _limit)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("PanelCacheLimit", activity, _limit);
    }

    #endregion

    #region CPP

    /// <summary>
    /// Every call in the CPP region forwards one bool or int with no activity argument. Each one
    /// still returns early until InitNativeBridge has set both nativeBridge and activity.
    /// </summary>
    public void SetCampaignCappingState(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCampaignCappingState", _state);
    }

    public void SetCreativeCappingState(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCreativeCappingState", _state);
    }

    public void SetGameCappingState(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetGameCappingState", _state);
    }

    public void SetCampaignInRowCappingState(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCampaignInRowCappingState", _state);
    }

    public void SetCreativeInRowCappingState(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCreativeInRowCappingState", _state);
    }

    public void SetGameInRowCappingState(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetGameInRowCappingState", _state);
    }

    public void SetCampaignMaxLoadsCappingState(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCampaignMaxLoadsCappingState", _state);
    }

    public void SetCreativeMaxLoadsCappingState(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCreativeMaxLoadsCappingState", _state);
    }

    public void SetGameMaxLoadsCappingState(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetGameMaxLoadsCappingState", _state);
    }

    public void SetCampaignsCappedByAdType(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCampaignsCappedByAdType", _state);
    }

    public void SetCreativeCappedByAdType(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCreativeCappedByAdType", _state);
    }

    public void SetGamesCappedByAdType(bool _state)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetGamesCappedByAdType", _state);
    }

    /// <summary>
    /// In-row limits and per-item capping values are sent as raw ints, with no check here for zero
    /// or negative values.
    /// </summary>
    public void SetCampaignsInRowLimit(int _limit)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCampaignsInRowLimit", _limit);
    }

    public void SetCreativeInRowLimit(int _limit)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCreativeInRowLimit", _limit);
    }

    public void SetGameInRowLimit(int _limit)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetGameInRowLimit", _limit);
    }

    public void SetCappingPerCampaign(int _limit)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCappingPerCampaign", _limit);
    }

    public void SetCappingPerCreative(int _limit)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCappingPerCreative", _limit);
    }

    public void SetCappingPerGame(int _limit)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetCappingPerGame", _limit);
    }

    #endregion

    #region SDK

    /// <summary>
    /// Empty here, so messages passed to Print are neither logged nor forwarded to Java.
    /// </summary>
    public void Print(string _tag, string _message)
    {
    }

    /// <summary>
    /// Empty. This class makes no Java call for it.
    /// </summary>
    public void TrackInstall()
    {
    }

    /// <summary>
    /// Passes the id string alone. A null or empty string is forwarded without a check.
    /// </summary>
    public void SetProductionAppId(string _production_app_id)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetProductionAppId", _production_app_id);
    }

    /// <summary>
    /// The Java method invoked is SetTrackingUrl, a different name from this wrapper, so searching
    /// Java by the C# name will not find it.
    /// </summary>
    public void SetInstallTrackingUrl(string _tracking_url)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("SetTrackingUrl", _tracking_url);
    }
        
    /// <summary>
    /// Being public, it can also re-register names after InitNativeBridge. These registration calls
    /// use lower-case Java method names and pass no activity, only the GameObject name and one
    /// method name per event. Interstitial takes six names in the order loaded, opened, clicked,
    /// closed, no fill, error.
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
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("setInterstitialEvents",
            _object,
            _interstitialLoadedMethodName,
            _interstitialOpenedMethodName,
            _interstitialClickedMethodName,
            _interstitialClosedMethodName,
            _interstitialNoFillMethodName,
            _interstitialErrorMethodName
            );
    }

    /// <summary>
    /// Takes seven names, adding a completed event, in the order loaded, opened, closed, completed,
    /// clicked, no fill, error. Here closed comes before clicked, unlike the interstitial group
    /// where clicked comes first.
    /// </summary>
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
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("setInterstitialVideoEvents",
            _object,
            _interstitialVideoLoadedMethodName,
            _interstitialVideoOpenedMethodName,
            _interstitialVideoClosedMethodName,
            _interstitialVideoCompletedMethodName,
            _interstitialVideoClickedMethodName,
            _interstitialVideoNoFillMethodName,
            _interstitialVideoErrorMethodName
            );
    }

    /// <summary>
    /// Uses the same seven-name order as the interstitial video group, sent to the rewarded video
    /// Java setter.
    /// </summary>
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
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("setRewardedVideoEvents",
            _object,
            _rewardedVideoLoadedMethodName,
            _rewardedVideoOpenedMethodName,
            _rewardedVideoClosedMethodName,
            _rewardedVideoCompletedMethodName,
            _rewardedVideoClickedMethodName,
            _rewardedVideoNoFillMethodName,
            _rewardedVideoErrorMethodName
            );
    }

    /// <summary>
    /// Takes five names: loaded, show, click, no fill and error. The panel group has no closed or
    /// completed event.
    /// </summary>
    public void SetPanelEvents(
        string _object,
        string _panelLoaded,
        string _panelShow,
        string _panelClick,
        string _panelNoFill,
        string _panelError
        )
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("setPanelEvents",
            _object,
            _panelLoaded,
            _panelShow,
            _panelClick,
            _panelNoFill,
            _panelError
            );
    }
        
    /// <summary>
    /// This string overload registers a method name with Java. The delegate overload further down
    /// is empty in this class.
    /// </summary>
    public void SetProductionAppIdRequest(string _object, string _production_app_id_request)
    {
        if (null == nativeBridge || null == activity)
        {
            return;
        }
        nativeBridge.CallStatic("setProductionAppIdRequest",
            _object, 
            _production_app_id_request
            );
    }

    /// <summary>
    /// The delegate-based setters have empty bodies here. Delegates passed to them are ignored, so
    /// on Android event handling relies on the name-based registration done in InitNativeBridge.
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

    /// <summary>
    /// Empty delegate overload. InitNativeBridge uses the string overload instead.
    /// </summary>
    public void SetProductionAppIdRequest(EventCallbackDelegate _production_app_id_request)
    {
    }

    #endregion
}
