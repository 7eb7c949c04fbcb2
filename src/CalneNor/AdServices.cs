/*
 * The state of the game's ads as a whole. Setting RemoveAds, as the unlock-all and no-ads purchases
 * do, tells the native bridge that ads are removed, so no banner or interstitial is shown again.
 * Init, run once at launch, makes the ad SDK services (CalneNorWrapper over ElmeTo, whose receiving
 * object the first scene holds) and starts each.
 */
namespace CalneNor
{
    public static class AdServices
    {
        public enum AdState
        {
            Enabled,
            RemoveAds,
        }

        private static AdState m_state = AdState.Enabled;

        public static AdService[] services;

        public static void Init()
        {
            if (services != null)
            {
                return;
            }
            services = new AdService[] { new CalneNorWrapper() };
            foreach (AdService service in services)
            {
                service.Init();
            }
        }

        public static AdState state
        {
            get { return m_state; }
            set
            {
                m_state = value;
                if (value == AdState.RemoveAds)
                {
                    WJUtils.SetAdsRemoved(true);
                }
            }
        }
    }
}
