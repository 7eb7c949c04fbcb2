// Stand-in for UnityEngine.EventSystems.EventSystem with its input module: each Update it turns the Input
// stand-in's pointer into enter/exit, down, drag and up/click events for the game's handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        /// The first enabled event system; only it handles the pointer.
        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        [SerializeField] int m_DragThreshold = 10;
        public int pixelDragThreshold { get => m_DragThreshold; set => m_DragThreshold = value; }

        PointerEventData pointer;

        protected override void OnEnable() { systems.Remove(this); systems.Add(this); }
        protected override void OnDisable() { systems.Remove(this); pointer = null; }

        /// Hits of every enabled raycaster under the pointer, topmost first: overlay canvases (higher sorting
        /// order first), then by camera depth, sorting order, draw depth and distance.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var r in BaseRaycaster.all.ToArray())
                if (r != null && r.IsActive()) r.Raycast(eventData, raycastResults);
            // The order here has no sorting layer or render order priority, unlike Unity's event
            // system, which compares both of these before sorting order.
            var sorted = raycastResults
                .OrderByDescending(h => h.module.eventCamera == null ? 1 : 0)
                .ThenByDescending(h => h.module.eventCamera != null ? h.module.eventCamera.depth : 0f)
                .ThenByDescending(h => h.module.sortOrderPriority)
                .ThenByDescending(h => h.sortingOrder)
                .ThenByDescending(h => h.depth)
                .ThenBy(h => h.distance).ToList();
            raycastResults.Clear();
            raycastResults.AddRange(sorted);
        }

        protected virtual void Update()
        {
            if (current != this) return;
            var pos = (Vector2)Input.mousePosition;
            // Only mouse button 0 is read here, and no scroll events are sent. Unity's input
            // module also handles the other buttons and sends scroll events to IScrollHandler.
            bool pressed = Input.GetMouseButtonDown(0), released = Input.GetMouseButtonUp(0);
            if (pointer == null) pointer = new PointerEventData(this) { position = pos };
            var e = pointer;
            // With the button up, the pointer counts as over nothing, so there are no hover enter
            // events. This matches Unity's touch handling, but Unity's mouse handling sends enter
            // and exit while the pointer only hovers.
            if (!Input.GetMouseButton(0) && !released) { e.position = pos; HandleEnterExit(e, null); return; }
            e.delta = pos - e.position;
            e.position = pos;
            e.scrollDelta = Vector2.zero;
            e.button = PointerEventData.InputButton.Left;
            var hits = new List<RaycastResult>();
            RaycastAll(e, hits);
            e.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : default;
            var over = e.pointerCurrentRaycast.gameObject;

            if (pressed) Press(e, over);
            HandleEnterExit(e, over);
            if (released) Release(e, over);
            else if (Input.GetMouseButton(0)) Drag(e);
            if (released) HandleEnterExit(e, null);
        }

        void Press(PointerEventData e, GameObject over)
        {
            e.eligibleForClick = true;
            e.delta = Vector2.zero;
            e.dragging = false;
            e.useDragThreshold = true;
            e.pressPosition = e.position;
            e.pointerPressRaycast = e.pointerCurrentRaycast;
            var pressed = Dispatch.SendUp<IPointerDownHandler>(over, h => h.OnPointerDown(e)) ?? Dispatch.Handler<IPointerClickHandler>(over);
            e.pointerPress = pressed;
            e.rawPointerPress = over;
            e.pointerDrag = Dispatch.Handler<IDragHandler>(over);
            if (e.pointerDrag != null) Dispatch.Send<IInitializePotentialDragHandler>(e.pointerDrag, h => h.OnInitializePotentialDrag(e));
        }

        void Drag(PointerEventData e)
        {
            if (e.pointerDrag == null || !e.IsPointerMoving()) return;
            if (!e.dragging && (!e.useDragThreshold || (e.pressPosition - e.position).sqrMagnitude >= (float)pixelDragThreshold * pixelDragThreshold))
            {
                Dispatch.Send<IBeginDragHandler>(e.pointerDrag, h => h.OnBeginDrag(e));
                e.dragging = true;
            }
            if (!e.dragging || e.pointerDrag == null) return;
            if (e.pointerPress != e.pointerDrag)
            {
                Dispatch.Send<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
                e.eligibleForClick = false;
                e.pointerPress = null;
                e.rawPointerPress = null;
            }
            Dispatch.Send<IDragHandler>(e.pointerDrag, h => h.OnDrag(e));
        }

        void Release(PointerEventData e, GameObject over)
        {
            Dispatch.Send<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
            var clickHandler = Dispatch.Handler<IPointerClickHandler>(over);
            if (e.pointerPress != null && e.pointerPress == clickHandler && e.eligibleForClick)
                Dispatch.Send<IPointerClickHandler>(e.pointerPress, h => h.OnPointerClick(e));
            e.eligibleForClick = false;
            e.pointerPress = null;
            e.rawPointerPress = null;
            // No drop event is sent here. Unity's input module sends IDropHandler to the object
            // under the pointer before it ends a drag.
            if (e.pointerDrag != null && e.dragging) Dispatch.Send<IEndDragHandler>(e.pointerDrag, h => h.OnEndDrag(e));
            e.dragging = false;
            e.pointerDrag = null;
        }

        /// Enter and exit go to every object of the hierarchy the pointer enters or leaves.
        static void HandleEnterExit(PointerEventData e, GameObject over)
        {
            if (e.pointerEnter == over) return;
            var oldChain = Chain(e.pointerEnter);
            var newChain = Chain(over);
            foreach (var go in oldChain) if (!newChain.Contains(go)) Dispatch.Send<IPointerExitHandler>(go, h => h.OnPointerExit(e));
            e.pointerEnter = over;
            foreach (var go in newChain) if (!oldChain.Contains(go)) Dispatch.Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(e));
        }

        static List<GameObject> Chain(GameObject go)
        {
            var list = new List<GameObject>();
            for (var t = go != null ? go.transform : null; t != null; t = t.parent) list.Add(t.gameObject);
            return list;
        }
    }

    /// Sends an event to a GameObject's enabled handlers, as Unity's ExecuteEvents does; exceptions are logged.
    static class Dispatch
    {
        static bool Live(Component c) => !(c is Behaviour b) || b.isActiveAndEnabled;

        internal static bool Send<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in go.GetComponents<Component>())
            {
                if (!(c is T h) || !Live(c)) continue;
                any = true;
                try { call(h); }
                catch (Exception ex) { Engine.LogException(ex); }
            }
            return any;
        }

        /// The first object, from `go` up its parents, with an enabled handler of type T.
        internal static GameObject Handler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
                foreach (var c in t.GetComponents<Component>())
                    if (c is T && Live(c)) return t.gameObject;
            return null;
        }

        internal static GameObject SendUp<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            var target = Handler<T>(go);
            if (target != null) Send(target, call);
            return target;
        }
    }
}
