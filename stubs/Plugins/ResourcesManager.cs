// Stand-in for the maker's asset-bundle ResourcesManager: loads a text file shipped with the game (beside its binaries).
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AssetBundleBrowser.AssetBundlePacker
{
    public static class ResourcesManager
    {
        /// A TextAsset of the file at `relativePath` under the game's folder, or null where there is none.
        public static Object LoadByRelativePath(string relativePath)
        {
            var file = Path.Combine(AppContext.BaseDirectory, relativePath);
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) } : null;
        }
    }
}
