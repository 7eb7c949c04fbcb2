// Stand-in for UnityEngine.UI.ScrollRect: dragging moves its content within the viewport (clamped, with inertia),
// normalized positions, linked scrollbars and onValueChanged. Elastic movement is treated as clamped.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content, m_Viewport;
        [SerializeField] bool m_Horizontal = true, m_Vertical = true, m_Inertia = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] float m_DecelerationRate = 0.135f, m_ScrollSensitivity = 1f;
        [SerializeField] Scrollbar m_HorizontalScrollbar, m_VerticalScrollbar;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        Vector2 velocity_, pointerStart;
        Vector3 contentStart, prevPosition;
        bool dragging;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public MovementType movementType { get => m_MovementType; set => m_MovementType = value; }
        public bool inertia { get => m_Inertia; set => m_Inertia = value; }
        public float decelerationRate { get => m_DecelerationRate; set => m_DecelerationRate = value; }
        public float scrollSensitivity { get => m_ScrollSensitivity; set => m_ScrollSensitivity = value; }
        /// <summary>
        /// Assigning a scrollbar here only stores it. Unity's setter also moves the onValueChanged
        /// listener to the new scrollbar. In this stub, a scrollbar set on an enabled ScrollRect is
        /// only listened to after the next OnEnable.
        /// </summary>
        public Scrollbar horizontalScrollbar { get => m_HorizontalScrollbar; set => m_HorizontalScrollbar = value; }
        public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set => m_VerticalScrollbar = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public Vector2 velocity { get => velocity_; set => velocity_ = value; }

        internal RectTransform ViewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;

        protected override void OnEnable()
        {
            m_HorizontalScrollbar?.onValueChanged.AddListener(SetHorizontal);
            m_VerticalScrollbar?.onValueChanged.AddListener(SetVertical);
            if (m_Content != null) prevPosition = m_Content.localPosition;
        }
        protected override void OnDisable()
        {
            m_HorizontalScrollbar?.onValueChanged.RemoveListener(SetHorizontal);
            m_VerticalScrollbar?.onValueChanged.RemoveListener(SetVertical);
            dragging = false;
            velocity_ = Vector2.zero;
        }
        void SetHorizontal(float value) => SetNormalized(value, 0);
        void SetVertical(float value) => SetNormalized(value, 1);

        // ----- bounds, in the content's parent space -----

        static (Vector2 min, Vector2 max) Bounds(RectTransform rt, Transform space)
        {
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            foreach (var c in corners)
            {
                Vector2 p = space != null ? space.InverseTransformPoint(c) : c;
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
            return (min, max);
        }

        static float A(Vector2 v, int axis) => axis == 0 ? v.x : v.y;

        /// How far the content must move along `axis` to cover the view (or, when smaller, to stay inside it).
        float Offset(int axis, float delta)
        {
            if (m_MovementType == MovementType.Unrestricted) return 0f;
            var c = Bounds(m_Content, m_Content.parent);
            var v = Bounds(ViewRect, m_Content.parent);
            float min = A(c.min, axis) + delta, max = A(c.max, axis) + delta, vmin = A(v.min, axis), vmax = A(v.max, axis);
            if (max - min >= vmax - vmin) { if (min > vmin) return vmin - min; if (max < vmax) return vmax - max; }
            else { if (min < vmin) return vmin - min; if (max > vmax) return vmax - max; }
            return 0f;
        }

        float GetNormalized(int axis)
        {
            if (m_Content == null) return 0f;
            var c = Bounds(m_Content, m_Content.parent);
            var v = Bounds(ViewRect, m_Content.parent);
            float hidden = (A(c.max, axis) - A(c.min, axis)) - (A(v.max, axis) - A(v.min, axis));
            if (hidden <= 0f) return A(v.min, axis) > A(c.min, axis) + 0.001f ? 1f : 0f;
            return (A(v.min, axis) - A(c.min, axis)) / hidden;
        }

        void SetNormalized(float value, int axis)
        {
            if (m_Content == null) return;
            var c = Bounds(m_Content, m_Content.parent);
            var v = Bounds(ViewRect, m_Content.parent);
            float hidden = (A(c.max, axis) - A(c.min, axis)) - (A(v.max, axis) - A(v.min, axis));
            float delta = A(v.min, axis) - value * hidden - A(c.min, axis);
            var p = m_Content.localPosition;
            if (axis == 0) p.x += delta; else p.y += delta;
            m_Content.localPosition = p;
        }

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get => GetNormalized(0); set => SetNormalized(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalized(1); set => SetNormalized(value, 1); }

        /// Moves the content to `position` (its local position), keeping disabled axes, clamped to the view.
        void MoveContent(Vector3 position)
        {
            var p = m_Content.localPosition;
            if (m_Horizontal) p.x = position.x;
            if (m_Vertical) p.y = position.y;
            var d = p - m_Content.localPosition;
            p.x += Offset(0, d.x);
            p.y += Offset(1, d.y);
            m_Content.localPosition = p;
        }

        // ----- events -----

        bool CanDrag(PointerEventData e) => e.button == PointerEventData.InputButton.Left && IsActive() && m_Content != null;

        Vector3 CursorInContentParent(PointerEventData e)
        {
            RectTransformUtility.ScreenPointToWorldPointInRectangle(ViewRect, e.position, e.pressEventCamera, out var world);
            return m_Content.parent != null ? m_Content.parent.InverseTransformPoint(world) : world;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) velocity_ = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!CanDrag(eventData)) return;
            pointerStart = CursorInContentParent(eventData);
            contentStart = m_Content.localPosition;
            dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || !CanDrag(eventData)) return;
            Vector2 cursor = CursorInContentParent(eventData);
            MoveContent(contentStart + (Vector3)(cursor - pointerStart));
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) dragging = false;
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            var delta = data.scrollDelta;
            delta.y *= -1;
            if (m_Vertical && !m_Horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0; }
            if (m_Horizontal && !m_Vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0; }
            MoveContent(m_Content.localPosition + (Vector3)(delta * m_ScrollSensitivity));
        }

        public void StopMovement() => velocity_ = Vector2.zero;

        void LateUpdate()
        {
            if (m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            if (dragging)
            {
                var v = (Vector2)(m_Content.localPosition - prevPosition) / dt;
                velocity_ = velocity_ + (v - velocity_) * Mathf.Clamp01(dt * 10f);
            }
            else if (m_Inertia && velocity_ != Vector2.zero)
            {
                velocity_ *= (float)Math.Pow(m_DecelerationRate, dt);
                // This stub stops all inertia once the magnitude of the whole velocity drops below
                // 1, while Unity checks each axis on its own. For example, velocity (0.5, 3) keeps
                // both axes moving here, where Unity zeroes x; and (0.8, 0.8), with magnitude
                // about 1.13, keeps moving here, where Unity stops both.
                if (velocity_.magnitude < 1f) velocity_ = Vector2.zero;
                var before = m_Content.localPosition;
                MoveContent(before + (Vector3)(velocity_ * dt));
                var moved = m_Content.localPosition - before;
                if (Mathf.Abs(moved.x) < Mathf.Abs(velocity_.x * dt) * 0.5f) velocity_.x = 0f;
                if (Mathf.Abs(moved.y) < Mathf.Abs(velocity_.y * dt) * 0.5f) velocity_.y = 0f;
            }
            else velocity_ = Vector2.zero;
            // Unity's ScrollRect also refreshes its scrollbars and raises onValueChanged when the
            // content or view bounds change while the position stays the same. This stub does both
            // only when the content's local position has moved since the last frame.
            if (m_Content.localPosition != prevPosition)
            {
                prevPosition = m_Content.localPosition;
                UpdateScrollbars();
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        void UpdateScrollbars()
        {
            var c = Bounds(m_Content, m_Content.parent);
            var v = Bounds(ViewRect, m_Content.parent);
            if (m_HorizontalScrollbar != null)
            {
                m_HorizontalScrollbar.size = Mathf.Clamp01((v.max.x - v.min.x) / Mathf.Max(1e-4f, c.max.x - c.min.x));
                m_HorizontalScrollbar.SetValueWithoutNotify(horizontalNormalizedPosition);
            }
            if (m_VerticalScrollbar != null)
            {
                m_VerticalScrollbar.size = Mathf.Clamp01((v.max.y - v.min.y) / Mathf.Max(1e-4f, c.max.y - c.min.y));
                m_VerticalScrollbar.SetValueWithoutNotify(verticalNormalizedPosition);
            }
        }
    }
}
