/*
 * Shows a sprite as a pop-in notification that grows from zero to endScale, hands off to lerpScale
 * once grown, then shrinks away after enabledTime seconds. State moves from Enabled to Disabled to
 * CanBeEnabled: Show jumps straight to Enabled, and Hide or HidePermanent move to Disabled. When
 * the Disabled wait of disabledTime ends, it may recheck shop eggs and lets the games notification
 * try to appear. The velocity field is shared by the grow and shrink damping.
 */
using UnityEngine;
using UnityEngine.UI;
using CalneNor;
public class NewItemNotification : MonoBehaviour
{
    public GameObject objGroup;
    public Image placeholder;
    public LerpScale lerpScale;
    private float scale;
    private float velocity;
    public float smoothTime = 0.2f;
    public float endScale =1;
    public float enabledTime = 10;
    public float disabledTime =60;
    private NotificationType notificationType;
    public NotificationState state;
    private Sprite sprite;
    private const int CONST_MAX_SIZE = 100;
    public float enabledTimer;
    public float disabledTimer;
    void Awake()
    {
        state = NotificationState.CanBeEnabled;
    }
    /// <summary>
    /// The sprite must be stored before SetImage, which reads its rect; scale restarts at zero so
    /// the notification grows in again.
    /// </summary>
    public void Show(NotificationType _type, Sprite _sprite)
    {
        notificationType = _type;
        sprite = _sprite;
        SetImage();
        ResetScale();
        enabledTimer = 0;
        state = NotificationState.Enabled;
    }
    void SetImage()
    {
        // Fits the sprite inside a 100 by 100 box, keeping its aspect, by using the smaller ratio:
        // 200x50 gives ratios 0.5 and 2, fit 0.5, size 100x25.
        float heightScale = CONST_MAX_SIZE /  sprite.rect.height;
        float widthScale = CONST_MAX_SIZE / sprite.rect.width;

           
        float fitScale = heightScale;
        if (heightScale > widthScale)
            fitScale = widthScale;
        placeholder.sprite = sprite;
        placeholder.rectTransform.sizeDelta = new Vector2(( int )(sprite.rect.width  *fitScale), ( int ) (sprite.rect.height * fitScale) );
            
        
       
    }
    public void Hide()
    {
        sprite = null;
        lerpScale.EndLerp();
        state = NotificationState.Disabled;
     
    }

    public void HidePermanent()
    {
        if(placeholder.sprite != null)
        {
            // Saves the value 1 under a key built from notif_ plus the shown sprite's name.
            SavedData.SetInt("notif_" + placeholder.sprite.name, 1);
        }
        
        sprite = null;
        lerpScale.EndLerp();
        disabledTimer = 0;
        state = NotificationState.Disabled;

    }

    public void ResetScale()
    {
        scale = 0;
        transform.localScale = Vector3.one * scale;
    }
    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case NotificationState.Enabled:
                enabledTimer += Time.deltaTime;
                if(enabledTimer >= enabledTime)
                {
                    // The timeout path zeroes disabledTimer before calling Hide, because Hide
                    // leaves it unchanged.
                    disabledTimer = 0;
                    Hide();
                    return;
                }

                // Damping only runs while lerpScale is not in its Lerp state; once scale is within
                // 0.01 of endScale, the handoff goes to StartLerp.
                if(lerpScale.lerpState != LerpState.Lerp)
                {
                    scale = Mathf.SmoothDamp(scale, endScale, ref velocity, smoothTime);
                    transform.localScale = Vector3.one * scale;
                }

                if (scale >= endScale - 0.01 && lerpScale.lerpState != LerpState.Lerp )
                {
                    lerpScale.StartLerp();
                }
                break;

            case NotificationState.Disabled:
                scale = Mathf.SmoothDamp(scale, 0, ref velocity, smoothTime);
                transform.localScale = Vector3.one * scale;
                disabledTimer += Time.deltaTime;
                if (disabledTimer >= disabledTime)
                {
                    // Update has no case for CanBeEnabled, so the object keeps its shrunken scale
                    // until Show is called again.
                    state = NotificationState.CanBeEnabled;

                    if (notificationType== NotificationType.NewShopItem)
                    {
                        World.instance.shopController.CanPurchaseNewEgg();
                    }

                    if (World.instance.gamesManager.gamesNotification.state == NotificationState.CanBeEnabled)
                    {
                        World.instance.gamesManager.TryShowNotification();
                    }

                    disabledTimer = 0;
                }
                break;
        }
    }
}
