// Stand-in for Unity's player loop (engine stand-in; not a Unity API): the host drives frames with Step, and
// tests start afresh with Reset. It keeps the scene: root objects, behaviours, timers, coroutines and destroys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        enum Phase { Idle, Update, EndOfFrame }

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly HashSet<KeyCode> s_KeysPressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        internal static readonly HashSet<int> s_MouseButtons = new HashSet<int>();
        static float s_WheelTurned;
        internal static float s_Wheel;
        static Phase s_Phase = Phase.Idle;
        static int s_DetachedDepth;
        static bool s_QuitCancelled;

        class InvokeEntry
        {
            public MonoBehaviour behaviour;
            public string methodName;
            public float due;
            public float repeatRate;
        }

        public static string DataFolder { get; set; } = Environment.CurrentDirectory;
        public static string AssetsFolder { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
        public static TextWriter LogWriter { get; set; } = Console.Error;
        public static bool QuitRequested { get; private set; }

        // GetKeyDown and GetKey answer true for the key during the next Step, GetKeyUp during the one after.
        public static void PressKey(KeyCode key)
        {
            lock (s_KeysPressed) s_KeysPressed.Add(key);
        }

        // GetMouseButton answers true for the button from now until it is let go.
        public static void HoldMouseButton(int button, bool held)
        {
            if (held) s_MouseButtons.Add(button);
            else s_MouseButtons.Remove(button);
        }

        // The mouse wheel turned by that many notches (up is positive): Input.mouseScrollDelta.y during the next Step.
        public static void TurnWheel(float notches)
        {
            lock (s_KeysPressed) s_WheelTurned += notches;
        }

        public static IList<GameObject> SceneRoots()
        {
            return s_Roots.Where(go => !go.m_Destroyed).ToList();
        }

        // One frame, in Unity's order.
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            lock (s_KeysPressed)
            {
                s_KeysUp.Clear();
                s_KeysUp.UnionWith(s_KeysDown);
                s_KeysDown.Clear();
                s_KeysDown.UnionWith(s_KeysPressed);
                s_KeysPressed.Clear();
                s_Wheel = s_WheelTurned;
                s_WheelTurned = 0f;
            }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Phase = Phase.Update;
            try
            {
                RunStarts();
                RunInvokes();
                // Each fixed step here only sends FixedUpdate, and no physics simulation follows,
                // whereas Unity steps physics after every FixedUpdate pass.
                while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time && Time.fixedDeltaTime > 0f)
                {
                    Time.s_FixedTime += Time.fixedDeltaTime;
                    CallAll("FixedUpdate");
                }
                CallAll("Update");
                RunCoroutines(false);
                CallAll("LateUpdate");
                s_Phase = Phase.EndOfFrame;
                RunCoroutines(true);
                // Pending destroys run after the end-of-frame coroutines, so an object destroyed
                // earlier in the frame is still present when WaitForEndOfFrame coroutines resume.
                // Unity destroys it before rendering, and rendering comes ahead of those
                // coroutines.
                RunDestroys();
                Screen.EndOfFrame();
            }
            finally
            {
                s_Phase = Phase.Idle;
            }
        }

        // Destroys every object and forgets all state, as a fresh start of the player would.
        public static void Reset()
        {
            for (int round = 0; round < 10 && s_Roots.Count > 0; round++)
                foreach (GameObject go in s_Roots.ToArray()) DestroyNow(go);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_PendingDestroy.Clear();
            s_Invokes.Clear();
            s_Coroutines.Clear();
            lock (s_KeysPressed)
            {
                s_KeysPressed.Clear();
                s_KeysDown.Clear();
                s_KeysUp.Clear();
                s_MouseButtons.Clear();
                s_Wheel = s_WheelTurned = 0f;
            }
            Time.ResetClock();
            QuitRequested = false;
            PlayerPrefs.Forget();
            Resources.Forget();
            Screen.ResetToDefaults();
        }

        internal static void RequestQuit()
        {
            s_QuitCancelled = false;
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (!b.m_Destroyed) Messages.Call(b, "OnApplicationQuit");
            if (!s_QuitCancelled) QuitRequested = true;
        }

        internal static void CancelQuit() { s_QuitCancelled = true; }

        // Objects made while this is positive (view templates, clones being built) are not in the scene.
        internal static bool BuildingDetached { get { return s_DetachedDepth > 0; } }
        internal static void BeginDetached() { s_DetachedDepth++; }
        internal static void EndDetached() { s_DetachedDepth--; }

        internal static int EndOfFrameTarget
        {
            get { return s_Phase == Phase.Update ? Time.frameCount : Time.frameCount + 1; }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go)) s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }
        internal static int RootIndex(GameObject go) { return s_Roots.IndexOf(go); }

        internal static void MoveRoot(GameObject go, int index)
        {
            if (!s_Roots.Remove(go)) return;
            s_Roots.Insert(Mathf.Clamp(index, 0, s_Roots.Count), go);
        }

        // A detached hierarchy (a clone) becomes part of the scene.
        internal static void JoinScene(GameObject root)
        {
            foreach (GameObject go in root.transform.SelfAndDescendants())
            {
                go.m_InScene = true;
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour) Register((MonoBehaviour)c);
            }
        }

        internal static void Register(MonoBehaviour b)
        {
            if (!s_Behaviours.Contains(b)) s_Behaviours.Add(b);
        }

        // Brings the messages of every behaviour below go up to date with activation and enabled flags.
        internal static void Refresh(GameObject go)
        {
            foreach (GameObject g in go.transform.SelfAndDescendants())
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour) Sync((MonoBehaviour)c);
        }

        // Awake when first active in the scene, then OnEnable / OnDisable as the behaviour's state changes.
        internal static void Sync(MonoBehaviour b)
        {
            GameObject go = b.m_GameObject;
            if (b.m_Destroyed || b.m_Dying || go == null || !go.m_InScene) return;
            if (!b.m_Awoken && go.activeInHierarchy)
            {
                b.m_Awoken = true;
                Messages.Call(b, "Awake");
                if (b.m_Destroyed) return;
            }
            bool active = go.activeInHierarchy;
            bool shouldBeEnabled = active && b.m_Enabled && b.m_Awoken;
            if (shouldBeEnabled && !b.m_EnabledInEffect)
            {
                b.m_EnabledInEffect = true;
                if (!b.m_Started && !b.m_StartQueued)
                {
                    b.m_StartQueued = true;
                    s_PendingStart.Add(b);
                }
                Messages.Call(b, "OnEnable");
            }
            else if (!shouldBeEnabled && b.m_EnabledInEffect)
            {
                b.m_EnabledInEffect = false;
                Messages.Call(b, "OnDisable");
            }
            if (!active) b.StopAllCoroutines();
        }

        static void RunStarts()
        {
            MonoBehaviour[] starting = s_PendingStart.ToArray();
            s_PendingStart.Clear();
            foreach (MonoBehaviour b in starting)
            {
                b.m_StartQueued = false;
                if (b.m_Destroyed || b.m_Started || !b.m_EnabledInEffect) continue;
                b.m_Started = true;
                System.Collections.IEnumerator routine = Messages.Call(b, "Start") as System.Collections.IEnumerator;
                if (routine != null && b.gameObject.activeInHierarchy) b.StartCoroutine(routine);
            }
        }

        /// <summary>
        /// Behaviours are called in the order they were added to s_Behaviours, and no script
        /// execution order setting applies, unlike Unity, where that setting orders these calls.
        /// </summary>
        static void CallAll(string message)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.m_Started && b.m_EnabledInEffect && Messages.Has(b, message))
                    Messages.Call(b, message);
        }

        internal static void AddInvoke(MonoBehaviour b, string methodName, float time, float repeatRate)
        {
            s_Invokes.Add(new InvokeEntry { behaviour = b, methodName = methodName, due = Time.time + time, repeatRate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour b, string methodName)
        {
            s_Invokes.RemoveAll(i => i.behaviour == b && (methodName == null || i.methodName == methodName));
        }

        internal static bool IsInvoking(MonoBehaviour b, string methodName)
        {
            return s_Invokes.Any(i => i.behaviour == b && (methodName == null || i.methodName == methodName));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_Invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                if (!s_Invokes.Contains(entry)) continue;
                MonoBehaviour b = entry.behaviour;
                if (entry.repeatRate > 0f) entry.due += entry.repeatRate;
                else s_Invokes.Remove(entry);
                if (b.m_Destroyed)
                {
                    s_Invokes.Remove(entry);
                    continue;
                }
                System.Reflection.MethodInfo m = Messages.Find(b.GetType(), entry.methodName, 0);
                if (m == null || m.GetParameters().Length != 0)
                    Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + entry.methodName + " couldn't be called.");
                else
                    Messages.Invoke(b, m, new object[0]);
            }
        }

        internal static void AddCoroutine(Coroutine c) { s_Coroutines.Add(c); }
        internal static void RemoveCoroutine(Coroutine c) { s_Coroutines.Remove(c); }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.Ready(endOfFrame)) c.Advance();
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due = s_PendingDestroy.Where(p => p.Value <= Time.time).ToList();
            s_PendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c == null)
            {
                obj.m_Destroyed = true;
                return;
            }
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed (" + c.name + ").");
                return;
            }
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null) SendDestroyMessages(new[] { b });
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            MarkDestroyed(c);
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = go.transform.SelfAndDescendants().ToList();
            SendDestroyMessages(all.SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToArray());
            if (go.m_Destroyed) return;
            Transform t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else s_Roots.Remove(go);
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components) MarkDestroyed(c);
            }
        }

        static void SendDestroyMessages(MonoBehaviour[] behaviours)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.m_EnabledInEffect) continue;
                b.m_EnabledInEffect = false;
                Messages.Call(b, "OnDisable");
            }
            foreach (MonoBehaviour b in behaviours)
            {
                bool awoken = b.m_Awoken && !b.m_Dying;
                b.m_Dying = true;
                if (awoken) Messages.Call(b, "OnDestroy");
            }
        }

        static void MarkDestroyed(Component c)
        {
            c.m_Destroyed = true;
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            b.StopAllCoroutines();
            s_Invokes.RemoveAll(i => i.behaviour == b);
        }
    }
}
