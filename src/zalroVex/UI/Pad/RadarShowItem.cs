/*
 * An empty Unity component that has no fields or behaviour of its own.
 */
using UnityEngine;

namespace zalroVex.UI.Pad
{
    public class RadarShowItem : MonoBehaviour
    {
    }
}
