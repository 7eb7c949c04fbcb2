/*
 * Holds one row per sound key the game plays, such as "Common:011" or "P001:008". Name lists the
 * clips to choose from, separated by colons; each clip is loaded from Audio/<language>/ or Audio/.
 * Delay, IsLoop and Volume are the playing defaults. MutexSoundID lists, separated by commas, the
 * keys whose playing refuses this sound; MutexAndStopSoundID lists the keys stopped before it plays.
 * The table is built in memory the first time Dic or Tem runs; Tem joins its arguments with colons
 * and looks up that exact key, giving null for an unknown one.
 */
using System.Collections.Generic;

public class SoundTemplate {

    /// <summary>
    /// Same string as the dictionary key the row is stored under in msData.
    /// </summary>
    public string key;
    public string Name;
    public float Delay;
    public bool IsLoop;
    public float Volume;
    public string MutexSoundID;
    public string MutexAndStopSoundID;

    protected static Dictionary<string, SoundTemplate> msData = new Dictionary<string, SoundTemplate>();

    protected static bool msIsInit = false;

    /// <summary>
    /// Every row has one clip, named after its key with the colon made an underscore, plays at once
    /// at full volume and excludes no other sound. Only the music loops.
    /// </summary>
    public static Dictionary<string, SoundTemplate> Dic() {
        if (!msIsInit) {
            msIsInit = true;

            SoundTemplate item = new SoundTemplate();
            item.key = "BGM:001";
            item.Name = "BGM_001";
            item.Delay = 0f;
            item.IsLoop = true;
            item.Volume = 1f;
            item.MutexSoundID = "";
            item.MutexAndStopSoundID = "";
            msData.Add(item.key, item);

            item = new SoundTemplate();
            item.key = "Common:005";
            item.Name = "Common_005";
            item.Delay = 0f;
            item.IsLoop = false;
            item.Volume = 1f;
            item.MutexSoundID = "";
            item.MutexAndStopSoundID = "";
            msData.Add(item.key, item);

            item = new SoundTemplate();
            item.key = "Common:011";
            item.Name = "Common_011";
            item.Delay = 0f;
            item.IsLoop = false;
            item.Volume = 1f;
            item.MutexSoundID = "";
            item.MutexAndStopSoundID = "";
            msData.Add(item.key, item);

            item = new SoundTemplate();
            item.key = "Common:019";
            item.Name = "Common_019";
            item.Delay = 0f;
            item.IsLoop = false;
            item.Volume = 1f;
            item.MutexSoundID = "";
            item.MutexAndStopSoundID = "";
            msData.Add(item.key, item);

            item = new SoundTemplate();
            item.key = "Common:028";
            item.Name = "Common_028";
            item.Delay = 0f;
            item.IsLoop = false;
            item.Volume = 1f;
            item.MutexSoundID = "";
            item.MutexAndStopSoundID = "";
            msData.Add(item.key, item);

            item = new SoundTemplate();
            item.key = "Common:button";
            item.Name = "Common_button";
            item.Delay = 0f;
            item.IsLoop = false;
            item.Volume = 1f;
            item.MutexSoundID = "";
            item.MutexAndStopSoundID = "";
            msData.Add(item.key, item);

            item = new SoundTemplate();
            item.key = "Common:popup";
            item.Name = "Common_popup";
            item.Delay = 0f;
            item.IsLoop = false;
            item.Volume = 1f;
            item.MutexSoundID = "";
            item.MutexAndStopSoundID = "";
            msData.Add(item.key, item);

            item = new SoundTemplate();
            item.key = "P001:001";
            item.Name = "P001_001";
            item.Delay = 0f;
            item.IsLoop = false;
            item.Volume = 1f;
            item.MutexSoundID = "";
            item.MutexAndStopSoundID = "";
            msData.Add(item.key, item);

            item = new SoundTemplate();
            item.key = "P001:007";
            item.Name = "P001_007";
            item.Delay = 0f;
            item.IsLoop = false;
            item.Volume = 1f;
            item.MutexSoundID = "";
            item.MutexAndStopSoundID = "";
            msData.Add(item.key, item);

            item = new SoundTemplate();
            item.key = "P001:008";
            item.Name = "P001_008";
            item.Delay = 0f;
            item.IsLoop = false;
            item.Volume = 1f;
            item.MutexSoundID = "";
            item.MutexAndStopSoundID = "";
            msData.Add(item.key, item);
        }
        return msData;
    }

    public static SoundTemplate Tem(params object[] keys) {
        Dic();
        System.Text.StringBuilder sb = new System.Text.StringBuilder(keys[0].ToString());
        for (int i = 1; i < keys.Length; i++) {
            sb.Append(":").Append(keys[i].ToString());
        }
        SoundTemplate item;
        if (msData.TryGetValue(sb.ToString(), out item)) {
            return item;
        }
        return null;
    }

}
