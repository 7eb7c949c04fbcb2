// Stand-in for the maker's LocalizeUtil: whether the language setting (TORVILOR.SettingAsset.Language) is Chinese.
using TORVILOR;
using UnityEngine;

namespace LBLibraryUnityContainerCore.ContainerCoreMain.Runtime.I18N
{
    public static class LocalizeUtil
    {
        public static bool IsChinese() => IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language == SystemLanguage.Chinese;
    }
}
