/*
 * Shared sound, spawning and store helpers, plus a per-scene key/value store. For 2D effects, a
 * sound key is looked up in SoundTemplate, and one of its colon-separated clip names is chosen at
 * random. Mutex rules are then applied, the clip is loaded from the language folder or the default
 * folder, and it is handed to WJSound2D. The latest id WJSound2D returns for each key is kept in a
 * static map, so stop, pause, resume, fade and is-playing calls can work by key. DataManager is a
 * singleton holding one global Hashtable and one Hashtable per scene for scene data and user data;
 * scene tables are created on load and dropped on unload. DataManagerShortcuts builds string keys
 * from an object's hash code and stores them in the active scene's user table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using XLua;
using DG.Tweening;

/// <summary>
/// Static helpers only; the one piece of shared state is the key-to-sound-id map and the two audio
/// path strings below.
/// </summary>
public class ZJCommon
{
    /// <summary>
    /// Plays a keyed clip through an AudioSource on the given object, so volume depends on the
    /// listener's distance; minDis and maxDis set where linear falloff starts and where it reaches
    /// silence.
    /// </summary>
    public static void PlaySoundEffect3D(GameObject go, string soundKey, bool isloop, float minDis, float maxDis, float volume, float delay, int audioSourceIndex = 0)
    {
        AudioSource[] audioSourceList = go.GetComponents<AudioSource>();
        AudioSource source = null;
        // When the object has no source at audioSourceIndex, one new AudioSource is added and
        // used; playOnAwake is turned off so it waits for PlayDelayed instead of sounding when
        // created.
        if (audioSourceList.Length <= audioSourceIndex)
        {
            source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
        }
        else
        {
            source = audioSourceList[audioSourceIndex];
        }

        SoundTemplate st;
        if (SoundTemplate.Dic().TryGetValue(soundKey, out st) == false)
        {
            Debug.Log("not found SoundEffect key:" + soundKey);
            return;
        }

        // The template name may list several clips separated by colons, for example "a:b" gives
        // two entries, and WJUtils.RandomInt chooses one; the name is loaded as a Resources path
        // directly, without the Audio/ folder prefix used by the 2D path.
        var parts = st.Name.Split(':');
        source.clip = Resources.Load<AudioClip>(parts[WJUtils.RandomInt(parts.Length)]);
        source.loop = isloop;
        source.volume = volume;
        // Linear rolloff gives full volume inside minDistance, then fades steadily to nothing at
        // maxDistance.
        source.rolloffMode = AudioRolloffMode.Linear;
        source.minDistance = minDis;
        source.maxDistance = maxDis;
        source.PlayDelayed(delay);
    }

    public static void PlaySoundEffect3D(GameObject go, string soundKey, int audioSourceIndex = 0)
    {
        SoundTemplate st;
        if (SoundTemplate.Dic().TryGetValue(soundKey, out st) == false)
        {
            Debug.Log("not found SoundEffect key:" + soundKey);
            return;
        }

        // The template has no distances, so Unity's AudioSource defaults (1 and 500) are used.
        PlaySoundEffect3D(go, soundKey, st.IsLoop, 1f, 500f, st.Volume, st.Delay, audioSourceIndex);
    }

    // 停止3d声音
    // audioSourceIndex = -1 默认StopAll
    public static void StopSoundEffect3D(GameObject go, int audioSourceIndex = -1)
    {
        AudioSource[] audioSourceList = go.GetComponents<AudioSource>();
        // An index of -1 stops every AudioSource on the object; any other index stops that one
        // source, and an index beyond the list is ignored silently.
        if (audioSourceIndex == -1)
        {
            foreach (AudioSource source in audioSourceList)
            {
                source.Stop();
            }
            return;
        }

        if (audioSourceIndex < audioSourceList.Length)
        {
            audioSourceList[audioSourceIndex].Stop();
        }
    }

    // 播放背景音乐, 如果背景音乐配置为多个,则随机播放
    public static void PlayBackground(string key, float volume = 1f)
    {
        var name = SoundTemplate.Tem(key).Name;
        // Several music clips can be listed with colons; Random.Range with integers excludes the
        // upper bound, so "x:y:z" picks index 0, 1 or 2.
        var audios = name.Split(':');

        WJSound2D.PlayBackgroundMusic(audios[UnityEngine.Random.Range(0, audios.Length)], volume, 0);
    }

    /// <summary>
    /// Plays a key using the delay, loop and volume stored in its template; it returns the
    /// WJSound2D id, or -1 if the key is unknown or playback was refused.
    /// </summary>
    public static int PlaySoundEffect(string soundKey)
    {
        SoundTemplate st;
        if (SoundTemplate.Dic().TryGetValue(soundKey, out st) == false)
        {
            Debug.LogWarning("not found SoundEffect key:" + soundKey);
            return -1;
        }

        return PlaySoundEffect(soundKey, st.Delay, st.IsLoop, st.Volume, false, st);
    }

    /// <summary>
    /// As PlaySoundEffect(soundKey), but with the given delay in place of the template's.
    /// </summary>
    public static int PlaySoundEffect(string soundKey, float delay)
    {
        SoundTemplate st;
        if (SoundTemplate.Dic().TryGetValue(soundKey, out st) == false)
        {
            Debug.LogWarning("not found SoundEffect key:" + soundKey);
            return -1;
        }

        return PlaySoundEffect(soundKey, delay, st.IsLoop, st.Volume, false, st);
    }

    /// <summary>
    /// Holds only the most recent id per sound key, so stop, pause, resume and is-playing calls by
    /// key reach the last instance started, not earlier overlapping ones.
    /// </summary>
    private static Dictionary<string, int> s_soundIds = new Dictionary<string, int>();
    private static string s_default_audio_path = "Audio/";
    /// <summary>
    /// Null until the first 2D effect plays, then built once from the language setting and reused,
    /// so a language change later is not picked up by this path.
    /// </summary>
    private static string s_localization_audio_path = null;
    /// <summary>
    /// Core 2D playback path: resolve template, pick a clip name, apply mutex rules, load the clip,
    /// play it, and record the id. Passing st skips the second dictionary lookup that callers have
    /// already done.
    /// </summary>
    public static int PlaySoundEffect(string soundKey, float delay, bool isLoop, float volume
        , bool bOneShot = false, SoundTemplate st = null)
    {
        var soundId = -1;

        // A template passed in is trusted as is; the dictionary is only consulted when st is null.
        if ((st == null) && (SoundTemplate.Dic().TryGetValue(soundKey, out st) == false))
        {
            Debug.LogWarning("not found SoundEffect key:" + soundKey);
            return -1;
        }

        var audios = st.Name.Split(':');
        if (audios.Length == 0)
        {
            Debug.LogWarning("没有指定的音效资源-播放失败:" + soundKey);
            return -1;
        }

        // 当从多个音效中选择时,解释器随机选择
        var audioName = audios[UnityEngine.Random.Range(0, audios.Length)];

        // An empty entry, as from a name like "a::b" or a trailing colon, refuses to play instead
        // of loading a blank path.
        if (audioName == "")
        {
            Debug.LogWarning("没有指定的音效资源-播放失败:" + soundKey);
            return -1;
        }

        // 互斥检查: 判定是否有互斥的声音正在播放
        if (st.MutexSoundID != "")
        {
            // MutexSoundID holds comma-separated sound keys; if any of them is playing under its
            // recorded id, this sound is refused. This check runs before the stop list, so a
            // refused sound stops nothing.
            string[] mutexKeys = st.MutexSoundID.Split(',');
            foreach (string mutexKey in mutexKeys)
            {
                if (IsPlaySoundEffect(mutexKey))
                {
                    Debug.Log("播放声音失败[被互斥掉了!]: " + soundKey);
                    return -1;
                }
            }
        }

        // 互斥检查: 停止指定的声音
        if (st.MutexAndStopSoundID != "")
        {
            // Keys listed in MutexAndStopSoundID are stopped before this sound starts; keys never
            // played are skipped by StopSoundEffect.
            string[] mutexKeys = st.MutexAndStopSoundID.Split(',');
            foreach (string mutexKey in mutexKeys)
            {
                StopSoundEffect(mutexKey);
            }
        }

        if (s_localization_audio_path == null)
        {
            s_localization_audio_path = "Audio/" + TORVILOR.IScriptableObjectReader<TORVILOR.SettingReader, TORVILOR.SettingAsset>.ScriptableObject.Language.ToString() + "/";
        }

        //优先加载本地化资源
        var clip = Resources.Load<AudioClip>(s_localization_audio_path + audioName);
        // The language folder is tried first and the default Audio/ folder second; if both loads
        // fail, nothing plays and -1 is returned.
        if (clip == null)
        {
            clip = Resources.Load<AudioClip>(s_default_audio_path + audioName);
        }
        if (clip == null)
        {
            Debug.LogWarning(string.Format("未找到  Audio Clip :{0} 和 {1}", s_localization_audio_path + audioName, s_default_audio_path + audioName));
            return -1;
        }

        // One-shot playback is not tracked: no id is stored, and -1 is returned even when the clip
        // plays, so it cannot be stopped or faded by key.
        if (bOneShot == true)
        {
            WJSound2D.PlayEffectOneShot(clip, volume);
        }
        else
        {
            // Only a real id (not -1) replaces the stored id for this key, so a failed play keeps
            // the earlier id reachable.
            soundId = WJSound2D.PlayEffect(clip, isLoop, volume, delay);
            if (soundId != -1)
            {
                if (s_soundIds.ContainsKey(soundKey))
                {
                    s_soundIds[soundKey] = soundId;
                }
                else
                {
                    s_soundIds.Add(soundKey, soundId);
                }
            }
        }
        Debug.LogWarning("jdoe current play sound key:" + soundKey);
        return soundId;
    }

    /// <summary>
    /// Same as the template-based PlaySoundEffect, but the clip is played as a one-shot and its id
    /// is not kept.
    /// </summary>
    public static void PlaySoundEffectOneShot(string soundKey)
    {
        SoundTemplate st;
        if (SoundTemplate.Dic().TryGetValue(soundKey, out st) == false)
        {
            Debug.LogWarning("not found SoundEffect key:" + soundKey);
            return;
        }

        PlaySoundEffect(soundKey, st.Delay, st.IsLoop, st.Volume, true, st);
    }

    /// <summary>
    /// Stops by the last id recorded for the key; the map entry stays after stopping, so later
    /// by-key calls still reach that id.
    /// </summary>
    public static void StopSoundEffect(string soundKey)
    {
        if (s_soundIds.ContainsKey(soundKey))
        {
            StopSoundEffect(s_soundIds[soundKey]);
        }
    }
    /// <summary>
    /// Stops the last instance of every key ever tracked; looping over the map is possible because
    /// StopSoundEffect only reads it.
    /// </summary>
    public static void stopAllEffect()
    {
       foreach (KeyValuePair< string,int> entry in s_soundIds)
        {
            StopSoundEffect(entry.Key);
        }
    }

    public static void StopSoundEffect(int soundId)
    {
        WJSound2D.StopEffect(soundId);
    }

    /// <summary>
    /// False for keys never played; otherwise the answer comes from WJSound2D for the stored id,
    /// which the mutex check in PlaySoundEffect relies on.
    /// </summary>
    public static bool IsPlaySoundEffect(string soundKey)
    {
        bool isPlaying = false;
        if (s_soundIds.ContainsKey(soundKey))
        {
            isPlaying = IsPlaySoundEffect(s_soundIds[soundKey]);
        }

        return isPlaying;
    }

    public static bool IsPlaySoundEffect(int soundId)
    {
        return WJSound2D.IsPlaying(soundId);
    }

    public static void PauseEffect(int soundId)
    {
        WJSound2D.PauseEffect(soundId);
    }
    /// <summary>
    /// Does nothing for keys that have never been played through the tracked path.
    /// </summary>
    public static void PauseEffect(string soundKey)
    {
        if (s_soundIds.ContainsKey(soundKey))
        {
            PauseEffect(s_soundIds[soundKey]);
        }
    }

    public static void ResumeEffect(int soundId)
    {
        WJSound2D.ResumeEffect(soundId);
    }

    public static void ResumeEffect(string soundKey)
    {
        if (s_soundIds.ContainsKey(soundKey))
        {
            ResumeEffect(s_soundIds[soundKey]);
        }
    }

    //fade in sound
    public static void playSoundFadeIn(string soundKey, float fadeintime = 0.8f)
    {
        // Tweens the tracked instance's volume from its present value to full volume (1) over
        // fadeintime seconds using DOTween getter and setter closures.
        if (s_soundIds.ContainsKey(soundKey))
        {
            var sounditem = WJSound2D.FindEffect(s_soundIds[soundKey]);
            DOTween.To(() => { return sounditem.Source.volume; }, (a) => { sounditem.Source.volume = a; }, 1f, fadeintime);
        }
    }
    public static void playSoundFadeIn(string soundKey, bool isloop, float fadeintime)
    {
        // Starts the effect at volume 0 with no delay, then fades it up; this fade reads the id
        // just stored for the key.
        ZJCommon.PlaySoundEffect(soundKey, 0, isloop, 0);
        playSoundFadeIn(soundKey, fadeintime);
    }
    public static void stopSoundFadeOut(string soundKey, float fadeintime)
    {
        if (s_soundIds.ContainsKey(soundKey))
        {
            var sounditem = WJSound2D.FindEffect(s_soundIds[soundKey]);
            // Fades to 0, then stops by key when the tween completes; the key is looked up again
            // at that moment, so it stops whichever id is recorded then.
            DOTween.To(() => { return sounditem.Source.volume; }, (a) => { sounditem.Source.volume = a; }, 0f, fadeintime).OnComplete(delegate {
                ZJCommon.StopSoundEffect(soundKey);
                });
        }
    }
    public static void stopBackgroundMusic()
    {
        WJSound2D.StopBackgroundMusic();
    }

        public static GameObject InstantiateDump(string prefabFullpath)
    {
        // Loads the prefab from Resources and clones it; the "as" cast yields null when the loaded
        // asset is not a GameObject.
        return UnityEngine.Object.Instantiate(Resources.Load(prefabFullpath)) as GameObject;
    }

    /// <summary>
    /// Clones the prefab and then places it under parent through WJUtils.AddChild, passing along
    /// whether the layer follows the parent.
    /// </summary>
    public static GameObject InstantiateDump(string prefabFullpath, GameObject parent, bool layerFollowParent = true)
    {
        return WJUtils.AddChild(parent, InstantiateDump(prefabFullpath), layerFollowParent);
    }

    public static bool isGameGetFreeEnable()
    {
        bool _bool = false;
        // Reads the store description of the product whose IapId the "full" store template names,
        // and decides the result from its last character.
        var iap = GetProductDescription(StoreTemplate.Tem("full").IapId);

        // An empty description becomes "1" so the last-character read below has a character to
        // read. For example, "" and "unknown" (product not found) both give true, and "abc0" gives
        // false.
        iap = iap == "" ? "1" : iap;
        // Only a final '0' turns the free offer off; any other last character turns it on.
        if (iap[iap.Length - 1] == '0')
        {
            _bool = false;
        }
        else
        {
            _bool = true;
        }

        return _bool;
    }

    // 获取iap中的参数
    public static string GetProductDescription(string iapId)
    {
        // The product list from WJUtils is cast to List<object>; each entry is expected to be a
        // string-keyed dictionary.
        var productInfoList = (List<object>)WJUtils.GetProductInfoList();
        return GetProductDescription(productInfoList, iapId);
    }

    public static string GetProductDescription(List<object> productInfoList, string iapId)
    {
        // Every entry must be a Dictionary<string, object> with a "productID" key; the first entry
        // whose id matches wins.
        foreach (Dictionary<string, object> data in productInfoList)
        {
            var id = (string)data["productID"];
            if (id == iapId)
            {
                // A matching product without a description gives an empty string, which callers
                // can tell apart from a missing product.
                if (data.ContainsKey("productDescription"))
                {
                    return (string)data["productDescription"];
                }
                else
                {
                    return "";
                }
            }
        }

        // Returned when no product id matches; isGameGetFreeEnable reads its last letter 'n' as
        // not '0', so a missing product counts as enabled.
        return "unknown";
    }

    // NPC 生成
    public static GameObject createFenrefenNpc(GameObject refNpc)
    {
        // With no reference object there is no parent or transform to copy, so nothing is created.
        if (refNpc == null)
        {
            return null;
        }

        string modelFenrefen = ModelBase.kModelFenrefen;
        // The saved state "Human" picks the kModelFenrefen prefab; any other value, including no
        // saved value, picks kModelFenrefenM.
        if (PlayerPrefs.GetString("NpcState_" + ModelBase.kModelFenrefen, "") == "Human")
        {
            modelFenrefen = ModelBase.kModelFenrefen;
        }
        else
        {
            modelFenrefen = ModelBase.kModelFenrefenM;
        }
        // The new NPC goes under the reference's parent and copies its local position and scale,
        // so it takes the reference object's place; the reference must have a parent.
        var npc = InstantiateDump(string.Format("Prefabs/Npc/{0}", modelFenrefen), refNpc.transform.parent.gameObject);
        npc.transform.localPosition = refNpc.transform.localPosition;
        npc.transform.localScale = refNpc.transform.localScale;
        npc.name = modelFenrefen;

        // Sorting settings are copied from the reference while it still exists; the reference is
        // destroyed immediately afterwards so it does not remain for the rest of the frame.
        GameUtils.setUGUISortLayerNameAndOrder(npc, refNpc, 0);

        GameObject.DestroyImmediate(refNpc);
        return npc;
    }
}

/// <summary>
/// Single data manager. (単一データマネージャ)
/// </summary>
[LuaCallCSharp]
public class DataManager
{
    /// <summary>
    /// Built once when the type is first used; the constructor runs then, which sets up the scene
    /// hooks and the first scene's tables.
    /// </summary>
    private static readonly DataManager s_Instance = new DataManager();

    /// <summary>
    /// Gets the instance. (インスタンスの取得)
    /// </summary>
    /// <returns>The instance. (インスタンス)</returns>
    public static DataManager GetInstance()
    {
        return s_Instance;
    }

    public static DataManager instance { get { return s_Instance; } }

    /// <summary>
    /// Globle data. (グローバルデータ)
    /// </summary>
    private Hashtable m_GlobleData;

    /// <summary>
    /// The scene data dictionary. (シーン毎のデータ辞書)
    /// </summary>
    private Dictionary<object, Hashtable> m_SceneDataDictionary;

    /// <summary>
    /// User data dictionary. (ユーザーデータ辞書)
    /// </summary>
    private Dictionary<object, Hashtable> m_UserDataDictionary;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataManager"/> class.
    /// (インスタンスの初期化)
    /// </summary>
    private DataManager()
    {
        // Scene events keep one table per scene name: created on non-additive loads and removed on
        // unload.
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;

        m_GlobleData = new Hashtable();
        m_SceneDataDictionary = new Dictionary<object, Hashtable>();
        m_UserDataDictionary = new Dictionary<object, Hashtable>();

        // The scene that is active when the singleton is created gets its tables now, because its
        // load event has already fired.
        m_SceneDataDictionary[SceneManager.GetActiveScene().name] = new Hashtable();
        m_UserDataDictionary[SceneManager.GetActiveScene().name] = new Hashtable();
    }

    /// <summary>
    /// Raises the scene loaded event. (オンシーンロードイベントが発生)
    /// </summary>
    /// <param name="scene">Scene. (シーン)</param>
    /// <param name="mode">Mode. (モード)</param>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Additive loads get no tables here; SaveSceneData and SaveUserData create one on demand
        // for the active scene.
        if (mode != LoadSceneMode.Additive)
        {
            if (!m_SceneDataDictionary.ContainsKey(scene.name))
            {
                m_SceneDataDictionary[scene.name] = new Hashtable();
            }

            if (!m_UserDataDictionary.ContainsKey(scene.name))
            {
                m_UserDataDictionary[scene.name] = new Hashtable();
            }
        }
    }

    /// <summary>
    /// Raises the scene unloaded event. (オンシーン破壊イベントが発生)
    /// </summary>
    /// <param name="scene">Scene. (シーン)</param>
    private void OnSceneUnloaded(Scene scene)
    {
        // Both tables for the unloaded scene are cleared and removed, so data saved in that scene,
        // including DataManagerShortcuts entries, does not carry into the next load.
        if (m_SceneDataDictionary.ContainsKey(scene.name))
        {
            m_SceneDataDictionary[scene.name].Clear();
            m_SceneDataDictionary.Remove(scene.name);
        }

        if (m_UserDataDictionary.ContainsKey(scene.name))
        {
            m_UserDataDictionary[scene.name].Clear();
            m_UserDataDictionary.Remove(scene.name);
        }
    }

    /// <summary>
    /// Saves the globle data. (グローバルデータの保存)
    /// </summary>
    /// <param name="key">Key. (キー)</param>
    /// <param name="value">Value. (値)</param>
    public void SaveGlobleData(object key, object value)
    {
        m_GlobleData[key] = value;
    }

    /// <summary>
    /// Gets the globle data. (グローバルデータの取得)
    /// </summary>
    /// <returns>The globle data. (グローバルデータ)</returns>
    /// <param name="key">Key. (キー)</param>
    public object GetGlobleData(object key)
    {
        // Hashtable returns null for a missing key, so a missing key and a stored null look the
        // same; use ContainsGlobleData to tell them apart.
        return m_GlobleData[key];
    }

    /// <summary>
    /// Removes the globle data. (グローバルデータの削除)
    /// </summary>
    /// <param name="key">Key. (キー)</param>
    public void RemoveGlobleData(object key)
    {
        m_GlobleData.Remove(key);
    }

    /// <summary>
    /// Clears the globle data. (グローバルデータの消去)
    /// </summary>
    public void ClearGlobleData()
    {
        m_GlobleData.Clear();
    }

    /// <summary>
    /// Containses the globle data. (グローバルデータの判定)
    /// </summary>
    /// <returns><c>true</c>, if globle data was containsed, <c>false</c> otherwise.
    /// (グローバルデータが含まれていた場合はtrue、それ以外はfalse)</returns>
    /// <param name="key">Key. (キー)</param>
    public bool ContainsGlobleData(object key)
    {
        return m_GlobleData.ContainsKey(key);
    }

    /// <summary>
    /// Saves the scene data. (シーンデータの保存)
    /// </summary>
    /// <param name="key">Key. (キー)</param>
    /// <param name="value">Value. (値)</param>
    public void SaveSceneData(object key, object value)
    {
        // Creates the active scene's table if absent, so saving always works even after an
        // additive scene change.
        if (!m_SceneDataDictionary.ContainsKey(SceneManager.GetActiveScene().name))
        {
            m_SceneDataDictionary[SceneManager.GetActiveScene().name] = new Hashtable();
        }

        m_SceneDataDictionary[SceneManager.GetActiveScene().name][key] = value;
    }

    /// <summary>
    /// Gets the scene data. (シーンデータの取得)
    /// </summary>
    /// <returns>The scene data. (シーンデータ)</returns>
    /// <param name="key">Key. (キー)</param>
    public object GetSceneData(object key)
    {
        // The active scene must have a table, or the dictionary lookup throws; a missing key
        // within the table returns null.
        return m_SceneDataDictionary[SceneManager.GetActiveScene().name][key];
    }

    /// <summary>
    /// Removes the scene data. (シーンデータの削除)
    /// </summary>
    /// <param name="key">Key. (キー)</param>
    public void RemoveSceneData(object key)
    {
        m_SceneDataDictionary[SceneManager.GetActiveScene().name].Remove(key);
    }

    /// <summary>
    /// Clears the scene data. (シーンデータの消去)
    /// </summary>
    public void ClearSceneData()
    {
        m_SceneDataDictionary[SceneManager.GetActiveScene().name].Clear();
    }

    /// <summary>
    /// Containses the scene data. (シーンデータの判定)
    /// </summary>
    /// <returns><c>true</c>, if scene data was containsed, <c>false</c> otherwise.
    /// (シーンデータが含まれていた場合はtrue、それ以外はfalse)</returns>
    /// <param name="key">Key. (キー)</param>
    public bool ContainsSceneData(object key)
    {
        return m_SceneDataDictionary[SceneManager.GetActiveScene().name].ContainsKey(key);
    }

    /// <summary>
    /// Saves the user data. (ユーザーデータの保存)
    /// </summary>
    /// <param name="key">Key. (キー)</param>
    /// <param name="value">Value. (値)</param>
    public void SaveUserData(object key, object value)
    {
        if (!m_UserDataDictionary.ContainsKey(SceneManager.GetActiveScene().name))
        {
            m_UserDataDictionary[SceneManager.GetActiveScene().name] = new Hashtable();
        }

        m_UserDataDictionary[SceneManager.GetActiveScene().name][key] = value;
    }

    /// <summary>
    /// Gets the user data. (ユーザーデータの取得)
    /// </summary>
    /// <returns>The user data. (ユーザーデータ)</returns>
    /// <param name="key">Key. (キー)</param>
    public object GetUserData(object key)
    {
        // Unlike the other scene-table reads, this returns null instead of throwing when the
        // active scene has no table or the key is missing.
        if (m_UserDataDictionary.ContainsKey(SceneManager.GetActiveScene().name))
        {
            if (m_UserDataDictionary[SceneManager.GetActiveScene().name].ContainsKey(key))
            {
                return m_UserDataDictionary[SceneManager.GetActiveScene().name][key];
            }
        }

        return null;
    }

    /// <summary>
    /// Removes the user data. (ユーザーデータの削除)
    /// </summary>
    /// <param name="key">Key. (キー)</param>
    public void RemoveUserData(object key)
    {
        // Like RemoveSceneData, this needs a table for the active scene; the dictionary lookup
        // throws without one.
        m_UserDataDictionary[SceneManager.GetActiveScene().name].Remove(key);
    }

    /// <summary>
    /// Containses the user data. (ユーザーデータの判定)
    /// </summary>
    /// <returns><c>true</c>, if user data was containsed, <c>false</c> otherwise.
    /// (ユーザーデータが含まれていた場合はtrue、それ以外はfalse)</returns>
    /// <param name="key">Key. (キー)</param>
    public bool ContainsUserData(object key)
    {
        return m_UserDataDictionary[SceneManager.GetActiveScene().name].ContainsKey(key);
    }
}

/// <summary>
/// Data manager shortcuts.
/// </summary>
[LuaCallCSharp]
public static class DataManagerShortcuts
{
    /// <summary>
    /// Saves the current local position. (現在のローカル座標の保存)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    public static void SaveCurrentLocalPosition(this GameObject target)
    {
        // The key joins the object's hash code with a fixed suffix, for example
        // "1234[SavedLocalPosition]", and is stored in the active scene's user table, so it is
        // lost when that scene unloads.
        DataManager.GetInstance().SaveUserData(target.GetHashCode() + "[SavedLocalPosition]", target.transform.localPosition);
    }

    /// <summary>
    /// Gets the saved local positon. (保存したローカル座標の取得)
    /// </summary>
    /// <returns>The saved local positon. (保存したローカル座標)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    public static Vector3 GetSavedLocalPositon(this GameObject target)
    {
        // GetUserData returns null for a missing key, and unboxing null to Vector3 throws, so
        // check ContainsSavedLocalPositon first.
        return (Vector3)DataManager.GetInstance().GetUserData(target.GetHashCode() + "[SavedLocalPosition]");
    }

    /// <summary>
    /// Deletes the saved local positon. (保存したローカル座標の削除)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    public static void DeleteSavedLocalPositon(this GameObject target)
    {
        DataManager.GetInstance().RemoveUserData(target.GetHashCode() + "[SavedLocalPosition]");
    }

    /// <summary>
    /// Containses the saved local positon. (保存したローカル座標の判定)
    /// </summary>
    /// <returns><c>true</c>, if saved local positon was containsed, <c>false</c> otherwise.
    /// (保存したローカル座標が含まれていた場合はtrue、それ以外はfalse)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    public static bool ContainsSavedLocalPositon(this GameObject target)
    {
        return DataManager.GetInstance().ContainsUserData(target.GetHashCode() + "[SavedLocalPosition]");
    }

    /// <summary>
    /// Saves the current position. (現在の座標の保存)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    public static void SaveCurrentPosition(this GameObject target)
    {
        // target.gameObject is the target itself for a GameObject, so this key matches the one
        // ContainsSavedPositon builds from target directly.
        DataManager.GetInstance().SaveUserData(target.gameObject.GetHashCode() + "[SavedPosition]", target.transform.position);
    }

    /// <summary>
    /// Gets the saved positon. (保存した座標の取得)
    /// </summary>
    /// <returns>The saved positon. (保存した座標)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    public static Vector3 GetSavedPositon(this GameObject target)
    {
        return (Vector3)DataManager.GetInstance().GetUserData(target.gameObject.GetHashCode() + "[SavedPosition]");
    }

    /// <summary>
    /// Deletes the saved positon. (保存した座標の削除)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    public static void DeleteSavedPositon(this GameObject target)
    {
        DataManager.GetInstance().RemoveUserData(target.gameObject.GetHashCode() + "[SavedPosition]");
    }

    /// <summary>
    /// Containses the saved positon. (保存した座標の判定)
    /// </summary>
    /// <returns><c>true</c>, if saved positon was containsed, <c>false</c> otherwise.
    /// (保存した座標が含まれていた場合はtrue、それ以外はfalse)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    public static bool ContainsSavedPositon(this GameObject target)
    {
        return DataManager.GetInstance().ContainsUserData(target.GetHashCode() + "[SavedPosition]");
    }

    /// <summary>
    /// Saves the current local scale. (現在のローカルスケールの保存)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    public static void SaveCurrentLocalScale(this GameObject target)
    {
        DataManager.GetInstance().SaveUserData(target.gameObject.GetHashCode() + "[SavedLocalScale]", target.transform.localScale);
    }

    /// <summary>
    /// Gets the saved local scale. (保存したローカルスケールの取得)
    /// </summary>
    /// <returns>The saved local scale. (保存したローカルスケール)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    public static Vector3 GetSavedLocalScale(this GameObject target)
    {
        return (Vector3)DataManager.GetInstance().GetUserData(target.gameObject.GetHashCode() + "[SavedLocalScale]");
    }

    /// <summary>
    /// Deletes the saved local scale. (保存したローカルスケールの削除)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    public static void DeleteSavedLocalScale(this GameObject target)
    {
        DataManager.GetInstance().RemoveUserData(target.gameObject.GetHashCode() + "[SavedLocalScale]");
    }

    /// <summary>
    /// Containses the saved local scale. (保存したローカルスケールの判定)
    /// </summary>
    /// <returns><c>true</c>, if saved local scale was containsed, <c>false</c> otherwise.
    /// (保存したローカルスケールが含まれていた場合はtrue、それ以外はfalse)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    public static bool ContainsSavedLocalScale(this GameObject target)
    {
        return DataManager.GetInstance().ContainsUserData(target.GetHashCode() + "[SavedLocalScale]");
    }

    /// <summary>
    /// Saves the current lossy scale. (現在のスケールの保存)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    public static void SaveCurrentLossyScale(this GameObject target)
    {
        DataManager.GetInstance().SaveUserData(target.gameObject.GetHashCode() + "[SavedLossyScale]", target.transform.lossyScale);
    }

    /// <summary>
    /// Gets the saved lossy scale. (保存したスケールの取得)
    /// </summary>
    /// <returns>The saved lossy scale. (保存したスケール)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    public static Vector3 GetSavedLossyScale(this GameObject target)
    {
        return (Vector3)DataManager.GetInstance().GetUserData(target.gameObject.GetHashCode() + "[SavedLossyScale]");
    }

    /// <summary>
    /// Deletes the saved lossy scale. (保存したスケールの削除)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    public static void DeleteSavedLossyScale(this GameObject target)
    {
        DataManager.GetInstance().RemoveUserData(target.gameObject.GetHashCode() + "[SavedLossyScale]");
    }

    /// <summary>
    /// Containses the saved lossy scale. (保存したスケールの判定)
    /// </summary>
    /// <returns><c>true</c>, if saved lossy scale was containsed, <c>false</c> otherwise.
    /// (保存したスケールが含まれていた場合はtrue、それ以外はfalse)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    public static bool ContainsSavedLossyScale(this GameObject target)
    {
        return DataManager.GetInstance().ContainsUserData(target.GetHashCode() + "[SavedLossyScale]");
    }

    /// <summary>
    /// Saves the current local rotation. (現在のローカル回転の保存)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    public static void SaveCurrentLocalRotation(this GameObject target)
    {
        DataManager.GetInstance().SaveUserData(target.gameObject.GetHashCode() + "[SavedLocalRotation]", target.transform.localRotation);
    }

    /// <summary>
    /// Gets the saved local rotation. (保存したローカル回転の取得)
    /// </summary>
    /// <returns>The saved local rotation. (保存したローカル回転)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    public static Quaternion GetSavedLocalRotation(this GameObject target)
    {
        // Needs a saved value first; unboxing the null returned for a missing key to Quaternion
        // throws.
        return (Quaternion)DataManager.GetInstance().GetUserData(target.gameObject.GetHashCode() + "[SavedLocalRotation]");
    }

    /// <summary>
    /// Deletes the saved local rotation. (保存したローカル回転の削除)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    public static void DeleteSavedLocalRotation(this GameObject target)
    {
        DataManager.GetInstance().RemoveUserData(target.gameObject.GetHashCode() + "[SavedLocalRotation]");
    }

    /// <summary>
    /// Containses the saved local rotation. (保存したローカル回転の判定)
    /// </summary>
    /// <returns><c>true</c>, if saved local rotation was containsed, <c>false</c> otherwise.
    /// (保存したローカル回転が含まれていた場合はtrue、それ以外はfalse)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    public static bool ContainsSavedLocalRotation(this GameObject target)
    {
        return DataManager.GetInstance().ContainsUserData(target.GetHashCode() + "[SavedLocalRotation]");
    }

    /// <summary>
    /// Saves the current rotation. (現在の回転の保存)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    public static void SaveCurrentRotation(this GameObject target)
    {
        DataManager.GetInstance().SaveUserData(target.gameObject.GetHashCode() + "[SavedRotation]", target.transform.rotation);
    }

    /// <summary>
    /// Gets the saved rotation. (保存した回転の取得)
    /// </summary>
    /// <returns>The saved rotation. (保存した回転)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    public static Quaternion GetSavedRotation(this GameObject target)
    {
        return (Quaternion)DataManager.GetInstance().GetUserData(target.gameObject.GetHashCode() + "[SavedRotation]");
    }

    /// <summary>
    /// Deletes the saved rotation. (保存した回転の削除)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    public static void DeleteSavedRotation(this GameObject target)
    {
        DataManager.GetInstance().RemoveUserData(target.gameObject.GetHashCode() + "[SavedRotation]");
    }

    /// <summary>
    /// Containses the saved rotation. (保存した回転の判定)
    /// </summary>
    /// <returns><c>true</c>, if saved rotation was containsed, <c>false</c> otherwise.
    /// (保存した回転が含まれていた場合はtrue、それ以外はfalse)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    public static bool ContainsSavedRotation(this GameObject target)
    {
        return DataManager.GetInstance().ContainsUserData(target.GetHashCode() + "[SavedRotation]");
    }

    /// <summary>
    /// Saves the user data. (ユーザーデータの保存)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    /// <param name="key">Key. (キー)</param>
    /// <param name="value">Value. (値)</param>
    public static void SaveUserData(this UnityEngine.Object target, object key, object value)
    {
        // Per-object keys join the hash code, a fixed marker and key.ToString(); for example,
        // object 42 with key "hp" becomes "42[SavedUserData]hp", so different key objects with the
        // same text share one entry.
        DataManager.GetInstance().SaveUserData(target.GetHashCode() + "[SavedUserData]" + key, value);
    }

    /// <summary>
    /// Gets the user data. (ユーザーデータの取得)
    /// </summary>
    /// <returns>The user data. (ユーザーデータ)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    /// <param name="key">Key. (キー)</param>
    public static object GetUserData(this UnityEngine.Object target, object key)
    {
        return DataManager.GetInstance().GetUserData(target.GetHashCode() + "[SavedUserData]" + key);
    }

    /// <summary>
    /// Removes the user data. (ユーザーデータの削除)
    /// </summary>
    /// <param name="target">Target. (ターゲット)</param>
    /// <param name="key">Key. (キー)</param>
    public static void RemoveUserData(this UnityEngine.Object target, object key)
    {
        DataManager.GetInstance().RemoveUserData(target.GetHashCode() + "[SavedUserData]" + key);
    }

    /// <summary>
    /// Containses the user data. (ユーザーデータの判定)
    /// </summary>
    /// <returns><c>true</c>, if user data was containsed, <c>false</c> otherwise.
    /// (ユーザーデータが含まれていた場合はtrue、それ以外はfalse)</returns>
    /// <param name="target">Target. (ターゲット)</param>
    /// <param name="key">Key. (キー)</param>
    public static bool ContainsUserData(this UnityEngine.Object target, object key)
    {
        return DataManager.GetInstance().ContainsUserData(target.GetHashCode() + "[SavedUserData]" + key);
    }
}
