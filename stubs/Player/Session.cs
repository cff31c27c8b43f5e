// Stand-in for Unity's player (the host's part): one run of the program. It makes the data folder the working
// folder, creates the object that carries the start component, as the scene would, runs frames at a fixed step
// and takes the typed commands that stand for the screen, the keyboard and touch. Tests drive jobs through it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public class Session
    {
        public const string DefaultStartType = "zalroVexClient";
        public const float DefaultStep = 1f / 30f;
        const string GameAssembly = "zalroVexPro";
        const string Commands = "frames N, wait SECONDS, show [PATH], click PATH, drag PATH FROM TO, scroll PATH AMOUNT, type PATH TEXT, set PATH VALUE, key NAME, send OBJECT METHOD [ARG], quit";

        /// <summary>
        /// A fresh engine whose data folder (created if missing) is also the working folder; Resources and
        /// StreamingAssets come from the folder this program ships in. The program's own singletons and its
        /// event listeners start empty, as in a new process, so that tests can run one session after another.
        /// </summary>
        public Session(string dataFolder, TextWriter output)
        {
            Output = output;
            EngineHost.Reset();
            ForgetSingletons(Assembly.Load(GameAssembly));
            Client.Utils.MessengerInternal.eventTable.Clear();
            string data = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(data);
            Environment.CurrentDirectory = data;
            EngineHost.DataFolder = data;
            EngineHost.AssetsFolder = Path.GetDirectoryName(typeof(Session).Assembly.Location);
        }

        /// <summary>
        /// Empties every static field that holds an instance of its own class (the lazy singletons: Singleton&lt;T&gt;,
        /// TimeCallManager, TableManager...), so the next use makes a new one. Only classes without a static
        /// initialiser are touched: reading or writing a static field would run it out of the program's order.
        /// </summary>
        static void ForgetSingletons(Assembly game)
        {
            Type[] types;
            try { types = game.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var owners = types.Where(t => !t.ContainsGenericParameters)
                .Concat(types.Select(t => t.BaseType).Where(b => b != null && b.IsGenericType && !b.ContainsGenericParameters))
                .Where(t => t.TypeInitializer == null).Distinct();
            foreach (Type owner in owners)
                foreach (FieldInfo field in owner.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsLiteral && !field.IsInitOnly && owner.IsAssignableFrom(field.FieldType) && !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                        field.SetValue(null, null);
        }

        public TextWriter Output { get; }

        // The object the pointer is over: drag and scroll move it there.
        GameObject m_Over;

        /// <summary>Game time per frame, in seconds.</summary>
        public float StepSeconds { get; set; } = DefaultStep;

        /// <summary>True once the program has quit (Application.Quit), the quit command went through or Close ran.</summary>
        public bool Stopped { get; private set; }

        /// <summary>
        /// Creates one GameObject carrying the start component (a MonoBehaviour found by name in the game
        /// assembly, or by assembly-qualified name) and runs the first frame. Throws TypeLoadException when
        /// there is no such component.
        /// </summary>
        public GameObject Start(string startType = DefaultStartType)
        {
            Type type = Assembly.Load(GameAssembly).GetType(startType) ?? Type.GetType(startType);
            if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
                throw new TypeLoadException("No start component " + startType + ": it must be a MonoBehaviour in " + GameAssembly + ".dll or an assembly-qualified type name.");
            GameObject start = new GameObject(type.Name);
            start.AddComponent(type);
            RunFrames(1);
            return start;
        }

        /// <summary>Runs one command line; blank lines and lines starting with # are skipped.</summary>
        public void Execute(string line)
        {
            string rest = line.Trim();
            if (rest.Length == 0 || rest[0] == '#') return;
            Output.WriteLine("> " + rest);
            if (Stopped)
            {
                Output.WriteLine("The program has quit.");
                return;
            }
            string command = NextWord(ref rest);
            try
            {
                switch (command)
                {
                    case "frames": RunFrames(int.Parse(rest.Trim(), CultureInfo.InvariantCulture)); break;
                    case "wait": Wait(float.Parse(rest.Trim(), CultureInfo.InvariantCulture)); break;
                    case "show": Show(NextWord(ref rest)); break;
                    case "click": Click(Resolve(NextWord(ref rest))); break;
                    case "drag": Drag(Resolve(NextWord(ref rest)), RestValue(rest)); break;
                    case "scroll": Scroll(Resolve(NextWord(ref rest)), RestValue(rest)); break;
                    case "type": TypeInto(Resolve(NextWord(ref rest)), RestValue(rest)); break;
                    case "set": Set(Resolve(NextWord(ref rest)), RestValue(rest)); break;
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), rest.Trim(), true)); break;
                    case "send": Send(NextWord(ref rest), NextWord(ref rest), RestValue(rest)); break;
                    case "quit": Quit(); break;
                    default: Output.WriteLine("Unknown command; the commands are: " + Commands); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                Output.WriteLine("Bad arguments ({0}); the commands are: {1}", e.Message, Commands);
            }
            catch (PathException e)
            {
                Output.WriteLine(e.Message);
            }
        }

        /// <summary>The end of input: the player window closes, so OnApplicationQuit runs unless the program quit already.</summary>
        public void Close()
        {
            if (!Stopped) Application.Quit();
            Stopped = true;
        }

        /// <summary>Runs frames at the fixed step, stopping after the one in which the program called Application.Quit.</summary>
        public void RunFrames(int count)
        {
            for (int i = 0; i < count && !Stopped; i++)
            {
                EngineHost.Step(StepSeconds);
                if (EngineHost.QuitRequested)
                {
                    Stopped = true;
                    Output.WriteLine("The program called Application.Quit; the player stops.");
                }
            }
        }

        // Frames in real time: each sleeps its step, so device threads and HTTP replies progress.
        void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / StepSeconds - 1e-4);
            for (int i = 0; i < frames && !Stopped; i++)
            {
                Thread.Sleep(TimeSpan.FromSeconds(StepSeconds));
                RunFrames(1);
            }
        }

        // An acting command, once its arguments are found good: what it does to the program, then one frame for
        // the program to react, as after a real touch. An exception thrown by the program is logged, as Unity does.
        void Act(Action touch)
        {
            try
            {
                touch();
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException ? e.InnerException : e);
            }
            RunFrames(1);
        }

        void Report(Exception e)
        {
            Debug.LogException(e);
            Output.WriteLine("Exception in the program: {0}: {1}", e.GetType().Name, e.Message);
        }

        // Closing the window: OnApplicationQuit runs, and the program may cancel the quit (Application.CancelQuit).
        void Quit()
        {
            Application.Quit();
            if (EngineHost.QuitRequested) Stopped = true;
            else Output.WriteLine("The program cancelled the quit; the player goes on.");
        }

        void Show(string path)
        {
            if (path == null)
            {
                foreach (GameObject root in EngineHost.SceneRoots()) SceneText.Write(Output, root, 0);
                return;
            }
            GameObject target = Resolve(path);
            if (target.activeInHierarchy) SceneText.Write(Output, target, 0);
            else Output.WriteLine("{0} is not active.", path);
        }

        // A touch on the object: pointer down, up and click go to it or the nearest parent that takes them
        // (a Button's onClick when interactable, a Toggle's flip, EventTrigger entries and other handlers).
        void Click(GameObject target)
        {
            Active(target);
            Act(() =>
            {
                PointerEventData pointer = new PointerEventData(EventSystem.current);
                GameObject pressed = ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler);
                GameObject released = ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerUpHandler);
                GameObject clicked = ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerClickHandler);
                if (pressed == null && released == null && clicked == null)
                    Output.WriteLine("Nothing at {0} takes a click.", SceneText.PathOf(target));
            });
        }

        // A drag across the object at its middle height, from one fraction of its width to another: the pointer
        // over it, the left button down, begin drag and drag; a frame later (the program sees the pointer moved
        // while held), end drag and up. Each goes to the object or the nearest parent that takes it.
        void Drag(GameObject target, string fractions)
        {
            Active(target);
            string[] parts = fractions.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2) throw new FormatException("drag needs the fractions of the width it goes from and to");
            RectTransform rect = target.GetComponent<RectTransform>();
            Func<string, Vector2> point = fraction => rect.TransformPoint(new Vector3(
                rect.rect.xMin + float.Parse(fraction, CultureInfo.InvariantCulture) * rect.rect.width, rect.rect.center.y, 0f));
            Vector2 from = point(parts[0]), to = point(parts[1]);
            PointerEventData pointer = new PointerEventData(EventSystem.current) { position = from, pressPosition = from };
            Act(() =>
            {
                PointAt(target, pointer);
                EngineHost.HoldMouseButton(0, true);
                ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler);
                pointer.dragging = true;
                if (ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.beginDragHandler) == null)
                    Output.WriteLine("Nothing at {0} takes a drag.", SceneText.PathOf(target));
                pointer.delta = to - from;
                pointer.position = to;
                ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.dragHandler);
            });
            Act(() =>
            {
                ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.endDragHandler);
                pointer.dragging = false;
                ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerUpHandler);
                EngineHost.HoldMouseButton(0, false);
            });
        }

        // The pointer over the object, then the wheel turned by the amount (notches, up positive) for one frame,
        // with the scroll event to the object or the nearest parent that takes it.
        void Scroll(GameObject target, string amount)
        {
            Active(target);
            float notches = float.Parse(amount, CultureInfo.InvariantCulture);
            Act(() =>
            {
                PointerEventData pointer = new PointerEventData(EventSystem.current) { scrollDelta = new Vector2(0f, notches) };
                PointAt(target, pointer);
                EngineHost.TurnWheel(notches);
                ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.scrollHandler);
            });
        }

        // The pointer moves over the object: exit to the one it was over, enter to this one (or the nearest
        // parents that take them).
        void PointAt(GameObject target, PointerEventData pointer)
        {
            if (m_Over == target) return;
            if (m_Over != null) ExecuteEvents.ExecuteHierarchy(m_Over, pointer, ExecuteEvents.pointerExitHandler);
            m_Over = target;
            ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerEnterHandler);
        }

        static void Active(GameObject target)
        {
            if (!target.activeInHierarchy) throw new PathException(SceneText.PathOf(target) + " is not active.");
        }

        void TypeInto(GameObject target, string text)
        {
            InputField field = Interactable<InputField>(target);
            Act(() =>
            {
                field.text = text;
                field.onEndEdit.Invoke(field.text);
            });
        }

        void Set(GameObject target, string value)
        {
            Selectable control = Interactable<Selectable>(target, typeof(Toggle), typeof(Slider), typeof(Scrollbar), typeof(Dropdown));
            Toggle toggle = control as Toggle;
            Slider slider = control as Slider;
            Scrollbar scrollbar = control as Scrollbar;
            Dropdown dropdown = control as Dropdown;
            if (toggle != null)
            {
                bool on = ParseOnOff(value);
                Act(() => toggle.isOn = on);
            }
            else if (dropdown != null)
            {
                int index;
                if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                    index = dropdown.options.FindIndex(o => o.text == value);
                if (index < 0 || index >= dropdown.options.Count)
                    throw new PathException(SceneText.PathOf(target) + " has no option " + value + ".");
                Act(() => dropdown.value = index);
            }
            else
            {
                float number = float.Parse(value, CultureInfo.InvariantCulture);
                Act(() =>
                {
                    if (slider != null) slider.value = number;
                    else scrollbar.value = number;
                });
            }
        }

        static bool ParseOnOff(string value)
        {
            if (value == "on" || value == "1") return true;
            if (value == "off" || value == "0") return false;
            return bool.Parse(value);
        }

        void Key(KeyCode key)
        {
            Act(() => EngineHost.PressKey(key));
        }

        // A web page hosting the player calls SendMessage on an object found by name (here also by a PATH).
        void Send(string objectName, string method, string arg)
        {
            if (method == null) throw new FormatException("send needs an object and a method");
            GameObject target = GameObject.Find(objectName) ?? SceneText.Find(objectName);
            if (target == null || !target.activeInHierarchy) throw new PathException("No active object " + objectName + " to send " + method + " to.");
            object value = Argument(target, method, arg);
            Act(() =>
            {
                if (arg.Length == 0) target.SendMessage(method);
                else target.SendMessage(method, value);
            });
        }

        // The argument as a receiving method takes it (SendMessage hands on whatever value it is given): true or
        // false to a bool, a number to a number type, else the text.
        static object Argument(GameObject target, string method, string arg)
        {
            Type[] taken = target.GetComponents<MonoBehaviour>()
                .SelectMany(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.Name == method && m.GetParameters().Length == 1).Select(m => m.GetParameters()[0].ParameterType).ToArray();
            bool flag;
            double number;
            if (taken.Contains(typeof(bool)) && bool.TryParse(arg, out flag)) return flag;
            Type numeric = taken.FirstOrDefault(t => t.IsPrimitive && t != typeof(bool) && t != typeof(char));
            if (numeric != null && double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return Convert.ChangeType(number, numeric, CultureInfo.InvariantCulture);
            return arg;
        }

        // The control of the given kind on the object, when a user could work it.
        T Interactable<T>(GameObject target, params System.Type[] kinds) where T : Selectable
        {
            T control = target.GetComponents<T>().FirstOrDefault(c => kinds.Length == 0 || kinds.Any(k => k.IsInstanceOfType(c)));
            string kind = kinds.Length == 0 ? typeof(T).Name : string.Join(" or ", kinds.Select(k => k.Name));
            if (control == null) throw new PathException(SceneText.PathOf(target) + " has no " + kind + ".");
            if (!control.isActiveAndEnabled || !control.IsInteractable())
                throw new PathException(SceneText.PathOf(target) + " is not active or not interactable.");
            return control;
        }

        GameObject Resolve(string path)
        {
            if (path == null) throw new FormatException("a PATH is missing");
            GameObject target = SceneText.Find(path);
            if (target == null) throw new PathException("No object at " + path + ".");
            return target;
        }

        // Takes the next word off the line: a run of non-blanks, or a "quoted" run that may hold blanks.
        static string NextWord(ref string rest)
        {
            rest = rest.TrimStart();
            if (rest.Length == 0) return null;
            string word;
            if (rest[0] == '"')
            {
                int close = rest.IndexOf('"', 1);
                word = close < 0 ? rest.Substring(1) : rest.Substring(1, close - 1);
                rest = close < 0 ? "" : rest.Substring(close + 1);
                return word;
            }
            int end = rest.IndexOfAny(new[] { ' ', '\t' });
            if (end < 0) end = rest.Length;
            word = rest.Substring(0, end);
            rest = rest.Substring(end);
            return word;
        }

        // The rest of the line as one value, without the quotes when it is quoted whole.
        static string RestValue(string rest)
        {
            rest = rest.Trim();
            if (rest.Length >= 2 && rest[0] == '"' && rest[rest.Length - 1] == '"') return rest.Substring(1, rest.Length - 2);
            return rest;
        }

        class PathException : Exception
        {
            public PathException(string message) : base(message) { }
        }
    }
}
