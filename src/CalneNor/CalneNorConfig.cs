/*
 * Serializable data shapes for the remote app configuration. AppConfigData groups info, ad
 * locations, settings and ad networks. Each location holds a keyword, an id and its ads. A/B tests
 * hold a percentage and a list of variants whose parameters are kept as a raw string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalneNor
{
    /// <summary>
    /// Marked [Serializable] with public fields so that Unity serialization can read and write
    /// these classes.
    /// </summary>
    [Serializable]
    public class AppConfigData
    {
        public AppConfigInfo info;
        public List<AppConfigLocation> ads;
        public AppConfigSettings settings;
        public List<AppConfigAdNetwork> ad_networks;
    }

    [Serializable]
    public class AppConfigLocation
    {
        public string keyword;
        public int location_id;
        public List<AppConfigAd> ad;
    }

    [Serializable]
    public class AppConfigAdPriorities
    {
        public string type;
        public int campaign_id;
        public string campaign_title;
        public int campaign_priority;
        public List<int> ad_networks;
    }

    [Serializable]
    public class AppConfigAdNetwork
    {
        public int ad_network_id;
        public string keyword;
        public string title;
        public AppConfigAdNetworkSettings settings;
    }

    [Serializable]
    public class AppConfigABTests
    {
        /// <summary>
        /// enabled_countries is held as one string rather than as a list.
        /// </summary>
        public string enabled_countries;
        public List<AppConfigABTest> tests;
    }

    [Serializable]
    public class AppConfigABTest
    {
        public int test_id;
        public double percentage;
        public List<AppConfigABTestVariant> variants;
    }

    [Serializable]
    public class AppConfigABTestVariant
    {
        public int variant_id;
        public string parameters;
    }
}
