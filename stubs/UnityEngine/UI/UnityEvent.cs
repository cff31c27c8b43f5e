// Stand-in for Unity's UnityEvent and UnityAction (engine stand-in): runtime listeners, and the persistent calls a view wires.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Keeps the listeners added at run time. They are not serialized, so a copied component starts
    /// without them, as in Unity.
    /// </summary>
    /// <summary>
    /// A call set up in the editor (here: in a view's "events"): a method of a component, with a fixed
    /// argument, or with the event's own value.
    /// </summary>
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal string method;
        [SerializeField] internal string argument;
        [SerializeField] internal bool fixedArgument;
        [SerializeField] internal Object objectArgument;
    }

    /// <summary>
    /// Keeps the listeners added at run time. They are not serialized, so a copied component starts
    /// without them, as in Unity; persistent calls are serialized and run first.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        [NonSerialized]
        private List<Delegate> m_Calls;

        internal void AddPersistentCall(Object target, string method, string argument, Object objectArgument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument, objectArgument = objectArgument,
                fixedArgument = argument != null || objectArgument != null });
        }

        /// <summary>Runs the persistent calls whose target still exists; value is the event's argument, if any.</summary>
        protected void InvokePersistentCalls(bool hasValue, object value)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null) continue;
                MethodInfo[] methods = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == call.method).ToArray();
                MethodInfo one = methods.FirstOrDefault(m => m.GetParameters().Length == 1
                    && (call.fixedArgument || (hasValue && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))));
                MethodInfo none = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (one != null)
                {
                    Type type = one.GetParameters()[0].ParameterType;
                    object arg = !call.fixedArgument ? value : call.objectArgument != null
                        ? (call.objectArgument is GameObject && typeof(Component).IsAssignableFrom(type) ? ((GameObject)call.objectArgument).GetComponent(type) : call.objectArgument)
                        : type.IsEnum ? Enum.Parse(type, call.argument)
                        : Convert.ChangeType(call.argument, type, System.Globalization.CultureInfo.InvariantCulture);
                    one.Invoke(call.target, new object[] { arg });
                }
                else if (none != null) none.Invoke(call.target, null);
                else Debug.LogError("No method " + call.method + " on " + call.target.GetType().Name + " for a persistent call");
            }
        }

        private List<Delegate> Calls
        {
            get { return m_Calls ?? (m_Calls = new List<Delegate>()); }
        }

        protected void AddCall(Delegate call)
        {
            if (call != null)
            {
                Calls.Add(call);
            }
        }

        /// <summary>Removes every listener with the same target and method.</summary>
        protected void RemoveCall(Delegate call)
        {
            Calls.RemoveAll(c => c.Equals(call));
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        /// <summary>A copy, so listeners added or removed while invoking apply from the next Invoke.</summary>
        protected Delegate[] GetCalls()
        {
            return Calls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            InvokePersistentCalls(false, null);
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistentCalls(true, arg0);
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
