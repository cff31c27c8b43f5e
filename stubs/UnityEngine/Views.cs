// Stand-in for Unity's prefabs (engine stand-in): builds a view file (<path>.prefab.json) into a template
// hierarchy outside the scene, applies its "fields", then wires the still-null serialized fields of the
// project's components as Unity's deserializer gives a prefab its references.
// A member a view gives null stays null (it is not wired); a name given to an asset member (Material,
// Texture2D, ...) makes a blank placeholder asset of that name.
//
// A node: { "name": "...", "components": ["Full.Type.Name", ...], "active": false, "text": "...",
//           "fields": { "member": value, ... }, "events": { "onClick": [ call, ... ] }, "children": [ node, ... ] }
// A field value for a UnityEngine.Object member is a path relative to the view's root ("" is the root);
// a list of paths fills an array or List<T> of them; other values are converted to the member's type
// (numbers, bools, strings, enums by name, lists, Color/Vector as [x, y, ...], objects for [Serializable] classes).
// "events" gives a UnityEvent member of the node's components the persistent calls the editor would have set:
// a call is { "target": path, "method": name[, "component": full type name][, "arg": fixed argument][, "object": path
// of a GameObject passed as the argument, or its component of the parameter's type] }; without "arg" or "object"
// the method gets the event's own value, or nothing. On a node with an EventTrigger, an event named after an
// EventTriggerType ("PointerEnter", "BeginDrag", ...) is a trigger entry of that type with those calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Views
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            Dictionary<string, object> rootNode;
            try
            {
                rootNode = (Dictionary<string, object>)ViewJson.Parse(File.ReadAllText(file));
            }
            catch (Exception e)
            {
                throw new FormatException("View " + file + ": " + e.Message, e);
            }
            List<KeyValuePair<GameObject, Dictionary<string, object>>> nodes = new List<KeyValuePair<GameObject, Dictionary<string, object>>>();
            Dictionary<Component, HashSet<string>> keptNull = new Dictionary<Component, HashSet<string>>();
            EngineHost.BeginDetached();
            try
            {
                GameObject root = Build(rootNode, null, nodes, file);
                foreach (KeyValuePair<GameObject, Dictionary<string, object>> node in nodes)
                {
                    object fields;
                    if (node.Value.TryGetValue("fields", out fields))
                        foreach (KeyValuePair<string, object> field in (Dictionary<string, object>)fields)
                            ApplyField(node.Key, root, field.Key, field.Value, file, keptNull);
                    if (node.Value.TryGetValue("events", out fields))
                        foreach (KeyValuePair<string, object> evt in (Dictionary<string, object>)fields)
                            ApplyEvent(node.Key, root, evt.Key, (List<object>)evt.Value, file);
                }
                foreach (KeyValuePair<GameObject, Dictionary<string, object>> node in nodes)
                    foreach (Component c in node.Key.m_Components.ToArray())
                    {
                        HashSet<string> kept;
                        keptNull.TryGetValue(c, out kept);
                        // The filling of unassigned references is applied only to components
                        // outside the engine's own assembly, so the engine's UI components keep
                        // whatever the view gave them.
                        if (c.GetType().Assembly != typeof(Object).Assembly) Wire(c, new HashSet<Type> { c.GetType() }, kept);
                    }
                return root;
            }
            finally
            {
                EngineHost.EndDetached();
            }
        }

        static GameObject Build(Dictionary<string, object> node, GameObject parent, List<KeyValuePair<GameObject, Dictionary<string, object>>> nodes, string file)
        {
            object value;
            GameObject go = new GameObject(node.TryGetValue("name", out value) ? (string)value : "GameObject");
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent.transform, false);
            nodes.Add(new KeyValuePair<GameObject, Dictionary<string, object>>(go, node));
            if (node.TryGetValue("components", out value))
            {
                foreach (string typeName in ((List<object>)value).Cast<string>())
                {
                    Type type = ResolveType(typeName);
                    if (type == null) Debug.LogError("View " + file + ": unknown component type " + typeName);
                    else if (!typeof(Transform).IsAssignableFrom(type) && go.GetComponent(type) == null) go.AddComponent(type);
                }
            }
            if (node.TryGetValue("active", out value) && !(bool)value) go.m_ActiveSelf = false;
            if (node.TryGetValue("text", out value)) SetText(go, (string)value);
            if (node.TryGetValue("children", out value))
                foreach (object child in (List<object>)value)
                    Build((Dictionary<string, object>)child, go, nodes, file);
            return go;
        }

        static Type ResolveType(string name)
        {
            lock (s_Types)
            {
                Type type;
                if (s_Types.TryGetValue(name, out type) && type != null) return type;
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = asm.GetType(name, false);
                    if (type != null) break;
                }
                return s_Types[name] = type;
            }
        }

        static void SetText(GameObject go, string text)
        {
            foreach (Component c in go.m_Components)
            {
                PropertyInfo p = c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.PropertyType == typeof(string) && p.CanWrite)
                {
                    p.SetValue(c, text, null);
                    return;
                }
            }
        }

        // The first component on the node with a field or writable property of the name gets the value; the transform
        // comes last, so a project component's member named like one of the transform's (parent, ...) gets it.
        static void ApplyField(GameObject go, GameObject root, string name, object json, string file, Dictionary<Component, HashSet<string>> keptNull)
        {
            foreach (Component c in go.m_Components.OrderBy(c => c is Transform))
            {
                for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                {
                    FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                    PropertyInfo p = f == null ? t.GetProperty(name, Members | BindingFlags.DeclaredOnly) : null;
                    if (f == null && (p == null || !p.CanWrite)) continue;
                    Type type = f != null ? f.FieldType : p.PropertyType;
                    object value = Convert(json, type, root, file);
                    if (f != null) f.SetValue(c, value);
                    else p.SetValue(c, value, null);
                    HashSet<string> kept;
                    if (json == null)
                    {
                        if (!keptNull.TryGetValue(c, out kept)) keptNull[c] = kept = new HashSet<string>();
                        kept.Add(name);
                    }
                    return;
                }
            }
            Debug.LogError("View " + file + ": no component on " + go.name + " has a member " + name);
        }

        static void ApplyEvent(GameObject go, GameObject root, string name, List<object> calls, string file)
        {
            Events.UnityEventBase target = null;
            foreach (Component c in go.m_Components)
            {
                MemberInfo m = c.GetType().GetMember(name, Members).FirstOrDefault();
                object value = m is FieldInfo ? ((FieldInfo)m).GetValue(c) : m is PropertyInfo ? ((PropertyInfo)m).GetValue(c, null) : null;
                if ((target = value as Events.UnityEventBase) != null) break;
            }
            EventSystems.EventTrigger trigger = go.GetComponent<EventSystems.EventTrigger>();
            EventSystems.EventTriggerType id;
            if (target == null && trigger != null && Enum.TryParse(name, out id))
            {
                EventSystems.EventTrigger.Entry entry = new EventSystems.EventTrigger.Entry { eventID = id };
                trigger.triggers.Add(entry);
                target = entry.callback;
            }
            if (target == null)
            {
                Debug.LogError("View " + file + ": no component on " + go.name + " has an event " + name);
                return;
            }
            foreach (Dictionary<string, object> call in calls)
            {
                object path, method, component, arg, argObject;
                call.TryGetValue("target", out path);
                call.TryGetValue("method", out method);
                GameObject owner = (GameObject)Resolve(root, (string)path ?? "", typeof(GameObject), file);
                Type type = call.TryGetValue("component", out component) ? ResolveType((string)component) : null;
                Component receiver = owner == null ? null : type != null ? owner.GetComponent(type)
                    : owner.m_Components.FirstOrDefault(c => c.GetType().GetMethods(Members).Any(mi => mi.Name == (string)method));
                if (receiver == null) Debug.LogError("View " + file + ": nothing on '" + path + "' has a method " + method);
                else target.AddPersistentCall(receiver, (string)method,
                    call.TryGetValue("arg", out arg) ? System.Convert.ToString(arg, CultureInfo.InvariantCulture) : null,
                    call.TryGetValue("object", out argObject) ? Resolve(root, (string)argObject, typeof(GameObject), file) : null);
            }
        }

        // Without a root (JsonUtility) references to objects stay null.
        internal static object Convert(object json, Type type, GameObject root, string file)
        {
            if (json == null) return null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (root == null) return null;
                if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Object))
                    return Resolve(root, (string)json, type, file);
                return MakeAsset(type, (string)json);
            }
            if (type == typeof(string)) return System.Convert.ToString(json, CultureInfo.InvariantCulture);
            if (type.IsEnum) return json is string ? Enum.Parse(type, (string)json, true) : Enum.ToObject(type, System.Convert.ToInt64(json));
            if (type.IsPrimitive) return System.Convert.ChangeType(json, type, CultureInfo.InvariantCulture);
            List<object> list = json as List<object>;
            if (list != null)
            {
                float[] n = list.Select(v => v is double ? (float)(double)v : 0f).ToArray();
                float Nth(int i) => i < n.Length ? n[i] : 0f;
                if (type == typeof(Color)) return new Color(Nth(0), Nth(1), Nth(2), n.Length > 3 ? n[3] : 1f);
                if (type == typeof(Vector2)) return new Vector2(Nth(0), Nth(1));
                if (type == typeof(Vector3)) return new Vector3(Nth(0), Nth(1), Nth(2));
                if (type == typeof(Vector4)) return new Vector4(Nth(0), Nth(1), Nth(2), Nth(3));
                Type element = Serialization.ElementType(type);
                if (element != null)
                {
                    IList result = type.IsArray ? (IList)Array.CreateInstance(element, list.Count) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < list.Count; i++)
                    {
                        object item = Convert(list[i], element, root, file);
                        if (type.IsArray) result[i] = item;
                        else result.Add(item);
                    }
                    return result;
                }
            }
            Dictionary<string, object> dict = json as Dictionary<string, object>;
            if (dict != null && !type.IsPrimitive)
            {
                object instance = Serialization.NewInstance(type);
                foreach (KeyValuePair<string, object> entry in dict)
                {
                    FieldInfo f = type.GetField(entry.Key, Members);
                    if (f != null) f.SetValue(instance, Convert(entry.Value, f.FieldType, root, file));
                }
                return instance;
            }
            throw new FormatException("View " + file + ": can't give " + json + " to a member of type " + type);
        }

        // A GameObject, its transform, or the component of the type, at a path from the root.
        static Object Resolve(GameObject root, string path, Type type, string file)
        {
            Transform target = path.Length == 0 ? root.transform : root.transform.Find(path);
            Object result = null;
            if (target != null)
            {
                if (type == typeof(GameObject) || type == typeof(Object)) result = target.gameObject;
                else if (typeof(Component).IsAssignableFrom(type)) result = target.gameObject.GetComponent(type);
            }
            if (result == null) Debug.LogError("View " + file + ": no " + type.Name + " at '" + path + "'");
            return result;
        }

        // Fills the still-null serialized fields of a project component, as a prefab saved in the editor has them.
        static void Wire(Component c, HashSet<Type> chain, HashSet<string> keptNull = null)
        {
            foreach (FieldInfo f in Serialization.SerializedFields(c.GetType()))
            {
                object value = f.GetValue(c);
                Type type = f.FieldType;
                if (typeof(Object).IsAssignableFrom(type))
                {
                    // Unlike Unity, where an object reference left unassigned in a prefab is still
                    // null after loading, this stub fills the field with a new child GameObject
                    // under the component (carrying a component of the field's type, wired the
                    // same way) or with a blank placeholder asset named after the field. Only
                    // members the view set to null explicitly, recorded in keptNull, keep their
                    // null.
                    if ((value as Object) == null && (keptNull == null || !keptNull.Contains(f.Name))) f.SetValue(c, MakeObject(c, f.Name, type, chain));
                }
                else if (value == null)
                {
                    Type element = Serialization.ElementType(type);
                    if (type == typeof(string)) f.SetValue(c, "");
                    else if (type.IsArray && element != null) f.SetValue(c, Array.CreateInstance(element, 0));
                    else if (element != null || Serialization.IsSerializableClass(type)) f.SetValue(c, Serialization.NewInstance(type));
                }
            }
        }

        static Object MakeObject(Component owner, string name, Type type, HashSet<Type> chain)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || chain.Contains(type)) return null;
                GameObject child = new GameObject(name);
                child.AddComponent<RectTransform>();
                child.transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject)) return child;
                if (typeof(Transform).IsAssignableFrom(type)) return child.transform;
                Component added = child.AddComponent(type);
                if (added != null && type.Assembly != typeof(Object).Assembly) Wire(added, new HashSet<Type>(chain) { type });
                return added;
            }
            if (type.IsAbstract || type == typeof(Object)) return null;
            return MakeAsset(type, name);
        }

        static Object MakeAsset(Type type, string name)
        {
            // Each placeholder asset is new and 1 by 1 in size. A name in the view is not looked
            // up among any assets, so two members given the same name get two separate objects,
            // unlike a Unity prefab, where both would refer to the one asset.
            Object asset = type == typeof(Sprite) ? Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f))
                : type == typeof(Texture2D) ? new Texture2D(1, 1)
                : type == typeof(RenderTexture) ? new RenderTexture(1, 1, 0)
                : type == typeof(Material) ? new Material(Shader.Find("Default"))
                : (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}
