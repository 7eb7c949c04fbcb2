/*
 * Drives a Spine-animated dress-up character. It restores the outfit saved in PlayerPrefs, applies
 * clothing per category by swapping slot textures or the whole skin, attaches looping effects to
 * bones, and plays idle, random automatic and click animations on track 0. m_savedDataMap holds
 * the chosen index per category and m_slotFiles the texture path per slot; changeDressUp updates
 * both and is reached from init, resetCloth and refreshWithDataMap. init runs in Awake, so
 * m_modelName and the SkeletonAnimation component must already be in place.
 */
using System;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;


public class Model : ModelBase
{
    //anim open
    public string m_modelName = "";
    bool m_isTalking = false;
    bool m_autoSoundEnable = false;
    bool m_clickSoundEnable = false;
    bool m_isPlayOrderVoice = false;
    bool m_initAuto = false;
    bool m_autoAniEnable = false;
    bool m_clickAniEnable = false;
    /// <summary>
    /// Click animation cursor. It is incremented before use and wraps to 0, so with three names
    /// successive clicks play indices 1, 2, 0, 1.
    /// </summary>
    int m_aniIdx = 0;
	public eModelDirection	m_eModelDirection = new eModelDirection();

    private string m_curCategory = "";

    /// <summary>
    /// Maps a category to the list index passed to changeDressUp, not to the texture number derived
    /// from it; this is what saveDataToFile writes.
    /// </summary>
    private Dictionary<string, int> m_savedDataMap = new Dictionary<string, int>();
    /// <summary>
    /// Maps a slot name to the resource path last applied, so changeDressItem can skip slots whose
    /// texture would not change.
    /// </summary>
    private Dictionary<String, string> m_slotFiles = new Dictionary<string, string>();
    /// <summary>
    /// Maps a category to the effect objects spawned for it, so a new selection can destroy the
    /// previous ones.
    /// </summary>
    private Dictionary<string, List<GameObject>> m_effectList = new Dictionary<string, List<GameObject>>();

    private List<string> m_autoAniNames = new List<string>();
    private List<string> m_clickAniNames = new List<string>();

    private Skeleton m_skeleton;
    private GameObject m_modelGameObject;
    private ED_Void m_clickModelCallback;
    private ED_Void m_touchValidCallback;
    string m_idleAniName;
    /// <summary>
    /// Time of the last completed non-idle animation; together with m_minInterval (in seconds) it
    /// spaces out random automatic animations.
    /// </summary>
    DateTime m_lastSpecialTime;
    long m_minInterval;
    SkeletonAnimation m_skeletonAnimation;
    SpineAttachmentChange2 m_spineAttachmentChange;

    void Awake()
    {
        init();
    }

    // Use this for initialization
    void Start(){
        // For the two player models the default looping animation is set again here. Effects then
        // take their stored sort orders again relative to the model, which may have been re-sorted
        // after Awake spawned them.
        ModelConfig mc = ModelConfig.Tem(m_modelName);
        if (mc.defaultAnimation.Length > 2 && m_modelName == ModelBase.kModelFenrefen) {
            m_skeletonAnimation.state.SetAnimation (0, mc.defaultAnimation, true);
        }
        if (mc.defaultAnimation.Length > 2 && m_modelName == ModelBase.kModelFenrefenM) {
            m_skeletonAnimation.state.SetAnimation (0, mc.defaultAnimation, true);
        }
        updataEffectOrder ();
    }

    protected bool init()
    {
        m_modelGameObject = gameObject;

        m_spineAttachmentChange = m_modelGameObject.AddComponent<SpineAttachmentChange2>();

        // get skeletonAnimation core component
        m_skeletonAnimation = m_modelGameObject.GetComponent<SkeletonAnimation>();

        ModelConfig mc = ModelConfig.Tem(m_modelName);
        m_idleAniName = mc.idleAnimation;

        m_lastSpecialTime = DateTime.Now;
        m_minInterval = 13;
                
        // The skeleton state must exist before SetAnimation and the dress-up calls below use it.
        m_skeletonAnimation.Initialize(false);
        
        // A config string of two characters or fewer counts as no animation; the same length test
        // is applied to skinPrefix and mutexCategory.
        if (mc.defaultAnimation.Length > 2) {
            m_skeletonAnimation.state.SetAnimation (0, mc.defaultAnimation, true);
        }

        // The value under 'wirtedress_<model>' is a '#'-joined list of keys
        // 'dress_<model>_<category>', each holding an index string. For fenrefen_m,
        // '#dress_fenrefen_m_p001_hair' splits into an empty entry, which is skipped, and a key
        // that Replace turns into p001_hair. An empty or missing value for a listed key makes
        // int.Parse throw.
        string dressString = PlayerPrefs.GetString ("wirtedress_" + m_modelName, "");
        if (dressString.Length > 0) {
            Dictionary<string, int> data = new Dictionary<string, int>();
            string[] dressArray = dressString.Split ('#');
            for (int i = 0; i < dressArray.Length; i++) {
                if (dressArray[i].Length > 0) {
                    string key = dressArray[i].Replace ("dress_"+m_modelName+"_", "");
                    data.Add (key, int.Parse(PlayerPrefs.GetString (dressArray[i], "")));
                }
            }
            refreshWithDataMap(data);
        } else {
            // With no saved outfit, the per-model defaults are applied without being written back.
            showWithDefaultConfig(false);
        }

        GameUtils.saveCurrentPropertys(m_modelGameObject);
        // init all click animation
        initClickAnimation();

        return true;
    }

    public GameObject getSkeletonGameObject()
    {
        return m_modelGameObject;
    }

    public SkeletonAnimation getSkeletonAnimation()
    {
        return m_skeletonAnimation;
    }

    protected void showWithDefaultConfig(bool save = false)
    {
        // Only the two player models have defaults; any other model name leaves the clothing
        // untouched.
        if (Equals(m_modelName, ModelBase.kModelFenrefen))
        {
            resetCloth(ModelBase.kFenrefenHair);
            resetCloth(ModelBase.kFenrefenDress);
            resetCloth(ModelBase.kFenrefenShoes);
        }
        else if(Equals(m_modelName, ModelBase.kModelFenrefenM))
        {
            resetCloth(ModelBase.kFenrefenHair);
            resetCloth(ModelBase.kFenrefenTop);
            resetCloth(ModelBase.kFenrefenTail);
        }
    }

    /// <summary>
    /// Returns -1 for an unset category. A stored negative value is returned once and then dropped,
    /// so later calls return -1.
    /// </summary>
    public int getCategorySelectedIndex(string category)
    {
        if (!m_savedDataMap.ContainsKey(category))
        {
            return -1;
        }
        int result = m_savedDataMap[category];
        if (result < 0)
        {  // remove unnecessary value
            m_savedDataMap.Remove(category);
        }
        return result;
    }

    public void showNewGiftDress()
    {
        // Selects list index 1 in seven categories without saving, so the change lasts only until
        // the next load.
        changeDressUp("p001_hair", 1, false);
        changeDressUp("p001_hat", 1, false);
        changeDressUp("p001_tail", 1, false);
        changeDressUp("p001_top", 1, false);
        changeDressUp("p001_waist", 1, false);
        changeDressUp("p001_wing", 1, false);
        changeDressUp("p001_mask", 1, false);
    }

    /// <summary>
    /// Converts a list index to a texture number by reading the last three characters of the
    /// IconName in ScrollItemsConfig row '&lt;category&gt;_&lt;index&gt;'. For category p001_top
    /// and index 15 the row is p001_top_15, and an IconName ending in 007 gives 7. An index of 0 or
    /// less skips the lookup and gives 0, the default texture.
    /// </summary>
    public void changeDressUp(string category, int index, bool isSave = true)
    {
        int newIndex = 0;
        if (index > 0) {
            string iconName = ScrollItemsConfig.Tem (string.Format ("{0}_{1}", category, index)).IconName;
            newIndex = int.Parse (iconName.Substring (iconName.Length - 3, 3));
        }
        DressConfig dr = DressConfig.Tem(category);
        m_curCategory = category;

        // Skin categories swap the whole Spine skin, and only when the selection changes. Texture
        // number 0 selects the skin named by the part of the model name before its first '_'
        // (fenrefen_m gives fenrefen); any other number is padded to two digits, so 7 gives 07.
        if (dr.skinPrefix.Length > 2) {
            if (getCategorySelectedIndex (category) != index) {
                string[] skinList = m_modelName.Split ('_');
                if (newIndex <= 0) {
                    m_spineAttachmentChange.ChangeSkin (m_skeletonAnimation, skinList [0],true);
                } else {
                    string skinAppend = string.Format ("{0:D2}", newIndex);
                    m_spineAttachmentChange.ChangeSkin (m_skeletonAnimation, skinAppend, true);
                }
                // The skin change replaces the attachments, so the texture cache is cleared and
                // every other saved category is applied again.
                m_slotFiles.Clear ();

                // A copy is iterated because each changeDressUp call removes and re-adds entries
                // in m_savedDataMap, which would break enumeration of the original. This category
                // is left out because it was just applied.
                var dataMap = new Dictionary<string, int>(m_savedDataMap);
                dataMap.Remove (category);
                refreshWithDataMap (dataMap);

                // The nested changeDressUp calls overwrite m_curCategory, so it is set back here.
                m_curCategory = category;
            }
        } else {
            // Picking a real item clears every '#'-listed conflicting category: its saved entry is
            // dropped and its slots get the texture for 0.
            if (dr.mutexCategory.Length > 2 && index > 0) {
                string[] mutexCategoryList = dr.mutexCategory.Split ('#');
                for (int i = 0; i < mutexCategoryList.Length; i++) {
                    m_savedDataMap.Remove (mutexCategoryList [i]);
                    changeDressItem (mutexCategoryList [i], 0);
                }
            }
            changeDressItem (category, newIndex);
        }

        // Remove then Add replaces any previous value. The list index is stored, not newIndex.
        m_savedDataMap.Remove (category);
        m_savedDataMap.Add (category, index);
        if (isSave) {
            saveDataToFile ();
        }
        // Effects are spawned only for a real texture number.
        if (newIndex > 0) {
            changeDressUpEffect (category, newIndex);
        }
    }

    /// <summary>
    /// Default indices per player model: for fenrefen, shoes take 1; for fenrefen_m, top takes 15
    /// and tail takes 20; other categories take 0. None of these are saved, and other model names
    /// are ignored.
    /// </summary>
    public void resetCloth(string category)
    {
        if (m_modelName == "fenrefen") {
            if (category == ModelBase.kFenrefenHair) {
                changeDressUp (ModelBase.kFenrefenHair, 0,false);
            } else if (category == ModelBase.kFenrefenDress) {
                changeDressUp (ModelBase.kFenrefenDress, 0,false);
            } else if (category == ModelBase.kFenrefenShoes) {
                changeDressUp (ModelBase.kFenrefenShoes, 1,false);
            } else { 
                changeDressUp(category, 0,false);
            }
        } else if (m_modelName == "fenrefen_m") {
            if (category == ModelBase.kFenrefenHair) {
                changeDressUp(ModelBase.kFenrefenHair, 0,false);
            } else if (category == ModelBase.kFenrefenTop) {
                changeDressUp(ModelBase.kFenrefenTop, 15,false);
            } else if (category == ModelBase.kFenrefenTail) {
                changeDressUp(ModelBase.kFenrefenTail, 20,false);
            } else { 
                changeDressUp(category, 0,false);
            }
        }
    }

    /// <summary>
    /// Unlike getCategorySelectedIndex, an unset category reads as 0 here.
    /// </summary>
    public int getClothByName(string category)
    {
        if (!m_savedDataMap.ContainsKey (category)) {
            return 0;
        }
        return m_savedDataMap[category];
    }

    /// <summary>
    /// Writes one key per entry and rebuilds the index list. For fenrefen_m with {p001_hair: 3}, it
    /// sets 'dress_fenrefen_m_p001_hair' to '3' and 'wirtedress_fenrefen_m' to
    /// '#dress_fenrefen_m_p001_hair'. Keys for categories no longer in the map stay in PlayerPrefs
    /// but drop out of the list, so init stops reading them.
    /// </summary>
    public void saveDataToFile()
    {
        string saveKeyBeforeOneItem = "dress_" + m_modelName;
        string saveValue = "";

        foreach (KeyValuePair<string, int> kv in m_savedDataMap) {
            string eachKey = kv.Key;
            string eachValue = kv.Value.ToString ();
            PlayerPrefs.SetString (saveKeyBeforeOneItem + "_" + eachKey, eachValue);
            saveValue += "#" + saveKeyBeforeOneItem + "_" + eachKey;
        }
        PlayerPrefs.SetString ("wirtedress_" + m_modelName, saveValue);
    }

    public string getCurCategory()
    {
        return m_curCategory;
    }

    public void setCurCategory(string category)
    {
        m_curCategory = category;
    }

    /// <summary>
    /// Applies one texture per '#'-separated slot of the category's DressConfig. With several
    /// slots, getSlotFile puts the files in a subfolder named after the category's last part.
    /// </summary>
    protected void changeDressItem(string category, int idx)
    {
        string[] slotNames = DressConfig.Tem(category).slotNames.Split('#');
        bool multiSlots = (slotNames.Length > 1);

        for (int i = 0; i < slotNames.Length; i++)
        {
            string slotName = slotNames[i];
            string curSlotFile = "";
            // if we have a preload slotfile , get it , otherwise keep it empty
            if (m_slotFiles.Count > 0 && !m_slotFiles.TryGetValue(slotName, out curSlotFile))
            {
                curSlotFile = "";
            }

            string slotFile = getSlotFile(category, slotName, idx, multiSlots);         
            // The texture is loaded and swapped only when the path differs from the one already
            // applied to this slot.
            if (!Equals(curSlotFile, slotFile) ) {  // changed
                Texture2D new_tex = Resources.Load(slotFile) as Texture2D;
				m_spineAttachmentChange.ChangeTexture (m_skeletonAnimation, slotName, new_tex);
                // store it to m_slotfile
                m_slotFiles.Remove(slotName);
                m_slotFiles.Add(slotName, slotFile);
            }
        }
    }

    public void SetNpcState(string npcState)
    {
        // The state key uses only the model name before its first '_', so fenrefen and fenrefen_m
        // share 'NpcState_fenrefen'.
        string[] modelNameArray = m_modelName.Split ('_');
        PlayerPrefs.SetString ("NpcState_" + modelNameArray[0], npcState);
    }

    protected string getSlotAttchmentName(string category, string slotName, bool multiSlots)
    {
        // Builds an attachment path from the category's last part. For fenrefen, category p001_top
        // and slot s, it gives 'fenrefen/top/s/clothes000'. The two male guest models get
        // 's/clothes000', and other models get 'guest/s/clothes000'.
        string[] categoryArray = category.Split('_');
        string subCategory = categoryArray[categoryArray.Length - 1];
        string slotAttachmentName = slotName + "/clothes000";
        if (Equals(m_modelName, ModelBase.kModelFenrefen))
        {
            return "fenrefen/" + subCategory + "/" + slotAttachmentName;
        }
        if (Equals(m_modelName, ModelBase.kModelMguest1) || Equals(m_modelName, ModelBase.kModelMguest2))
        {
            return slotAttachmentName;
        }
        return "guest/" + slotAttachmentName;
    }

    /// <summary>
    /// Resource path for a slot texture. Category p001_top, slot s and index 7 give 's/cloth007_s',
    /// and index 0 gives 's/cloth_&lt;model&gt;_s'; with several slots 'top/' is prefixed. Only the
    /// two player models get the 'Sprites/P001/girls/' root, and other models keep an empty path.
    /// </summary>
    protected string getSlotFile(string category, string slotName, int slotIdx, bool multiSlots)
    {
        string[] categoryArray = category.Split('_');
        string subCategory = categoryArray[categoryArray.Length - 1];
        string resultName;
        if (slotIdx <= 0)
        {
            resultName = slotName + "/cloth_" + getModelName() + "_" + slotName;
        }
        else
        {
            resultName = slotName + "/cloth" + slotIdx.ToString("D3") + "_" + slotName;
        }
        if (multiSlots)
        {
            resultName = subCategory + "/" + resultName;
        }

        string path = "";
        if (Equals(m_modelName, ModelBase.kModelFenrefen) || Equals(m_modelName, ModelBase.kModelFenrefenM))
        {
            path = "Sprites/P001/girls/" + resultName;
        }

        // If no texture exists at that path, the slot's empty cloth000 texture is used instead.
        if ((Resources.Load(path) as Texture2D) == null)  // not exist , use empty image
            path = getSlotEmputyFile(category, slotName, multiSlots);

        return path;
    }

    /// <summary>
    /// Applies each entry without saving. Callers pass a separate dictionary because changeDressUp
    /// modifies m_savedDataMap during the loop.
    /// </summary>
    protected void refreshWithDataMap(Dictionary<string, int> dataMap)
    {
        foreach (KeyValuePair<string, int> kv in dataMap)
        {
            string eachKey = kv.Key;
            string eachValue = kv.Value.ToString();
            if (eachValue == "")
            {
                eachValue = "0";
            }
            int idx = int.Parse(eachValue);
            changeDressUp(eachKey, idx, false);
        }
    }

    /// <summary>
    /// Uses the same layout as getSlotFile, with the number fixed at 000.
    /// </summary>
    protected string getSlotEmputyFile(string category, string slotName, bool multiSlots)
    {
        string[] categoryArray = category.Split('_');
        string subCategory = categoryArray[categoryArray.Length - 1];
        string resultName;
        resultName = slotName + "/cloth000_" + slotName;

        if (multiSlots)
        {
            resultName = subCategory + "/" + resultName;
        }

        string path = "";
        if (Equals(m_modelName, ModelBase.kModelFenrefen) || Equals(m_modelName, ModelBase.kModelFenrefenM))
        {
            path = "Sprites/P001/girls/" + resultName;
        }
        return path;
    }

    public string getModelName()
    {
        return m_modelName;
    }

    /// <summary>
    /// Plays the animation once on track 0 and queues the idle loop after a delay equal to its
    /// duration. Without forcePlay it does nothing unless idle is playing.
    /// </summary>
    public void playSpecialAnimation(string aniName, bool forcePlay = true)
    {
        string curAnimationName = m_skeletonAnimation.AnimationName;
        if (forcePlay || (Equals(m_idleAniName, curAnimationName)))
        {
            TrackEntry entry = m_skeletonAnimation.state.SetAnimation(0, aniName, false);
            m_skeletonAnimation.state.AddAnimation(0, m_idleAniName, true, entry.Animation.Duration);
        }
    }

    public void setAutoSound(string sound)
    {
        m_autoSound = sound;
    }

    public void setClickSound(string sound)
    {
        m_clickSound = sound;
    }

    public void setAutoSoundEnable(bool isEnable)
    {
        m_autoSoundEnable = isEnable;
    }

    public void setClickSoundEnable(bool isEnable)
    {
        m_clickSoundEnable = isEnable;
    }

    public void setAutoAnimationFromConfig()
    {
        ModelConfig mc = ModelConfig.Tem(m_modelName);

        m_autoAniNames.Clear();
        string[] normalAnimationNames = mc.normalAnimationNames.Split('#');
        for (int i = 0; i < normalAnimationNames.Length; i++)
        {
            m_autoAniNames.Add(normalAnimationNames[i]);
        }
        initAutoAnimation();
    }

    /// <summary>
    /// Hooks Spine's Complete event once; m_initAuto keeps repeated setup calls from adding more
    /// handlers.
    /// </summary>
    public void initAutoAnimation()
    {
        if (m_initAuto)
        {
            return;
        }

        m_initAuto = true;
        m_skeletonAnimation.state.Complete +=
            delegate(TrackEntry trackentry)
            {
                if (trackentry == null)
                {
                    return;
                }
                if (trackentry.TrackIndex != 0 || m_autoAniNames == null)
                {
                    return;
                }

                // Any non-idle completion restarts the timer, so only idle loops count toward the
                // interval. With m_minInterval at 13, the first idle loop that ends 13 or more
                // seconds after the last special animation triggers a random one, followed again
                // by the idle loop.
                bool checkIdle = Equals(m_skeletonAnimation.AnimationName, m_idleAniName);
                if (!checkIdle)     // isn't idle
                {
                    m_lastSpecialTime = DateTime.Now;
                }
                TimeSpan elapsedSpan = DateTime.Now.Subtract(m_lastSpecialTime);

                if (checkIdle && m_autoAniEnable && m_autoAniNames.Count > 0 &&
                    elapsedSpan.TotalSeconds >= m_minInterval)
                {
                    string aniName = m_autoAniNames[WJUtils.RandomInt(m_autoAniNames.Count)];
                    TrackEntry entry = m_skeletonAnimation.state.SetAnimation(0, aniName, false);
                    m_skeletonAnimation.state.AddAnimation(0, m_idleAniName, true, entry.Animation.Duration);
                    if (m_autoSoundEnable)
                    {
                        GameUtils.playVoice(m_autoSound, 0, 0);
                    }

                }
            };

    }

    /// <summary>
    /// Only fills the list. The click handler is already registered by init, and clicks do nothing
    /// until setClickAnimationEnable(true) takes effect.
    /// </summary>
    public void setClickAnimationFromConfig()
    {
        ModelConfig mc = ModelConfig.Tem(m_modelName);
        m_clickAniNames.Clear();
        string[] normalAnimationNames = mc.clickAnimationNames.Split('#');
        for (int i = 0; i < normalAnimationNames.Length; i++)
        {
            m_clickAniNames.Add(normalAnimationNames[i]);
        }
    }

    public void initClickAnimation()
    {
        GameUtils.AddClickEvent(m_modelGameObject, delegate (GameObject o, PointerEventData data) {
            playClickAnimation();
        });
    }

    public void playClickAnimation()
    {
        // Clicks are ignored unless the model is enabled and has names, is not side-facing and is
        // currently idle, so they never interrupt another animation.
        if (!m_clickAniEnable || m_clickAniNames == null || m_clickAniNames.Count <= 0)
        {
            return;
        }
		if (m_eModelDirection == eModelDirection.tSide) {
			return;
		}
        if (!Equals(m_skeletonAnimation.AnimationName, m_idleAniName))
        {
            return;
        }
        
        m_aniIdx++;
        if (m_aniIdx < 0 || m_aniIdx >= m_clickAniNames.Count)
        {
            m_aniIdx = 0;
        }

        string aniName = m_clickAniNames[m_aniIdx];
        TrackEntry entry = m_skeletonAnimation.state.SetAnimation(0, aniName, false);
        m_skeletonAnimation.state.AddAnimation(0, m_idleAniName, true, entry.Animation.Duration);
        if (m_clickSoundEnable)
        {
            GameUtils.playVoice(m_clickSound, 0, 0);
        }
        // The callback runs only when a click animation actually started.
        if (m_clickModelCallback != null) {
            m_clickModelCallback ();
        }
    }

    public void setClickModelCallback(ED_Void callback) {
        m_clickModelCallback = callback;
    }

    /// <summary>
    /// Killing by id first cancels any pending delayed change, so the latest call wins. Enabling
    /// with a 2-second delay and then disabling before it fires leaves the flag false, because the
    /// equality check then returns early. The interval changes only when the state changes, and
    /// delays under 0.01 seconds apply at once.
    /// </summary>
    public void setAutoAnimationEnable(bool isEnable, float delay = 0.0f, long interval = 13)
    {
        string id = m_modelName + "_setAutoAnimationEnable";
        DOTween.Kill(id);
        if (m_autoAniEnable == isEnable)
        {
            return;
        }
        m_minInterval = interval;
        if (delay < 0.01f)
        {
            m_autoAniEnable = isEnable;
            return;
        }

        Sequence seq = DOTween.Sequence();
        seq.SetId(id);
        seq.AppendInterval(delay);
        seq.AppendCallback(delegate()
        {
            m_autoAniEnable = isEnable;
        });
    }

    /// <summary>
    /// Follows the same cancel-then-compare rule as setAutoAnimationEnable, but even a zero delay
    /// goes through a DOTween sequence, so the tween sets the flag rather than this call.
    /// </summary>
    public void setClickAnimationEnable(bool isEnable, float delay = 0.0f)
    {
        string id = m_modelName + "_setClickAnimationEnable";
        DOTween.Kill(id);
        if (m_clickAniEnable == isEnable)
        {
            return;
        }
        Sequence seq = DOTween.Sequence();
        seq.SetId(id);
        seq.AppendInterval(delay);
        seq.AppendCallback(delegate()
        {
            m_clickAniEnable = isEnable;
        });
    }

    /// <summary>
    /// Returns the live map, not a copy, so edits by the caller change what saveDataToFile writes.
    /// </summary>
    public Dictionary<string,int> getData() 
    {
        return m_savedDataMap;
    }

    /// <summary>
    /// Replaces the automatic list and makes sure the Complete handler is hooked.
    /// </summary>
    public void setAutoAnimationNames(params string[] values)
    {
        m_autoAniNames.Clear();

        for (int i = 0; i < values.Length; i++)
        {
            m_autoAniNames.Add(values[i]);
        }
        initAutoAnimation();
    }

    public void setClickAnimationNames(params string[] values)
    {
        m_clickAniNames.Clear();

        for (int i = 0; i < values.Length; i++)
        {
            m_clickAniNames.Add(values[i]);
        }
    }

    public TrackEntry playAnimation(String animationName, bool loop, int stateIndex = 0)
    {
        return m_skeletonAnimation.state.SetAnimation(stateIndex, animationName, loop);
    }

    /// <summary>
    /// Destroys the category's previous effects, then spawns the one described by EffectConfig
    /// '&lt;category&gt;_&lt;index&gt;_1', for example p001_wing_3_1. size is 1, so only that entry
    /// is read. A missing config or a failed instantiation returns with the category's list left
    /// empty.
    /// </summary>
    public void changeDressUpEffect(string category, int index)
    {
        if (m_effectList.ContainsKey(category))
        {
            List<GameObject> effectGameObjectList = m_effectList[category];
            for (int i = 0; i < effectGameObjectList.Count; i++)
            {
                GameObject.DestroyImmediate(effectGameObjectList[i]);
            }
        }

        m_effectList[category] = new List<GameObject>();

        string skinName = category + "_" + index;
        int size = 1;
        for (int i = 0; i < size; i++)
        {
            string name = skinName + "_" + (i + 1);
            EffectConfig ec = EffectConfig.Tem(name);
            if (ec == null)
            {
                return;
            }

			string boneName = ec.boneName;
            string aniName = ec.aniName;
            string path = ec.path;
            int order = ec.order;

            GameObject go = ZJCommon.InstantiateDump(path, m_modelGameObject,true);
            if (go == null)
            {
                return;
            }
            // The effect stays inactive while it is configured and is shown with its looping
            // animation at the end.
            go.SetActive(false);

            SkeletonAnimation skAnimation = go.GetComponent<SkeletonAnimation>();
            skAnimation.pmaVertexColors = false;

            GameUtils.setUGUISortLayerNameAndOrder(go, m_modelGameObject, order);
            // The order is stored on the object so that updataEffectOrder can apply it again
            // later.
            DataManagerShortcuts.SaveUserData(go, "effectOrder", order);

            m_effectList[category].Add(go);

            // The effect follows the named bone of this model's skeleton.
            BoneFollowerEx boneFollower = go.AddComponent<BoneFollowerEx>();
            boneFollower.SkeletonRenderer = this.m_skeletonAnimation;
            boneFollower.SetBone(boneName);

            skAnimation.Initialize(false);
            skAnimation.state.SetAnimation(0, aniName, true);
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Applies each effect's stored order again relative to the model's current sorting; objects
    /// without a stored order are skipped.
    /// </summary>
    public void updataEffectOrder(){
        foreach (KeyValuePair<string ,List<GameObject>> kv in m_effectList) {
            List<GameObject> effectList = kv.Value;
            for (int i = 0; i < effectList.Count; i++) {
                object effectOrder = DataManagerShortcuts.GetUserData(effectList[i], "effectOrder");
                if (effectOrder != null) {
                    int order = int.Parse(effectOrder.ToString());
                    GameUtils.setUGUISortLayerNameAndOrder(effectList[i], m_modelGameObject , order);  
                }
            }
        }
    }

}
