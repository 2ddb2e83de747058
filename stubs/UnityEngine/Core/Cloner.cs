// Part of the engine stand-in: Instantiate's copy. A GameObject is copied with its children and components; the serialized fields of the
// game's scripts (public or [SerializeField], Unity's rule) and all fields of engine components are copied, and references inside the copied
// hierarchy are pointed at the copy, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation, bool worldSpace = false)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var copy = (Object)Create(original.GetType());
                var map0 = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                CopyFields(original, copy, map0, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject result = null;
            Engine.Build(() =>
            {
                result = CopyTree(sourceGo.transform, map);
                result.name = sourceGo.name + "(Clone)";
                Transform t = result.transform;
                if (parent != null)
                {
                    Vector3 worldPos = sourceGo.transform.position;
                    Quaternion worldRot = sourceGo.transform.rotation;
                    t.m_Parent = parent;
                    parent.m_Children.Add(t);
                    result.m_Scene = parent.root.gameObject.m_Scene;
                    if (worldSpace && !placed) { t.position = worldPos; t.rotation = worldRot; }
                }
                if (placed)
                {
                    t.position = position;
                    t.rotation = rotation;
                }
                foreach (var pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map, 0);
                        if (pair.Key is Behaviour b) ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                    }
                foreach (var pair in map)
                    if (pair.Value is Component c) Engine.ComponentAdded(c);
            });
            return original is GameObject ? (Object)result : (Object)map[original];
        }

        static GameObject CopyTree(Transform source, Dictionary<object, object> map)
        {
            GameObject src = source.gameObject;
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            Transform t = source is RectTransform ? new RectTransform() : new Transform();
            t.m_GameObject = go;
            t.CopyFrom(source);
            go.m_Components.Add(t);
            map[source] = t;
            foreach (var c in src.m_Components.Skip(1).Where(c => !c.m_Destroyed))
            {
                var copy = (Component)Create(c.GetType());
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.m_Children)
            {
                GameObject childCopy = CopyTree(child, map);
                childCopy.transform.m_Parent = t;
                t.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Component) || t == typeof(Object)) break;
                bool engine = IsEngineType(t);
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsInitOnly && !engine || f.IsNotSerialized) continue;
                    if (!engine && !f.IsPublic && !f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField" || a.GetType().Name == "OdinSerializeAttribute")) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !engine) continue;
                    object value = f.GetValue(from);
                    if (!engine && !Serializable(f.FieldType, value)) continue;
                    f.SetValue(to, CopyValue(value, map, depth + 1, engine));
                }
            }
        }

        static bool Serializable(Type declared, object value)
        {
            if (value == null || declared.IsPrimitive || declared.IsEnum || declared == typeof(string) || declared.IsValueType) return true;
            // Dictionaries pass this check and are copied, whereas Unity's own serializer leaves
            // Dictionary fields out, so a clone in Unity would not carry their entries.
            if (value is Object || value is IList || value is IDictionary) return true;
            return value.GetType().IsSerializable;
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth, bool engine)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Delegate) return value;
            // Beyond ten levels the object is shared with the copy rather than copied; Unity's
            // serializer stops at ten levels and leaves deeper data out.
            if (depth > 10) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1, engine), i);
                return copy;
            }
            if (value.GetType().IsValueType) return value;
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map, depth + 1, engine));
                return copy;
            }
            if (value is IDictionary dict && value.GetType().IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map, depth + 1, engine);
                return copy;
            }
            if (!value.GetType().IsSerializable) return value;
            object result = Create(value.GetType());
            CopyFields(value, result, map, depth);
            return result;
        }
    }
}
