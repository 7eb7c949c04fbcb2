/*
 * A Unity component that connects game code to a platform ad and install-tracking bridge and turns
 * the bridge's string callbacks into static C# events. The bridge is chosen once per process:
 * `ElmeToAndroid` on Android and `ElmeToDummy` on any other platform. Game code reaches the
 * component through the lazily created `Instance` singleton. It then calls `InitNativeBridge`,
 * which hands over the GameObject name and registers callbacks, and `Init`. Load, show and panel
 * calls are ignored until `Init` has run, while configuration, capping, tracking and debug setters
 * forward to the bridge at any time. Events come back through the `On...Callback` methods, which
 * wrap the message in an `ElmeToEvent` and raise the matching static event only when it has
 * subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using CalneNor.Ads;

public class ElmeTo : MonoBehaviour {

	/// <summary>
	/// Static, so one bridge is shared by every component of this class and is picked by the static
	/// initializer before first use. Since the platform check happens only here, any per-platform
	/// difference must live in the two bridge classes, not in the methods below.
	/// </summary>
	private static InterfaceNativeBridge elmeTo = Application.platform == RuntimePlatform.Android ? new ElmeToAndroid() : new ElmeToDummy();
	/// <summary>
	/// Static and written only by `Init`, and it is never reset. It gates every load, show and
	/// panel call, so those calls do nothing until `Init` has succeeded once in this process.
	/// </summary>
	private static bool is_initialized = false;
	/// <summary>
	/// The singleton slot, written only through `SetInstance`. `InitNativeBridge` reads its
	/// GameObject name, so it must be non-null before that call.
	/// </summary>
	public static ElmeTo instance = null;

	/// <summary>
	/// The first component to wake claims the singleton. A later one destroys its whole GameObject,
	/// including any other components on it, so a copy placed in a scene that loads afterwards
	/// removes itself instead of replacing the original.
	/// </summary>
	void Awake ()
	{		
		if( instance == null )
		{
			SetInstance(this);
		}
		else
		{
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Lazily builds the singleton when none exists. `AddComponent` inside `Create` runs `Awake` at
	/// once, and `Awake` already registers the new component, so this `SetInstance` call assigns
	/// the same object a second time.
	/// </summary>
	public static ElmeTo Instance 
	{
		get { 
			if (instance == null) {
				SetInstance(Create());
			}
			return instance; 
		}
	}

	/// <summary>
	/// `DontDestroyOnLoad` keeps the singleton's GameObject alive across scene loads. As a result,
	/// the object whose name is sent to the bridge in `InitNativeBridge` stays in place for later
	/// callbacks.
	/// </summary>
	static void SetInstance(ElmeTo _instance)
	{
		instance = _instance;
		DontDestroyOnLoad (instance.gameObject);
	}

	/// <summary>
	/// Returns null when a singleton already exists, so direct callers must handle null. `Instance`
	/// only calls it while `instance` is null, so it always gets a component back.
	/// </summary>
	public static ElmeTo Create()
	{
		if( instance == null )
		{
			// This name is what `InitNativeBridge` passes to the bridge whenever the singleton was
			// built here rather than placed in a scene.
			GameObject go = new GameObject ("ElmeToEvents");
			return go.AddComponent<ElmeTo> ();
		}
		return null;
	}

	/// <summary>
	/// The events are static, so subscriptions belong to the class rather than to a component and
	/// survive a duplicate being destroyed in `Awake`. They are raised only by the callback methods
	/// below, one event per callback.
	/// </summary>
	public static event Action<ElmeToEvent> OnInterstitialLoaded;
	public static event Action<ElmeToEvent> OnInterstitialOpened;
	public static event Action<ElmeToEvent> OnInterstitialClicked;
	public static event Action<ElmeToEvent> OnInterstitialClosed;
	public static event Action<ElmeToEvent> OnInterstitialNoFill;
	public static event Action<ElmeToEvent> OnInterstitialError;

	public static event Action<ElmeToEvent> OnInterstitialVideoLoaded;
	public static event Action<ElmeToEvent> OnInterstitialVideoOpened;
	public static event Action<ElmeToEvent> OnInterstitialVideoClosed;
	public static event Action<ElmeToEvent> OnInterstitialVideoCompleted;
	public static event Action<ElmeToEvent> OnInterstitialVideoClicked;
	public static event Action<ElmeToEvent> OnInterstitialVideoNoFill;
	public static event Action<ElmeToEvent> OnInterstitialVideoError;

	public static event Action<ElmeToEvent> OnRewardedVideoLoaded;
	public static event Action<ElmeToEvent> OnRewardedVideoOpened;
	public static event Action<ElmeToEvent> OnRewardedVideoClosed;
	public static event Action<ElmeToEvent> OnRewardedVideoCompleted;
	public static event Action<ElmeToEvent> OnRewardedVideoClicked;
	public static event Action<ElmeToEvent> OnRewardedVideoNoFill;
	public static event Action<ElmeToEvent> OnRewardedVideoError;

	public static event Action<ElmeToEvent> OnPanelLoaded;
	public static event Action<ElmeToEvent> OnPanelShow;
	public static event Action<ElmeToEvent> OnPanelClick;
	public static event Action<ElmeToEvent> OnPanelNoFill;
	public static event Action<ElmeToEvent> OnPanelError;

	/*----------------------------------------------------------------------*/
	/* CALLBACKS */
	/*----------------------------------------------------------------------*/
	public void OnInterstitialLoadedCallback(string _message)
	{
		// Every callback follows this pattern. With no subscriber the native message is dropped
		// without building an event. Otherwise `parseEvent` pairs the fixed event id with the raw
		// message string, unchanged.
		if (OnInterstitialLoaded != null) OnInterstitialLoaded (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_LOADED, _message));
	}
	public void OnInterstitialOpenedCallback(string _message)
	{
		if (OnInterstitialOpened != null) OnInterstitialOpened (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_OPENED, _message));
	}
	public void OnInterstitialClickedCallback(string _message)
	{
		if (OnInterstitialClicked != null) OnInterstitialClicked (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_CLICKED, _message));
	}
	public void OnInterstitialClosedCallback(string _message)
	{
		if (OnInterstitialClosed != null) OnInterstitialClosed (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_CLOSED, _message));
	}
	public void OnInterstitialNoFillCallback(string _message)
	{
		if (OnInterstitialNoFill != null) OnInterstitialNoFill (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_NOFILL, _message));
	}
	public void OnInterstitialErrorCallback(string _message)
	{
		if (OnInterstitialError != null) OnInterstitialError (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_ERROR, _message));
	}

	/// <summary>
	/// The interstitial video group adds a `Completed` event that plain interstitials lack, giving
	/// seven callbacks, and `setEventCallbacks` passes them in this same order.
	/// </summary>
	public void OnInterstitialVideoLoadedCallback(string _message)
	{
		if (OnInterstitialVideoLoaded != null) OnInterstitialVideoLoaded (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_VIDEO_LOADED, _message));
	}
	public void OnInterstitialVideoOpenedCallback(string _message)
	{
		if (OnInterstitialVideoOpened != null) OnInterstitialVideoOpened (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_VIDEO_OPENED, _message));
	}
	public void OnInterstitialVideoClosedCallback(string _message)
	{
		if (OnInterstitialVideoClosed != null) OnInterstitialVideoClosed (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_VIDEO_CLOSED, _message));
	}
	public void OnInterstitialVideoCompletedCallback(string _message)
	{
		if (OnInterstitialVideoCompleted != null) OnInterstitialVideoCompleted (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_VIDEO_COMPLETED, _message));
	}
	public void OnInterstitialVideoClickedCallback(string _message)
	{
		if (OnInterstitialVideoClicked != null) OnInterstitialVideoClicked (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_VIDEO_CLICKED, _message));
	}
	public void OnInterstitialVideoNoFillCallback(string _message)
	{
		if (OnInterstitialVideoNoFill != null) OnInterstitialVideoNoFill (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_VIDEO_NOFILL, _message));
	}
	public void OnInterstitialVideoErrorCallback(string _message)
	{
		if (OnInterstitialVideoError != null) OnInterstitialVideoError (parseEvent (ElmeToEvent.eventId.INTERSTITIAL_VIDEO_ERROR, _message));
	}

	/// <summary>
	/// The rewarded video group mirrors the interstitial video group one to one, with seven
	/// callbacks, each tagged with its own `REWARDED_VIDEO` event id.
	/// </summary>
	public void OnRewardedVideoLoadedCallback(string _message)
	{
		if (OnRewardedVideoLoaded != null) OnRewardedVideoLoaded (parseEvent (ElmeToEvent.eventId.REWARDED_VIDEO_LOADED, _message));
	}
	public void OnRewardedVideoOpenedCallback(string _message)
	{
		if (OnRewardedVideoOpened != null) OnRewardedVideoOpened (parseEvent (ElmeToEvent.eventId.REWARDED_VIDEO_OPENED, _message));
	}

	public void OnRewardedVideoClosedCallback(string _message)
	{
		if (OnRewardedVideoClosed != null) OnRewardedVideoClosed (parseEvent (ElmeToEvent.eventId.REWARDED_VIDEO_CLOSED, _message));
	}

	public void OnRewardedVideoCompletedCallback(string _message)
	{
		if (OnRewardedVideoCompleted != null) OnRewardedVideoCompleted (parseEvent (ElmeToEvent.eventId.REWARDED_VIDEO_COMPLETED, _message));
	}
	public void OnRewardedVideoClickedCallback(string _message)
	{
		if (OnRewardedVideoClicked != null) OnRewardedVideoClicked (parseEvent (ElmeToEvent.eventId.REWARDED_VIDEO_CLICKED, _message));
	}
	public void OnRewardedVideoNoFillCallback(string _message)
	{
		if (OnRewardedVideoNoFill != null) OnRewardedVideoNoFill (parseEvent (ElmeToEvent.eventId.REWARDED_VIDEO_NOFILL, _message));
	}
	public void OnRewardedVideoErrorCallback(string _message)
	{
		if (OnRewardedVideoError != null) OnRewardedVideoError (parseEvent (ElmeToEvent.eventId.REWARDED_VIDEO_ERROR, _message));
	}
	/// <summary>
	/// The panel group has five callbacks, with `Show` and `Click` in place of opened, closed and
	/// completed, matching the five delegates given to `SetPanelEventCallbacks`.
	/// </summary>
	public void OnPanelLoadedCallback(string _message)
	{
		if (OnPanelLoaded != null) OnPanelLoaded (parseEvent (ElmeToEvent.eventId.PANEL_LOADED, _message));
	}
	public void OnPanelShowCallback(string _message)
	{
		if (OnPanelShow != null) OnPanelShow (parseEvent (ElmeToEvent.eventId.PANEL_SHOW, _message));
	}
	public void OnPanelClickCallback(string _message)
	{
		if (OnPanelClick != null) OnPanelClick (parseEvent (ElmeToEvent.eventId.PANEL_CLICK, _message));
	}
	public void OnPanelNoFillCallback(string _message)
	{
		if (OnPanelNoFill != null) OnPanelNoFill (parseEvent (ElmeToEvent.eventId.PANEL_NOFILL, _message));
	}
	public void OnPanelErrorCallback(string _message)
	{
		if (OnPanelError != null) OnPanelError (parseEvent (ElmeToEvent.eventId.PANEL_ERROR, _message));
	}
	/*----------------------------------------------------------------------*/
	/* END CALLBACKS */
	/*----------------------------------------------------------------------*/

	// request the android use the production app id instead of the debug one
	public void RequestProductionAppId(string _message)
	{
		// This method is handed to the bridge in `setEventCallbacks`, and the bridge invokes it.
		// The `_message` argument is ignored. Nothing is sent until a singleton exists, and the id
		// is read from `CalneNor.AppConfig.production_app_id` at call time, not cached here.
		if (elmeTo != null && instance != null)
		{
			elmeTo.SetProductionAppId(CalneNor.AppConfig.production_app_id);
		}
	}

	/// <summary>
	/// Despite its name, it does no parsing: it only passes the id and the message as-is to the
	/// `ElmeToEvent` constructor.
	/// </summary>
	private ElmeToEvent parseEvent(ElmeToEvent.eventId _event, string _message)
	{
		return new ElmeToEvent (_event, _message);
	}

	/*----------------------------------------------------------------------*/
	/* NATIVE METHODS */
	/*----------------------------------------------------------------------*/

	public void InitNativeBridge() 
	{
		// Reads the name from `instance`, not `this`, so `instance` must already be set, for
		// example by reading `Instance` first. Otherwise `instance.gameObject` throws. This method
		// is not gated by `is_initialized` and can run before `Init`.
		if (elmeTo != null)
		{
			// send this game object name to support callbacks
			// note that we need this name to set callbacks

			elmeTo.InitNativeBridge(instance.gameObject.name);

			// set the callbacks after you've sent the go name.
			setEventCallbacks();
		}
	}

	// Initialize native classes
	public void Init()
	{
		// A one-shot method: later calls are no-ops. The flag is set only after the bridge's
		// `Init` returns, so if that call throws the flag stays false and a later `Init` tries
		// again.
		if (!is_initialized && elmeTo != null)
		{
			elmeTo.Init();
			is_initialized = true;
		}
	}

	// auto cache on failed loading
	public void AutoCacheDelayFailed(int _delay)
	{
		// The three auto-cache delay setters forward the int unchanged with no range check; any
		// bounds or units are up to the bridge.
		if (elmeTo != null)
		{
			elmeTo.AutoCacheDelayFailed(_delay);
		}
	}

	// auto cache on idle state
	public void AutoCacheDelayIdle(int _delay)
	{
		if (elmeTo != null)
		{
			elmeTo.AutoCacheDelayIdle (_delay);
		}
	}

	// auto cache on success loading
	public void AutoCacheDelaySuccess(int _delay)
	{
		if (elmeTo != null)
		{
			elmeTo.AutoCacheDelaySuccess (_delay);
		}
	}

	// connection speed for loading promotions
	public void ConnectionSpeedLimit(int _limit)
	{
		// Forwarded without checks and without waiting for `Init`, like every setter that tests
		// only `elmeTo`.
		if (elmeTo != null)
		{
			elmeTo.ConnectionSpeedLimit(_limit);
		}
	}

	// activate debug mode
	public void SetDebugMode(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.SetDebugMode(_state);
		}
	}

	// load a interstitial ad
	public void LoadInterstitial()
	{
		// Before `Init` has run, this and the other load and show calls do nothing. No no-fill or
		// error event is raised, so a listener waiting for one will never hear back.
		if (is_initialized && elmeTo != null)
		{
			elmeTo.LoadInterstitial();
		}
	}

	// show a interstitial ad
	public void ShowInterstitial()
	{
		if (is_initialized && elmeTo != null)
		{
			elmeTo.ShowInterstitial();
		}
	}

	// load a interstitial video ad
	public void LoadInterstitialVideo()
	{
		if (is_initialized && elmeTo != null)
		{
			elmeTo.LoadInterstitialVideo();
		}
	}

	// show a interstitial video ad
	public void ShowInterstitialVideo()
	{
		if (is_initialized && elmeTo != null)
		{
			elmeTo.ShowInterstitialVideo();
		}
	}

	// load a rewarded video ad
	public void LoadRewardedVideo()
	{
		if (is_initialized && elmeTo != null)
		{
			elmeTo.LoadRewardedVideo();
		}
	}

	// show a rewarded video ad
	public void ShowRewardedVideo()
	{
		if (is_initialized && elmeTo != null)
		{
			elmeTo.ShowRewardedVideo();
		}
	}

	// auto cache d sistema de interstitial
	public void AutoCacheInterstitial(bool _state)
	{
		// Cache toggles and cache limits skip the `is_initialized` check, so they can be set
		// before `Init` as well as after.
		if (elmeTo != null)
		{
			elmeTo.AutoCacheInterstitial(_state);
		}
	}

	// max number of interstitials that the system will cache on 24 cap
	public void InterstitialCacheLimit(int _limit)
	{
		if (elmeTo != null)
		{
			elmeTo.InterstitialCacheLimit(_limit);
		}
	}

	// auto cache of interstitial video system
	public void AutoCacheInterstitialVideo(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.AutoCacheInterstitialVideo (_state);
		}
	}

	// max number of interstitial videos that the system will cache on 24 cap
	public void InterstitialVideoCacheLimit(int _limit)
	{
		if (elmeTo != null)
		{
			elmeTo.InterstitialVideoCacheLimit (_limit);
		}
	}

	// interstitial video closing button delay
	public void InterstitialVideoDuration(int _duration)
	{
		// The duration is forwarded as given; nothing here checks it against the video length or
		// against zero.
		if (elmeTo != null)
		{
			elmeTo.InterstitialVideoDuration(_duration);
		}
	}

	// auto cache of rewarded video system
	public void AutoCacheRewardedVideo(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.AutoCacheRewardedVideo (_state);
		}
	}

	// max number of rewarded videos that the system will cache on 24 cap
	public void RewardedVideoCacheLimit(int _limit)
	{
		if (elmeTo != null)
		{
			elmeTo.RewardedVideoCacheLimit (_limit);
		}
	}

	// instantly close the rewarded video ad after timer
	public void SetCloseableVideo (bool _state) 
	{
		// The flag is passed straight to the bridge, and this class keeps no copy of it.
		if (elmeTo != null)
		{
			elmeTo.SetCloseableVideo(_state);
		}
	}

	/*----------------------------------------------------------------------*/
	/* PANEL SYSTEM */
	/*----------------------------------------------------------------------*/

	// load a panel system
	public void LoadPanel()
	{
		// Panel load, show and hide use the same `Init` gate as the ads. The `_animated` flag is
		// passed through unchanged to show and hide.
		if (is_initialized && elmeTo != null)
		{
			elmeTo.LoadPanel();
		}
	}

	// show a panel system
	public void ShowPanel(bool _animated)
	{
		if (is_initialized && elmeTo != null)
		{
			elmeTo.ShowPanel(_animated);
		}
	}

	// hide a panel system
	public void HidePanel(bool _animated)
	{
		if (is_initialized && elmeTo != null)
		{
			elmeTo.HidePanel(_animated);
		}
	}

	// auto cache of panel system
	public void AutoCachePanel(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.AutoCachePanel(_state);
		}
	}

	// max number of panel promotions that the system will cache on 24 cap
	public void PanelCacheLimit(int _limit)
	{
		if (elmeTo != null)
		{
			elmeTo.PanelCacheLimit(_limit);
		}
	}

	/*----------------------------------------------------------------------*/
	/* CAMPAIGN CAP FILTERS */
	/*----------------------------------------------------------------------*/

	// campaign max loads filter
	public void SetCampaignCappingState(bool _state)
	{
		// Each capping toggle reaches its own bridge method. For example,
		// `SetCampaignCappingState` and `SetCampaignMaxLoadsCappingState` make different calls, so
		// each flag must be set on its own. None of them waits for `Init`.
		if (elmeTo != null)
		{
			elmeTo.SetCampaignCappingState(_state);
		}
	}

	// creative max loads filter
	public void SetCreativeCappingState(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.SetCreativeCappingState(_state);
		}
	}

	// game max loads filter
	public void SetGameCappingState(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.SetGameCappingState(_state);
		}
	}

	// campaign in a row filter
	public void SetCampaignInRowCappingState(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.SetCampaignInRowCappingState(_state);
		}
	}

	// creative in a row filter
	public void SetCreativeInRowCappingState(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.SetCreativeInRowCappingState(_state);
		}
	}

	// game in a row filter
	public void SetGameInRowCappingState(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.SetGameInRowCappingState(_state);
		}
	}

	// campaign max loads filter
	public void SetCampaignMaxLoadsCappingState(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.SetCampaignMaxLoadsCappingState(_state);
		}
	}

	// creative max loads filter
	public void SetCreativeMaxLoadsCappingState(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.SetCreativeMaxLoadsCappingState(_state);
		}
	}

	// game max loads filter
	public void SetGameMaxLoadsCappingState(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.SetGameMaxLoadsCappingState(_state);
		}
	}

	// campaign cap applied by ad type
	public void SetCampaignsCappedByAdType(bool _state)
	{
		// The by-ad-type toggles forward a bool per entity kind (campaign, creative, game), with
		// one bridge call each.
		if (elmeTo != null)
		{
			elmeTo.SetCampaignsCappedByAdType(_state);
		}
	}

	// creative cap applied by ad type
	public void SetCreativeCappedByAdType(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.SetCreativeCappedByAdType(_state);
		}
	}

	// game cap applied by ad type
	public void SetGamesCappedByAdType(bool _state)
	{
		if (elmeTo != null)
		{
			elmeTo.SetGamesCappedByAdType(_state);
		}
	}

	// campaign's in a row cap limit
	public void SetCampaignsInRowLimit(int _limit)
	{
		// The in-a-row limits take the int unvalidated, so zero or negative values reach the
		// bridge as given.
		if (elmeTo != null)
		{
			elmeTo.SetCampaignsInRowLimit(_limit);
		}
	}

	// creative's in a row cap limit
	public void SetCreativeInRowLimit(int _limit)
	{
		if (elmeTo != null)
		{
			elmeTo.SetCreativeInRowLimit(_limit);
		}
	}

	// game's in a row cap limit
	public void SetGameInRowLimit(int _limit)
	{
		if (elmeTo != null)
		{
			elmeTo.SetGameInRowLimit(_limit);
		}
	}

	// general cap for campaigns
	public void SetCappingPerCampaign(int _limit)
	{
		// The per-entity caps are likewise forwarded unchanged; this class stores none of them, so
		// reading one back is not possible here.
		if (elmeTo != null)
		{
			elmeTo.SetCappingPerCampaign(_limit);
		}
	}

	// general cap for creatives
	public void SetCappingPerCreative(int _limit)
	{
		if (elmeTo != null)
		{
			elmeTo.SetCappingPerCreative(_limit);
		}
	}

	// general cap for games
	public void SetCappingPerGame(int _limit)
	{
		if (elmeTo != null)
		{
			elmeTo.SetCappingPerGame(_limit);
		}
	}

	// print a debug message
	public void Print(string _tag, string _message)
	{
		// Works before `Init` because it tests only `elmeTo`. Both strings are passed unchanged,
		// null included.
		if (elmeTo != null)
		{
			elmeTo.Print(_tag, _message);
		}
	}

	/*----------------------------------------------------------------------*/
	/* TRACKING SYSTEM */
	/*----------------------------------------------------------------------*/

	// track the game install for analytics (boost)
	public void TrackInstall()
	{
		// Not gated by `Init`. Whether `SetInstallTrackingUrl` must come first is decided by the
		// bridge, not here.
		if (elmeTo != null)
		{
			elmeTo.TrackInstall();
		}
	}

	// track the game install for analytics (boost) with a custom url
	public void SetInstallTrackingUrl(string _tracking_url)
	{
		if (elmeTo != null)
		{
			// The URL string goes to the bridge unchanged, with no format check here.
			elmeTo.SetInstallTrackingUrl(_tracking_url);
		}
	}

	/*----------------------------------------------------------------------*/
	/* CALLBACK SYSTEM */
	/*----------------------------------------------------------------------*/
	public void setEventCallbacks()
	{
		// Each method group becomes a delegate bound to this component and is held by the bridge.
		// All the callbacks share one string-taking signature, so a swapped position in these
		// lists would still compile but would route a native event to the wrong C# event.
		if (elmeTo != null)
		{
			elmeTo.SetInterstitialEventCallbacks(OnInterstitialLoadedCallback, 
				OnInterstitialOpenedCallback,
				OnInterstitialClickedCallback,
				OnInterstitialClosedCallback,
				OnInterstitialNoFillCallback,
				OnInterstitialErrorCallback);

			// Seven delegates here and for rewarded video, six for interstitials and five for the
			// panel, matching each group's event list.
			elmeTo.SetInterstitialVideoEventCallbacks(OnInterstitialVideoLoadedCallback, OnInterstitialVideoOpenedCallback,
				OnInterstitialVideoClosedCallback,
				OnInterstitialVideoCompletedCallback,
				OnInterstitialVideoClickedCallback,
				OnInterstitialVideoNoFillCallback,
				OnInterstitialVideoErrorCallback);

			elmeTo.SetRewardedVideoEventCallbacks(OnRewardedVideoLoadedCallback, OnRewardedVideoOpenedCallback,
				OnRewardedVideoClosedCallback,
				OnRewardedVideoCompletedCallback,
				OnRewardedVideoClickedCallback,
				OnRewardedVideoNoFillCallback,
				OnRewardedVideoErrorCallback);

			elmeTo.SetPanelEventCallbacks(OnPanelLoadedCallback, OnPanelShowCallback,
				OnPanelClickCallback,
				OnPanelNoFillCallback,
				OnPanelErrorCallback);

			// retrieve production ids
			elmeTo.SetProductionAppIdRequest(RequestProductionAppId);
		}
	}
}
