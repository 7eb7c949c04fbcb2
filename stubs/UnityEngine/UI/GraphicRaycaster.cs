// Stand-in for UnityEngine.UI.GraphicRaycaster: hits the rects of its canvas's active raycast-target graphics
// under a screen point, topmost (last drawn) first; CanvasGroups that block no raycasts and ScrollRect viewports clip.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : BaseRaycaster
    {
        Canvas Canvas => GetComponent<Canvas>();

        public override Camera eventCamera => Canvas != null ? Canvas.rootCanvas.EventCamera : null;
        /// <summary>
        /// Gives the canvas's sortingOrder whatever the render mode, while Unity's GraphicRaycaster
        /// does so only for a screen-space overlay canvas and otherwise gives the base value,
        /// int.MinValue.
        /// </summary>
        public override int sortOrderPriority => Canvas != null ? Canvas.sortingOrder : 0;

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var canvas = Canvas;
            if (canvas == null || !canvas.isActiveAndEnabled) return;
            var cam = eventCamera;
            var hits = new List<RaycastResult>();
            int depth = 0;
            Walk(canvas.transform, canvas, cam, eventData.position, ref depth, hits);
            hits.Reverse();
            for (int i = 0; i < hits.Count; i++)
            {
                var h = hits[i];
                h.index = resultAppendList.Count;
                resultAppendList.Add(h);
            }
        }

        /// Draw order: a parent before its children, siblings in order. Nested canvases raycast on their own.
        void Walk(Transform t, Canvas canvas, Camera cam, Vector2 point, ref int depth, List<RaycastResult> hits)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var nested = t.GetComponent<Canvas>();
            if (nested != null && nested != canvas) return;
            var g = t.GetComponent<Graphic>();
            if (g != null && g.isActiveAndEnabled)
            {
                depth++;
                if (g.raycastTarget && Hit(g.rectTransform, cam, point))
                {
                    float distance = 0f;
                    Vector3 world = g.rectTransform.position;
                    if (cam != null && RectTransformUtility.ScreenPointToWorldPointInRectangle(g.rectTransform, point, cam, out world))
                        distance = Vector3.Dot(world - cam.transform.position, cam.transform.forward);
                    if (cam == null || distance >= 0f)
                        hits.Add(new RaycastResult { gameObject = g.gameObject, module = this, distance = distance, depth = depth, sortingOrder = canvas.sortingOrder, worldPosition = world, screenPosition = point });
                }
            }
            foreach (Transform child in t) Walk(child, canvas, cam, point, ref depth, hits);
        }

        static bool Hit(RectTransform rt, Camera cam, Vector2 point)
        {
            if (!RectTransformUtility.RectangleContainsScreenPoint(rt, point, cam)) return false;
            if (!CanvasGroup.Allows(rt, g => g.blocksRaycasts)) return false;
            for (var t = rt.parent; t != null; t = t.parent)
            {
                var scroll = t.GetComponent<ScrollRect>();
                if (scroll != null && scroll.content != null && rt.IsChildOf(scroll.content) && !RectTransformUtility.RectangleContainsScreenPoint(scroll.ViewRect, point, cam)) return false;
            }
            return true;
        }
    }
}
