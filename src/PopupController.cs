/*
 * Popup base holding a score label and a click flag; Awake calls WJUtils.ShowBanner.
 */
using CalneNor;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public partial class PopupController : MonoBehaviour
{
    public Text jumperScore;
    public bool clickSuccessful = false;

    protected void Awake()
    {
        WJUtils.ShowBanner();
    }
}
