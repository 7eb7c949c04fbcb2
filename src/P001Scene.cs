/*
 * Runs a dress-up mini game for one character who has two forms: a human model (npc) and a fish
 * model (npc_m). Only the form named by curState is shown and dressed at a time. Awake builds the
 * models, the scrolling item menu, the particle objects and the home/next buttons, and Start
 * defers OnFinishLoading to show the menu and the form read from PlayerPrefs. Tapping or dropping
 * a menu item leads to changeDressUp, which maps the category to a form, switches models if
 * needed, applies or resets the item and plays a particle. Home or next ends the game and fades to
 * scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class P001Scene : MonoBehaviour
{
	/// <summary>
	/// Used only to build the PlayerPrefs key that initModel reads.
	/// </summary>
	string npcName = "fenrefen";
    /// <summary>
    /// Form that is visible and receives clothes; initModel overwrites this default before anything
    /// reads it.
    /// </summary>
    ModelState curState = ModelState.Fish;
    GameObject mGameView;
    ScrollBaseLayer m_scroll;
    /// <summary>
    /// Human form: changeModel(Human) activates npc and hides npc_m, and Fish does the reverse.
    /// </summary>
    GameObject npc;
    Model m_curModel;
    GameObject npc_m;
    Model m_curModel_m;
    /// <summary>
    /// The order of the keys sets the category icons and their count. The callbacks wired here
    /// reference both models, so initModel must run first.
    /// </summary>
    private void initScrollMenu()
    {
        GameObject scrollUI = ZJCommon.InstantiateDump("Prefabs/ScrollUI", GameObject.Find("GameUI"));
        m_scroll = scrollUI.GetComponent<ScrollBaseLayer>();

        // Without a ScrollBaseLayer on the prefab, no menu callbacks are wired.
        if (m_scroll != null)
        {
            string[] categoryKeys = {
                "p001_hair",
                "p001_hat",
                "p001_top",
				"p001_tail",
                "p001_waist",
				"p001_wing",
                "p001_dress",
                "p001_mask",
                "p001_shoes",
                "p001_neck",
            };
            m_scroll.init(2, eDirection.eDirectionRight);
            m_scroll.initCategoryIcons(categoryKeys.Length, 0, 0, categoryKeys, -2f, 0);
            m_scroll.updataCloseBtn();

            m_scroll.OnItemCustomClick = OnItemCustomClick;
            m_scroll.OnItemCustomEnd = OnItemCustomEnd;
            // After a mini-store purchase, asks a yes/no question. On yes, it switches to the fish
            // form, calls showNewGiftDress on the fish model and replays the npc_p001 particle.
            m_scroll.OnMiniStoreBuySuccessCallBack = () => {
                Ask.showDialog().OnClickYes = () => {
                    changeModel(ModelState.Fish);
                    m_curModel_m.showNewGiftDress();
                    var mermaid = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "npc_p001");
                    if (mermaid != null)
                    {
                        ParticleSystem mermaidParticles = mermaid.GetComponent<ParticleSystem>();
                        mermaid.SetActive(true);
                        mermaidParticles.Play();
                    }
                };
            };
            
        }
    }

    /// <summary>
    /// Tapping toggles an item. A selected item passes its tag, and a deselected one passes 0,
    /// which changeDressUp treats as a reset of that category.
    /// </summary>
    private void OnItemCustomClick(ScrollItemUtil item)
    {
        var category = item.getCategory();
        var usertag = item.isSelected() ? item.getUserTag() : 0;
        changeDressUp(category, usertag);

    }
    /// <summary>
    /// Called when a drag ends. It returns early when nothing was cloned for dragging, the item has
    /// tag 0, or the item is already selected. Otherwise the item is applied only if the drop point
    /// lies on the visible model.
    /// </summary>
    void OnItemCustomEnd(ScrollItemUtil item)
    {
        if (item.getCloneNode() == null)
        {
            return;
        }
        var usertag = item.getUserTag();
        var category = item.getCategory();
        if (usertag == 0)
        {
            return;
        }
        if (item.isSelected())
        {
            return;
        }
        Vector3 worldPointCenter = Vector3.zero;
        // Converts the mouse position to a world point on the plane of the item's RectTransform,
        // using the main camera.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(item.gameObject.GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out worldPointCenter);

        // Hit-tests against the collider on the skeleton of whichever form is shown, so a drop on
        // the hidden form's outline is ignored.
        PolygonCollider2D modelCollider = null;
        if (curState == ModelState.Fish)
        {
            modelCollider = m_curModel_m.getSkeletonGameObject().GetComponent<PolygonCollider2D>();
        }
        else
        {
            modelCollider = m_curModel.getSkeletonGameObject().GetComponent<PolygonCollider2D>();
        }
        if (modelCollider.OverlapPoint(new Vector2(worldPointCenter.x, worldPointCenter.y)))
        {
            m_scroll.setItemIsSelected(category, usertag, true);
            changeDressUp(category, usertag);
        }


    }

    /// <summary>
    /// Applies (usertag &gt; 0) or resets (usertag 0) one category on the model or models the
    /// category belongs to. The particle plays before the duplicate check, so re-picking the
    /// current item still sparkles but changes nothing else.
    /// </summary>
    private void changeDressUp(string category, int usertag)
    {
        //粒子特效
        if (usertag > 0)
        {
            playParticle(category);
        }
		// Compares against the visible model. For example, with category "p001_hat", usertag 3, a
		// current category of "p001_hat" and selected index 3, the whole block below is skipped.
		int old_index = -1;
        string old_category = "";
        if (curState == ModelState.Human)
        {
            old_category = m_curModel.getCurCategory();
            old_index = m_curModel.getCategorySelectedIndex(category);
        }
        else
        {
            old_category = m_curModel_m.getCurCategory();
            old_index = m_curModel_m.getCategorySelectedIndex(category);
        }
        if (usertag != old_index || old_category != category)
        {
            // Counts accepted changes. Calls 1 to 3 raise the count to 3, the 4th sees 3, resets
            // it to 0, plays the voice and raises it to 1, so the voice plays on the 4th, 7th,
            // 10th change and so on.
            if (m_changedDressCount >= 3)
            {
                m_changedDressCount = 0;
                noOperationCallback();
            }
            this.playDressupAnimation();      
            
            m_changedDressCount++;

            bool isBreak = false;
            // Human or Fish categories force that form; Common ones fit both forms and never
            // switch the model.
            ModelState modelstate = chooseClothState(category);
            if (curState == modelstate || modelstate == ModelState.Common)
            {
                isBreak = true;
            }
            //btn cloth changed npc
            if (!isBreak)
            {
                changeModel(modelstate);
            }
            
            // Reset path. For a single-form category, if the model reports a positive item index
            // after the reset, the menu marks that item selected again. Common categories are
            // reset on both models.
            if (usertag == 0)
            {
                //reset
                if (modelstate == ModelState.Human)
                {
                    m_curModel.resetCloth(category);
                    int index =  m_curModel.getClothByName(category);
                    if (index > 0)
                    {
                        m_scroll.setItemIsSelected(category, index, true);
                    }
                }
                else if (modelstate == ModelState.Fish)
                {
                    m_curModel_m.resetCloth(category);
                    int index =  m_curModel_m.getClothByName(category);
                    if (index > 0)
                    {
                        m_scroll.setItemIsSelected(category, index, true);
                    }
                }
                else
                {
                    m_curModel.resetCloth(category);
                    m_curModel_m.resetCloth(category);
                }
                
            }
            else
            {
                // Common categories are put on both models, so switching forms later keeps the
                // item.
                if (modelstate == ModelState.Human)
                {
                    m_curModel.changeDressUp(category, usertag, false);
                }
                else if (modelstate == ModelState.Fish)
                {
                    m_curModel_m.changeDressUp(category, usertag, false);
                }
                else
                {
                    m_curModel.changeDressUp(category, usertag, false);
                    m_curModel_m.changeDressUp(category, usertag, false);
                }
            }
            // The next button is hidden in initCommonBtn and appears after the first item is put
            // on.
            if (usertag > 0)
            {
               next.SetActive(true);
            }

        }
    }
    /// <summary>
    /// Only Human and Fish switch models. Common leaves both models and curState unchanged.
    /// </summary>
    private void changeModel(ModelState modelState)
    {
        if (modelState == ModelState.Human)
        {
            npc.SetActive(true);
            npc_m.SetActive(false);
            curState = modelState;
        }
        else if (modelState == ModelState.Fish)
        {
            npc.SetActive(false);
            npc_m.SetActive(true);
            curState = modelState;
        }
    }

     /// <summary>
     /// Maps a category to a form by its suffix. With this scene's keys, dress and shoes give
     /// Human; top, tail and waist give Fish; hair, hat, wing, mask and neck give Common. The first
     /// matching branch wins.
     /// </summary>
     ModelState chooseClothState(string category)
    {
        if(category.EndsWith("clothes")
        || category.EndsWith("shoes")
		|| category.EndsWith("dress"))
		{
            return ModelState.Human;
		}
        else if(category.EndsWith("top")
        || category.EndsWith("tail")
		|| category.EndsWith("waist"))
		{
            return ModelState.Fish;
		}
        return ModelState.Common;
    }

    /// <summary>
    /// Looked up by name in initParticles; each one's starting local position is saved there and
    /// restored before every replay.
    /// </summary>
    private GameObject particleDress;
    private GameObject particleNpc;
    private GameObject particleFish;
    private GameObject particleMask;
    private GameObject particleHead;
    private GameObject particleShoes;
    private GameObject particleWing;
    private GameObject particleNeck;
    private GameObject particleFinish;
    private GameObject particleCloth;
    private GameObject particleWaist;

    /// <summary>
    /// Plays a sound, then restarts the one effect that matches the category suffix. Deactivating,
    /// restoring the saved position, reactivating and calling Play restarts an effect that is still
    /// running. Hat and hair share particleHead, and tail uses the object found as "npc_rank".
    /// </summary>
    private void playParticle(string category)
    {
        ZJCommon.PlaySoundEffect("P001:007");
		if(category.EndsWith("dress")
		|| category.EndsWith("clothes"))
		{
            particleDress.SetActive(false);
            if (curState == ModelState.Fish)
            {
                particleDress.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleDress);
            }
            else
            {
                particleDress.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleDress);
            }
            particleDress.SetActive(true);
            particleDress.GetComponent<ParticleSystem>().Play();
		}
		else if(category.EndsWith("wing"))
		{
            particleWing.SetActive(false);
            if (curState == ModelState.Fish)
            {
                particleWing.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleWing);
            }
            else
            {
                particleWing.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleWing);
            }
            particleWing.SetActive(true);
            particleWing.GetComponent<ParticleSystem>().Play();
		}
		else if(category.EndsWith("tail"))
		{
            particleFish.SetActive(false);
            if (curState == ModelState.Fish)
            {
                particleFish.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleFish);
            }
            else
            {
                particleFish.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleFish);
            }
            particleFish.SetActive(true);
            particleFish.GetComponent<ParticleSystem>().Play();
		}
		else if(category.EndsWith("shoes"))
		{
            particleShoes.SetActive(false);
            if (curState == ModelState.Fish)
            {
                particleShoes.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleShoes);
            }
            else
            {
                particleShoes.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleShoes);
            }
            particleShoes.SetActive(true);
            particleShoes.GetComponent<ParticleSystem>().Play();
		}
		else if(category.EndsWith("mask"))
		{
            particleMask.SetActive(false);
            if (curState == ModelState.Fish)
            {
                particleMask.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleMask);
            }
            else
            {
                particleMask.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleMask);
            }
            particleMask.SetActive(true);
            particleMask.GetComponent<ParticleSystem>().Play();
		}
		else if(category.EndsWith("neck"))
		{
			// The neck effect is skipped when no neck object was found.
			if (particleNeck)
			{
				particleNeck.SetActive(false);
                if (curState == ModelState.Fish)
                {
                    particleNeck.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleNeck);
                }
                else
                {
                    particleNeck.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleNeck);
                }
				particleNeck.SetActive(true);
				particleNeck.GetComponent<ParticleSystem>().Play();
			}
		}
		else if(category.EndsWith("top"))
		{
            particleCloth.SetActive(false);
            if (curState == ModelState.Fish)
            {
                particleCloth.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleCloth);
            }
            else
            {
                particleCloth.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleCloth);
            }
            particleCloth.SetActive(true);
            particleCloth.GetComponent<ParticleSystem>().Play();
		}
		else if(category.EndsWith("waist"))
		{
            particleWaist.SetActive(false);
            if (curState == ModelState.Fish)
            {
                particleWaist.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleWaist);
            }
            else
            {
                particleWaist.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleWaist);
            }
            particleWaist.SetActive(true);
            particleWaist.GetComponent<ParticleSystem>().Play();
		}
		else if(category.EndsWith("hat") || category.EndsWith("hair"))
		{
            particleHead.SetActive(false);
            if (curState == ModelState.Fish)
            {
                particleHead.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleHead);
            }
            else
            {
                particleHead.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(particleHead);
            }
            particleHead.SetActive(true);
            particleHead.GetComponent<ParticleSystem>().Play();
		}
    }
    /// <summary>
    /// Number of accepted changes since the last voice prompt; see changeDressUp.
    /// </summary>
    private int m_changedDressCount = 0;
    private void noOperationCallback()
    {
        
		PlayVoice();
    }
	/// <summary>
	/// Plays one of these seven animations on the visible model, picked by WJUtils.RandomInt with
	/// the array length.
	/// </summary>
	void playDressupAnimation()
    {
		string[] dressupArray = {
            "aniClick",
            "aniFunnyface002",
            "aniFunnyface005",
            "aniSmile",
            "aniWait",
            "aniHair",
            "aniSalute",
        };

        if (curState == ModelState.Fish)
        {
            m_curModel_m.playSpecialAnimation(dressupArray[WJUtils.RandomInt(dressupArray.Length)]); 
        }
        else
        {
            m_curModel.playSpecialAnimation(dressupArray[WJUtils.RandomInt(dressupArray.Length)]);
        }
	}

    /// <summary>
    /// Finds each effect under GameView, hides it and saves its current local position for
    /// playParticle to restore. Names that are not found leave the field null. mGameView must
    /// already be set.
    /// </summary>
    void initParticles()
    {
        particleCloth = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "cloth");
        if (particleCloth != null)
        {
            particleCloth.SetActive(false);
            DataManagerShortcuts.SaveCurrentLocalPosition(particleCloth);
        }

        particleFish = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "npc_rank");
        if (particleFish != null)
        {
            particleFish.SetActive(false);
            DataManagerShortcuts.SaveCurrentLocalPosition(particleFish);
        }
        particleDress = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "dress");
        if (particleDress != null)
        {
            particleDress.SetActive(false);
            DataManagerShortcuts.SaveCurrentLocalPosition(particleDress);
        }
        particleHead = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "head");
        if (particleHead != null)
        {
            particleHead.SetActive(false);
            DataManagerShortcuts.SaveCurrentLocalPosition(particleHead);
        }

        particleWaist = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "waist");
        if (particleWaist != null)
        {
            particleWaist.SetActive(false);
            DataManagerShortcuts.SaveCurrentLocalPosition(particleWaist);
        }

        particleMask = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "mask");
        if (particleMask != null)
        {
            particleMask.SetActive(false);
            DataManagerShortcuts.SaveCurrentLocalPosition(particleMask);
        }
        particleShoes = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "shoes");
        if (particleShoes != null)
        {
            particleShoes.SetActive(false);
            DataManagerShortcuts.SaveCurrentLocalPosition(particleShoes);
        }
        particleWing = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "wing");
        if (particleWing != null)
        {
            particleWing.SetActive(false);
            DataManagerShortcuts.SaveCurrentLocalPosition(particleWing);
        }
        // npc_p001 is hidden here and made visible again by OnFinishLoading and the purchase
        // callback.
        particleNpc = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "npc_p001");
        if (particleNpc != null)
        {
            particleNpc.SetActive(false);
            DataManagerShortcuts.SaveCurrentLocalPosition(particleNpc);
        }
        particleFinish = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "p001_finish");
        if (particleFinish != null)
        {
            particleFinish.SetActive(false);
            DataManagerShortcuts.SaveCurrentLocalPosition(particleFinish);
        }
    }
	 /// <summary>
	 /// Found in initCommonBtn. Hidden until changeDressUp puts on an item.
	 /// </summary>
	 GameObject next = null;
	 GameObject home = null;
    void PlayVoice()
    {
        GameUtils.playVoice("P001:001");
    }

    /// <summary>
    /// Wires home and next. Both end the mini-game with the tracker, disable the EventSystem to
    /// block further input, then fade Loading_bg to black over 1 s with DOTween before loading
    /// scene index 1.
    /// </summary>
    void initCommonBtn()
    {
        home = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("GameUI"), "home");
        if (home != null)
        {
            GameUtils.AddClickEvent(home, (o, data) =>
            {
                ZJCommon.PlaySoundEffect("Common:button");
                GameUtils.playBounceAction(home);
                // Leaving through home needs a yes on the Leave dialog. It reports result 1 and
                // waits 1.1 s before the fade.
                Leave.showDialog().OnClickYes = () =>
                {
                    GameObject.Find("EventSystem").SetActive(false);
                    MonoSingleton<MTUtils>.Instance.EndMiniGame("p001_dress");
                    TORVILOR.MagicTavernHelper.Track("gameEnd", "p001_dress", MonoSingleton<MTUtils>.Instance.playminigametime, 1);
                    GameUtils.DelayToInvokeDo(() => {
                        if (GameObject.Find("SmolsiesCanvas") != null)
                    {
                        GameObject.Find("SmolsiesCanvas").SetActive(false);
                    }
                    Loading_bg.gameObject.SetActive(true);
                    Loading_bg.DOColor(Color.black, 1f).OnComplete(() => {
                        WJUtils.HideAds();
                        ZJCommon.stopBackgroundMusic();
                        ZJCommon.stopAllEffect();
						Common.ShowChartBoostOutGame();
                        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
                    });
                    }, 1.1f);

                    
                };
            });
        }
        next = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("GameUI"), "next");
        if (next != null)
        {
            // Finishing: saves both models, hides the menu, stops auto animation, plays a show
            // animation, the voice and the finish effect, and reports result 2. After 3 s the fade
            // starts, and a saved int flag is set just before the scene loads.
            GameUtils.AddClickEvent(next, (o, data) =>
            {
                ZJCommon.PlaySoundEffect("Common:button");
                GameObject.Find("EventSystem").SetActive(false);
                next.SetActive(false);
                // Records the visible form on its model before both models save their data.
                if (curState == ModelState.Fish)
                {
                    m_curModel_m.SetNpcState("Fish");
                }
                else
                {
                     m_curModel.SetNpcState("Human");
                }
                m_curModel.saveDataToFile();
                m_curModel_m.saveDataToFile();
                m_scroll.hide(true, true, 0, false);
                m_curModel.setAutoAnimationEnable(false);
                m_curModel_m.setAutoAnimationEnable(false);
                string[] showArray = {
                    "aniShow01",
                    "aniShow02",
                };
                if (curState == ModelState.Fish)
                {
                    m_curModel_m.playAnimation(showArray[WJUtils.RandomInt(showArray.Length)], false);
                }
                else
                {
                    m_curModel.playAnimation(showArray[WJUtils.RandomInt(showArray.Length)], false);
                }
				PlayVoice();
                ZJCommon.PlaySoundEffect("P001:008");
                particleFinish.SetActive(true);
                particleFinish.GetComponent<ParticleSystem>().Play();
                MonoSingleton<MTUtils>.Instance.EndMiniGame("p001_dress");
                TORVILOR.MagicTavernHelper.Track("gameEnd", "p001_dress", MonoSingleton<MTUtils>.Instance.playminigametime, 2);
                GameUtils.DelayToInvokeDo(() =>
                {
                    if (GameObject.Find("SmolsiesCanvas") != null)
                        {
                            GameObject.Find("SmolsiesCanvas").SetActive(false);
                        }
                        Loading_bg.gameObject.SetActive(true);
                        Loading_bg.DOColor(Color.black, 1f).OnComplete(() => {
                            CalneNor.SavedData.SetInt("Return_from_Torvilor",1);
                            WJUtils.HideAds();
                            ZJCommon.stopBackgroundMusic();
                            ZJCommon.stopAllEffect();
							Common.ShowChartBoostOutGame();
                            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
                        });
                }
                , 3);
            });
        }
        next.SetActive(false);
    }

    /// <summary>
    /// Fade overlay, set in Awake only when the GameUI child named Loading_bg exists.
    /// </summary>
    private Image Loading_bg;
    /// <summary>
    /// Picks the starting form: a stored "Human" gives Human, and any other value, including no
    /// stored key, gives Fish. Each model prefab is created under its placeholder's parent with the
    /// placeholder's position, scale and sorting. The placeholders are destroyed only after their
    /// values are copied. Both models start inactive until showModel.
    /// </summary>
    private void initModel()
    {
        if (PlayerPrefs.GetString("NpcState_" + npcName) == "Human")
        {
            curState = ModelState.Human;
        }
        else
        {
            curState = ModelState.Fish;
        }
        GameObject placeholder = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "fenrefen");
        GameObject placeholderM = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "fenrefen_m");
        npc = ZJCommon.InstantiateDump(string.Format("Prefabs/Npc/{0}", ModelBase.kModelFenrefen), placeholder.transform.parent.gameObject);
        npc.transform.localPosition = placeholder.transform.localPosition;
        npc.transform.localScale = placeholder.transform.localScale;
        npc.name = ModelBase.kModelFenrefen;
        m_curModel = npc.GetComponent<Model>();
        npc.SetActive(false);
        GameUtils.setUGUISortLayerNameAndOrder(npc, placeholder);

        npc_m = ZJCommon.InstantiateDump(string.Format("Prefabs/Npc/{0}", ModelBase.kModelFenrefenM), placeholderM.transform.parent.gameObject);
        npc_m.transform.localPosition = placeholderM.transform.localPosition;
        npc_m.transform.localScale = placeholderM.transform.localScale;
        npc_m.name = ModelBase.kModelFenrefenM;
        m_curModel_m = npc_m.GetComponent<Model>();
        npc_m.SetActive(false);
        GameUtils.setUGUISortLayerNameAndOrder(npc_m, placeholderM);

        DestroyImmediate(placeholder);
        DestroyImmediate(placeholderM);
    }
    /// <summary>
    /// Activates only the current form and turns on its auto and click animations and sounds from
    /// config. It turns off the other form's animations, and that form stays inactive from
    /// initModel.
    /// </summary>
    void showModel()
    {
        if (curState == ModelState.Fish)
        {
            npc_m.SetActive(true);
            m_curModel_m.setAutoAnimationEnable(true);
            m_curModel_m.setClickAnimationEnable(true);
            m_curModel_m.setAutoAnimationFromConfig();
            m_curModel_m.setClickAnimationFromConfig();
            m_curModel_m.setAutoSound("P001:001");
            m_curModel_m.setClickSound("P001:001");
            m_curModel_m.setAutoSoundEnable(true);
            m_curModel_m.setClickSoundEnable(true);
            m_curModel.setAutoAnimationEnable(false);
            m_curModel.setClickAnimationEnable(false);
        }
        else
        {
            npc.SetActive(true);
            m_curModel.setAutoAnimationEnable(true);
            m_curModel.setClickAnimationEnable(true);
            m_curModel.setAutoAnimationFromConfig();
            m_curModel.setClickAnimationFromConfig();
            m_curModel.setAutoSound("P001:001");
            m_curModel.setClickSound("P001:001");
            m_curModel.setAutoSoundEnable(true);
            m_curModel.setClickSoundEnable(true);
            m_curModel_m.setAutoAnimationEnable(false);
            m_curModel_m.setClickAnimationEnable(false);
        }
        
    }
    /// <summary>
    /// Order matters. mGameView must be found before initModel and initParticles, and Loading_bg
    /// before the buttons can use it. The models must exist before initScrollMenu wires callbacks
    /// that use them.
    /// </summary>
    void Awake()
    {
        if (MusicController.instance != null)
        {
            // Clears the shared music controller's clip so only this scene's background music
            // plays.
            MusicController.instance.sourceMusic.clip = null;
        }
        ZJCommon.PlayBackground("BGM:001");
		MonoSingleton<MTUtils>.Instance.StartMiniGame("p001_dress");
        TORVILOR.MagicTavernHelper.Track("gameStart", "p001_dress");
        mGameView = GameObject.Find("GameView");
        
        GameObject loadingBgObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("GameUI"), "Loading_bg");
        if (loadingBgObject != null)
        {
            loadingBgObject.SetActive(false);
            Loading_bg = loadingBgObject.GetComponent<Image>();
        }
        initModel();
        initScrollMenu();
        initParticles();
        initCommonBtn();

        Common.ShowAds(Common.AdsPosition.Bottom);
    }

    // Use this for initialization
    void Start()
    {
        // Defers the menu and model reveal by 0.5 s.
        Invoke("OnFinishLoading", 0.5f);
    }
    /// <summary>
    /// Shows the menu and plays the category-bar demo after the show time, then opens the tail
    /// category once the demo ends. The model and the npc_p001 effect appear at once, without
    /// waiting for the demo.
    /// </summary>
    void OnFinishLoading()
    {
        var showTime = m_scroll.show();
        var demoTime = m_scroll.playCategoryScrollBarDemoAction(showTime, "P001_Fenrefen", -1f); // outside 0..1: no move back
        GameUtils.DelayToInvokeDo(()=> {
            m_scroll.clickedCategoryByKey("p001_tail");
        }, demoTime);
        showModel();
        var mermaid = WJUtils.FindGameObjectByNameInAllChildren(mGameView, "npc_p001");
        if (mermaid != null)
        {
            ParticleSystem mermaidParticles = mermaid.GetComponent<ParticleSystem>();
            mermaid.SetActive(true);
            mermaidParticles.Play();
        }
		ZJCommon.PlaySoundEffect("Common:028");
    }

    void OnDestroy()
    {

    }

    void OnNotifySnapshotBefore()
    {

    }

    void OnNotifySnapshotClose()
    {

    }
}
