// Stand-in for the maker's TORVILOR settings asset and its reader: the language comes from the GAME_LANGUAGE setting.
using System;
using UnityEngine;

namespace TORVILOR
{
    public class SettingReader { }

    public class SettingAsset : UnityEngine.ScriptableObject
    {
        /// The environment variable GAME_LANGUAGE (a SystemLanguage name such as "Chinese"), else English.
        public SystemLanguage Language =>
            Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), true, out SystemLanguage language) ? language : SystemLanguage.English;
    }

    /// Gives the one settings asset of type TAsset.
    public class IScriptableObjectReader<TReader, TAsset> where TAsset : UnityEngine.ScriptableObject
    {
        static TAsset asset;
        public static TAsset ScriptableObject => asset ??= UnityEngine.ScriptableObject.CreateInstance<TAsset>();
    }
}
