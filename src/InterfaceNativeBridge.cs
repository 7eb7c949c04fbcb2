/// <summary>
/// Declares what a bridge to the native ad SDK must provide: setup, loading, caching and showing of
/// four ad formats (interstitial, interstitial video, rewarded video, panel), plus
/// frequency-capping switches and limits, logging and install tracking. Results come back one of
/// two ways. By name, Set...Events registers a receiving object and one method name per outcome. By
/// delegate, Set...EventCallbacks registers one EventCallbackDelegate per outcome. Within each
/// group the parameters follow the order of that format's members in ElmeToEvent.eventId.
/// </summary>
internal interface InterfaceNativeBridge
{
	/// <summary>
	/// Takes a receiving object name, the kind of value Utils.ELMETO_OBJECT_NAME holds; the
	/// interface itself fixes no order between this call and Init.
	/// </summary>
	void InitNativeBridge(string _obj_name);
	void Init();

	/// <summary>
	/// The three AutoCacheDelay methods each take a delay for one result of a cache attempt
	/// (failed, idle, success), so each result can wait a different time before the next try.
	/// </summary>
	void AutoCacheDelayFailed(int _delay);
	void AutoCacheDelayIdle(int _delay);
	void AutoCacheDelaySuccess(int _delay);
	void ConnectionSpeedLimit(int _limit);
	void SetDebugMode(bool _state);

	void LoadInterstitial();
	void ShowInterstitial();
	void AutoCacheInterstitial(bool _state);
	void InterstitialCacheLimit(int _limit);

	void LoadInterstitialVideo();
	void ShowInterstitialVideo();
	void AutoCacheInterstitialVideo(bool _state);
	void InterstitialVideoCacheLimit(int _limit);
	void InterstitialVideoDuration(int _duration);

	void LoadRewardedVideo();
	void ShowRewardedVideo();
	void AutoCacheRewardedVideo(bool _state);
	void RewardedVideoCacheLimit(int _limit);
	void SetCloseableVideo(bool _state);

	void LoadPanel();
	void ShowPanel(bool _animated);
	void HidePanel(bool _animated);
	void AutoCachePanel(bool _state);
	void PanelCacheLimit(int _limit);

	/// <summary>
	/// Capping is split by scope (campaign, creative, game) and by rule: overall, in a row, max
	/// loads and by ad type. The boolean setters switch each rule on or off, and the int setters
	/// below supply the in-row and per-item limits.
	/// </summary>
	void SetCampaignCappingState(bool _state);
	void SetCreativeCappingState(bool _state);
	void SetGameCappingState(bool _state);
	void SetCampaignInRowCappingState(bool _state);
	void SetCreativeInRowCappingState(bool _state);
	void SetGameInRowCappingState(bool _state);
	void SetCampaignMaxLoadsCappingState(bool _state);
	void SetCreativeMaxLoadsCappingState(bool _state);
	void SetGameMaxLoadsCappingState(bool _state);
	void SetCampaignsCappedByAdType(bool _state);
	void SetCreativeCappedByAdType(bool _state);
	void SetGamesCappedByAdType(bool _state);
	void SetCampaignsInRowLimit(int _limit);
	void SetCreativeInRowLimit(int _limit);
	void SetGameInRowLimit(int _limit);
	void SetCappingPerCampaign(int _limit);
	void SetCappingPerCreative(int _limit);
	void SetCappingPerGame(int _limit);

	void Print(string _tag, string _message);
	void TrackInstall();
	void SetProductionAppId(string _production_app_id);
	void SetInstallTrackingUrl(string _tracking_url);

	/// <summary>
	/// Name-based registration: each string after _object is one method name on that object, given
	/// in the same order as the Utils METHOD_NAME constants for the format.
	/// </summary>
	void SetInterstitialEvents(string _object, string _interstitialLoadedMethodName, string _interstitialOpenedMethodName, string _interstitialClickedMethodName, string _interstitialClosedMethodName, string _interstitialNoFillMethodName, string _interstitialErrorMethodName);
	void SetInterstitialVideoEvents(string _object, string _interstitialVideoLoadedMethodName, string _interstitialVideoOpenedMethodName, string _interstitialVideoClosedMethodName, string _interstitialVideoCompletedMethodName, string _interstitialVideoClickedMethodName, string _interstitialVideoNoFillMethodName, string _interstitialVideoErrorMethodName);
	void SetRewardedVideoEvents(string _object, string _rewardedVideoLoadedMethodName, string _rewardedVideoOpenedMethodName, string _rewardedVideoClosedMethodName, string _rewardedVideoCompletedMethodName, string _rewardedVideoClickedMethodName, string _rewardedVideoNoFillMethodName, string _rewardedVideoErrorMethodName);
	void SetPanelEvents(string _object, string _panelLoaded, string _panelShow, string _panelClick, string _panelNoFill, string _panelError);
	void SetProductionAppIdRequest(string _object, string _production_app_id_request);

	/// <summary>
	/// Delegate-based counterpart of the Set...Events methods: one EventCallbackDelegate per
	/// outcome, each receiving the native message as a string.
	/// </summary>
	void SetInterstitialEventCallbacks(EventCallbackDelegate _OnInterstitialLoadedCallback, EventCallbackDelegate _OnInterstitialOpenedCallback, EventCallbackDelegate _OnInterstitialClickedCallback, EventCallbackDelegate _OnInterstitialClosedCallback, EventCallbackDelegate _OnInterstitialNoFillCallback, EventCallbackDelegate _OnInterstitialErrorCallback);
	void SetInterstitialVideoEventCallbacks(EventCallbackDelegate _OnInterstitialVideoLoadedCallback, EventCallbackDelegate _OnInterstitialVideoOpenedCallback, EventCallbackDelegate _OnInterstitialVideoClosedCallback, EventCallbackDelegate _OnInterstitialVideoCompletedCallback, EventCallbackDelegate _OnInterstitialVideoClickedCallback, EventCallbackDelegate _OnInterstitialVideoNoFillCallback, EventCallbackDelegate _OnInterstitialVideoErrorCallback);
	void SetRewardedVideoEventCallbacks(EventCallbackDelegate _OnRewardedVideoLoadedCallback, EventCallbackDelegate _OnRewardedVideoOpenedCallback, EventCallbackDelegate _OnRewardedVideoClosedCallback, EventCallbackDelegate _OnRewardedVideoCompletedCallback, EventCallbackDelegate _OnRewardedVideoClickedCallback, EventCallbackDelegate _OnRewardedVideoNoFillCallback, EventCallbackDelegate _OnRewardedVideoErrorCallback);
	void SetPanelEventCallbacks(EventCallbackDelegate _OnPanelLoadedCallback, EventCallbackDelegate _OnPanelShowCallback, EventCallbackDelegate _OnPanelClickCallback, EventCallbackDelegate _OnPanelNoFillCallback, EventCallbackDelegate _OnPanelErrorCallback);
	/// <summary>
	/// Overload of SetProductionAppIdRequest: the string form names an object and method, while
	/// this form takes a delegate.
	/// </summary>
	void SetProductionAppIdRequest(EventCallbackDelegate _production_app_id_request);
}
