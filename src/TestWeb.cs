/*
 * Draws a debug panel of IMGUI buttons; each click passes a fixed identifier string to the shared
 * WebPlayerPlugin instance, calling Review with one id or Compare with two.
 */
using UnityEngine;

public class TestWeb : MonoBehaviour {

    void OnGUI()
    {
        if (GUILayout.Button("DownLoadTest_KinematicSequence"))
        {
            Client.Utils.MonoSingleton<WebPlayerPlugin>.Instance.Review("3cd2b1f4-f9be-4bf9-8ecf-4b5acda539e5");
        }

        if (GUILayout.Button("DownLoadTest_FullBody"))
        {
            Client.Utils.MonoSingleton<WebPlayerPlugin>.Instance.Review("0656a716-acd0-44f0-9106-1069d9e5bae9");
        }

        if (GUILayout.Button("CompareDownLoadTest_FullBody"))
        {
            // Compare receives both ids in one string, separated by '&'.
            Client.Utils.MonoSingleton<WebPlayerPlugin>.Instance.Compare("0656a716-acd0-44f0-9106-1069d9e5bae9&c64e2f10-cfe7-463e-9577-01f0b8cc96e1");
        }

        if (GUILayout.Button("DownLoadTest_ErrorSwingID"))
        {
            Client.Utils.MonoSingleton<WebPlayerPlugin>.Instance.Review("485de6ae-1981-4d29-8a6f-4b5b312b0262");
        }

        if (GUILayout.Button("CompareDownLoadTest_ErrorSwingID"))
        {
            // The same id is placed on both sides of the '&' separator.
            Client.Utils.MonoSingleton<WebPlayerPlugin>.Instance.Compare("485de6ae-1981-4d29-8a6f-4b5b312b0262&485de6ae-1981-4d29-8a6f-4b5b312b0262");
        }
    }
}
