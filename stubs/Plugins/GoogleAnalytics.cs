// Stand-in for the GoogleAnalytics plugin: every event goes to the log.
using UnityEngine;

public static class GoogleAnalytics
{
    public static void TrackEvent(string category, string action = null, string label = null, int value = int.MinValue) =>
        Debug.Log("GoogleAnalytics.TrackEvent " + category + (action != null ? " " + action : "") + (label != null ? " " + label : "") +
                  (value != int.MinValue ? " " + value : ""));
}
