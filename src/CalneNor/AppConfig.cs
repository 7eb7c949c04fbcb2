/*
 * The app's configuration as the ad layer reads it. It is loaded once, on first use, from the
 * settings file Resources/AppConfig (JSON text in the AppConfigData shape); when there is no such
 * file, or it has no settings, every setting keeps the default given below.
 */
using System;
using UnityEngine;

namespace CalneNor
{
    public static class AppConfig
    {
        private static AppConfigData data;

        /// <summary>
        /// The app id ElmeTo uses once the SDK asks for the production one; none is configured.
        /// </summary>
        public static string production_app_id = "";

        public static AppConfigSettings settings
        {
            get
            {
                if (data == null)
                {
                    TextAsset file = Resources.Load<TextAsset>("AppConfig");
                    if (file != null && file.text != "")
                    {
                        data = JsonUtility.FromJson<AppConfigData>(file.text);
                    }
                    if (data == null)
                    {
                        data = new AppConfigData();
                    }
                    if (data.settings == null)
                    {
                        data.settings = new AppConfigSettings();
                    }
                }
                return data.settings;
            }
        }
    }

    [Serializable]
    public class AppConfigInfo
    {
    }

    [Serializable]
    public class AppConfigAd
    {
    }

    [Serializable]
    public class AppConfigAdNetworkSettings
    {
    }

    /// <summary>
    /// The ElmeTo SDK's settings. Defaults: debug off, no install tracking, nothing pre-cached, no
    /// limits and no capping.
    /// </summary>
    [Serializable]
    public class AppConfigSettings
    {
        public bool adolf_debug_mode;
        public string adolf_install_tracking_url = "";
        public int adolf_connection_speed_limit;
        public bool adolf_closable_video_enabled;
        public int adolf_interstitial_video_duration;

        public bool adolf_auto_interstitial_pre_cache;
        public bool adolf_auto_interstitial_video_pre_cache;
        public bool adolf_auto_rewarded_video_pre_cache;
        public bool adolf_auto_panel_pre_cache;
        public int adolf_interstitial_pre_cache_limit;
        public int adolf_interstitial_video_pre_cache_limit;
        public int adolf_rewarded_video_pre_cache_limit;
        public int adolf_panel_pre_cache_limit;
        public int adolf_precache_timeout_success;
        public int adolf_precache_timeout_idle;
        public int adolf_precache_timeout_failed;

        public bool adolf_capping_campaign_capping_enabled;
        public bool adolf_capping_creative_capping_enabled;
        public bool adolf_capping_game_capping_enabled;
        public bool adolf_capping_campaigns_in_a_row_capping_enabled;
        public bool adolf_capping_creative_in_a_row_capping_enabled;
        public bool adolf_capping_game_in_a_row_capping_enabled;
        public bool adolf_capping_max_campaigns_per_session_capping_enabled;
        public bool adolf_capping_max_creatives_per_session_capping_enabled;
        public bool adolf_capping_max_game_per_session_capping_enabled;
        public bool adolf_capping_campaigns_capped_by_ad_type;
        public bool adolf_capping_creatives_capped_by_ad_type;
        public bool adolf_capping_games_by_ad_type;
        public int adolf_capping_limit_campaigns_in_a_row;
        public int adolf_capping_limit_creatives_in_a_row;
        public int adolf_capping_limit_games_in_row;
        public int adolf_capping_by_campaign_limit;
        public int adolf_capping_by_creative_limit;
        public int adolf_capping_by_game_limit;
    }
}
