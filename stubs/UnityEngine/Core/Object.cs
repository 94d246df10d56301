// Stand-in for the engine's Object: identity, destruction, copying (Instantiate) and scene lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { EngineLoop.Destroy(obj); }

        /// <summary>
        /// Only components are searched, so FindObjectOfType&lt;GameObject&gt;() gives null and
        /// FindObjectsOfType&lt;GameObject&gt;() an empty array here, whereas Unity finds active
        /// GameObjects.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in EngineLoop.LiveComponents())
                if (c is T t && c.gameObject.activeInHierarchy) return t;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (Component c in EngineLoop.LiveComponents())
                if (c is T t && c.gameObject.activeInHierarchy) found.Add(t);
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return Copy(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Copy(original, position, rotation); }

        // Copies the original's whole object with its children and components, as the engine does with a prefab:
        // serialized fields are copied, and references to parts of the copied object point to the copy's parts.
        static T Copy<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            // A ScriptableObject is neither a GameObject nor a Component, so the cast throws
            // InvalidCastException here, whereas Unity's Instantiate copies a ScriptableObject.
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyShell(source, null, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            EngineLoop.Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyShell(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.name = parent == null ? source.name + "(Clone)" : source.name;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform from = source.transform, to = copy.transform;
            if (parent != null) to.SetParent(parent, false);
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (from is RectTransform rf) { ((RectTransform)to).anchoredPosition = rf.anchoredPosition; ((RectTransform)to).sizeDelta = rf.sizeDelta; }
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = copy.AddComponentWithoutWaking(c.GetType());
            for (int i = 0; i < from.childCount; i++) CopyShell(from.GetChild(i).gameObject, to, map);
            return copy;
        }

        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // A public readonly field counts as serialized here and is copied through
                    // reflection, whereas Unity's serializer skips readonly fields.
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == engineAssembly;
                    if (serialized) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        // As the engine's serializer does for a new component: serialized strings, arrays, lists and
        // [Serializable] class fields that are null get an empty value.
        internal static void FillSerializedDefaults(object target, int depth = 0)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != engineAssembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(target) != null) continue;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (depth < 5 && ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute)))
                    {
                        // Nested [Serializable] objects are filled at most five levels below the
                        // component here, whereas Unity's serializer goes ten levels deep.
                        object value = NewInstance(ft);
                        FillSerializedDefaults(value, depth + 1);
                        f.SetValue(target, value);
                    }
                }
            }
        }

        // A new [Serializable] object: its field initializers run where it has a parameterless constructor.
        static object NewInstance(Type type)
        {
            return type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute)))
            {
                object copy = NewInstance(type);
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
