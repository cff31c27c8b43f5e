// Stand-in for Unity's GUILayout, Event, GL and Graphics (engine stand-in): OnGUI is never called by the
// stand-in's loop, so these only compile and answer defaults (no button is ever pressed); GL and Graphics draw nothing.
namespace UnityEngine
{
    public sealed class GUILayoutOption { }

    public class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void Space(float pixels) { }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
    }

    public sealed class Event
    {
        // There is no GUI event outside OnGUI, which the stand-in never calls.
        public static Event current { get { return null; } }
        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
    }

    public sealed class GL
    {
        public const int LINES = 1;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { }
    }

    public sealed class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
