// Stand-in for the maker's analytics helpers MagicTavernHelper and RenveVanHelper: every event goes to the log.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace TORVILOR
{
    public static class MagicTavernHelper
    {
        public static void Track(string eventName, params object[] args) => Log("MagicTavernHelper.Track", eventName, args);

        internal static void Log(string call, string eventName, object[] args) =>
            Debug.Log(call + " " + eventName + " " + string.Join(",", (args ?? new object[0]).Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))));
    }

    public static class RenveVanHelper
    {
        public static void Init(string appId, string appSecret) => Debug.Log("RenveVanHelper.Init " + appId);
        public static void Track(string eventName, params object[] args) => MagicTavernHelper.Log("RenveVanHelper.Track", eventName, args);
    }
}
