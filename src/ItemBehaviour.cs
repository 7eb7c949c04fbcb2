/*
 * Base behaviour for a draggable UI item: OnTouch stores the touch and marks it Dragging, while a
 * cancel or return tweens it back to the local position Init recorded. ClearState then sets it to
 * None when the tween completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBehaviour : MonoBehaviour
{
    public ItemState state;
    public Image img;

    [HideInInspector]
    public DorvaraTouch touch;
    [HideInInspector]
    public Vector3 initialPos;

    public virtual void Init()
    {
        initialPos = transform.localPosition;
    }

    public virtual void Update()
    {

    }

    public virtual void CancelInteraction()
    {
        if (state != ItemState.None)
        {
            ReturnToOriginalPos();
        }

    }

    public virtual void OnTouch(DorvaraTouch _touch)
    {
        touch = _touch;
        state = ItemState.Dragging;
    }

    public virtual void ClearState()
    {
        state = ItemState.None;
    }

    public virtual void ReturnToOriginalPos()
    {
        state = ItemState.Returning;
        touch = null;

        Vector2 size = Common.GetAdsRealSize();
        CanvasScaler Scaler = gameObject.GetComponentInParent<CanvasScaler>();
        // Converts the ad height from screen pixels to canvas reference units, e.g. 100 px on a
        // 1920 px screen with a 1280 reference gives about 66.7.
        float adsHeightToScaler = size.y / Screen.height * Scaler.referenceResolution.y;

        // The target is lowered by that height only while ads are shown. The "oncomplete" callback
        // finds ClearState by name, so renaming that method breaks the reset.
        iTween.MoveTo(gameObject, iTween.Hash("position", initialPos - new Vector3(0, Common.IsAdsRemoved() || !Common.IsAdsReallyVisible() ? 0 : adsHeightToScaler, 0), "time", 0.25f, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "oncomplete", "ClearState"));
    }
}
