// Stand-in for Unity's Application, Screen, Input and SystemInfo (engine stand-in): a Windows player whose
// folders lie under EngineHost.DataFolder, a screen of a set size, and keys typed through EngineHost.PressKey.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public sealed class Application
    {
        /// <summary>
        /// Always WindowsPlayer in this stub, where Unity reports the platform that is actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }

        public static string dataPath { get { return Folder(EngineHost.DataFolder); } }
        public static string streamingAssetsPath { get { return Folder(EngineHost.AssetsFolder) + "/StreamingAssets"; } }
        public static string persistentDataPath { get { return Made(dataPath + "/PersistentData"); } }
        public static string temporaryCachePath { get { return Made(dataPath + "/TemporaryCache"); } }

        static string Folder(string path) { return path.Replace('\\', '/').TrimEnd('/'); }

        static string Made(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// A fixed "1.0" here; Unity returns the version set in the project's Player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }

        public static void Quit() { EngineHost.RequestQuit(); }
        public static void CancelQuit() { EngineHost.CancelQuit(); }

        /// <summary>
        /// This stub only logs the address, whereas Unity hands it to the system to open, for
        /// example in a browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("Application.ExternalCall: " + functionName + "(" + string.Join(", ", Array.ConvertAll(args, a => "" + a)) + ")");
        }

        // There are no scenes in the stand-in: loading one completes at once and loads nothing.
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Debug.Log("Application.LoadLevelAsync: no scene '" + levelName + "'");
            return new AsyncOperation();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public sealed class Screen
    {
        static int s_Width, s_Height;

        static Screen() { ResetToDefaults(); }

        internal static void ResetToDefaults()
        {
            s_Width = 1920;
            s_Height = 1080;
            s_FullScreen = s_RequestedFullScreen = true;
        }

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        /// <summary>
        /// Fixed at 96 here, where Unity reports the display's own density and gives 0 when that is
        /// unknown.
        /// </summary>
        public static float dpi { get { return 96f; } }
        static bool s_FullScreen, s_RequestedFullScreen;

        // As Unity's, a change of the full-screen mode takes effect at the end of the frame.
        public static bool fullScreen
        {
            get { return s_FullScreen; }
            set { s_RequestedFullScreen = value; }
        }

        internal static void EndOfFrame()
        {
            s_FullScreen = s_RequestedFullScreen;
        }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; }
        }

        // Screen-covering canvases change size with the screen.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            fullScreen = fullscreen;
            RectTransform.Resize(EngineHost.SceneRoots().Select(go => go.transform).OfType<RectTransform>(), () =>
            {
                s_Width = width;
                s_Height = height;
            });
        }

        /// <summary>
        /// The stub ignores preferredRefreshRate, while Unity asks the display for that rate.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            SetResolution(width, height, fullscreen);
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Keys come from EngineHost.PressKey, the mouse buttons and wheel from HoldMouseButton and TurnWheel (the
    // "Mouse ScrollWheel" axis is a tenth of a notch, Unity's default sensitivity); there is no touch.
    public sealed class Input
    {
        public static bool GetKey(KeyCode key) { return EngineHost.s_KeysDown.Contains(key); }
        /// <summary>
        /// This gives the same answer as GetKey, unlike Unity's GetKeyDown, which is true only in
        /// the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return GetKey(key); }
        public static bool GetKeyUp(KeyCode key) { return EngineHost.s_KeysUp.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        // Unity's key names: "a", "1", "space", "left shift", "up", "escape", "[1]" for the keypad.
        static KeyCode KeyFromName(string name)
        {
            string n = (name ?? "").Trim().ToLowerInvariant();
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
            if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
            if (n == "enter") n = "keypadenter";
            KeyCode key;
            if (Enum.TryParse(n.Replace(" ", ""), true, out key)) return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetMouseButton(int button) { return EngineHost.s_MouseButtons.Contains(button); }
        /// <summary>
        /// Always zero here; Unity gives the pointer's position in screen pixels.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static Vector2 mouseScrollDelta { get { return new Vector2(0f, EngineHost.s_Wheel); } }
        /// <summary>
        /// Any other axis name gives 0 here, where Unity reads the axes set up in its Input Manager
        /// and throws for a name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? EngineHost.s_Wheel * 0.1f : 0f; }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { return new Touch(); }
    }

    public sealed class SystemInfo
    {
        static string s_DeviceId;

        // A hash of the machine's identity, the same on every run on this machine.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_DeviceId == null)
                {
                    string seed = Environment.MachineName;
                    if (File.Exists("/etc/machine-id")) seed += File.ReadAllText("/etc/machine-id").Trim();
                    byte[] hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(seed));
                    s_DeviceId = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
                }
                return s_DeviceId;
            }
        }

        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static bool supportsImageEffects { get { return true; } }
    }
}
