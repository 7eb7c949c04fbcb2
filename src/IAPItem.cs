using UnityEngine;
using UnityEngine.UI;

public class IAPItem : MonoBehaviour {

    public Text price;
    public LerpColor lerpColor;


    //Invoked from the UIController.cs after the global IAP store has
    //successfully been initialized.
    public void InitPrice() {
        price.text = Purchaser.instance.GetPriceString(Purchaser.PRODUCT_UNLOCK_ALL) + "\n" + "BUY";
        Debug.Log("IAPItem.InitPrice() price.text " + price.text);
    }

    //Invoket from UICotroller.cs when unlocked toggle is selected
    //by the user
    public void NotifyToBuy()
    {
        lerpColor.StartLerp();
    }
}
