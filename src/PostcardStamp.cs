/*
 * A sticker placed on the hat that follows its touch and is discarded if released off the hat.
 * OnTouch stores the finger offset and asks the controller to move this stamp to the end of
 * activeStickers, which also sets forceZ so later stamps sit in front of earlier ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class PostcardStamp : MonoBehaviour
{
    public int touchId;

    public State state;

    private Vector3 touchOffset;
    public DorvaraTouch touch;

    public float forceZ;

    public PolygonCollider2D myCollider;

    public void ApplyStamp()
    {
        Destroy(gameObject);
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        state = State.DRAG;
        touch = _touch;
        touchOffset = transform.position - PostcardController.instance.gameCam.ScreenToWorldPoint(_touch.screenPos);
        touchOffset.z = 0;
        PostcardController.instance.SortStamps(this);
    }

    bool IsOnHat()
    {
        bool _isOnHat = false;
        // The stamp's own collider is switched off so the overlap box only finds other colliders;
        // only the hat's PolygonCollider2D counts.
        myCollider.enabled = false;
        Vector2 boxSize = new Vector2(myCollider.bounds.size.x, myCollider.bounds.size.y);
        foreach (Collider2D _collider in Physics2D.OverlapBoxAll(new Vector2(transform.position.x, transform.position.y), boxSize, 0))
        {
            if (_collider.gameObject == PostcardController.instance.displayHat.gameObject)
            {
                _isOnHat = true;
            }
        }
        myCollider.enabled = true;
        return _isOnHat;
    }

    private void Update()
    {
        if (touch != null)
        {
            Vector3 newPos = PostcardController.instance.gameCam.ScreenToWorldPoint(touch.screenPos);
            newPos.z = forceZ;
            transform.position = newPos + touchOffset;

            if (touch.touch.phase == TouchPhase.Ended)
            {
                if (!IsOnHat())
                {
                    // A drop off the hat removes the stamp from the list before destroying it, so
                    // later sorting and touch checks skip it.
                    PostcardController.instance.activeStickers.Remove(this);
                    SoundController.instance.PlaySound(Sounds.DecorateRemoveItem);
                    Destroy(gameObject);
                }
                touch = null;
            }
        }
    }
}
