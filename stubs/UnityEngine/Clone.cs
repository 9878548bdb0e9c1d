// Stand-in for Unity's Object.Instantiate (no Unity on this machine): deep clone of a hierarchy, serialized fields copied, references into it remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Clones the GameObject of the original together with its children, copying serialized fields
    /// and remapping references into the copy. Unlike Unity's Object.Instantiate, which also clones
    /// other Objects such as ScriptableObjects or materials, this accepts only GameObjects and
    /// Components and throws for anything else.
    /// </summary>
    internal static class Cloner
    {
        const int MaxDepth = 7;   // Unity's serialization depth limit for nested plain classes

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate: only GameObjects and Components can be cloned here, not " + original.GetType().Name);

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneObject(source, null, map);
            clone.name = source.name + "(Clone)";
            Transform ct = clone.transform;
            ct.position = position;
            ct.rotation = rotation;

            foreach (var pair in map)
            {
                if (pair.Key is MonoBehaviour from) CopyFields(from, pair.Value, from.GetType(), map, 0);
                if (pair.Key is Component c && !(c is Transform)) ((Component)pair.Value).CopyFrom(c);
            }

            Engine.Refresh(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            map[source] = go;
            go.tag = source.tag;
            go.layer = source.layer;
            go.SetActiveNoLifecycle(source.activeSelf);
            Transform t = go.transform;
            map[source.transform] = t;
            if (parent != null) t.AttachRaw(parent);
            t.CopyFrom(source.transform);
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = copy;
                go.Attach(copy);
            }
            foreach (Transform child in source.transform.m_Children.ToArray())
                CloneObject(child.gameObject, t, map);
            return go;
        }

        // Unity's serialization rule: public or [SerializeField] instance fields, not [NonSerialized], not readonly/const.
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (!IsSerialized(f) || !IsSerializableType(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
                }
            }
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a [Serializable] class stays null here, whereas Unity's serializer
            // gives such a field a new default instance.
            if (value == null) return null;
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return value;
            if (type.IsArray)
            {
                var src = (Array)value;
                Type et = type.GetElementType();
                Array dst = Array.CreateInstance(et, src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), et, map, depth), i);
                return dst;
            }
            if (value is IList list && type.IsGenericType)
            {
                Type et = type.GetGenericArguments()[0];
                var dst = (IList)Activator.CreateInstance(type);
                foreach (object item in list) dst.Add(CopyValue(item, et, map, depth));
                return dst;
            }
            if (type.IsValueType && type.Namespace == "UnityEngine") return value;
            if (depth >= MaxDepth) return null;
            object copy = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
            CopyFields(value, copy, type, map, depth + 1);
            return copy;
        }
    }
}
