// Stand-in for Unity's MonoBehaviour (engine stand-in): message state, Invoke timers and coroutines; the
// frame loop that calls them is EngineHost.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a behaviour's timers and coroutines through EngineHost. Invoke calls are handed to it
    /// as entries. A started coroutine is recorded in m_Coroutines, registered with EngineHost and
    /// advanced once before StartCoroutine returns. Message methods are looked up by name through
    /// Messages, whose per-type cache keeps each method of that name with at most one parameter.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_StartQueued;
        // OnEnable has been called and OnDisable not yet.
        internal bool m_EnabledInEffect;
        // OnDestroy has been sent.
        internal bool m_Dying;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return EngineHost.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Messages.Find(GetType(), methodName, value != null ? 1 : 0);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new[] { value } : new object[0];
            // A method that is not a coroutine is just called, as Unity does.
            if (!typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Messages.Invoke(this, method, args);
                return null;
            }
            return StartCoroutine((IEnumerator)method.Invoke(this, args), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy || !gameObject.m_InScene)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            m_Coroutines.Add(c);
            EngineHost.AddCoroutine(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
                if (c.m_Routine == routine) c.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
                if (c.m_MethodName == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop();
        }
    }

    // Finds and calls the message methods of behaviours by name, as Unity does: any access level, the most
    // derived declaration first, looked up once per type.
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        // Methods of the name, most derived first.
        static MethodInfo[] All(Type type, string name)
        {
            lock (s_Cache)
            {
                Dictionary<string, MethodInfo[]> byName;
                if (!s_Cache.TryGetValue(type, out byName)) s_Cache[type] = byName = new Dictionary<string, MethodInfo[]>();
                MethodInfo[] methods;
                if (!byName.TryGetValue(name, out methods))
                {
                    List<MethodInfo> found = new List<MethodInfo>();
                    for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) found.Add(m);
                    byName[name] = methods = found.ToArray();
                }
                return methods;
            }
        }

        // With argCount 0 a method without parameters is preferred; with 1, one that takes the argument.
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            MethodInfo[] methods = All(type, name);
            foreach (MethodInfo m in methods)
                if (m.GetParameters().Length == argCount) return m;
            return methods.Length > 0 ? methods[0] : null;
        }

        static MethodInfo FindFor(Type type, string name, object value)
        {
            foreach (MethodInfo m in All(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) return m;
                if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) return m;
            }
            return null;
        }

        // Calls a frame message (no arguments); returns what the method returned.
        internal static object Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name, 0);
            if (m == null || m.GetParameters().Length != 0) return null;
            return Invoke(b, m, new object[0]);
        }

        internal static bool Has(MonoBehaviour b, string name) { return All(b.GetType(), name).Length > 0; }

        internal static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, b);
            }
            catch (Exception e)
            {
                Debug.LogException(e, b);
            }
            return null;
        }

        // SendMessage to every behaviour of an active object; true when one had the method.
        internal static bool Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.m_Destroyed) continue;
                MethodInfo m = FindFor(b.GetType(), name, value);
                if (m == null) continue;
                received = true;
                Invoke(b, m, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
            }
            return received;
        }

        internal static void CheckReceiver(bool received, string name, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
