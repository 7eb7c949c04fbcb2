// Stand-in for the maker's TORVILOR.WJChannelUtils: the channel's language and its no-ads rule.
using UnityEngine;

namespace TORVILOR
{
    public static class WJChannelUtils
    {
        /// The language setting (see SettingAsset).
        public static SystemLanguage GetLanguageByChannel() => IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language;

        /// Every channel lets a purchase remove the ads.
        public static bool IsAllowIapRemoveAds() => true;
    }
}
