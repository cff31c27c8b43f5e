// Stand-in for Unity's layout components and CanvasScaler (engine stand-in): their settings are kept, nothing is laid out or scaled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unity exposes these settings as properties whose setters mark the layout for a rebuild; here
    /// they are plain fields with Unity's defaults, and nothing is rebuilt.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment = TextAnchor.UpperLeft;
    }

    public class VerticalLayoutGroup : LayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        public Vector2 cellSize = new Vector2(100f, 100f);

        public Vector2 spacing = Vector2.zero;

        public Constraint constraint = Constraint.Flexible;

        public int constraintCount = 2;
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth = -1f;

        public float preferredHeight = -1f;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained = 0,
            MinSize = 1,
            PreferredSize = 2
        }

        public FitMode horizontalFit = FitMode.Unconstrained;
    }

    public class CanvasScaler : UIBehaviour { }
}
