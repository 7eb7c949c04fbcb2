/*
 * Drives a panel of item icons that slides in from the left or right, with an optional bar of
 * category icons in front of it. Start reads the scroll type and side stored by init, activates
 * the matching Left/Right UI subtree and parks it off screen. It then builds category icons (type
 * 2) or loads the items of the category given to initItemIcons (type 1). Clicking a category
 * shrinks the items bar, rebuilds its icons and scales it back; items can be clicked to toggle
 * selection or dragged out as a clone, and the host hears of both through the public Action
 * fields. Lock states (reward video, purchase, gift, coins) are re-polled every 0.5 s, and show
 * and hide tween the panel between its saved position and an offset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using DG.Tweening;

//滚动层底层基类 ScrollBaseLayer 

public class ScrollBaseLayer : MonoBehaviour
{
    /// <summary>
    /// Uniform scale for m_uiLayer. AutoInitUI lowers it to 0.88 when ads are not removed, and both
    /// AutoInitUI and hide multiply their horizontal offsets by it.
    /// </summary>
    private float m_fScrollScale = 1f;			// 缩放

    private float mItemSpace = 90f;

	/// <summary>
	/// 1 means a single items bar; 2 means a category bar plus an items bar that starts collapsed.
	/// Set by init before Start.
	/// </summary>
	private int m_scrollType = 1;           // 滚动层类型

    /// <summary>
    /// Derived in AutoInitUI from the items bar width plus a margin, and used as the base length of
    /// every hide offset.
    /// </summary>
    private float m_uiWidth = 1f;

    private float m_outPosOffsetX = 0f;

    private float m_CategorySpace = 0f;

    private float m_originSpace = 0f;

    private float m_padding = 0f;

    /// <summary>
    /// Number of category icons loadCategoryIcons creates by indexing m_categoryArray, so it must
    /// not exceed that list's length.
    /// </summary>
    private int m_categoryCount = 0;

    /// <summary>
    /// Category keys in display order, appended by initCategoryIcons; a second call appends to the
    /// list rather than replacing it.
    /// </summary>
    private List<string> m_categoryArray = new List<string>();

    /// <summary>
    /// A selected category listed here makes a second click on an already selected item deselect
    /// it, whatever its config says.
    /// </summary>
    private List<string> m_cancelAbleCategories = new List<string>();
    
    /// <summary>
    /// Key of the click that is waiting on a reward video; OnNotifyGetFree only refreshes when the
    /// closed video's key equals it. hide and clickedItem clear it.
    /// </summary>
    private string m_curClickItemId = "";

    /// <summary>
    /// Static, so it is shared by every instance for the life of the process; it records demo keys
    /// whose scrollbar hint has already played, so each plays once.
    /// </summary>
    private static List<string> s_demoInfos = new List<string>();

    /// <summary>
    /// Separate once-only record for moveCategoryScrollToValue, so that it can still run after
    /// playScrollBarDemoAction has recorded the same key in s_demoInfos.
    /// </summary>
    private static List<string> s_demoInfos2 = new List<string>();

    /// <summary>
    /// The category last chosen; clickedCategoryByKey prefers it over its argument, so a reopened
    /// panel returns to that category.
    /// </summary>
    private string m_lastClickedCategoryKey = "";

    private bool m_adsRemoved = false;

    /// <summary>
    /// Set only by updataCloseBtn. It swaps the close button for the back object and changes which
    /// sprites show and hide assign.
    /// </summary>
    private bool m_isScorllBack = false;

    /// <summary>
    /// Set once a touch has been turned into a click or blocked. OnMoving and OnTouchEnd then
    /// ignore the rest of that touch until OnTouchBegin clears the flag.
    /// </summary>
    private bool m_isShowDialog = false;



    /// <summary>
    /// The active LeftUIn/RightUIn root; show and hide move this node.
    /// </summary>
    private GameObject m_uiLayer;

    /// <summary>
    /// The c001 node, scaled toward zero to collapse the item list and back to its saved scale to
    /// reveal it.
    /// </summary>
    private GameObject m_itemsBar;
    /// <summary>
    /// Starts as the close node but may be replaced by m_back; every sprite swap and listener
    /// toggle goes through this reference.
    /// </summary>
    private GameObject m_shrinkBtn;

    private GameObject m_back;

    private string m_itemCategory = "";

    /// <summary>
    /// Parent under which createScrollItem instantiates item nodes; updateItemsDistance edits its
    /// GridLayoutGroup.
    /// </summary>
    private GameObject m_itemsScroll;

    /// <summary>
    /// The a001 node; it stays null when the layout has none.
    /// </summary>
    private GameObject m_categoryBar;

    private GameObject m_categoryScroll;

    /// <summary>
    /// The draglayer under Screen_Center; drag clones are parented here so they can leave the
    /// scroll area.
    /// </summary>
    private GameObject m_dragLayer;

    private eDirection m_direction = eDirection.eDirectionRight;

    /// <summary>
    /// Nodes of the current category, destroyed and rebuilt by loadItemsWithCategory and polled by
    /// refreshItems.
    /// </summary>
    private List<GameObject> m_allItems = new List<GameObject>();

    private List<GameObject> m_CategoryItemList = new List<GameObject>();

    /// <summary>
    /// Last known state per item key. loadItems rebuilds it, and refreshItem compares against it to
    /// detect a lock-to-enabled transition.
    /// </summary>
    private Dictionary<string, eItemState> m_itemsState = new Dictionary<string, eItemState>();

    /// <summary>
    /// Per-category state; createScrollItem forces an item to enabled when its category is recorded
    /// here as enabled.
    /// </summary>
    private Dictionary<string, eItemState> m_itemsCategoryState = new Dictionary<string, eItemState>();

    //选中的Icon对象
    private Dictionary<string, List<string>> m_selectedIconList = new Dictionary<string, List<string>>();

    /// <summary>
    /// Category whose items are loaded; refreshItemsSelectState acts only for this key.
    /// </summary>
    private string m_selectedCategory = "";

    /// <summary>
    /// Last clicked category icon, clicked again by refreshCategoryItem when a category unlocks.
    /// </summary>
    private ScrollItemUtil m_clickedCategoryItemIcon = null;

    private Vector3 m_CategoryOffset = Vector3.zero;

    /// <summary>
    /// Last clicked item icon, clicked again by refreshItem when an item unlocks.
    /// </summary>
    private ScrollItemUtil m_clickedItemIcon = null;

    /// <summary>
    /// Scales the bar relative to its current scale: hiding multiplies by zero, but showing only
    /// multiplies by one, so it cannot bring back a bar already at zero. clickedCategoryItem
    /// restores the saved scale instead.
    /// </summary>
    private void setItemsBar(bool isShow, bool animate)
    {

        float displayValue = isShow ? 1f : 0f;
        // Stops pending scale tweens on the bar so the new one does not fight an older one.
        m_itemsBar.transform.DOKill();

        if (animate)
        {
            m_itemsBar.transform.DOScale(m_itemsBar.transform.localScale * displayValue, 0.2f);
        }
        else
        {
            m_itemsBar.transform.DOScale(m_itemsBar.transform.localScale * displayValue, 0f);
        }
    }

    /// <summary>
    /// 初始化主控件，主控件是c001,a001组合
    /// </summary>
    private void AutoInitUI()
    {
        // Without ads removed the panel is drawn at 0.88 scale, and further down it is lifted by
        // 30 units.
        if (!WJUtils.IsAdsRemoved())
        {
            m_fScrollScale = 0.88f;
        }

        // Only one side stays active: for a Left panel Screen_Right is deactivated and Screen_Left
        // is used, and the reverse for Right.
        GameObject inactiveLayer = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Screen_" + (m_direction == eDirection.eDirectionLeft ? "Right" : "Left"));

        if (inactiveLayer != null)
        {
            inactiveLayer.SetActive(false);
        }

        GameObject activedLayer = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Screen_" + (m_direction == eDirection.eDirectionLeft ? "Left" : "Right"));

        this.m_outPosOffsetX = activedLayer.transform.localPosition.x;

        // For example Left with type 2 gives "LeftUI2"; the four-way branch below deactivates the
        // other variant on the same side.
        string objectName = (m_direction == eDirection.eDirectionLeft ? ("LeftUI" + m_scrollType) : ("RightUI" + m_scrollType));

        if (m_direction == eDirection.eDirectionLeft && m_scrollType == 1)
        {
            WJUtils.FindGameObjectByNameInAllChildren(activedLayer, "LeftUI2").SetActive(false);
        }
        else if (m_direction == eDirection.eDirectionLeft)
        {
            WJUtils.FindGameObjectByNameInAllChildren(activedLayer, "LeftUI1").SetActive(false);
        }
        else if (m_scrollType == 1)
        {
            WJUtils.FindGameObjectByNameInAllChildren(activedLayer, "RightUI2").SetActive(false);
        }
        else
        {
            WJUtils.FindGameObjectByNameInAllChildren(activedLayer, "RightUI1").SetActive(false);
        }

        m_uiLayer = WJUtils.FindGameObjectByNameInAllChildren(activedLayer, objectName);
        m_uiLayer.SetActive(true);

        m_uiLayer.transform.localScale = Vector3.one * m_fScrollScale;

        if (!WJUtils.IsAdsRemoved())
        {
            m_uiLayer.transform.localPosition = new Vector3(m_uiLayer.transform.localPosition.x, m_uiLayer.transform.localPosition.y + 30f, m_uiLayer.transform.localPosition.z);
        }

        // c001 is the items bar. Its world position and properties are saved before anything moves
        // or scales it.
        m_itemsBar = WJUtils.FindGameObjectByNameInAllChildren(m_uiLayer, "c001");
        DataManagerShortcuts.SaveUserData(m_itemsBar.gameObject, "position", m_itemsBar.transform.position);

        GameUtils.saveCurrentPropertys(m_itemsBar);

        m_shrinkBtn = WJUtils.FindGameObjectByNameInAllChildren(m_uiLayer, "close");

        m_back = WJUtils.FindGameObjectByNameInAllChildren(m_uiLayer, "back");

        // The close node and the back node share one handler; back starts hidden and is only shown
        // in scroll-back mode.
        GameUtils.AddClickEvent(m_shrinkBtn, onClickCloseBtn);

        GameUtils.AddClickEvent(m_back, onClickCloseBtn);

        m_shrinkBtn.SaveCurrentLocalScale();

        m_back.SaveCurrentLocalScale();


        m_back.SetActive(false);

        // In scroll-back mode the back node replaces the close button, so all later m_shrinkBtn
        // use (sprite swaps, scale restore, listener toggling) targets it.
        if (m_isScorllBack && m_back != null)
        {
            m_shrinkBtn.SetActive(false);

            m_back.SetActive(true);

            m_shrinkBtn = m_back;

            m_shrinkBtn.SaveCurrentLocalScale();

            GameUtils.changeDynamicSprite(m_shrinkBtn, "P001/UI/", "close02");
        }

        m_itemsScroll = WJUtils.FindGameObjectByNameInAllChildren(m_itemsBar.gameObject, "itemsScroll");

        // a001 is optional. categoryScroll is only looked up for type 2, so m_categoryScroll stays
        // null for type 1.
        if (WJUtils.FindGameObjectByNameInAllChildren(m_uiLayer, "a001") != null)
        {
            m_categoryBar = WJUtils.FindGameObjectByNameInAllChildren(m_uiLayer, "a001");
        }

        if (m_categoryBar != null && m_scrollType == 2)
        {
            m_categoryScroll = WJUtils.FindGameObjectByNameInAllChildren(m_categoryBar, "categoryScroll");
        }

        // Example: an items bar with sizeDelta.x 400 gives m_uiWidth 480 for type 1 and 565 for
        // type 2.
        m_uiWidth = m_scrollType == 1 ? m_itemsBar.GetComponent<RectTransform>().sizeDelta.x + 80f : m_itemsBar.GetComponent<RectTransform>().sizeDelta.x + 100f + 65;

        // Saves the on-screen position before the layer is moved away; show tweens back to it, and
        // hide offsets from it.
        m_uiLayer.SaveCurrentLocalPosition();
        // Starts off screen by (m_uiWidth + 100) × scale, negative for Left. With width 480, scale
        // 0.88 and side Right, the layer moves 510.4 units right.
        float currentOut = m_uiLayer.transform.localPosition.x + (m_direction == eDirection.eDirectionLeft ? (-1f * (m_uiWidth + 80f + 20f) + 0f) * m_fScrollScale : (m_uiWidth + 80f + 20f + 0f) * m_fScrollScale);
        m_uiLayer.transform.localPosition = new Vector3(currentOut, m_uiLayer.transform.localPosition.y, m_uiLayer.transform.localPosition.z);

        // For type 2 the items bar stays collapsed until a category is chosen.
        if (m_scrollType == 2)
        {
            setItemsBar(false, false);
        }

        // The drag layer is always taken from Screen_Center, whichever side is active.
        GameObject centerLayer = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Screen_Center");
        m_dragLayer = WJUtils.FindGameObjectByNameInAllChildren(centerLayer, "draglayer");
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    private void onClickCloseBtn(GameObject sender, PointerEventData data)
    {
        // Throttled through CanClick with key "scroll_shrink" and 0.5 s. A refused click does
        // nothing, not even the back callback.
        if (!WJUtils.CanClick("scroll_shrink", 0.5f))
        {
            return;
        }

        // The host callback fires before the panel starts moving.
        if (this.m_clickBackCallback != null)
        {
            this.m_clickBackCallback();
        }

        Image img = m_shrinkBtn.GetComponent<Image>();

        // A Left panel always hides fully. A Right panel chooses by the button's current sprite
        // name: "close02" hides fully, "down" collapses to the peek offset and shows "up", and any
        // other name shows the panel and shows "down". For type 2, hide and show then assign their
        // own sprites.
        if (m_direction == eDirection.eDirectionLeft)
        {
            hide(true, true, 0f);
        }
        else if (m_direction == eDirection.eDirectionRight)
        {
            if (img.sprite.name == "close02")
            {
                hide(true, true, 0f);
            }
            else if (img.sprite.name == "down")
            {
                GameUtils.changeDynamicSprite(m_shrinkBtn, "P001/UI/", "up");
                hide(true, false, 0f);
            }
            else
            {
                GameUtils.changeDynamicSprite(m_shrinkBtn, "P001/UI/", "down");
                show(true, 0f);
            }
        }
    }

    private void refreshItem(string itemKey, ScrollItemUtil item)
    {
        // Forces an item to enabled in both m_itemsState and the icon; keys without an item config
        // are skipped. Remove followed by Add replaces the entry without throwing on an existing
        // key.
        if (ScrollItemsConfig.Tem(itemKey) == null)
        {
            return;
        }

        m_itemsState.Remove(itemKey);
        m_itemsState.Add(itemKey, eItemState.eItemEnable);

        item.setItemState(eItemState.eItemEnable);
        item.doFresh();
    }
    /// <summary>
    /// 刷新icon里面的Iocn图标
    /// </summary>
    private void refreshItem(string itemKey, ScrollItemUtil item, eItemState state, string getValue)
    {
        // Applies a newly derived state. Empty keys are ignored, and items whose unlock effect has
        // already been recorded go straight to enabled.
        if (itemKey.Length <= 0)
        {
            return;
        }

        if (ZJGameManagerCSharp.isItemPlayedParticles(itemKey))
        {
            refreshItem(itemKey, item);
            return;
        }

        // A tag of 0 or less marks a utility icon (cancel, camera, reset), which has no lock
        // state.
        if (item.getUserTag() <= 0)
        {
            return;
        }

        // Only keys recorded by loadItems are updated, and an entry already enabled is never
        // locked again by a later poll.
        if (!m_itemsState.ContainsKey(itemKey))
        {
            return;
        }

        eItemState savedState = m_itemsState[itemKey];

        if (savedState == eItemState.eItemEnable)
        {
            return;
        }

        if (ZJGameManagerCSharp.isGetFreePlayedParticles(itemKey))
        {
            refreshItem(itemKey, item);
            return;
        }

        // The new state is stored, while savedState keeps the old one so that the transition can
        // be checked below.
        m_itemsState.Remove(itemKey);
        m_itemsState.Add(itemKey, state);

        item.setItemState(state);

        if (ScrollItemsConfig.Tem(itemKey) == null)
        {
            return;
        }

        // On a transition to enabled, the last clicked item (not necessarily this one) is clicked
        // again so that the pending click goes through.
        if (state == eItemState.eItemEnable)
        {

            if (m_clickedItemIcon != null) clickedItem(m_clickedItemIcon, m_clickedItemIcon.gameObject);

            // NeedGetfree to enabled records a flag so the sound and unlock particle play only
            // once; the sound is skipped while it is already playing.
            if (savedState == eItemState.eItemNeedGetfree)
            {
                ZJGameManagerCSharp.setGetFreePlayedParticles(itemKey);

                if (!ZJCommon.IsPlaySoundEffect("Common:011"))
                {
                    ZJCommon.PlaySoundEffect("Common:011");
                }

                ZJGameManagerCSharp.PlayParticleFromResource("Particles/linshi/common/unlock", item.gameObject, item.transform.position, 1f, "Default", 0, true);

            }
            else if (savedState == eItemState.eItemNeedIap && state == eItemState.eItemEnable)
            {
                // NeedIap to enabled only records the flag, so the next poll takes the early
                // enabled path at the top of the method.
                ZJGameManagerCSharp.setItemPlayedParticles(itemKey);
            }
        }
        else if (state == eItemState.eItemNeedStar)
        {
            // A coin-locked item redraws its displayed cost.
            item.refreshHeartNumber();
        }

        item.doFresh();
    }

    private void refreshItems()
    {
        // Runs every 0.5 s while polling is on. Each tagged item with config getType > 0 gets a
        // derived state: type 2 needs a purchase; type 1 needs a reward video until its lock key
        // is unlocked; type 9 needs the gift until the suit is owned; type 3 needs coins until the
        // item is recorded as obtained; any other type is enabled.
        for (int j = 0; j < m_allItems.Count; j++)
        {
            ScrollItemUtil item = m_allItems[j].GetComponent<ScrollItemUtil>();
            
            if (item.getUserTag() > 0)
            {
                string itemKey = item.getItemKey();
                ScrollItemsConfig cfg = ScrollItemsConfig.Tem(itemKey);

                if (cfg != null && cfg.getType > 0)
                {
                    eItemState icon_state = eItemState.eItemEnable;
                    //普通icon解锁方式分为两种
                    if (cfg.getType == 2 || cfg.getType == 1)
                    {
                        // The lock key is the first '#' field of getTypeValue; for "k1#5" it is
                        // "k1".
                        string[] aAtypeValue = cfg.getTypeValue.Split('#');
                        int iUnLockTimes = 0;

                        if (iUnLockTimes == 0 && cfg.getType == 2)
                        {
                            icon_state = eItemState.eItemNeedIap;
                        }


                        if (iUnLockTimes != 0)
                        {
							item.setNewIconVisible(ZJGameManagerCSharp.isClickItem(itemKey));
                        }

                        if (iUnLockTimes == 0 && cfg.getType == 1)
                        {
                            bool bRewardIAPTimeArrive = WJUtils.IsGetFreeUnlocked(aAtypeValue[0]); //设置状态

                            bool bRewardIAPEnable = true;   //是否可视化接口开关
                            // Once unlocked, the new-badge visibility follows the isClickItem flag
                            // for that key.
                            if (bRewardIAPTimeArrive)
                            {
                                item.setNewIconVisible(ZJGameManagerCSharp.isClickItem(itemKey));
                            }

                            if (!bRewardIAPTimeArrive && bRewardIAPEnable)
                            {
                                icon_state = eItemState.eItemNeedGetfree;
                            }
                            else if (!bRewardIAPTimeArrive && !bRewardIAPEnable)
                            {
                                icon_state = eItemState.eItemNeedIap;
                            }
                        }
                    }
                    else if (cfg.getType == 9)
                    {
                        if (!PopupStore.IsAlreadyGetFenrefenSuit())
                        {
                            icon_state = eItemState.eItemNeedNewGift;
                        }
                    }
                    else if (cfg.getType == 3)
                    {
                        if (!ZJGameManagerCSharp.isItemGetted(itemKey))
                        {
                            icon_state = eItemState.eItemNeedStar;
                        }
                    }

                    refreshItem(itemKey, item, icon_state, cfg.getTypeValue);
                }
            }
        }

        // Reapplies selection highlights after states may have changed.
        refreshItemsSelectState(m_selectedCategory);
    }

    /// <summary>
    /// 刷新大类里面的Iocn图标
    /// </summary>
    private void refreshCategoryItem(string itemKey, ScrollItemUtil item)
    {
        // Unlike the item version, this removes the category's entry from m_itemsCategoryState
        // instead of recording it as enabled.
        if (ScrollCategoryConfig.Tem(itemKey) == null)
        {
            return;
        }

        m_itemsCategoryState.Remove(itemKey);

        item.setItemState(eItemState.eItemEnable);
        item.doFresh();
    }

    /// <summary>
    /// Category counterpart of refreshItem: same early returns and unlock effects, but keyed on
    /// m_itemsCategoryState and ScrollCategoryConfig, and with no coin branch.
    /// </summary>
    private void refreshCategoryItem(string itemKey, ScrollItemUtil item, eItemState state, string getValue)
    {
        if (itemKey.Length <= 0)
        {
            return;
        }

        if (ZJGameManagerCSharp.isItemPlayedParticles(itemKey))
        {
            refreshCategoryItem(itemKey, item);
            return;
        }

        if (item.getUserTag() <= 0)
        {
            return;
        }

        if (!m_itemsCategoryState.ContainsKey(itemKey))
        {
            return;
        }

        eItemState savedState = m_itemsCategoryState[itemKey];

        if (savedState == eItemState.eItemEnable)
        {
            return;
        }


        if (ZJGameManagerCSharp.isGetFreePlayedParticles(itemKey))
        {
            refreshCategoryItem(itemKey, item);
            return;
        }

        m_itemsCategoryState.Remove(itemKey);
        m_itemsCategoryState.Add(itemKey, state);

        item.setItemState(state);

        if (ScrollCategoryConfig.Tem(itemKey) == null)
        {
            return;
        }

        if (state == eItemState.eItemEnable)
        {

            // Clicking the last category again passes through the "Category" throttle, so it is
            // dropped if it comes within 0.5 s of another category click.
            if (m_clickedCategoryItemIcon != null) clickedCategoryItem(m_clickedCategoryItemIcon, m_clickedCategoryItemIcon.gameObject);

            if (savedState == eItemState.eItemNeedGetfree)
            {
                ZJGameManagerCSharp.setGetFreePlayedParticles(itemKey);

                if (!ZJCommon.IsPlaySoundEffect("Common:011"))
                {
                    ZJCommon.PlaySoundEffect("Common:011");
                }

                ZJGameManagerCSharp.PlayParticleFromResource("Particles/linshi/common/unlock", item.gameObject, item.transform.position, 1f, "Default", 0, true);

            }
            else if (savedState == eItemState.eItemNeedIap && state == eItemState.eItemEnable)
            {
                ZJGameManagerCSharp.setItemPlayedParticles(itemKey);
            }
        }


        item.doFresh();
    }

    private void refreshCategoryItems()
    {
        // Same derivation as refreshItems but only for types 1 and 2; categories of any other type
        // stay enabled.
        for (int j = 0; j < m_CategoryItemList.Count; j++)
        {
            ScrollItemUtil item = m_CategoryItemList[j].GetComponent<ScrollItemUtil>();

            if (item.getUserTag() > 0)
            {
                string itemKey = item.getItemKey();
                ScrollCategoryConfig cfg = ScrollCategoryConfig.Tem(itemKey);

                if (cfg != null && cfg.getType > 0)
                {
                    eItemState icon_state = eItemState.eItemEnable;

                    //普通icon解锁方式分为两种
                    if (cfg.getType == 2 || cfg.getType == 1)
                    {
                        string[] aAtypeValue = cfg.getTypeValue.Split('#');
                        int iUnLockTimes = 0;

                        if (iUnLockTimes == 0 && cfg.getType == 2)
                        {
                            icon_state = eItemState.eItemNeedIap;
                        }


                        if (iUnLockTimes != 0)
                        {
                            item.setNewIconVisible(ZJGameManagerCSharp.isClickItem(itemKey));
                        }

                        if (iUnLockTimes == 0 && cfg.getType == 1)
                        {
                            bool bRewardIAPTimeArrive = WJUtils.IsGetFreeUnlocked(aAtypeValue[0]);
                            bool bRewardIAPEnable = true;
                            if (bRewardIAPTimeArrive)
                            {
                                item.setNewIconVisible(ZJGameManagerCSharp.isClickItem(itemKey));
                            }

                            if (!bRewardIAPTimeArrive && bRewardIAPEnable)
                            {
                                icon_state = eItemState.eItemNeedGetfree;
                            }
                            else if (!bRewardIAPTimeArrive && !bRewardIAPEnable)
                            {
                                icon_state = eItemState.eItemNeedIap;
                            }
                        }

                    }
                    refreshCategoryItem(itemKey, item, icon_state, cfg.getTypeValue);
                }
            }
        }
    }
    //刷新icon
    private void setIsRefresh(bool isRefresh, float delay = 0f)
    {
        // Cancelling first means repeated calls never stack two repeating invocations; passing
        // false only stops polling. Invoke works by method name, so renaming refreshItems would
        // silently stop it.
        CancelInvoke("refreshItems");

        if (isRefresh)
        {
            InvokeRepeating("refreshItems", delay, 0.5f);
        }
    }

    private void setIsCategoryRefresh(bool isRefresh, float delay = 0f)
    {
        // Same pattern as setIsRefresh, for category icons.
        CancelInvoke("refreshCategoryItems");

        if (isRefresh)
        {
            InvokeRepeating("refreshCategoryItems", delay, 0.5f);
        }
    }

    //点击icon
    private void OnCategoryIconClick(GameObject sender, PointerEventData data)
    {
        clickedCategoryItem(sender.GetComponent<ScrollItemUtil>(), sender);
    }

    /// <summary>
    /// Only stores the value; Start applies it through updateCategoryDistance for type 2.
    /// </summary>
    public void setCategoryDistance(float dis)
    {
        m_CategorySpace = dis;
    }

    /// <summary>
    /// Only stores the value; updateItemsDistance is what changes the layout.
    /// </summary>
    public void setItemsDistance(float dis)
    {
        mItemSpace = dis;
    }

    /// <summary>
    /// Changes only the vertical grid spacing and keeps the horizontal spacing. It does nothing
    /// before AutoInitUI has found the scroll, or when the scroll has no grid.
    /// </summary>
    public void updateCategoryDistance(float dis)
    {
        if (m_categoryScroll != null)
        {

            GridLayoutGroup grid = m_categoryScroll.GetComponent<GridLayoutGroup>();

            if (grid != null)
            {
                grid.spacing = new Vector2(grid.spacing.x, dis);
            }
        }
    }

    /// <summary>
    /// Vertical spacing of the items grid; it does nothing when the scroll or the grid is absent.
    /// </summary>
    public void updateItemsDistance(float dis)
    {
        if (m_itemsScroll != null)
        {

            GridLayoutGroup grid = m_itemsScroll.GetComponent<GridLayoutGroup>();

            if (grid != null)
            {
                grid.spacing = new Vector2(grid.spacing.x, dis);
            }
        }
    }

    /// <summary>
    /// Requires initCategoryIcons and AutoInitUI first. Nodes whose key has no config are still
    /// added to the list but get no icon or click handler.
    /// </summary>
    private void loadCategoryIcons()
    {
        ScrollRect scroll = WJUtils.FindGameObjectByNameInAllChildren(m_categoryBar, "Parent").GetComponent<ScrollRect>();

        for (int j = 0; j < m_categoryCount; j++)
        {
            GameObject node = ZJCommon.InstantiateDump("Prefabs/ScrollItemUtil01", m_categoryScroll, true);
            node.name = m_categoryArray[j];
            node.SetActive(true);

            ScrollItemUtil item = node.GetComponent<ScrollItemUtil>();

            ScrollCategoryConfig cfg = ScrollCategoryConfig.Tem(m_categoryArray[j]);


            if (cfg != null && item != null)
            {
                // Forwards drags on the icon to the category ScrollRect so that the bar still
                // scrolls.
                node.GetComponent<DragScrollRect>().setScrollRect(scroll);

                // The loop index becomes the user tag, so the first category has tag 0.
                item.init(m_categoryArray[j], j);
                item.updateAtlasPath(cfg.iconPath, cfg.IconName);
                item.setItemName(m_categoryArray[j]);
                item.setBgScale(1f);
                // The state is cast straight from getType, so config type numbers must match the
                // eItemState values.
                item.setItemState((eItemState)cfg.getType);
                
                item.setBgIcon("P001/UI", "b002a");
                item.SetSpriteInitScale(1f);
                item.setIsAtlas(cfg.isAtlas);
                item.setChangedIconName(cfg.IconName + "_s");

                GameUtils.AddClickEvent(node, OnCategoryIconClick);
            }

            node.SaveCurrentLocalScale();
            this.m_CategoryItemList.Add(node);
        }
        // Every category of type 1 is set back to locked each time the icons load, so its
        // reward-video unlock has to be earned again.
        for (int i = 0; i < m_CategoryItemList.Count; i++)
        {
            string itemKey = m_CategoryItemList[i].GetComponent<ScrollItemUtil>().getItemKey();
            ScrollCategoryConfig cfg = ScrollCategoryConfig.Tem(itemKey);

            if (cfg != null && cfg.getType > 0)
            {
                string[] aAtypeValue = cfg.getTypeValue.Split('#');

                if (cfg.getType == 1)
                {
                    WJUtils.SetGetFreeUnlocked(itemKey, false);
                }
            }
        }
        // Applies states once at once, then polls every 0.5 s starting after 0.2 s.
        refreshCategoryItems();
        setIsCategoryRefresh(true, 0.2f);
    }


    /// <summary>
    /// Clears the highlight on every category icon before setting this one, which keeps at most one
    /// category highlighted.
    /// </summary>
    private void setCategoryIconIsSelected(GameObject item, bool isSelected)
    {
        for (int i = 0; i < m_CategoryItemList.Count; i++)
        {
            m_CategoryItemList[i].GetComponent<ScrollItemUtil>().setSelectedIcon(false);
        }

        item.GetComponent<ScrollItemUtil>().setSelectedIcon(isSelected);
    }

    private void setLastClickCategoryKey(string key)
    {
        m_lastClickedCategoryKey = key;
    }


    /// <summary>
    /// An empty key is ignored. Otherwise the last clicked category takes precedence over the
    /// argument, and a key matching no icon returns silently.
    /// </summary>
    public void clickedCategoryByKey(string key)
    {
        if (key.Length <= 0)
        {
            return;
        }

        if (m_lastClickedCategoryKey.Length > 0)
        {
            key = m_lastClickedCategoryKey;
        }

        GameObject category = null;
        for (int i = 0; i < m_CategoryItemList.Count; i++)
        {
            if (m_CategoryItemList[i].GetComponent<ScrollItemUtil>().getCategory() == key)
            {
                category = m_CategoryItemList[i];
                break;
            }
        }

        if (category == null)
        {
            return;
        }

        ScrollItemUtil item = category.GetComponent<ScrollItemUtil>();
        clickedCategoryItem(item, category);
    }

    /// <summary>
    /// Collapses the items bar for type 2 and removes the highlight from the last category while
    /// keeping its key. Because clickedCategoryItem ignores selected icons, this lets the next
    /// click reload the category.
    /// </summary>
    public void resetItemsBarScale()
    {
        if (m_scrollType == 2)
        {
            setItemsBar(false, false);
        }

        if (m_lastClickedCategoryKey.Length > 0)
        {
            GameObject category = null;

            for (int i = 0; i < m_CategoryItemList.Count; i++)
            {
                if (m_CategoryItemList[i].GetComponent<ScrollItemUtil>().getCategory() == m_lastClickedCategoryKey)
                {
                    category = m_CategoryItemList[i];
                    break;
                }
            }

            if (category == null)
            {
                return;
            }

            setCategoryIconIsSelected(category, false);
        }
    }



    /// <summary>
    /// Host hooks, each null-checked before it is invoked; the Custom callbacks receive the icon
    /// being clicked or dragged.
    /// </summary>
    public Action<ScrollItemUtil> OnItemCategoryCallback;
    public Action<ScrollItemUtil> OnItemCustomClick;
    public Action<ScrollItemUtil> OnItemCustomBegin;
    public Action<ScrollItemUtil> OnItemCustomFirstDragOut;
    public Action<ScrollItemUtil> OnItemCustomMoving;
    public Action<ScrollItemUtil> OnItemCustomEnd;
    /// <summary>
    /// Invoked by the close/back button before the panel moves.
    /// </summary>
    public Action m_clickBackCallback;
	/// <summary>
	/// Invoked after a successful purchase in the mini store opened by a gift-locked item.
	/// </summary>
	public Action OnMiniStoreBuySuccessCallBack;

    private void clickedCategoryItem(ScrollItemUtil icon, GameObject sender)
    {
        if (icon == null)
        {
            return;
        }

        // Throttled through CanClick with key "Category" and 0.5 s.
        if (!WJUtils.CanClick("Category", 0.5f))
        {
            return;
        }

        // Remembered even when the icon is already selected, which only bounces and returns.
        m_clickedCategoryItemIcon = icon;

        GameUtils.playBounceAction(sender.gameObject, 1f, false);

        if (icon.isSelected())
        {
            return;
        }

        string category = icon.getCategory();
        // Recorded for locked categories too, so clickedCategoryByKey will later target them.
        m_lastClickedCategoryKey = category;

        ScrollCategoryConfig cfg = ScrollCategoryConfig.Tem(category);

        eItemState state = icon.getItemState();

        m_curClickItemId = category;

        // Enabled: the timeline runs 0.2 s shrink, rebuild, 0.02 s wait for layout, scroll
        // placement, 0.2 s wait, 0.2 s grow to the saved scale, and then the highlight and demo,
        // about 0.62 s in all.
        if (state == eItemState.eItemEnable)
        {
            ZJCommon.PlaySoundEffect("Common:019");

            if (OnItemCategoryCallback != null)
            {
                OnItemCategoryCallback(icon);
            }

            setCategoryIconIsSelected(sender, true);

            // Captured here so that the lambdas below use the category clicked, not a later one.
            string bigCategory = icon.getCategory();

            m_itemsBar.transform.DOKill();

            GameObject itemsScrollbarNode = WJUtils.FindGameObjectByNameInAllChildren(m_itemsBar, "Scrollbar");
            Scrollbar scrollbarUI = itemsScrollbarNode.GetComponent<Scrollbar>();

            Sequence s = DOTween.Sequence();

            s.Append(m_itemsBar.transform.DOScale(Vector3.one * 0.01f, 0.2f));
            s.AppendCallback(() =>
            {
                loadItemsWithCategory(bigCategory);
            }
            );
            s.AppendInterval(0.02f);
            s.AppendCallback(() =>
             {
                 // A category whose demo has not played starts at the bottom (0) so the demo can
                 // scroll it up; otherwise the list opens at the top (1).
                 bool bplayScroll = isPlayScroll(m_selectedCategory);
                 ScrollRect itemsScrollRect = WJUtils.FindGameObjectByNameInAllChildren(m_itemsBar, "Parent").GetComponent<ScrollRect>();
                 if (bplayScroll)
                 {
                     itemsScrollRect.normalizedPosition = new Vector2(0, 0f);
                 }
                 else
                 {
                     itemsScrollRect.normalizedPosition = new Vector2(0, 1f);
                 }
             }
            );
            s.AppendInterval(0.2f);
            s.Append(m_itemsBar.transform.DOScale(m_itemsBar.GetSavedLocalScale(), 0.2f));

            s.AppendCallback(() =>
            {
                refreshItemsSelectState(bigCategory);
                if (m_scrollType == 2)
                {
                    playScrollBarDemoActionSpecal(scrollbarUI, 0f, m_selectedCategory);
                }
            }
            );
        }
        else if (state == eItemState.eItemNeedGetfree)
        {
            // Reward-video lock: the first '#' field is the video key and is kept in
            // m_curClickItemId so OnNotifyGetFree can match it when the video closes. The video
            // plays if it is ready or the network is up; otherwise a no-network message is shown
            // and the failure is tracked.
            string[] aAtypeValue = cfg.getTypeValue.Split('#');
            m_curClickItemId = aAtypeValue[0];

            CalneNor.CalneNor.instance.getFreeType = CalneNor.GetFreeType.Fenrefen;
            if (WJUtils.IsGetFreeRewardVideoReady(false, aAtypeValue[0]) || WJUtils.IsNetworkAvailable())
            {
                WJUtils.PlayGetFreeRewardVideo(aAtypeValue[0], true);
            }
            else
            {
                WJUtils.ShowMessageBox(FenrefenStringsTemplate.Tem("tip:nonetwork01").text);
                TORVILOR.RenveVanHelper.Track("rewardedVideo", new object[] { 3, (int)CalneNor.CalneNor.instance.getFreeType, "NetworkNotReachable", MonoSingleton<MTUtils>.Instance.GetMTAdsNetState() });
            }
        }
    }

    private void clickedItem(ScrollItemUtil icon, GameObject sender)
    {
        // Not throttled, unlike category clicks; OnMoving also calls it for a locked item that is
        // dragged.
        m_clickedItemIcon = icon;

        GameUtils.playBounceAction(sender.gameObject, 1f, false);

        int userTag = icon.getUserTag();

        // Utility icons pass their tag to setItemIsSelected (a tag of -1 clears the category's
        // selection), then notify the host.
        if (userTag <= 0)
        {
            setItemIsSelected(m_selectedCategory, userTag, false);
            ZJCommon.PlaySoundEffect("Common:019");

            if (OnItemCustomClick != null)
            {
                OnItemCustomClick(icon);
            }

            return;
        }

        string category = icon.getCategory();

        string itemKey = icon.getItemKey();
        ScrollItemsConfig cfg = ScrollItemsConfig.Tem(itemKey);
        eItemState state = icon.getItemState();

        // Cleared so that an earlier pending video key no longer matches.
        m_curClickItemId = "";

        if (state == eItemState.eItemEnable)
        {
            // Cancelable when the category config allows it or the current category is in
            // m_cancelAbleCategories. Then a selected item is deselected by a second click;
            // otherwise clicks always select.
            bool cancel = ScrollCategoryConfig.Tem(category).clickCancelAble;

            for (int i = 0; i < m_cancelAbleCategories.Count; i++)
            {
                if (m_cancelAbleCategories[i] == m_selectedCategory)
                {
                    cancel = true;
                }
            }

            setItemIsSelected(m_selectedCategory, userTag, (!icon.isSelected() || !cancel));

            ZJCommon.PlaySoundEffect("Common:019");

            if (OnItemCustomClick != null)
            {
                OnItemCustomClick(icon);
            }
        }
        else if (state == eItemState.eItemNeedGetfree)
        {
            string[] aAtypeValue = cfg.getTypeValue.Split('#');
            m_curClickItemId = aAtypeValue[0];

            CalneNor.CalneNor.instance.getFreeType = CalneNor.GetFreeType.Fenrefen;
            if (WJUtils.IsGetFreeRewardVideoReady(false, aAtypeValue[0]) || WJUtils.IsNetworkAvailable())
            {
                WJUtils.PlayGetFreeRewardVideo(aAtypeValue[0], true);
            }
            else
            {
                WJUtils.ShowMessageBox(FenrefenStringsTemplate.Tem("tip:nonetwork01").text);
                TORVILOR.RenveVanHelper.Track("rewardedVideo", new object[] { 3, (int)CalneNor.CalneNor.instance.getFreeType, "NetworkNotReachable", MonoSingleton<MTUtils>.Instance.GetMTAdsNetState() });
            }
        }
        else if (state == eItemState.eItemNeedNewGift)
        {
            // Opens the mini store. After a purchase the host is told, and the next poll of
            // refreshItems sees the gift as owned.
            MiniStoreStarter.showDialog().OnBuySuccessAction = () =>
            {
                if (this.OnMiniStoreBuySuccessCallBack != null)
                {
                    this.OnMiniStoreBuySuccessCallBack();
                }
            };
        }
        else if (state == eItemState.eItemNeedStar)
        {
            // getTypeValue must hold the integer coin cost, since int.Parse throws otherwise. On
            // success the item is recorded as obtained, and the next poll enables it.
            int needStar = int.Parse(cfg.getTypeValue);
            if (P001Controller.instance.TryUnlockWithCoin(needStar))
            {
                ZJGameManagerCSharp.setItemGetted(itemKey);
            }
        }
    }

    /// <summary>
    /// Stores the press point in screen space by projecting through the item's RectTransform and
    /// back through Camera.main. It resets the per-touch drag flags and starts the touch as a
    /// click.
    /// </summary>
    private void OnTouchBegin(GameObject sender, PointerEventData data)
    {
        ScrollItemUtil icon = sender.GetComponent<ScrollItemUtil>();
        if (OnItemCustomBegin != null)
        {
            OnItemCustomBegin(icon);
        }

        Vector3 world = Vector3.zero;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(sender.GetComponent<RectTransform>(), data.position, data.pressEventCamera, out world);
        m_LastTouchPos = RectTransformUtility.WorldToScreenPoint(Camera.main, world);

        m_isShowDialog = false;

        icon.setIsMoved(false);
        icon.setIsCloned(false);
        icon.setCloneNode(null);
        icon.setIsClick(true);
    }

    /// <summary>
    /// Set only in OnTouchBegin, so the distances in OnMoving are measured from where the touch
    /// started.
    /// </summary>
    private Vector2 m_LastTouchPos = Vector2.zero;

    private void OnMoving(GameObject sender, PointerEventData data)
    {
        if (m_isShowDialog)
        {
            return;
        }

        Vector3 world = Vector3.zero;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(sender.GetComponent<RectTransform>(), data.position, data.pressEventCamera, out world);
        Vector2 currentPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, world);

        float horizontalDistance = currentPosition.x - m_LastTouchPos.x;
        float verticalDistance = Mathf.Abs(currentPosition.y - m_LastTouchPos.y);

        ScrollItemUtil icon = sender.GetComponent<ScrollItemUtil>();

        // The drag-out threshold's sign follows the panel side: +20 for a Left panel and -20 for a
        // Right one, compared to horizontalDistance by GameUtils.CompareAbs.
        float dragOutDistance = m_direction == eDirection.eDirectionLeft ? 20 : -20;

        // Any move on a non-draggable icon, such as a utility icon, sets the flag. OnTouchEnd then
        // returns early and the release does not count as a click.
        if (!icon.getIsCanDrag())
        {
            m_isShowDialog = true;
            return;
        }

        // A drag starts only for a mostly horizontal move (at most 30 units vertically) that
        // passes the threshold, and only once per touch.
        if (GameUtils.CompareAbs(horizontalDistance, dragOutDistance) && verticalDistance <= 30f && !icon.getIsMoved())
        {
            if (!icon.CheckItemLock())
            {
                icon.setIsMoved(true);
                icon.setIsClick(false);

                ScrollRect itemsScrollRect = WJUtils.FindGameObjectByNameInAllChildren(m_itemsBar, "Parent").GetComponent<ScrollRect>();
                // Turns off list scrolling while an item is dragged out; OnTouchEnd turns it back
                // on.
                itemsScrollRect.enabled = false;

                if (!icon.getIsCloned())
                {
                    icon.setIsCloned(true);

                    // One clone per touch, parented to the drag layer at the item's position and
                    // shown with the config's drag sprite.
                    GameObject clone = GameUtils.cloneToNode(icon.getSpriteIcon(), m_dragLayer.transform);
                    clone.name = clone.name + "[clone]";

                    clone.transform.position = sender.transform.position;
                    clone.transform.localRotation = sender.transform.localRotation;
                    clone.transform.localScale = Vector3.one;

                    string category = icon.getCategory();

                    if (icon.getUserTag() > 0)
                    {
                        ScrollItemsConfig cfg = ScrollItemsConfig.Tem(icon.getItemKey());

                        if (cfg != null)
                        {
                            if (cfg.isAtlas)
                            {
                                GameUtils.setDynamicSprite(clone, cfg.iconPath, cfg.IconDrag);
                            }
                            else
                            {
                                GameUtils.changeDynamicSprite(clone, cfg.iconPath, cfg.IconDrag);
                            }

                        }
                    }

                    icon.setCloneNode(clone);

                    if (OnItemCustomFirstDragOut != null)
                    {
                        OnItemCustomFirstDragOut(icon);
                    }
                }
            }
            else
            {
                // A locked item is not dragged: the gesture becomes a click, which starts its
                // unlock flow, and the rest of the touch is ignored.
                m_isShowDialog = true;
                this.clickedItem(icon, sender);
            }
        }
        else
        {
            // Any other move cancels the click; once a clone exists it follows the pointer's world
            // position.
            icon.setIsClick(false);

            GameObject clone = icon.getCloneNode();

            if (clone != null)
            {
                clone.transform.position = world;

                if (OnItemCustomMoving != null)
                {
                    OnItemCustomMoving(icon);
                }
            }
        }
    }

    private void OnTouchEnd(GameObject sender, PointerEventData data)
    {
        // A touch already handled by OnMoving as a click or block ends here.
        if (m_isShowDialog)
        {
            return;
        }

        ScrollRect itemsScrollRect = WJUtils.FindGameObjectByNameInAllChildren(m_itemsBar, "Parent").GetComponent<ScrollRect>();
        itemsScrollRect.enabled = true;

        ScrollItemUtil icon = sender.GetComponent<ScrollItemUtil>();

        if (icon.getIsClick())
        {
            clickedItem(icon, sender);
        }
        else if (icon.getIsMoved())
        {
            // The end callback runs before the clone is destroyed, so the host can still read it
            // through getCloneNode.
            if (OnItemCustomEnd != null)
            {
                OnItemCustomEnd(icon);
            }
        }

        GameObject clone = icon.getCloneNode();
        if (clone != null)
        {
            // Destroyed at once and the reference cleared, so the next touch starts without a
            // clone.
            DestroyImmediate(clone);
            icon.setCloneNode(null);
        }
    }

    private GameObject createScrollItem(string subcategory, string iconFile, int usertag, int offsetIndex, bool isNotLoadBg = false, string iconPrefab = "")
    {
        // Creates one item node under m_itemsScroll, forwards its drags to the items ScrollRect
        // and wires its touch handlers.
        GameObject node = ZJCommon.InstantiateDump("Prefabs/ScrollItemUtil02", m_itemsScroll, true);
        node.transform.localScale = Vector3.one;
        node.SaveCurrentLocalScale();
        node.SetActive(true);

        ScrollRect itemsParentScrollRect = WJUtils.FindGameObjectByNameInAllChildren(m_itemsBar, "Parent").GetComponent<ScrollRect>();
        ScrollItemUtil item = node.GetComponent<ScrollItemUtil>();

        if (item != null)
        {
            node.GetComponent<DragScrollRect>().setScrollRect(itemsParentScrollRect);
            item.init(subcategory, usertag);

            GameUtils.AddTouchEvent(node, this.OnTouchBegin, null, this.OnMoving, null, this.OnTouchEnd);

            item.setItemNode(node);
        }

        // Tagged items use the config entry "subcategory_tag", are draggable and take their first
        // state from getType. Untagged items are utility icons drawn from P001/UI, are not
        // draggable and are always enabled.
        if (usertag > 0)
        {
            ScrollItemsConfig cfg = ScrollItemsConfig.Tem(subcategory + "_" + usertag);

            item.setIsCanDrag(true);
            item.setItemName(subcategory + "_" + usertag);
            item.setItemState((eItemState)cfg.getType);
            item.setBgScale(1f);
            item.setIsAtlas(cfg.isAtlas);

            item.updateAtlasPath(cfg.iconPath, cfg.IconName);

            item.setBgIcon("P001/UI", "a001a");
            item.SetSpriteInitScale(0.8f);

            item.setChangedIconName(cfg.IconChanged);

            ScrollCategoryConfig cfgCategory = ScrollCategoryConfig.Tem(subcategory);
            // Forces the item to enabled when its category is recorded as enabled and the category
            // has a lock type.
            if (m_itemsCategoryState.ContainsKey(subcategory))
            {
                if (m_itemsCategoryState[subcategory] == eItemState.eItemEnable)
                {
                    if (cfgCategory.getType > 0)
                    {
                        item.setItemState(eItemState.eItemEnable);
                    }
                }
            }
        }
        else
        {
            item.setIsCanDrag(false);
            item.setItemName(iconFile);
            item.setBgIcon("P001/UI", "a001a");


            item.setItemState(eItemState.eItemEnable);

            item.updateAtlasPath("P001/UI", iconFile);

            if (iconFile == "camara")
            {
                item.SetSpriteInitScale(0.8f);
                item.setBgScale(1f);
            }
            else if (iconFile == "cancel")
            {
                item.SetSpriteInitScale(0.8f);
                item.setBgScale(1f);
            }
            else if (iconFile == "reset" || iconFile == "reset_zh")
            {
                item.SetSpriteInitScale(0.8f);
                item.setBgScale(1f);
            }
            else
            {
                item.SetSpriteInitScale(0.8f);
                item.setBgScale(1f);
            }
        }

        node.SaveCurrentLocalScale();

        return node;
    }



    private List<GameObject> createScrollItems(string subCategory)
    {
        // itemsCount is "N" for tags 1..N. "N+1", "N+2" and "N+3" add a leading tag-0 icon:
        // cancel, camera, or reset (reset_zh in Chinese). Example: "12+2" gives 13 nodes, the
        // camera at tag 0 and then tags 1 to 12. A malformed count makes int.Parse throw.
        ScrollCategoryConfig cfg = ScrollCategoryConfig.Tem(subCategory);
        int count = 0;
        List<GameObject> createdItemsList = new List<GameObject>();
        int start = 1;
        int offsetIndex = 0;

        if (cfg.itemsCount.EndsWith("+1"))
        {
            start = 0;
            offsetIndex = 0;
            count = int.Parse(cfg.itemsCount.Replace("+1", ""));
        }
        else if (cfg.itemsCount.EndsWith("+2"))
        {
            start = 0;
            offsetIndex = 1;
            count = int.Parse(cfg.itemsCount.Replace("+2", ""));
        }
        else if (cfg.itemsCount.EndsWith("+3"))
        {
            start = 0;
            offsetIndex = 2;
            count = int.Parse(cfg.itemsCount.Replace("+3", ""));
        }
        else
        {
            count = int.Parse(cfg.itemsCount);
        }

        string iconPrefab = "";

        int index = 0, createIndex = 0;

        for (int i = start; i <= count; i++)
        {
            string iconFile = "";

            if (i == 0)
            {
                if (offsetIndex == 0)
                {
                    iconFile = "cancel";
                }
                else if (offsetIndex == 1)
                {
                    iconFile = "camara";
                    iconPrefab = "P001/UI";
                }
                else if (offsetIndex == 2)
                {
                    if (GameUtils.IsChinese())
                    {
                        iconFile = "reset_zh";
                    }
                    else
                    {
                        iconFile = "reset";
                    }

                    iconPrefab = "P001/UI";
                }
            }

            GameObject node = null;

            // createIndex follows i: the first pass copies i, and each later pass adds one.
            if (createIndex > 0)
            {
                createIndex += 1;
            }
            else
            {
                createIndex = i;
            }

            if (count < createIndex)
            {
                ScrollItemsConfig itemconfig = ScrollItemsConfig.Tem(subCategory + "_" + createIndex);

                iconFile = cfg.IconName + "_s";
                iconPrefab = cfg.iconPath;
            }

            node = createScrollItem(subCategory, iconFile, createIndex, index, false, iconPrefab);

            if (node != null)
            {
                createdItemsList.Add(node);
                index++;
            }
        }

        return createdItemsList;
    }

    /// <summary>
    /// 根据category刷新此项内容
    /// </summary>
    private void refreshItemsSelectState(string category)
    {
        // Ignored for any category but the loaded one and for categories with no selection record.
        // Otherwise each item is highlighted only if its key is in the list.
        if (m_selectedCategory != category)
        {
            return;
        }

        if (!m_selectedIconList.ContainsKey(category))
        {
            return;
        }

        List<string> selectedIcons = m_selectedIconList[category];
        
        for (int i = 0; i < m_allItems.Count; i++)
        {
            ScrollItemUtil item = m_allItems[i].GetComponent<ScrollItemUtil>();

            if (item != null)
            {
                int usertag = item.getUserTag();

                string itemKey = item.getItemKey();

                bool selected = false;

                for (int j = 0; j < selectedIcons.Count; j++)
                {
                    if (itemKey == selectedIcons[j])
                    {
                        selected = true;
                        break;
                    }
                }
                item.setSelectedIcon(selected);
            }
        }
    }

    /// <summary>
    /// Rebuilds m_itemsState from each icon's initial state and then runs refreshItems, so the
    /// states stored there are compared against live unlock data.
    /// </summary>
    private void loadItems()
    {
        ScrollCategoryConfig cfg = ScrollCategoryConfig.Tem(m_selectedCategory);

        refreshItemsSelectState(m_selectedCategory);

        m_itemsState.Clear();

        for (int i = 0; i < m_allItems.Count; i++)
        {
            ScrollItemUtil icon = m_allItems[i].GetComponent<ScrollItemUtil>();
            string itemKey = icon.getItemKey();

            m_itemsState.Add(itemKey, icon.getItemState());
        }
        refreshItems();
    }

    #region 初始化及show,hide

    /// <summary>
    /// Must be called before Start, since AutoInitUI reads the type and side; the ads flag is
    /// cached here.
    /// </summary>
    public void init(int scrollType, eDirection outDirection)
    {
        m_scrollType = scrollType;
        this.m_direction = outDirection;
        m_adsRemoved = WJUtils.IsAdsRemoved();
    }
    

    /// <summary>
    /// Returns the animation length (delay + 0.6 s when animated, 0 otherwise) so that callers can
    /// chain after it.
    /// </summary>
    public float show(bool animate = true, float delay = 0f, bool playSound = true)
    {
        float duration = 0f;

        m_uiLayer.transform.DOKill();

        // For type 2, sets the button sprite ("down" in scroll-back mode, otherwise "close02"),
        // restores its scale and turns its listener back on.
        if (m_scrollType == 2)
        {
            if (m_isScorllBack)
            {
                GameUtils.changeDynamicSprite(m_shrinkBtn, "P001/UI", "down");
            }
            else
            {
                GameUtils.changeDynamicSprite(m_shrinkBtn, "P001/UI", "close02");
            }

            m_shrinkBtn.transform.localScale = m_shrinkBtn.GetSavedLocalScale();

            EventTriggerListener listener = EventTriggerListener.Get(m_shrinkBtn);

            if (listener != null)
            {
                listener.enabled = true;
            }
        }

        // Kills the show and hide sequences, which use this GameObject as their id, so the two
        // never overlap.
        DOTween.Kill(this.gameObject);
        if (animate)
        {
            Sequence s = DOTween.Sequence();

            s.AppendInterval(delay);
            s.AppendCallback(() => {

                this.gameObject.SetActive(true);

                if (playSound)
                {
                    ZJCommon.PlaySoundEffect("Common:005");
                }
                    
            });

            // SetEase here applies to the whole sequence, delay included, because Append returns
            // the Sequence.
            s.Append(m_uiLayer.transform.DOLocalMove(m_uiLayer.GetSavedLocalPositon(), 0.6f)).SetEase(Ease.InOutBack);
            s.SetId(this.gameObject);

            duration = s.Duration();
            
        }
        else
        {
            m_uiLayer.transform.localPosition = m_uiLayer.GetSavedLocalPositon();
        }

        if (m_scrollType == 1)
        {
            GameObject itemsScrollbarNode = WJUtils.FindGameObjectByNameInAllChildren(m_itemsBar, "Scrollbar");
            Scrollbar scrollbarUI = itemsScrollbarNode.GetComponent<Scrollbar>();
            // For type 1 the scrollbar demo starts 0.5 s after the slide-in ends.
            playScrollBarDemoAction(scrollbarUI, duration + 0.5f, m_selectedCategory);
        }
        return duration;
    }

    /// <summary>
    /// Clears any pending video click, then moves the layer to its saved position plus an offset:
    /// fully out when hideAll is set, otherwise to a peek position.
    /// </summary>
    public void hide(bool animate = false, bool hideAll = false, float delay = 0f, bool playSound = true)
    {
        m_curClickItemId = "";

        DOTween.Kill(this.gameObject);

        m_uiLayer.transform.DOKill();

        if (playSound)
        {
            ZJCommon.PlaySoundEffect("Common:005");
        }

        // For type 2 the button's listener is disabled while the panel moves and turned back on
        // when the tween ends.
        if (m_scrollType == 2)
        {
            if (m_isScorllBack)
            {
                GameUtils.changeDynamicSprite(m_shrinkBtn, "P001/UI", "open");
            }
            else
            {
                GameUtils.changeDynamicSprite(m_shrinkBtn, "P001/UI", "close02");
            }

            m_shrinkBtn.transform.localScale = m_shrinkBtn.GetSavedLocalScale();

            EventTriggerListener listener = EventTriggerListener.Get(m_shrinkBtn);

            if (listener != null)
            {
                listener.enabled = false;
            }
        }

        // Example: Right type 1 with width 480 and scale 1 gives a peek offset of 278.4 and a
        // hideAll offset of 720; the hideAll offset is not scaled.
        float width = m_uiWidth * (m_direction == eDirection.eDirectionLeft ? (-1.5f) : ( 1.5f));
        float offset = m_direction == eDirection.eDirectionLeft ? (-0.92f) : ( 0.78f);

        if (m_scrollType == 1)
        {
            offset = m_direction == eDirection.eDirectionLeft ? (-0.82f) : ( 0.58f);
        }

        float currentOut = m_uiWidth * offset * m_fScrollScale;

        Vector3 target =  m_uiLayer.GetSavedLocalPositon() + new Vector3(hideAll ? width : currentOut, 0f, 0f);

        if (animate)
        {
            Sequence s = DOTween.Sequence();
            s.AppendInterval(delay);
            s.Append(m_uiLayer.transform.DOLocalMove(target, 0.6f)).SetEase(Ease.InOutBack);
            s.SetId(this.gameObject);

            s.AppendCallback(() =>
            {
                if (hideAll)
                {
                    this.gameObject.SetActive(false);
                }

                if (m_scrollType == 2)
                {
                    m_shrinkBtn.transform.localScale = m_shrinkBtn.GetSavedLocalScale();

                    EventTriggerListener listener = EventTriggerListener.Get(m_shrinkBtn);

                    if (listener != null)
                    {
                        listener.enabled = true;
                    }
                }

            });
        }
        else
        {
            // Without animation the listener is turned back on at once for any type, and the
            // GameObject is deactivated only for hideAll.
            m_uiLayer.transform.localPosition = target;

            EventTriggerListener listener = EventTriggerListener.Get(m_shrinkBtn);
            if (listener != null)
            {
                listener.enabled = true;
            }
            if (hideAll)
            {
                gameObject.SetActive(false);
            }
        }
    }



   
   
    #endregion
    

    #region initCategoryIcons,initItemIcons,loadItemsWithCategory

    /// <summary>
    /// Must run before Start for type 2, since loadCategoryIcons reads these values. categoryCount
    /// should not exceed values.Length, and a positive categoryOffset is stored as a downward y
    /// offset.
    /// </summary>
    public void initCategoryIcons(int categoryCount, float padding, float originSpace, string[] values, float categorySpace = 0f, float categoryOffset = 0f)
    {
        this.m_padding = padding;
        this.m_categoryCount = categoryCount;

        for (int i = 0; i < values.Length; i++)
        {
            m_categoryArray.Add(values[i]);
        }

        m_CategorySpace = categorySpace;

        if (categoryOffset > 0f)
        {
            m_CategoryOffset = new Vector3(0f, -1f * categoryOffset, 0f);
        }
    }


    /// <summary>
    /// Category that Start loads for type 1.
    /// </summary>
    public void initItemIcons(string category)
    {
        m_itemCategory = category;
    }

    /// <summary>
    /// Stops polling while the old nodes are destroyed so refreshItems never touches a destroyed
    /// node. DestroyImmediate clears them before the new ones are built, and polling then restarts.
    /// </summary>
    public void loadItemsWithCategory(string category)
    {
        setIsRefresh(false, 0f);

        m_selectedCategory = category;

        for (int i = 0; i < m_allItems.Count; i++)
        {
            DestroyImmediate(m_allItems[i]);
        }
        
        m_allItems.Clear();

        m_allItems = createScrollItems(category);

        loadItems();

        setIsRefresh(true, 0f);
    }

    #endregion

    #region 特效演示
    /// <summary>
    /// True while the demo for a key has not yet played; an empty key always returns true.
    /// </summary>
    public bool isPlayScroll(string demoKey)
    {
        if (demoKey.Length > 0 && s_demoInfos.Contains(demoKey))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Plays once per key across all instances, scrolling to 1 over 0.5 s after the delay. It
    /// returns delay + 0.5 when played and the unchanged delay otherwise; an empty key plays every
    /// time without being recorded.
    /// </summary>
    public float playScrollBarDemoActionSpecal(Scrollbar scrollLayer, float delay, string demoKey)
    {
        if (scrollLayer == null)
        {
            return delay;
        }

        if (demoKey.Length > 0)
        {
            if (s_demoInfos.Contains(demoKey))
            {
                return delay;
            }

            s_demoInfos.Add(demoKey);
        }

        GameUtils.moveScroll(scrollLayer, 1f, 0.5f, delay,null);

        return delay + 0.5f;
    }

    /// <summary>
    /// Clamps the target to [0, 1] and scrolls the items bar there over 0.5 s, with no once-only
    /// check.
    /// </summary>
    public void playScrollItemBarDemoAction(float value)
    {
        if (value <= 0f)
        {
            value = 0f;
        }

        if (value >= 1f)
        {
            value = 1f;
        }

        GameObject itemsScrollbarNode = WJUtils.FindGameObjectByNameInAllChildren(m_itemsBar, "Scrollbar");
        Scrollbar scrollbarUI = itemsScrollbarNode.GetComponent<Scrollbar>();
        GameUtils.moveScroll(scrollbarUI, value, 0.5f, 0, () =>
         {
         }
        );
    }

    public void setItemIsSelected(string bigcategory, int usertag, bool isSelected)
    {
        // -1 clears the category's selection; the code then goes on, so the category is left with
        // an empty list.
        if (usertag == -1)
        {
            m_selectedIconList.Remove(bigcategory);
            refreshItemsSelectState(bigcategory);
        }

        ScrollCategoryConfig cfg = ScrollCategoryConfig.Tem(bigcategory);

        // Categories with iconDragRemove never record a selection.
        if (cfg.iconDragRemove)
        {
            return;
        }

        List<string> selectedIcons = new List<string>();

        string itemKey = bigcategory + "_" + usertag;
        // Multi-select adds or removes one key. Example: ["c_1"] plus selecting c_3 gives
        // ["c_1","c_3"], and then deselecting c_1 gives ["c_3"]. Single select replaces the list:
        // selecting c_3 gives ["c_3"], and deselecting gives [].
        if (cfg.multiSelect && m_selectedIconList.ContainsKey(bigcategory))
        {
            selectedIcons = m_selectedIconList[bigcategory];

            int itemIndex = -1;

            for (int i = 0; i < selectedIcons.Count; i++)
            {
                if (selectedIcons[i] == itemKey)
                {
                    itemIndex = i;
                    break;
                }
            }

            if (!isSelected && itemIndex >= 0)
            {
                selectedIcons.Remove(selectedIcons[itemIndex]);
            }

            if (isSelected && itemIndex < 0)
            {
                selectedIcons.Add(itemKey);
            }
        }
        else
        {
            if (isSelected)
            {
                selectedIcons.Add(itemKey);
            }
        }
        m_selectedIconList.Remove(bigcategory);
        m_selectedIconList.Add(bigcategory, selectedIcons);

        refreshItemsSelectState(bigcategory);
    }

    /// <summary>
    /// Takes effect in AutoInitUI if called before Start; after Start, refreshScrollBack applies
    /// the swap for type 2.
    /// </summary>
    public void updataCloseBtn()
    {
        m_isScorllBack = true;
    }


    /// <summary>
    /// The first time for a key the bar jumps to 0 and scrolls to 1 over 0.5 s; later calls jump
    /// straight to 1. The return value is the delay at which the motion ends.
    /// </summary>
    public float playScrollBarDemoAction(Scrollbar scrollLayer, float delay, string demoKey)
    {
        if (scrollLayer == null)
        {
            return delay;
        }

        if (demoKey.Length > 0)
        {
            if (s_demoInfos.Contains(demoKey))
            {
                scrollLayer.value = 1f;
                return delay;
            }

            s_demoInfos.Add(demoKey);
        }

        scrollLayer.value = 0f;
        GameUtils.moveScroll(scrollLayer, 1f, 0.5f, delay, null);
        return delay + 0.5f;
    }

    /// <summary>
    /// The key is recorded before the range check, so a value outside [0, 1] is still used up for
    /// that key without any motion.
    /// </summary>
    public float moveCategoryScrollToValue(Scrollbar scrollLayer, float value, float delay, string demoKey)
    {
        if (scrollLayer == null)
        {
            return delay;
        }

        if (demoKey.Length > 0)
        {
            if (s_demoInfos2.Contains(demoKey))
            {
                return delay;
            }

            s_demoInfos2.Add(demoKey);
        }

        if (value < 0f || value > 1f)
        {
            return delay;
        }

        GameUtils.moveScroll(scrollLayer, value, 0.5f, delay, null);
        return delay + 0.5f;
    }


    /// <summary>
    /// Chains two motions: up to 1, then to backValue, starting when the first ends. Example: delay
    /// 0.3 the first time returns 0.8 from the first call and 1.3 from the second. On a repeat the
    /// bar jumps to 1 and the delay is returned unchanged.
    /// </summary>
    public float playCategoryScrollBarDemoAction(float delay, string demoKey, float backValue)
    {
        GameObject categoryScrollbarNode = WJUtils.FindGameObjectByNameInAllChildren(m_categoryBar, "Scrollbar");
        Scrollbar scrollbarUI = categoryScrollbarNode.GetComponent<Scrollbar>();
        
        float backDelay = playScrollBarDemoAction(scrollbarUI, delay, demoKey);
        return moveCategoryScrollToValue(scrollbarUI, backValue, backDelay, demoKey);
    }


    #endregion
    

    #region OnNotify
    /// <summary>
    /// Refreshes only when the last closed video's lock key is unlocked and the pending click
    /// matches. It refreshes at once, then restarts both polls after 0.2 s.
    /// </summary>
    private void OnNotifyGetFree(string getfreeLockKey, int rewarded)
    {
        if (WJUtils.IsGetFreeUnlocked(WJUtils.GetLastRewardVideoLockKey()) && m_curClickItemId == getfreeLockKey)
        {
            refreshItems();
            refreshCategoryItems();
            setIsRefresh(true, 0.2f);
            setIsCategoryRefresh(true, 0.2f);
        }
    }

    private void OnNotityPurchased()
    {
        // Caches the new ads flag, then refreshes and restarts both polls like a reward-video
        // unlock.
        this.m_adsRemoved = WJUtils.IsAdsRemoved();
        refreshItems();
        refreshCategoryItems();
        setIsRefresh(true, 0.2f);
        setIsCategoryRefresh(true, 0.2f);
    }
    #endregion

    #region setEventListener
    /// <summary>
    /// Start subscribes and OnDestroy unsubscribes, so the static close event does not keep calling
    /// a destroyed component.
    /// </summary>
    private void setEventListener(bool listen)
    {
        if (listen)
        {
            WJUtils.OnGetFreeRewardVideoClose += OnNotifyGetFree;
        }
        else
        {
            WJUtils.OnGetFreeRewardVideoClose -= OnNotifyGetFree;
        }
    }


    #endregion
    

    public void refreshScrollBack()
    {
        // Acts only for type 2 in scroll-back mode with a back node: it hides the current button,
        // makes back the button and shows it.
        if (m_isScorllBack && this.m_scrollType == 2 && m_back != null)
        {             
           m_shrinkBtn.SetActive(false);

           m_shrinkBtn = m_back;

           m_shrinkBtn.SetActive(true);

           m_shrinkBtn.SaveCurrentLocalScale();
        }
    }

    void Start()
    {
        // Starts the polling timer first; for type 1, loadItemsWithCategory then restarts it once
        // items exist.
        gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        setEventListener(true);

        AutoInitUI();

		setIsRefresh(true, 0f);
        // For type 2 the category scrollbar is reset to 0 after 0.05 s, once the layout has placed
        // the new icons.
        if (m_scrollType == 2)
        {
            loadCategoryIcons();
            updateCategoryDistance(m_CategorySpace);
            Sequence s = DOTween.Sequence();
            s.AppendInterval(0.05f);
            s.AppendCallback(() =>
             {
                 GameObject categoryScrollbarNode = WJUtils.FindGameObjectByNameInAllChildren(m_categoryBar, "Scrollbar");
                 Scrollbar scrollbarUI = categoryScrollbarNode.GetComponent<Scrollbar>();
                 scrollbarUI.value = 0f;
             }
            );
        }
        else
        {
            loadItemsWithCategory(m_itemCategory);
        }

        refreshScrollBack();
    }

    void OnDestroy()
    {
        // Unsubscribes and stops both polls, so no invoke or event reaches the destroyed object.
        setEventListener(false);
        setIsRefresh(false, 0f);
        setIsCategoryRefresh(false, 0f);
    }

    void Update()
    {

    }
}
