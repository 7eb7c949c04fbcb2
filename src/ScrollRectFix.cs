/*
 * Passes the drag and scroll events this object receives on to the controller's ScrollRect, so
 * dragging over this element still moves that list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectFix : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
{
    public ScrollRect mainScroll;

    private void Start()
    {
        // The controller's scroll rect replaces any value set in the inspector.
        mainScroll = PostcardController.instance.scrollRect;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        mainScroll.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        mainScroll.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        mainScroll.OnEndDrag(eventData);
    }

    public void OnScroll(PointerEventData data)
    {
        mainScroll.OnScroll(data);
    }
}
