/*
 * Shows a store popup for the Suit purchase under the scene's PopupUI object. Awake hides ads,
 * replaces the placeholder 'fenrefen' child with a newly instantiated model wearing the gift
 * outfit, and wires the close, think and buy buttons. Start then plays the popup sound and the
 * 'store_gift' particles if they are found. Closing shows the bottom ad again and destroys the
 * popup. A successful purchase stores 1 under the item's IAP id in saved data, invokes
 * OnBuySuccessAction and destroys the popup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TORVILOR;

public class MiniStoreStarter : MonoBehaviour {
	public System.Action OnBuySuccessAction;

	public static MiniStoreStarter showDialog()
	{
		GameObject popupUI = GameObject.Find ("PopupUI");

		GameObject dialog = ZJCommon.InstantiateDump ("Prefabs/MiniStore_Starter", popupUI, true);

		return dialog.GetComponent<MiniStoreStarter> ();
	}

	public void showParticles()
	{
		var particlePrompt = WJUtils.FindComponent<ParticleSystem>(this.gameObject,"store_gift");
		if (particlePrompt != null) {
			particlePrompt.Play ();
		}
	}

	void initFenrefen()
	{
		GameObject fenrefen = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "fenrefen");
		// The prefab named by kModelFenrefenM goes under the placeholder's parent and takes its
		// local position, scale and sort layer. It is renamed to kModelFenrefen, and the
		// placeholder is destroyed at once.
		GameObject motherFenrefen = ZJCommon.InstantiateDump (string.Format ("Prefabs/Npc/{0}", ModelBase.kModelFenrefenM), fenrefen.transform.parent.gameObject, true);
		motherFenrefen.transform.localPosition = fenrefen.transform.localPosition;
		motherFenrefen.transform.localScale = fenrefen.transform.localScale;
		motherFenrefen.name = ModelBase.kModelFenrefen;
		GameUtils.setUGUISortLayerNameAndOrder (motherFenrefen, fenrefen);
		GameObject.DestroyImmediate (fenrefen);

		motherFenrefen.GetComponent<Model>().showNewGiftDress ();
	}

	void OnClose(GameObject go , PointerEventData data)
	{
		// Awake hid the ads, so closing brings the bottom ad back.
		Common.ShowAds(Common.AdsPosition.Bottom);
		ZJCommon.PlaySoundEffect("Common:button");
		Destroy (gameObject);
	}

	void OnBuy(GameObject go , PointerEventData data)
	{
		ZJCommon.PlaySoundEffect("Common:button");
		GameUtils.playBounceAction (go);

        // track
        MagicTavernHelper.Track("iap", 0, "", 5, 5);
        CalneNor.CalneNor.instance.SetIapData(5, 5);

        // Written before the purchase starts, so it is set even when the purchase is cancelled.
        PlayerPrefs.SetInt("SuitIapSource", 2);

		WJUtils.InAppPurchase (-1, StoreTemplate.Tem("Suit").IapId, delegate(int callbackTag, string callbackValue) {
			// Only a callback tag of -1 counts as success; any other tag is tracked as a cancel
			// and leaves the popup open.
			if(callbackTag == -1 || (callbackTag == -1 && callbackValue == "R")){
                // track
                MagicTavernHelper.Track("iap", 1, "", 5, 5);
                MagicTavernHelper.Track("pay", 5, "莉比公主套装", "2,CNY");
                CalneNor.SavedData.SetInt(StoreTemplate.Tem("Suit").IapId, 1);
                if (OnBuySuccessAction != null) {
					OnBuySuccessAction ();
				}
				GameObject.Destroy(this.gameObject);
			}
            else
            {
                // track cancel
                MagicTavernHelper.Track("iap", 2, 2, 5, 5);
            }
        });
	}


	void initBtn()
	{
		GameObject btnClose = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "close");
		GameObject btnThink = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "think");
		GameUtils.AddClickEvent (btnClose, delegate(GameObject o, PointerEventData data) {
			OnClose(o , data);
		});
		GameUtils.AddClickEvent (btnThink, delegate(GameObject o, PointerEventData data) {
			OnClose(o , data);
		});

		GameObject btnBuyAll = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "buybutton");
		GameUtils.AddClickEvent (btnBuyAll, delegate(GameObject o, PointerEventData data) {
			OnBuy(o , data);
		});
	}


	// Use this for initialization
	void Awake () {
		WJUtils.HideAds ();
		initFenrefen ();
		initBtn ();
	}

	void Start () {
		ZJCommon.PlaySoundEffect("Common:popup");
		showParticles ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
