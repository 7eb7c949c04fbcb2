/*
 * One cell of the dress-up scroll bars: a category icon (prefab "Prefabs/ScrollItemUtil01") or an
 * item icon ("Prefabs/ScrollItemUtil02"). It keeps the cell's category, tag, item key and unlock
 * state, and the touch state of a drag out of the bar: click, moved, cloned, and the dragged copy.
 * A cell is locked in every state but eItemEnable. The cell draws itself through children found by
 * name: the Images "bg" and "icon", and the overlays "lock" (shown while locked), "video" (waits
 * for a rewarded video), "price" (waits to be bought with coins; a Text under it shows the price),
 * "new" and "selected". While selected, the icon shows the changed icon name if one is set. Start
 * draws the cell once; doFresh redraws it after a state change, and setSelectedIcon and
 * setNewIconVisible redraw what they change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemUtil : MonoBehaviour
{
    private string m_category = "";

    /// <summary>
    /// An item's number in its category (0 or less for the reset, cancel and camera icons), or a
    /// category icon's index in the category bar.
    /// </summary>
    private int m_userTag = 0;

    private string m_itemKey = "";

    private eItemState m_itemState = eItemState.eItemEnable;

    private bool m_isNewVisible = false;

    private bool m_isSelected = false;

    private bool m_isCanDrag = false;

    private bool m_isClick = false;

    private bool m_isMoved = false;

    private bool m_isCloned = false;

    private GameObject m_cloneNode = null;

    private GameObject m_itemNode = null;

    private bool m_isAtlas = false;

    private string m_iconPath = "";

    private string m_iconName = "";

    private string m_changedIconName = "";

    void Start()
    {
        doFresh();
    }

    public void init(string category, int userTag)
    {
        m_category = category;
        m_userTag = userTag;
    }

    public string getCategory()
    {
        return m_category;
    }

    public int getUserTag()
    {
        return m_userTag;
    }

    /// <summary>
    /// Sets the key the item tables and the saved flags know the cell by, and names the cell's
    /// object after it.
    /// </summary>
    public void setItemName(string name)
    {
        m_itemKey = name;
        gameObject.name = name;
    }

    public string getItemKey()
    {
        return m_itemKey;
    }

    public void setItemState(eItemState state)
    {
        m_itemState = state;
    }

    public eItemState getItemState()
    {
        return m_itemState;
    }

    /// <summary>
    /// True while the cell can't be dragged out or used, only clicked to unlock.
    /// </summary>
    public bool CheckItemLock()
    {
        return m_itemState != eItemState.eItemEnable;
    }

    public void doFresh()
    {
        setChildActive("lock", CheckItemLock());
        setChildActive("video", m_itemState == eItemState.eItemNeedGetfree);
        setChildActive("price", m_itemState == eItemState.eItemNeedStar);
        if (m_itemState == eItemState.eItemNeedStar)
        {
            refreshHeartNumber();
        }
        setChildActive("new", m_isNewVisible);
        setChildActive("selected", m_isSelected);
        refreshIcon();
    }

    /// <summary>
    /// Shows the item's price in coins from its row in ScrollItemsConfig.
    /// </summary>
    public void refreshHeartNumber()
    {
        GameObject price = getChild("price");
        ScrollItemsConfig cfg = ScrollItemsConfig.Tem(m_itemKey);
        if (price == null || cfg == null)
        {
            return;
        }

        Text number = price.GetComponentInChildren<Text>(true);
        if (number != null)
        {
            number.text = cfg.getTypeValue;
        }
    }

    public void setNewIconVisible(bool visible)
    {
        m_isNewVisible = visible;
        setChildActive("new", visible);
    }

    public void setSelectedIcon(bool selected)
    {
        m_isSelected = selected;
        setChildActive("selected", selected);
        refreshIcon();
    }

    public bool isSelected()
    {
        return m_isSelected;
    }

    public void setIsCanDrag(bool isCanDrag)
    {
        m_isCanDrag = isCanDrag;
    }

    public bool getIsCanDrag()
    {
        return m_isCanDrag;
    }

    public void setIsClick(bool isClick)
    {
        m_isClick = isClick;
    }

    public bool getIsClick()
    {
        return m_isClick;
    }

    public void setIsMoved(bool isMoved)
    {
        m_isMoved = isMoved;
    }

    public bool getIsMoved()
    {
        return m_isMoved;
    }

    public void setIsCloned(bool isCloned)
    {
        m_isCloned = isCloned;
    }

    public bool getIsCloned()
    {
        return m_isCloned;
    }

    /// <summary>
    /// The copy of the icon that follows the finger while the item is dragged out.
    /// </summary>
    public void setCloneNode(GameObject node)
    {
        m_cloneNode = node;
    }

    public GameObject getCloneNode()
    {
        return m_cloneNode;
    }

    public GameObject getSpriteIcon()
    {
        return getChild("icon");
    }

    public void setItemNode(GameObject node)
    {
        m_itemNode = node;
    }

    public void setBgIcon(string dir, string sprite)
    {
        setSprite(getChild("bg"), dir, sprite, false);
    }

    public void setBgScale(float scale)
    {
        setScale(getChild("bg"), scale);
    }

    public void SetSpriteInitScale(float scale)
    {
        setScale(getChild("icon"), scale);
    }

    /// <summary>
    /// With an atlas, the icon path names the atlas and the icon is the sprite of that name in it.
    /// </summary>
    public void setIsAtlas(bool isAtlas)
    {
        m_isAtlas = isAtlas;
        refreshIcon();
    }

    public void updateAtlasPath(string path, string iconName)
    {
        m_iconPath = path;
        m_iconName = iconName;
        refreshIcon();
    }

    public void setChangedIconName(string name)
    {
        m_changedIconName = name;
        refreshIcon();
    }

    private void refreshIcon()
    {
        if (m_iconName == "")
        {
            return;
        }

        string name = (m_isSelected && m_changedIconName != "") ? m_changedIconName : m_iconName;
        setSprite(getChild("icon"), m_iconPath, name, m_isAtlas);
    }

    private GameObject getChild(string name)
    {
        return WJUtils.FindGameObjectByNameInAllChildren(gameObject, name);
    }

    private void setChildActive(string name, bool active)
    {
        GameObject child = getChild(name);
        if (child != null && child.activeSelf != active)
        {
            child.SetActive(active);
        }
    }

    private void setScale(GameObject node, float scale)
    {
        if (node != null)
        {
            node.transform.localScale = Vector3.one * scale;
        }
    }

    private void setSprite(GameObject node, string path, string name, bool fromAtlas)
    {
        Image image = node != null ? node.GetComponent<Image>() : null;
        if (image == null)
        {
            return;
        }

        if (fromAtlas)
        {
            foreach (Object sprite in Resources.LoadAll(path, typeof(Sprite)))
            {
                if (sprite.name == name)
                {
                    image.sprite = (Sprite)sprite;
                }
            }
        }
        else
        {
            image.sprite = Resources.Load<Sprite>(path.TrimEnd('/') + "/" + name);
        }
    }
}
