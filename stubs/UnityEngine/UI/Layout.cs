// Stand-in for UnityEngine.UI.CanvasScaler (the canvas's scale factor), LayoutGroup and GridLayoutGroup (places
// active children in cells from the upper left, row by row, each LateUpdate).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        [SerializeField] ScaleMode m_UiScaleMode;
        [SerializeField] float m_ScaleFactor = 1f;
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] ScreenMatchMode m_ScreenMatchMode;
        [SerializeField] float m_MatchWidthOrHeight;

        public ScaleMode uiScaleMode { get => m_UiScaleMode; set { m_UiScaleMode = value; Changed(); } }
        public float scaleFactor { get => m_ScaleFactor; set { m_ScaleFactor = Mathf.Max(0.01f, value); Changed(); } }
        public Vector2 referenceResolution { get => m_ReferenceResolution; set { m_ReferenceResolution = value; Changed(); } }
        public ScreenMatchMode screenMatchMode { get => m_ScreenMatchMode; set { m_ScreenMatchMode = value; Changed(); } }
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set { m_MatchWidthOrHeight = value; Changed(); } }

        void Changed() => GetComponent<Canvas>()?.LayOut();
        protected override void OnEnable() => Changed();
        protected override void OnDisable() => Changed();

        internal float Scale()
        {
            // Only ScaleWithScreenSize is computed here. ConstantPhysicalSize returns scaleFactor
            // in this stub, whereas Unity derives that mode's scale from the screen's DPI and its
            // physical unit settings.
            if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize) return m_ScaleFactor;
            float w = Screen.width / m_ReferenceResolution.x, h = Screen.height / m_ReferenceResolution.y;
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand: return Mathf.Min(w, h);
                case ScreenMatchMode.Shrink: return Mathf.Max(w, h);
                default: return (float)System.Math.Pow(2, Mathf.Lerp((float)System.Math.Log(w, 2), (float)System.Math.Log(h, 2), m_MatchWidthOrHeight));
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        protected RectTransform rectTransform => (RectTransform)transform;
        protected override void OnEnable() => SetLayout();
        protected virtual void LateUpdate() => SetLayout();
        protected abstract void SetLayout();
    }

    /// <summary>
    /// Unlike Unity's GridLayoutGroup, this one has no padding, start corner, start axis or child
    /// alignment. It repositions its children every LateUpdate rather than through Unity's layout
    /// rebuild system.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        [SerializeField] Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] Vector2 m_Spacing;
        [SerializeField] Constraint m_Constraint;
        [SerializeField] int m_ConstraintCount = 2;

        public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }
        public Vector2 spacing { get => m_Spacing; set => m_Spacing = value; }
        public Constraint constraint { get => m_Constraint; set => m_Constraint = value; }
        public int constraintCount { get => m_ConstraintCount; set => m_ConstraintCount = Mathf.Max(1, value); }

        protected override void SetLayout()
        {
            var children = new System.Collections.Generic.List<RectTransform>();
            foreach (Transform t in rectTransform)
                if (t.gameObject.activeSelf && t is RectTransform rt) children.Add(rt);
            if (children.Count == 0) return;
            float width = rectTransform.rect.width;
            int cols = m_Constraint == Constraint.FixedColumnCount ? m_ConstraintCount
                : m_Constraint == Constraint.FixedRowCount ? (children.Count + m_ConstraintCount - 1) / m_ConstraintCount
                : Mathf.Max(1, Mathf.FloorToInt((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
            for (int i = 0; i < children.Count; i++)
            {
                var c = children[i];
                int col = i % cols, row = i / cols;
                c.anchorMin = c.anchorMax = new Vector2(0f, 1f);
                c.sizeDelta = m_CellSize;
                c.anchoredPosition = new Vector2(col * (m_CellSize.x + m_Spacing.x) + m_CellSize.x * c.pivot.x,
                    -(row * (m_CellSize.y + m_Spacing.y) + m_CellSize.y * (1f - c.pivot.y)));
            }
        }
    }
}
