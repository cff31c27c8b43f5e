/*
 * Empty Unity MonoBehaviour that graph item components can share as a type.
 */
using UnityEngine;

namespace zalroVex.UI.Pad
{
    public class BaseGraphItem : MonoBehaviour
    {
    }
}
