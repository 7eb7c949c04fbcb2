/*
 * Each time it is enabled, enables the claim button only when unlock-all is saved as 1 and item id
 * is not owned.
 */
using CalneNor;
using UnityEngine;
using UnityEngine.UI;

public class ShopButtonCheck : MonoBehaviour
{
    public UnityEngine.UI.Button claimButton;
    public int id;

    void OnEnable()
    {
        if (SavedData.GetInt(Purchaser.PRODUCT_UNLOCK_ALL, 0) == 1 && !World.instance.selectedShopItems[id].owned)
        {
            claimButton.enabled = true;
        }
        else
        {
            claimButton.enabled = false;
        }
    }
}
