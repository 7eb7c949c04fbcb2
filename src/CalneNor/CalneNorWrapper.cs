/*
 * Adapts the ElmeTo ad SDK to the game's AdService base class. Init copies every cache, timing
 * and capping value from AppConfig.settings into ElmeTo, starts the SDK and attaches handlers to
 * its static events. LoadAd and ShowAd pick an SDK call from the ad's type string: interstitial,
 * interstitial_video, video or panel. Results arrive later through the handlers, which report back
 * through SetAdLoaded, AdStarted and AdCompleted and log each step with TrackEvent under
 * location_showing. One completed flag is shared by all full-screen types and is written between
 * the open and close events of whichever ad is on screen.
 */
using CalneNor.Ads;
using UnityEngine;

namespace CalneNor
{
    public class CalneNorWrapper : AdService
    {
        /// <summary>
        /// Every full-screen open handler writes this flag and every close handler reads it, so it
        /// always holds the value for the most recently opened ad.
        /// </summary>
        private bool completed;
        public CalneNorWrapper()
        {
            // Sets the service_id inherited from AdService. completed starts false, so nothing can
            // be reported as finished before an ad has opened.
            service_id = 17;
            completed = false;
        }

        /// <summary>
        /// Must run before LoadAd or ShowAd. Running it a second time would attach each handler
        /// again, because += on an event stacks duplicates, and every callback would then fire
        /// twice.
        /// </summary>
        public override void Init()
        {
            // The native bridge is set up first, then every setting is applied, and
            // ElmeTo.instance.Init is called only after that, so Init runs with all the
            // AppConfig.settings values already in place.
            ElmeTo.instance.InitNativeBridge();
            ElmeTo.instance.SetDebugMode(AppConfig.settings.adolf_debug_mode);
            ElmeTo.instance.SetInstallTrackingUrl(AppConfig.settings.adolf_install_tracking_url);
            ElmeTo.instance.ConnectionSpeedLimit(AppConfig.settings.adolf_connection_speed_limit);
            ElmeTo.instance.AutoCacheInterstitial(AppConfig.settings.adolf_auto_interstitial_pre_cache);
            ElmeTo.instance.AutoCacheInterstitialVideo(AppConfig.settings.adolf_auto_interstitial_video_pre_cache);
            ElmeTo.instance.AutoCacheRewardedVideo(AppConfig.settings.adolf_auto_rewarded_video_pre_cache);
            ElmeTo.instance.InterstitialCacheLimit(AppConfig.settings.adolf_interstitial_pre_cache_limit);
            ElmeTo.instance.InterstitialVideoCacheLimit(AppConfig.settings.adolf_interstitial_video_pre_cache_limit);
            ElmeTo.instance.RewardedVideoCacheLimit(AppConfig.settings.adolf_rewarded_video_pre_cache_limit);
            ElmeTo.instance.AutoCacheDelaySuccess(AppConfig.settings.adolf_precache_timeout_success);
            ElmeTo.instance.AutoCacheDelayIdle(AppConfig.settings.adolf_precache_timeout_idle);
            ElmeTo.instance.AutoCacheDelayFailed(AppConfig.settings.adolf_precache_timeout_failed);
            ElmeTo.instance.AutoCachePanel(AppConfig.settings.adolf_auto_panel_pre_cache);
            ElmeTo.instance.PanelCacheLimit(AppConfig.settings.adolf_panel_pre_cache_limit);
            ElmeTo.instance.SetCloseableVideo(AppConfig.settings.adolf_closable_video_enabled);
            ElmeTo.instance.InterstitialVideoDuration(AppConfig.settings.adolf_interstitial_video_duration);
            // For each of campaign, creative and game there is an on/off state for total, in-a-row
            // and per-session-load capping. The by-ad-type flags and the numeric limits for each
            // kind follow.
            ElmeTo.instance.SetCampaignCappingState(AppConfig.settings.adolf_capping_campaign_capping_enabled);
            ElmeTo.instance.SetCreativeCappingState(AppConfig.settings.adolf_capping_creative_capping_enabled);
            ElmeTo.instance.SetGameCappingState(AppConfig.settings.adolf_capping_game_capping_enabled);
            ElmeTo.instance.SetCampaignInRowCappingState(AppConfig.settings.adolf_capping_campaigns_in_a_row_capping_enabled);
            ElmeTo.instance.SetCreativeInRowCappingState(AppConfig.settings.adolf_capping_creative_in_a_row_capping_enabled);
            ElmeTo.instance.SetGameInRowCappingState(AppConfig.settings.adolf_capping_game_in_a_row_capping_enabled);
            ElmeTo.instance.SetCampaignMaxLoadsCappingState(AppConfig.settings.adolf_capping_max_campaigns_per_session_capping_enabled);
            ElmeTo.instance.SetCreativeMaxLoadsCappingState(AppConfig.settings.adolf_capping_max_creatives_per_session_capping_enabled);
            ElmeTo.instance.SetGameMaxLoadsCappingState(AppConfig.settings.adolf_capping_max_game_per_session_capping_enabled);
            ElmeTo.instance.SetCampaignsCappedByAdType(AppConfig.settings.adolf_capping_campaigns_capped_by_ad_type);
            ElmeTo.instance.SetCreativeCappedByAdType(AppConfig.settings.adolf_capping_creatives_capped_by_ad_type);
            ElmeTo.instance.SetGamesCappedByAdType(AppConfig.settings.adolf_capping_games_by_ad_type);
            ElmeTo.instance.SetCampaignsInRowLimit(AppConfig.settings.adolf_capping_limit_campaigns_in_a_row);
            ElmeTo.instance.SetCreativeInRowLimit(AppConfig.settings.adolf_capping_limit_creatives_in_a_row);
            ElmeTo.instance.SetGameInRowLimit(AppConfig.settings.adolf_capping_limit_games_in_row);
            ElmeTo.instance.SetCappingPerCampaign(AppConfig.settings.adolf_capping_by_campaign_limit);
            ElmeTo.instance.SetCappingPerCreative(AppConfig.settings.adolf_capping_by_creative_limit);
            ElmeTo.instance.SetCappingPerGame(AppConfig.settings.adolf_capping_by_game_limit);

            // Handlers are attached after Init, and each SDK event goes to exactly one private
            // handler below.
            ElmeTo.instance.Init();
            ElmeTo.OnInterstitialLoaded += OnInterstitialLoaded;
            ElmeTo.OnInterstitialOpened += OnInterstitialOpened;
            ElmeTo.OnInterstitialClicked += OnInterstitialClicked;
            ElmeTo.OnInterstitialClosed += OnInterstitialClosed;
            ElmeTo.OnInterstitialNoFill += OnInterstitialNoFill;
            ElmeTo.OnInterstitialError += OnInterstitialError;

            ElmeTo.OnInterstitialVideoLoaded += OnInterstitialVideoLoaded;
            ElmeTo.OnInterstitialVideoOpened += OnInterstitialVideoOpened;
            ElmeTo.OnInterstitialVideoClosed += OnInterstitialVideoClosed;
            ElmeTo.OnInterstitialVideoCompleted += OnInterstitialVideoCompleted;
            ElmeTo.OnInterstitialVideoClicked += OnInterstitialVideoClicked;
            ElmeTo.OnInterstitialVideoNoFill += OnInterstitialVideoNoFill;
            ElmeTo.OnInterstitialVideoError += OnInterstitialVideoError;

            ElmeTo.OnRewardedVideoLoaded += OnRewardedVideoLoaded;
            ElmeTo.OnRewardedVideoOpened += OnRewardedVideoOpened;
            ElmeTo.OnRewardedVideoClosed += OnRewardedVideoClosed;
            ElmeTo.OnRewardedVideoCompleted += OnRewardedVideoCompleted;
            ElmeTo.OnRewardedVideoClicked += OnRewardedVideoClicked;
            ElmeTo.OnRewardedVideoNoFill += OnRewardedVideoNoFill;
            ElmeTo.OnRewardedVideoError += OnRewardedVideoError;

            ElmeTo.OnPanelLoaded += OnPanelLoaded;
            ElmeTo.OnPanelShow += OnPanelShow;
            ElmeTo.OnPanelClick += OnPanelClick;
            ElmeTo.OnPanelNoFill += OnPanelNoFill;
            ElmeTo.OnPanelError += OnPanelError;

            // TrackInstall is sent only when SavedData.first_run is set, so a normal launch that
            // calls Init does not report an install.
            if (SavedData.first_run)
            {
                ElmeTo.instance.TrackInstall();
            }

            // state is set to 1 last, after the SDK has started and all handlers are attached.
            state = 1;
        }

        /// <summary>
        /// Returns true if a load request was sent. An ad whose state is not 0 returns false
        /// without any SDK call, and so does an unknown type. SetStartedLoading runs before the
        /// request. The load finishes later in the matching Loaded handler, which passes the same
        /// type string to SetAdLoaded.
        /// </summary>
        public override bool LoadAd(AdData _ad, AdPreferences _ad_load_preferences)
        {
            if (_ad.state != 0)
            {
                return false;
            }

            if (_ad.type == "interstitial")
            {
                _ad.SetStartedLoading();
                ElmeTo.instance.LoadInterstitial();
                return true;
            }

            if (_ad.type == "interstitial_video")
            {
                _ad.SetStartedLoading();
                ElmeTo.instance.LoadInterstitialVideo();
                return true;
            }

            if (_ad.type == "video")
            {
                _ad.SetStartedLoading();
                ElmeTo.instance.LoadRewardedVideo();
                return true;
            }

            if (_ad.type == "panel")
            {
                _ad.SetStartedLoading();
                ElmeTo.instance.LoadPanel();
                return true;
            }

            return false;
        }

        /// <summary>
        /// For the three full-screen types, the ad data is emptied and state is set to 2 before the
        /// SDK show call, and then true is returned. The open, close and error handlers complete
        /// the cycle.
        /// </summary>
        public override bool ShowAd(AdData _ad)
        {
            if (_ad.type == "interstitial")
            {
                _ad.SetEmpty();
                state = 2;
                ElmeTo.instance.ShowInterstitial();
                return true;
            }

            if (_ad.type == "interstitial_video")
            {
                _ad.SetEmpty();
                state = 2;
                ElmeTo.instance.ShowInterstitialVideo();
                return true;
            }

            if (_ad.type == "video")
            {
                _ad.SetEmpty();
                state = 2;
                ElmeTo.instance.ShowRewardedVideo();
                return true;
            }

            if (_ad.type == "panel")
            {
                ElmeTo.instance.ShowPanel(true);
            }

            return false;
        }

        /// <summary>
        /// Passes show_animation straight through to ElmeTo's HidePanel.
        /// </summary>
        public override void HidePanelAd(bool show_animation)
        {
            ElmeTo.instance.HidePanel(show_animation);
        }

        #region Interstitial

        /// <summary>
        /// Every Loaded handler calls SetAdLoaded with null and the same type string that LoadAd
        /// matched, here "interstitial", and then records EVENT_LOADED.
        /// </summary>
        private void OnInterstitialLoaded(ElmeToEvent _event)
        {
            SetAdLoaded(null, "interstitial");
            TrackEvent(EVENT_LOADED, location_showing, "interstitial");
        }

        /// <summary>
        /// No completion event is subscribed for plain interstitials, so completed is set to true
        /// when the ad opens, and a later close calls AdCompleted(true).
        /// </summary>
        private void OnInterstitialOpened(ElmeToEvent _event)
        {
            AdStarted();
            completed = true;
            TrackEvent(EVENT_SHOW, location_showing, "interstitial");
        }

        private void OnInterstitialClicked(ElmeToEvent _event)
        {
            TrackEvent(EVENT_CLICK, location_showing, "interstitial");
        }

        /// <summary>
        /// Reports whatever the open handler left in completed, then records EVENT_FINISHED.
        /// </summary>
        private void OnInterstitialClosed(ElmeToEvent _event)
        {
            AdCompleted(completed);
            TrackEvent(EVENT_FINISHED, location_showing, "interstitial");
        }

        /// <summary>
        /// A no-fill makes no call to AdCompleted or TrackEvent.
        /// </summary>
        private void OnInterstitialNoFill(ElmeToEvent _event)
        {
        }

        /// <summary>
        /// An error reports the show as not completed, whatever completed holds, and records no
        /// tracking event.
        /// </summary>
        private void OnInterstitialError(ElmeToEvent _event)
        {
            AdCompleted(false);
        }
        #endregion

        #region Interstitial Video

        private void OnInterstitialVideoLoaded(ElmeToEvent _event)
        {
            SetAdLoaded(null, "interstitial_video");
            TrackEvent(EVENT_LOADED, location_showing, "interstitial_video");
        }

        /// <summary>
        /// completed is reset when the video opens, so a video closed early counts as unfinished.
        /// Open then close gives AdCompleted(false); open, Completed, then close gives
        /// AdCompleted(true).
        /// </summary>
        private void OnInterstitialVideoOpened(ElmeToEvent _event)
        {
            AdStarted();
            completed = false;
            TrackEvent(EVENT_SHOW, location_showing, "interstitial_video");
        }

        private void OnInterstitialVideoClosed(ElmeToEvent _event)
        {
            AdCompleted(completed);
            TrackEvent(EVENT_FINISHED, location_showing, "interstitial_video");
        }

        /// <summary>
        /// Only sets the flag; the report itself waits for the close event.
        /// </summary>
        private void OnInterstitialVideoCompleted(ElmeToEvent _event)
        {
            completed = true;
        }

        private void OnInterstitialVideoClicked(ElmeToEvent _event)
        {
            TrackEvent(EVENT_CLICK, location_showing, "interstitial_video");
        }

        private void OnInterstitialVideoNoFill(ElmeToEvent _event)
        {
        }

        private void OnInterstitialVideoError(ElmeToEvent _event)
        {
            AdCompleted(false);
        }

        #endregion

        #region Rewarded Video

        private void OnRewardedVideoLoaded(ElmeToEvent _event)
        {
            SetAdLoaded(null, "video");
            TrackEvent(EVENT_LOADED, location_showing, "video");
        }

        /// <summary>
        /// Follows the same sequence as the interstitial video: AdCompleted receives true only if
        /// OnRewardedVideoCompleted fired between the open and the close.
        /// </summary>
        private void OnRewardedVideoOpened(ElmeToEvent _event)
        {
            AdStarted();
            completed = false;
            TrackEvent(EVENT_SHOW, location_showing, "video");
        }

        private void OnRewardedVideoClosed(ElmeToEvent _event)
        {
            AdCompleted(completed);
            TrackEvent(EVENT_FINISHED, location_showing, "video");
        }

        private void OnRewardedVideoCompleted(ElmeToEvent _event)
        {
            completed = true;
        }

        private void OnRewardedVideoClicked(ElmeToEvent _event)
        {
            TrackEvent(EVENT_CLICK, location_showing, "video");
        }

        private void OnRewardedVideoNoFill(ElmeToEvent _event)
        {
        }

        /// <summary>
        /// As with the other full-screen errors, this ends the show as not completed.
        /// </summary>
        private void OnRewardedVideoError(ElmeToEvent _event)
        {
            AdCompleted(false);
        }
        #endregion

        #region Panel

        private void OnPanelLoaded(ElmeToEvent _event)
        {
            SetAdLoaded(null, "panel");
            TrackEvent(EVENT_LOADED, location_showing, "panel");
        }

        /// <summary>
        /// Panel handlers only record tracking events. They never call AdStarted or AdCompleted and
        /// never touch completed.
        /// </summary>
        private void OnPanelShow(ElmeToEvent _event)
        {
            TrackEvent(EVENT_SHOW, location_showing, "panel");
        }

        private void OnPanelClick(ElmeToEvent _event)
        {
            TrackEvent(EVENT_CLICK, location_showing, "panel");
        }

        private void OnPanelNoFill(ElmeToEvent _event)
        {
        }

        /// <summary>
        /// Panel errors are ignored, just like panel no-fills.
        /// </summary>
        private void OnPanelError(ElmeToEvent _event)
        {
        }
        #endregion
    }
}
