// Stand-in for the Vectrosity plug-in's VectorLine (namespace Vectrosity): a line keeps the points, colour, width,
// depth, draw range and end cap the project sets, on a GameObject of its own; Draw3D draws nothing.
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete }

    public enum Joins { Fill, Weld, None }

    public enum EndCap { Front, Back, Both, Mirror, None }

    public class VectorLine
    {
        // The camera and layer the 3D lines are set up for.
        public static Camera camera3D { get; private set; }
        public static int vectorLayer3D;

        public VectorLine(string name, Vector3[] points, Material material, float width)
            : this(name, points, material, width, LineType.Discrete, Joins.None)
        {
        }

        public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType)
            : this(name, points, material, width, lineType, Joins.None)
        {
        }

        public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins)
        {
            // The array is kept, not copied: a caller that edits it and draws again moves the line.
            points3 = points;
            this.material = material;
            lineWidth = width;
            this.lineType = lineType;
            this.joins = joins;
            color = Color.white;
            maxDrawIndex = points.Length - 1;
            vectorObject = new GameObject(name);
            vectorObject.layer = vectorLayer3D;
        }

        public GameObject vectorObject { get; private set; }
        public Vector3[] points3 { get; private set; }
        public Material material { get; private set; }
        public float lineWidth { get; set; }
        public LineType lineType { get; private set; }
        public Joins joins { get; private set; }
        public Color color { get; private set; }
        public int depth { get; set; }
        public int maxDrawIndex { get; set; }
        public string endCap { get; set; }

        public void SetColor(Color color) { this.color = color; }

        // Rendering is the host's: nothing is drawn.
        public void Draw3D() { }

        public static void SetCamera3D(Camera camera) { camera3D = camera; }

        // An end cap is art that only the renderer uses: a line names it in endCap.
        public static void SetEndCap(string name, EndCap capType, Material material, Texture2D texture) { }

        public static void Destroy(ref VectorLine line)
        {
            if (line == null) return;
            Object.Destroy(line.vectorObject);
            line = null;
        }

        public static void Destroy(VectorLine[] lines)
        {
            if (lines == null) return;
            for (int i = 0; i < lines.Length; i++)
                Destroy(ref lines[i]);
        }
    }
}
