/*
 * A MonoBehaviour holding a Transform reference, with an editor context-menu entry.
 */
using UnityEngine;

public class ChannelAllLabelFont : MonoBehaviour
{
    public Transform trans;

    [ContextMenu("Change Font")]
    public void ResetPosition()
    {
    }
}
