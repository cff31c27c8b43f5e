/*
 * An empty singleton that declares no fields, methods or state.
 */
using Client.Utils;
using zalroVex.Data;
using UnityEngine;

public class SwingSceneManager : Singleton<SwingSceneManager>
{

}
