/*
 * The base of the game's ad services, one subclass per ad SDK. A subclass loads and shows ads in
 * Init, LoadAd, ShowAd and HidePanelAd, and reports back through SetAdLoaded, AdStarted and
 * AdCompleted; TrackEvent writes each step to the log under the location being shown. AdData is one
 * ad slot of a type ("interstitial", "interstitial_video", "video" or "panel"): empty, loading or
 * loaded. AdPreferences carries the options of a load request; no option is used yet.
 */
using UnityEngine;

namespace CalneNor
{
    public class AdService
    {
        public const string EVENT_LOADED = "loaded";
        public const string EVENT_SHOW = "show";
        public const string EVENT_CLICK = "click";
        public const string EVENT_FINISHED = "finished";

        public int service_id;

        /// <summary>
        /// 0 before Init, 1 when ready, 2 while a full-screen ad is on screen.
        /// </summary>
        public int state;

        /// <summary>
        /// Keyword of the ad location being shown.
        /// </summary>
        public string location_showing = "";

        public virtual void Init()
        {
            state = 1;
        }

        public virtual bool LoadAd(AdData _ad, AdPreferences _ad_load_preferences)
        {
            return false;
        }

        public virtual bool ShowAd(AdData _ad)
        {
            return false;
        }

        public virtual void HidePanelAd(bool show_animation)
        {
        }

        /// <summary>
        /// The SDK reports loads by type; a given slot is marked loaded.
        /// </summary>
        protected void SetAdLoaded(AdData _ad, string _type)
        {
            if (_ad != null)
            {
                _ad.state = 2;
            }
        }

        protected void AdStarted()
        {
            state = 2;
        }

        /// <summary>
        /// The full-screen ad has closed, watched to the end or not.
        /// </summary>
        protected void AdCompleted(bool _completed)
        {
            state = 1;
            Debug.Log("Ad " + service_id + " closed, completed: " + _completed);
        }

        protected void TrackEvent(string _event, string _location, string _type)
        {
            Debug.Log("Ad " + service_id + " " + _type + " " + _event + " at " + _location);
        }
    }

    public class AdData
    {
        /// <summary>
        /// 0 empty, 1 loading, 2 loaded.
        /// </summary>
        public int state;
        public string type;

        public void SetStartedLoading()
        {
            state = 1;
        }

        public void SetEmpty()
        {
            state = 0;
        }
    }

    public class AdPreferences
    {
    }
}
