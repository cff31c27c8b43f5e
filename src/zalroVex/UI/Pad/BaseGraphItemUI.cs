/*
 * Empty MonoBehaviour component in the Pad UI namespace that adds no behaviour of its own.
 */
using UnityEngine;

namespace zalroVex.UI.Pad
{
    public class BaseGraphItemUI : MonoBehaviour
    {
    }
}
