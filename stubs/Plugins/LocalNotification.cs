// Stand-in for the LocalNotification plugin: records the scheduled notifications (and logs them); nothing is shown.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public static class LocalNotification
{
    /// The notifications scheduled since the last ClearNotifications.
    public static readonly List<(TimeSpan delay, string title, string message)> Scheduled = new List<(TimeSpan, string, string)>();

    static LocalNotification() { Engine.Resetting += () => Scheduled.Clear(); }

    /// Returns the notification's id.
    public static int SendNotification(TimeSpan delay, string title, string message, Color bgColor, bool sound = true,
        bool vibrate = true, bool lights = true, string bigIcon = "", string soundName = null)
    {
        Scheduled.Add((delay, title, message));
        Debug.Log("LocalNotification.SendNotification in " + (int)delay.TotalSeconds + " s: " + title + ": " + message);
        return Scheduled.Count;
    }

    public static void ClearNotifications() => Scheduled.Clear();
}
