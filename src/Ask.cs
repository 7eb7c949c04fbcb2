/*
 * A yes/no popup: showDialog instantiates the ask prefab under the PopupUI object and returns its
 * Ask component so the caller can assign OnClickYes. Either button restores the bottom banner ad
 * and destroys the popup.
 */
using UnityEngine;
using DG.Tweening;

public class Ask : MonoBehaviour
{
    /// <summary>
    /// Runs only on the yes button, before the popup is destroyed; when it is null, yes just closes
    /// the popup like no.
    /// </summary>
    public System.Action OnClickYes;
    public static Ask showDialog()
    {
        return ZJCommon.InstantiateDump("Prefabs/ask", GameObject.Find("PopupUI")).GetComponent<Ask>();
    }
    void hide()
	{
		Common.ShowAds(Common.AdsPosition.Bottom);
		DestroyImmediate(gameObject);
    }
    void Awake()
    {
		
        GameObject yes = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "yes");
        GameObject no = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "no");
        GameUtils.AddClickEvent(yes, (o, temp_Data) =>
        {
            if (OnClickYes != null)
            {
                OnClickYes();
            }
            hide();
        });
        GameUtils.AddClickEvent(no, (o, temp_Data) =>
        {
            hide();
        });
    }

    // Use this for initialization
    void Start()
    {

       
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
