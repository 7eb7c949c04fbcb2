// Stand-in for the framework's EventTriggerListener (raises its delegates from the pointer and drag events it gets) and ED_Void.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public delegate void ED_Void();

public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
    IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Action<GameObject, PointerEventData> OnClick, OnDown, OnUp, OnBeginDragging, OnDragging, OnEndDragging;

    /// The listener on `go`, added if it has none.
    public static EventTriggerListener Get(GameObject go)
    {
        var listener = go.GetComponent<EventTriggerListener>();
        return listener != null ? listener : go.AddComponent<EventTriggerListener>();
    }

    public void OnPointerClick(PointerEventData eventData) => OnClick?.Invoke(gameObject, eventData);
    public void OnPointerDown(PointerEventData eventData) => OnDown?.Invoke(gameObject, eventData);
    public void OnPointerUp(PointerEventData eventData) => OnUp?.Invoke(gameObject, eventData);
    public void OnBeginDrag(PointerEventData eventData) => OnBeginDragging?.Invoke(gameObject, eventData);
    public void OnDrag(PointerEventData eventData) => OnDragging?.Invoke(gameObject, eventData);
    public void OnEndDrag(PointerEventData eventData) => OnEndDragging?.Invoke(gameObject, eventData);
}
