/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using zalroVex.Graph;

namespace zalroVex.UI.Pad
{
	public class GraphSettingController : MonoBehaviour
	{
	}
}
