// Stand-in for UnityEngine.Transform and RectTransform: parent and children, local and world position,
// rotation and scale; a RectTransform also keeps anchors, pivot and size as Unity lays them out.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Enumerates a snapshot of the children, so reparenting or destroying children inside a
        /// foreach does not change which ones are visited, unlike Unity's enumerator, which reads
        /// each child by index as it goes.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public virtual Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(localPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
            }
        }
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(localPosition);
            set => localPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Multiplies the scales component by component and ignores rotations, while Unity's
        /// lossyScale also accounts for rotated parents, so results differ under rotated
        /// non-uniform scales.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                if (m_Parent == null) return m_LocalScale;
                var p = m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
        }
        public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint3x4(p);
        public Vector3 InverseTransformPoint(Vector3 p) => worldToLocalMatrix.MultiplyPoint3x4(p);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            m_Parent = p;
            if (p != null) { p.children.Add(this); if (!p.gameObject.isAsset) SetAsset(this, false); }
            else Engine.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive) Engine.ActiveChanged(gameObject, nowActive);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;
        static void SetAsset(Transform t, bool asset)
        {
            t.gameObject.isAsset = asset;
            foreach (var c in t.children) SetAsset(c, asset);
        }

        /// <summary>
        /// For a transform with no parent this stub gives 0, and SetSiblingIndex does nothing,
        /// while Unity orders root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() => m_Parent == null ? 0 : m_Parent.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            m_Parent.children.Remove(this);
            m_Parent.children.Insert(Mathf.Clamp(index, 0, m_Parent.children.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }

        internal IEnumerable<Transform> AllDescendantsAndSelf()
        {
            yield return this;
            foreach (var c in children.ToArray())
                foreach (var d in c.AllDescendantsAndSelf()) yield return d;
        }
        internal Transform FindDeep(string name, bool activeOnly)
        {
            if (activeOnly && !gameObject.activeInHierarchy) return null;
            if (gameObject.name == name) return this;
            foreach (var c in children)
            {
                var hit = c.FindDeep(name, activeOnly);
                if (hit != null) return hit;
            }
            return null;
        }
        internal Transform FindPath(string path, bool activeOnly)
        {
            var parts = path.Trim('/').Split('/');
            if (gameObject.name != parts[0]) return null;
            var t = this;
            for (int i = 1; i < parts.Length && t != null; i++)
                t = t.children.Find(c => c.gameObject.name == parts[i] && (!activeOnly || c.gameObject.activeInHierarchy));
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        RectTransform ParentRect => m_Parent as RectTransform;
        static Vector2 Mul(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);

        public Rect rect
        {
            get
            {
                var size = sizeDelta + Mul(anchorMax - anchorMin, ParentRect != null ? ParentRect.rect.size : Vector2.zero);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        /// Where the anchors' reference point lies in the parent's local space.
        Vector2 AnchorReference
        {
            get
            {
                if (ParentRect == null) return Vector2.zero;
                var r = ParentRect.rect;
                var a = anchorMin + Mul(anchorMax - anchorMin, pivot);
                return new Vector2(r.x + a.x * r.width, r.y + a.y * r.height);
            }
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)m_LocalPosition - AnchorReference;
            set { var p = value + AnchorReference; m_LocalPosition = new Vector3(p.x, p.y, m_LocalPosition.z); }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Mul(sizeDelta, pivot);
            set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Mul(d, Vector2.one - pivot); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Mul(sizeDelta, Vector2.one - pivot);
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Mul(d, pivot); }
        }

        /// The rect's corners in world space (for a screen-space canvas, in screen pixels).
        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            var m = localToWorldMatrix;
            corners[0] = m.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin));
            corners[1] = m.MultiplyPoint3x4(new Vector3(r.xMin, r.yMax));
            corners[2] = m.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax));
            corners[3] = m.MultiplyPoint3x4(new Vector3(r.xMax, r.yMin));
        }
    }
}
