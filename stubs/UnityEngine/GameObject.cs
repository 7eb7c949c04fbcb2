// Stand-in for UnityEngine.GameObject: active state, tag, layer, components and the Find calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        [SerializeField] bool m_IsActive = true;
        internal bool keepOnLoad;
        internal bool isAsset;
        internal int sceneHandle;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            sceneHandle = SceneManager.activeHandle;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.gameObject = this;
            components.Add(m_Transform);
            Engine.AddRoot(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_IsActive;
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public bool activeInHierarchy => m_IsActive && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Scene scene => new Scene(sceneHandle);

        public void SetActive(bool value)
        {
            if (m_IsActive == value || destroyed) return;
            bool was = activeInHierarchy;
            m_IsActive = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActiveChanged(this, now);
        }

        internal void SetActiveRaw(bool value) => m_IsActive = value;

        /// Adding a RectTransform replaces the Transform, keeping its place in the hierarchy.
        void ToRectTransform()
        {
            var old = m_Transform;
            var t = new RectTransform { m_GameObject = this, m_Parent = old.m_Parent, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
            t.children.AddRange(old.children);
            foreach (var c in old.children) c.m_Parent = t;
            if (old.m_Parent != null) old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = t;
            components[0] = t;
            m_Transform = t;
        }

        /// <summary>
        /// An undefined tag just compares false in this stub. Unity reports an undefined tag as an
        /// error.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform)) ToRectTransform();
            if (type == typeof(RectTransform) || type == typeof(Transform)) return transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            var c = (Component)Activator.CreateInstance(type, true);
            Serialization.FillNulls(c);
            c.gameObject = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type, false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(transform, type, includeInactive, list);
            return list.ToArray();
        }
        static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.isAsset) return;
            list.AddRange(t.gameObject.GetComponents(type));
            foreach (var child in t.children.ToArray()) Collect(child, type, includeInactive, list);
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            // This walk checks neither whether an object is active nor whether a component is
            // enabled. Unity's GetComponentInParent, without includeInactive, returns only
            // components on active objects.
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public static GameObject Find(string name)
        {
            foreach (var root in Engine.Roots())
            {
                if (!root.activeInHierarchy) continue;
                var hit = name.Contains('/') ? root.transform.FindPath(name, true) : root.transform.FindDeep(name, true);
                if (hit != null) return hit.gameObject;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.AllGameObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }
}
