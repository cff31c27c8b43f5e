using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using zalroVex.Json;
using c_message = Client.Message;
using zalroVex.Graph;

namespace zalroVex.UI.Pad
{
	/// <summary>
	/// Empty component.
	/// </summary>
	public class GraphSettingController : MonoBehaviour
	{
	}
}
