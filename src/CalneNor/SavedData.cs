/*
 * The player's saved progress: ints, strings, doubles and JSON text by key. Each value is kept in
 * PlayerPrefs under "SavedData." plus its key, so it reaches the disk whenever PlayerPrefs does (Save,
 * or the game quitting) and is there again at the next launch; no key of the game's direct
 * PlayerPrefs calls starts with that prefix. The keys ever set are listed under "SavedData/keys" so
 * that Clear can delete them. Every getter returns the default its caller passes when the key is
 * absent. Init starts a launch's session: it reads or creates the player's id, notes whether this is
 * the first launch, and starts counting play time, which Save adds to the saved total.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace CalneNor
{
    public static class SavedData
    {
        private const string PREFIX = "SavedData.";
        private const string KEY_LIST = "SavedData/keys";
        private const string PLAYER_ID_KEY = "player_id";
        private const string PLAY_TIME_KEY = "total_play_time";

        /// <summary>
        /// The CalneNor object lives as long as the running game, so a session whose object is gone
        /// belongs to an earlier launch.
        /// </summary>
        private static CalneNor session;
        private static string session_player_id;
        private static bool session_first_run;
        private static double saved_play_time;
        private static float play_time_start;

        /// <summary>
        /// Null until Init has run in this launch.
        /// </summary>
        public static string player_id
        {
            get { return session != null ? session_player_id : null; }
        }

        /// <summary>
        /// True only in the launch that created the player's id.
        /// </summary>
        public static bool first_run
        {
            get
            {
                StartSession();
                return session_first_run;
            }
        }

        /// <summary>
        /// Seconds played over all launches: the saved total plus the time since this launch's Init
        /// or last Save.
        /// </summary>
        public static double total_play_time
        {
            get
            {
                StartSession();
                return saved_play_time + (Time.realtimeSinceStartup - play_time_start);
            }
        }

        public static void Init()
        {
            session = CalneNor.instance;
            session_player_id = GetString(PLAYER_ID_KEY, null);
            session_first_run = session_player_id == null;
            if (session_first_run)
            {
                session_player_id = Guid.NewGuid().ToString("N");
                SetString(PLAYER_ID_KEY, session_player_id);
            }
            saved_play_time = GetDouble(PLAY_TIME_KEY, 0);
            play_time_start = Time.realtimeSinceStartup;
        }

        private static void StartSession()
        {
            if (player_id == null)
            {
                Init();
            }
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(PREFIX + key);
        }

        public static int GetInt(string key, int def = 0)
        {
            return HasKey(key) ? PlayerPrefs.GetInt(PREFIX + key, def) : def;
        }

        public static void SetInt(string key, int value)
        {
            Remember(key);
            PlayerPrefs.SetInt(PREFIX + key, value);
        }

        public static string GetString(string key, string def = null)
        {
            return HasKey(key) ? PlayerPrefs.GetString(PREFIX + key, def) : def;
        }

        public static void SetString(string key, string value)
        {
            Remember(key);
            PlayerPrefs.SetString(PREFIX + key, value);
        }

        /// <summary>
        /// Doubles are kept as round-trip text, so every digit comes back.
        /// </summary>
        public static double GetDouble(string key, double def = 0)
        {
            double value;
            if (HasKey(key) && double.TryParse(PlayerPrefs.GetString(PREFIX + key, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return def;
        }

        public static void SetDouble(string key, double value)
        {
            SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static string GetJSON(string key, string def = null)
        {
            return GetString(key, def);
        }

        public static void SetJSON(string key, string json)
        {
            SetString(key, json);
        }

        /// <summary>
        /// Adds this launch's play time to the saved total, then writes everything to disk.
        /// </summary>
        public static void Save()
        {
            double played = total_play_time;
            SetDouble(PLAY_TIME_KEY, played);
            saved_play_time = played;
            play_time_start = Time.realtimeSinceStartup;
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Deletes every saved value except the player's id; the play time of this launch is kept
        /// in the session and written by the next Save.
        /// </summary>
        public static void Clear()
        {
            StartSession();
            foreach (string key in PlayerPrefs.GetString(KEY_LIST, "").Split('\n'))
            {
                if (key != "")
                {
                    PlayerPrefs.DeleteKey(PREFIX + key);
                }
            }
            PlayerPrefs.DeleteKey(KEY_LIST);
            SetString(PLAYER_ID_KEY, session_player_id);
        }

        private static void Remember(string key)
        {
            if (!HasKey(key))
            {
                PlayerPrefs.SetString(KEY_LIST, PlayerPrefs.GetString(KEY_LIST, "") + key + "\n");
            }
        }
    }
}
