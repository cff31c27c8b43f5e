// Stand-in for Unity's serializer (engine stand-in): which fields Unity would serialize, and Instantiate,
// which clones a hierarchy and copies those fields as Unity's serializer would. Engine components keep their
// state in [SerializeField] fields (or [field: SerializeField] auto-properties) so that clones get it too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class Serialization
    {
        const int MaxDepth = 7;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // Instance fields Unity would serialize: public and not [NonSerialized], or [SerializeField], of a
        // serializable type; the engine's own bookkeeping in Object/Component/Behaviour/MonoBehaviour is left out.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_Fields)
            {
                FieldInfo[] fields;
                if (s_Fields.TryGetValue(type, out fields)) return fields;
                List<FieldInfo> found = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                    && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (IsSerializable(f.FieldType)) found.Add(f);
                    }
                }
                return s_Fields[type] = found.ToArray();
            }
        }

        static bool IsSimple(Type t) { return t.IsPrimitive || t.IsEnum || t == typeof(string); }

        internal static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool IsSerializable(Type t)
        {
            Type element = ElementType(t);
            if (element != null) return ElementType(element) == null && IsSerializable(element);
            if (IsSimple(t) || typeof(Object).IsAssignableFrom(t)) return true;
            return IsSerializableClass(t) || (t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false));
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && !t.Assembly.GetName().Name.StartsWith("System");
        }

        // A type without a parameterless constructor still gets its base classes' own (the engine's fields).
        internal static object NewInstance(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            object instance = FormatterServices.GetUninitializedObject(t);
            for (Type b = t.BaseType; b != null; b = b.BaseType)
            {
                ConstructorInfo ctor = b.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null)
                {
                    ctor.Invoke(instance, null);
                    break;
                }
            }
            return instance;
        }

        // Copies every serialized field from source to target, remapping references into the cloned hierarchy.
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, Copy(f.GetValue(source), f.FieldType, map, depth));
        }

        // The value as Unity's serializer gives it back: null strings become "", null lists and arrays empty,
        // null [Serializable] objects new ones (down to Unity's depth limit).
        static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object o = value as Object;
                Object mapped;
                if (o == null) return null;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (type == typeof(string)) return value ?? "";
            if (IsSimple(type)) return value;
            Type element = ElementType(type);
            if (element != null)
            {
                IList items = (IList)value ?? new object[0];
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(Copy(items[i], element, map, depth), i);
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(Copy(item, element, map, depth));
                return list;
            }
            if (type.IsValueType)
            {
                if (type.Assembly == typeof(Object).Assembly) return value;
                object copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            if (depth >= MaxDepth) return null;
            // The copy takes the value's runtime type, so a subclass held in a field survives
            // cloning with its own fields, unlike Unity's default serializer, which rebuilds the
            // declared field type and drops the subclass data.
            object instance = NewInstance(value != null ? value.GetType() : type);
            if (value != null) CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Pose? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source == null && original is Component) source = ((Component)original).gameObject;
            if (source == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone;
            EngineHost.BeginDetached();
            try
            {
                clone = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform))
                        Serialization.CopyFields(pair.Key, pair.Value, map, 0);
            }
            finally
            {
                EngineHost.EndDetached();
            }
            clone.name = source.name + "(Clone)";

            Transform t = clone.transform, from = source.transform;
            Vector3 worldPosition = from.position;
            Quaternion worldRotation = from.rotation;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (pose.HasValue)
            {
                t.position = pose.Value.position;
                t.rotation = pose.Value.rotation;
            }
            else if (parent == null || worldPositionStays)
            {
                t.position = worldPosition;
                t.rotation = worldRotation;
            }

            bool inScene = parent != null ? parent.gameObject.m_InScene : !EngineHost.BuildingDetached;
            if (inScene)
            {
                if (parent == null) EngineHost.AddRoot(clone);
                EngineHost.JoinScene(clone);
                EngineHost.Refresh(clone);
            }
            Object result;
            return map.TryGetValue(original, out result) ? result : clone;
        }

        // The objects, transforms and components, with fresh component instances (their initialisers run).
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;

            Transform from = source.transform;
            RectTransform fromRect = from as RectTransform;
            if (fromRect != null) go.AddComponent<RectTransform>().CopyLayout(fromRect);
            Transform t = go.transform;
            t.m_LocalPosition = from.m_LocalPosition;
            t.m_LocalRotation = from.m_LocalRotation;
            t.m_LocalScale = from.m_LocalScale;
            map[from] = t;

            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Serialization.NewInstance(c.GetType());
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
                map[c] = copy;
            }

            foreach (Transform child in from.m_Children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = t;
                t.m_Children.Add(childCopy.transform);
            }
            return go;
        }
    }
}
