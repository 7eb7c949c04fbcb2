/*
 * On click, opens the parents' dialog with the app id and parents' URL taken from the current
 * channel's template row.
 */
using UnityEngine;

public class ForParents : MonoBehaviour
{
    public void OnClick()
    {
        Debug.Log("DL--------> Show Parent");
        WJUtils.ShowForParentDialog(CommonTemplate.Tem(WJUtils.GetChannelName()).THIS_APP_ID, CommonTemplate.Tem(WJUtils.GetChannelName()).URL_FOR_PARENTS);
    }
}
