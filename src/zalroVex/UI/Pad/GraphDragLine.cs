using UnityEngine;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// The line that marks a range dragged across a curve panel; clearing the panel takes it away.
    /// </summary>
    public class GraphDragLine : MonoBehaviour
    {
        public void Clear()
        {
            gameObject.SetActive(false);
        }
    }
}
