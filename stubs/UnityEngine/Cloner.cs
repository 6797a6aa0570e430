/*
 * Stand-in for the Unity engine: what its serializer does for Instantiate and AddComponent. A copy
 * takes a script's serialized fields (public or [SerializeField], of serializable types) and all of
 * an engine component's state; references to objects inside the copied hierarchy point at their
 * copies. A new script gets new instances in its null serialized fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = Engine.building;
            Engine.building = true;
            GameObject copy;
            try
            {
                copy = CopyTree(source.transform, null, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            finally { Engine.building = wasBuilding; }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!wasBuilding && copy.Live) Engine.ActiveChanged(copy, true);
            return (T)map[original];
        }

        static GameObject CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject s = source.gameObject;
            GameObject g = source is RectTransform ? new GameObject(s.name, typeof(RectTransform)) : new GameObject(s.name);
            g.tag = s.tag;
            g.layer = s.layer;
            g.active = s.active;
            Transform t = g.transform;
            t.localPos = source.localPos;
            t.localRot = source.localRot;
            t.localScl = source.localScl;
            if (source is RectTransform rs) ((RectTransform)t).sizeDelta = rs.sizeDelta;
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
            map[s] = g;
            map[source] = t;
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.owner = g;
                g.components.Add(n);
                map[c] = n;
                Engine.Added(n);
            }
            foreach (Transform child in source.children) CopyTree(child, t, map);
            return g;
        }

        static bool EngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (EngineType(t) || Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
            && SerializableType(f.FieldType);

        static bool SerializableType(Type t)
        {
            // Arrays of arrays and lists of lists are copied here. Unity's serializer leaves such
            // fields out, so in Unity the copy keeps the value its own initializer gives.
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || EngineType(t) || (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case string _: return value;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                    return na;
                case IList list when value.GetType().IsGenericType:
                    IList nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) nl.Add(Remap(item, map));
                    return nl;
            }
            Type t = value.GetType();
            // A struct is taken whole. A reference it holds to an object inside the copied
            // hierarchy still points at the original, whereas Unity remaps references inside
            // serialized structs to their copies too.
            if (t.IsValueType || EngineType(t) || (t.Attributes & TypeAttributes.Serializable) == 0) return value;
            object n = Activator.CreateInstance(t, true);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(Fields))
                    if (Serialized(f)) f.SetValue(n, Remap(f.GetValue(value), map));
            return n;
        }

        /// <summary>Gives a new script empty values where its serialized fields are null.</summary>
        internal static void FillSerializable(Component c)
        {
            if (!(c is MonoBehaviour) || EngineType(c.GetType())) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!Serialized(f) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, string.Empty);
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }
    }
}
