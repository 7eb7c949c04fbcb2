/*
 * Sends play-time milestones and one-time events to Google Analytics through a single persistent
 * instance. Each frame, Update compares SavedData.total_play_time divided by 60 with the next
 * five-minute mark and sends one event per mark crossed.
 */
using System;
using UnityEngine;
using CalneNor;

public class AnalyticsWrapper : MonoBehaviour {
	private static AnalyticsWrapper instance;

	private const int MINUTES_TRACK_INTERVAL = 5;
	private int last_minutes_tracked;

	// Use this for initialization
	void Start () {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
            instance.Init();
        }
        else
        {
            DestroyImmediate(this);
        }
        
	}

    void Init() {
        // Rounds down to the last five-minute mark already passed, so marks from earlier sessions
        // are not sent again. For 1050 seconds the quotient floors to 3, which gives 15.
        last_minutes_tracked = ((int)Math.Floor(SavedData.total_play_time / 60 / MINUTES_TRACK_INTERVAL)) * MINUTES_TRACK_INTERVAL;
    }

    public static void TrackEventOnce(string key, string action=null, string label=null, int value=int.MinValue) {
        

        // The key only names the saved flag, while the event itself goes out under the category
        // "First Time".
        string track_key = "tracked " + key;
        if (!SavedData.HasKey(track_key))
        {
            GoogleAnalytics.TrackEvent("First Time", action, label, value);
            SavedData.SetInt(track_key, 1);
        }
    }
	
	// Update is called once per frame
	void Update () {
        if ((SavedData.total_play_time / 60) >= (last_minutes_tracked + MINUTES_TRACK_INTERVAL)) {
            last_minutes_tracked += MINUTES_TRACK_INTERVAL;
            string key = "Played for " + last_minutes_tracked + " minutes";
            GoogleAnalytics.TrackEvent(key);
        }
	}

}
