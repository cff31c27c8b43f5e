/*
 * Logs each connection-state string it receives, and when the string is "2" sets the sensor
 * manager's current connection status to Unconnect; any other value is only logged.
 */
using UnityEngine;
using Client.Utils;
using Com.Torvafen.ZalroVexPro;
using zalroVex.UI.Pad;

//连接状态在这个类里判断
public class AndroidGetMessage : MonoBehaviour 
{
    public void updateAndroidHubState(string state)
    {
        Debug.Log(state + "          -------------------updateAndroidHubState-------------        ");
        if (state == "2")
        {
            MonoSingleton<SenserManager>.Instance.currentConnectionStatus = EnumConnectionStatus.Unconnect;
        }
    }
}
