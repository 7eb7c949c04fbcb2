// Stand-in for Unity's serializer as Instantiate and JsonUtility use it: public and [SerializeField] fields of
// primitive, enum, string, engine value, Object, array, List and [Serializable] types are copied; references that
// point inside the original hierarchy are pointed at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine.StandIn
{
    public static class Serialization
    {
        /// A new instance as Unity's serializer makes one: by the parameterless constructor where there is one.
        internal static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// The fields Unity serializes on a type (declared ones and inherited ones).
        public static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nesting is not checked, so an array of arrays, a List of Lists or a List of arrays
            // counts as serializable here, while Unity's serializer skips fields of such nested
            // collection types.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// Gives serialized fields left null a value, as Unity's serializer does when it makes a component:
        /// an empty string, array or list, or a new [Serializable] object.
        internal static void FillNulls(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum) continue;
                var v = f.GetValue(obj);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else v = New(t);
                    if (!t.IsValueType) f.SetValue(obj, v);
                }
                if (!t.IsValueType && v != null && !(v is string) && !(v is IList)) FillNulls(v, depth + 1);
            }
        }

        /// Copies a serialized value; Object references found in `map` are replaced by their clones.
        internal static object Copy(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return o != null && map.TryGetValue(o, out var clone) ? clone : value;
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (value is Array arr)
            {
                var et = type.GetElementType();
                var copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Copy(arr.GetValue(i), et, map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var et = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var x in list) copy.Add(Copy(x, et, map));
                return copy;
            }
            var obj = type.IsValueType ? value : New(type);
            if (type.IsValueType && type.Namespace == "UnityEngine") return value;
            foreach (var f in Fields(type)) f.SetValue(obj, Copy(f.GetValue(value), f.FieldType, map));
            return obj;
        }

        // ----- JSON (JsonUtility) -----

        public static string ToJson(object obj, bool pretty)
        {
            var sb = new StringBuilder();
            WriteObject(sb, obj, obj.GetType());
            if (!pretty) return sb.ToString();
            using var doc = JsonDocument.Parse(sb.ToString());
            return JsonSerializer.Serialize(doc.RootElement, new JsonSerializerOptions { WriteIndented = true });
        }

        static void WriteObject(StringBuilder sb, object obj, Type type)
        {
            sb.Append('{');
            bool first = true;
            foreach (var f in Fields(type))
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append(JsonSerializer.Serialize(f.Name)).Append(':');
                WriteValue(sb, f.GetValue(obj), f.FieldType);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t)
        {
            if (t == typeof(string)) sb.Append(JsonSerializer.Serialize((string)v ?? ""));
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t.IsEnum) sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture));
            else if (t == typeof(float)) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double)) sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (typeof(Object).IsAssignableFrom(t)) sb.Append("{\"instanceID\":").Append(v is Object o && o != null ? o.GetInstanceID() : 0).Append('}');
            else if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                bool first = true;
                if (v != null) foreach (var x in (IEnumerable)v) { if (!first) sb.Append(','); first = false; WriteValue(sb, x, et); }
                sb.Append(']');
            }
            else if (v == null) WriteObject(sb, New(t), t);
            else WriteObject(sb, v, t);
        }

        public static object FromJson(string json, Type type, object into = null)
        {
            if (string.IsNullOrEmpty(json)) return into ?? null;
            using var doc = JsonDocument.Parse(json);
            var obj = into ?? New(type);
            Fill(obj, type, doc.RootElement);
            return obj;
        }

        static void Fill(object obj, Type type, JsonElement e)
        {
            foreach (var f in Fields(type))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(obj, Read(v, f.FieldType, f.GetValue(obj)));
        }

        static object Read(JsonElement e, Type t, object current)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return current;
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => Read(x, et, null)).ToList() : new List<object>();
                if (t.IsArray) { var a = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in items) l.Add(x);
                return l;
            }
            var obj = current ?? New(t);
            if (e.ValueKind == JsonValueKind.Object) Fill(obj, t, e);
            return obj;
        }
    }

    /// Instantiate: copies a GameObject's hierarchy (or a lone component's object, or an asset).
    static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                foreach (var f in Serialization.Fields(original.GetType())) f.SetValue(copy, Serialization.Copy(f.GetValue(original), f.FieldType, new Dictionary<Object, Object>()));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Engine.BeginDefer();
            try
            {
                var map = new Dictionary<Object, Object>();
                var pairs = new List<(Component from, Component to)>();
                var root = CloneTree(srcGo.transform, null, map, pairs);
                root.name = srcGo.name + "(Clone)";
                foreach (var (from, to) in pairs)
                    if (!(from is Transform))
                    {
                        foreach (var f in Serialization.Fields(from.GetType()))
                            f.SetValue(to, Serialization.Copy(f.GetValue(from), f.FieldType, map));
                        Serialization.FillNulls(to);
                    }
                var rt = root.transform;
                if (parent != null) rt.SetParent(parent, false);
                if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
                else if (parent != null && worldSpace) { rt.position = srcGo.transform.position; rt.rotation = srcGo.transform.rotation; }
                if (root.activeInHierarchy) Engine.ActiveChanged(root, true);
                return original is GameObject ? root : map[original];
            }
            finally { Engine.EndDefer(); }
        }

        static GameObject CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var sg = src.gameObject;
            var go = new GameObject(sg.name, src is RectTransform);
            go.tag = sg.tag;
            go.layer = sg.layer;
            go.SetActiveRaw(sg.activeSelf);
            map[sg] = go;
            var t = go.transform;
            map[src] = t;
            if (src is RectTransform sr)
            {
                var tr = (RectTransform)t;
                tr.anchorMin = sr.anchorMin; tr.anchorMax = sr.anchorMax; tr.pivot = sr.pivot; tr.sizeDelta = sr.sizeDelta;
            }
            if (parent != null)
            {
                Engine.RemoveRoot(go);
                t.m_Parent = parent;
                parent.children.Add(t);
            }
            t.m_LocalPosition = src.m_LocalPosition;
            t.m_LocalRotation = src.m_LocalRotation;
            t.m_LocalScale = src.m_LocalScale;
            foreach (var c in sg.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.children.ToArray()) CloneTree(child, t, map, pairs);
            return go;
        }
    }
}

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : Serialization.ToJson(obj, prettyPrint);
        /// <summary>
        /// Any type is instantiated here, while Unity's JsonUtility.FromJson throws an
        /// ArgumentException for types derived from MonoBehaviour or ScriptableObject.
        /// </summary>
        public static T FromJson<T>(string json) => (T)Serialization.FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) => Serialization.FromJson(json, type);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => Serialization.FromJson(json, objectToOverwrite.GetType(), objectToOverwrite);
    }
}
