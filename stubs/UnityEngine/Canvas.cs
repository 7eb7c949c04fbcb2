// Stand-in for UnityEngine.Canvas, CanvasGroup, RenderMode and RectTransformUtility: a root screen-space canvas is
// laid out over the screen (world position = screen pixel for an overlay canvas); draws nothing.
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// A root canvas in screen space is sized to the screen (divided by its scale factor) and placed so that an
    /// overlay canvas's world positions are screen pixels, its centre at (Screen.width/2, Screen.height/2). A
    /// ScreenSpaceCamera canvas with a worldCamera sits planeDistance in front of that camera and fills its view;
    /// without one it is an overlay. A WorldSpace canvas keeps its transform and is seen through its worldCamera
    /// (else Camera.main). The layout is done on Awake/OnEnable, each LateUpdate, and when renderMode,
    /// worldCamera or a CanvasScaler setting changes.
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;
        [SerializeField] Camera m_Camera;
        [SerializeField] float m_PlaneDistance = 100f;
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";

        public RenderMode renderMode { get => m_RenderMode; set { m_RenderMode = value; LayOut(); } }
        public Camera worldCamera { get => m_Camera; set { m_Camera = value; LayOut(); } }
        public float planeDistance { get => m_PlaneDistance; set { m_PlaneDistance = value; LayOut(); } }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas
        {
            get
            {
                var root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                    if (t.GetComponent<Canvas>() is Canvas c) root = c;
                return root;
            }
        }
        public float scaleFactor
        {
            get
            {
                var scaler = GetComponent<CanvasScaler>();
                return scaler != null && scaler.enabled ? scaler.Scale() : 1f;
            }
        }

        bool IsOverlay => renderMode == RenderMode.ScreenSpaceOverlay || (renderMode == RenderMode.ScreenSpaceCamera && worldCamera == null);
        /// The camera that sees this canvas: null for an overlay.
        internal Camera EventCamera => IsOverlay ? null : worldCamera != null ? worldCamera : Camera.main;

        void Awake() => LayOut();
        void OnEnable() => LayOut();
        void LateUpdate() => LayOut();

        internal void LayOut()
        {
            if (gameObject == null || renderMode == RenderMode.WorldSpace || !isRootCanvas) return;
            var rt = (RectTransform)transform;
            float s = scaleFactor;
            rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width / s, Screen.height / s);
            if (IsOverlay)
            {
                rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                rt.rotation = Quaternion.identity;
                rt.localScale = Vector3.one;
                rt.localScale = new Vector3(s / rt.lossyScale.x, s / rt.lossyScale.y, s / rt.lossyScale.z);
            }
            else
            {
                var cam = worldCamera.transform;
                float unit = 2f * (worldCamera.orthographic ? worldCamera.orthographicSize : planeDistance * Mathf.Tan(worldCamera.fieldOfView * Mathf.Deg2Rad / 2f)) / Screen.height;
                rt.position = cam.position + cam.forward * planeDistance;
                rt.rotation = cam.rotation;
                rt.localScale = Vector3.one;
                rt.localScale = new Vector3(s * unit / rt.lossyScale.x, s * unit / rt.lossyScale.y, s * unit / rt.lossyScale.z);
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;
        [SerializeField] bool m_IgnoreParentGroups;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
        public bool ignoreParentGroups { get => m_IgnoreParentGroups; set => m_IgnoreParentGroups = value; }

        /// Whether the enabled groups on `t` and above allow `test` (stopping at one that ignores its parents).
        internal static bool Allows(Transform t, System.Func<CanvasGroup, bool> test)
        {
            for (; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.isActiveAndEnabled) continue;
                    if (!test(g)) return false;
                    stop |= g.ignoreParentGroups;
                }
                if (stop) return true;
            }
            return true;
        }
    }

    public static class RectTransformUtility
    {
        /// Where the ray through `screenPoint` (from `cam`, or straight into the screen when null) meets the rect's plane.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            var ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
            var normal = rect.rotation * Vector3.back;
            float d = Vector3.Dot(ray.direction, normal);
            worldPoint = Vector3.zero;
            if (Mathf.Abs(d) < 1e-6f) return false;
            float dist = Vector3.Dot(rect.position - ray.origin, normal) / d;
            worldPoint = ray.GetPoint(dist);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : new Vector2(worldPoint.x, worldPoint.y);
    }
}
