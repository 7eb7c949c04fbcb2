/*
 * Shows a yes/no popup under the scene's PopupUI object with a scale-in tween, and closes it with
 * a scale-out tween that destroys it. Awake finds the content node and wires both buttons, so show
 * and hide need Awake to have run first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;


public class Leave : MonoBehaviour {

	private GameObject mask;
	private GameObject mContent;
	/// <summary>
	/// Invoked only by Yes, right after the close tween starts, so it runs while the popup still
	/// exists.
	/// </summary>
	public System.Action OnClickYes;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public static Leave showDialog()
	{
		GameObject popupUI = GameObject.Find ("PopupUI");
		GameObject dialogObject = ZJCommon.InstantiateDump ("Prefabs/leave", popupUI, true);

		Leave dialog = dialogObject.GetComponent<Leave> ();
		dialog.show();

		return dialog;
	}

	void FadeOutMask(float duration)
	{
	}

    public void show()
    {
		// custom jump
		DOTween.Kill (mContent.transform);
		mContent.transform.localScale = Vector3.one * 0.3f;
		mContent.transform.DOScale (1f, 0.6f).SetEase(Ease.OutBack).OnComplete (delegate() { 

		});
    }

    public void hide()
    {
		DOTween.Kill (mContent.transform);
		mContent.transform.DOScale (0.3f, 0.6f).SetEase(Ease.InBack).OnComplete (delegate() {
			GameObject.DestroyImmediate (this.gameObject);

		});
		FadeOutMask (0.3f);
    }

	void Awake () {
		mask = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "mask");
		mContent = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "content");
		GameUtils.AddClickEvent(WJUtils.FindGameObjectByNameInAllChildren(gameObject, "yes"), delegate(GameObject go , PointerEventData data) {             
			ZJCommon.PlaySoundEffect("Common:button");
			this.hide();
			if (OnClickYes != null)
			{
				OnClickYes ();
			}
		});
		GameUtils.AddClickEvent(WJUtils.FindGameObjectByNameInAllChildren(gameObject, "no"), delegate(GameObject go , PointerEventData data) {             
			ZJCommon.PlaySoundEffect("Common:button");
			this.hide();
		});
	}
}
