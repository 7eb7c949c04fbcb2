// Stand-in for UnityEngine.Camera: Camera.main, projection settings, screen/world conversions (orthographic, and
// perspective as far as needed), and rendering as message sends only (OnPreRender/OnPostRender, each frame and on Render()).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic = true;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        [SerializeField] float m_Depth;
        [SerializeField] RenderTexture m_TargetTexture;
        bool rendering;

        internal static readonly List<Camera> enabledCameras = new List<Camera>();
        static GameObject runner;
        static Camera() { Engine.Resetting += () => enabledCameras.Clear(); }

        /// The first enabled camera tagged "MainCamera".
        public static Camera main => enabledCameras.FirstOrDefault(c => c != null && c.CompareTag("MainCamera"));

        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
        public float farClipPlane { get => m_FarClipPlane; set => m_FarClipPlane = value; }
        public float depth { get => m_Depth; set => m_Depth = value; }
        public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }
        /// <summary>
        /// Read-only here and always the whole screen's width over height, unlike Unity, where
        /// aspect can be set and otherwise follows the camera's pixel rect.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        void OnEnable()
        {
            if (!enabledCameras.Contains(this)) enabledCameras.Add(this);
            if (runner == null)
            {
                runner = new GameObject("[Cameras]");
                DontDestroyOnLoad(runner);
                runner.AddComponent<CameraRunner>();
            }
        }
        void OnDisable() => enabledCameras.Remove(this);

        /// World units per screen pixel at distance `z` in front of the camera.
        float UnitsPerPixel(float z) => 2f * (orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f)) / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Screen space here always spans Screen.width by Screen.height, even with a
            // targetTexture, unlike Unity, which uses the camera's pixelWidth and pixelHeight.
            float u = UnitsPerPixel(position.z);
            var local = new Vector3((position.x - Screen.width / 2f) * u, (position.y - Screen.height / 2f) * u, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float u = UnitsPerPixel(local.z);
            return new Vector3(Screen.width / 2f + local.x / u, Screen.height / 2f + local.y / u, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }

        /// Renders nothing; sends OnPreRender and OnPostRender to the camera's own scripts, as a render does.
        public void Render()
        {
            if (rendering) return;
            rendering = true;
            var active = RenderTexture.active;
            if (targetTexture != null) RenderTexture.active = targetTexture;
            try
            {
                Notify("OnPreRender");
                Notify("OnPostRender");
            }
            finally { rendering = false; RenderTexture.active = active; }
        }

        void Notify(string message)
        {
            foreach (var c in gameObject.GetComponents<MonoBehaviour>())
                if (c.isActiveAndEnabled) Engine.Send(c, message);
        }

        /// Each frame, after LateUpdate, every enabled camera renders in order of depth.
        class CameraRunner : MonoBehaviour
        {
            void Start() => StartCoroutine(Loop());
            IEnumerator Loop()
            {
                while (true)
                {
                    yield return new WaitForEndOfFrame();
                    foreach (var cam in enabledCameras.OrderBy(c => c.depth).ToArray())
                        if (cam != null && cam.isActiveAndEnabled) cam.Render();
                }
            }
        }
    }
}
