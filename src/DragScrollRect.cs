/*
 * Forwards drag and click events received here to a ScrollRect (taken from the parents when none
 * is assigned) and to an optional EventTriggerListener. Each drag start re-enables forwarding, and
 * a drag whose target goes inactive is dropped until the next begin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragScrollRect : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler,IPointerClickHandler
{
    public ScrollRect scrollRect;
    public EventTriggerListener mInETL;

    /// <summary>
    /// GetComponentInParent also searches this GameObject itself.
    /// </summary>
    void Awake()
    {
        if (scrollRect == null)
        {
            scrollRect = this.GetComponentInParent<ScrollRect>();
        }
    }
    public void setScrollRect(ScrollRect scrollRect)
    {
        this.scrollRect = scrollRect;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (!m_DragEnabled || scrollRect == null) return;
        // Once cleared here, m_DragEnabled stays false until OnBeginDrag, so the rest of this drag
        // is ignored even if both components reactivate.
        if (!scrollRect.isActiveAndEnabled || !this.isActiveAndEnabled)
        {
            m_DragEnabled = false;
            return;
        }

        if (scrollRect)
        {
            scrollRect.OnDrag(eventData);
        }
        if (mInETL)
        {
            mInETL.OnDrag(eventData);
        }
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (scrollRect == null) return;
        m_DragEnabled = true;
        if (scrollRect)
        {
            scrollRect.OnBeginDrag(eventData);
        }

        if (mInETL)
        {
            mInETL.OnBeginDrag(eventData);
        }
    }
    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (scrollRect == null) return;
        if (scrollRect)
        {
            scrollRect.OnEndDrag(eventData);
        }

        if (mInETL)
        {
            mInETL.OnEndDrag(eventData);
        }
    }


    /// <summary>
    /// Starts true, so OnDrag forwards even before any OnBeginDrag.
    /// </summary>
    private bool m_DragEnabled = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks go only to mInETL, yet are dropped whenever scrollRect is unset.
        if (scrollRect == null) return;
        if (mInETL)
        {
            mInETL.OnPointerClick(eventData);
        }
    }
}
