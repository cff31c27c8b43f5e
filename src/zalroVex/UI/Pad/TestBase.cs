/*
 * Component exposing an OnEnd callback field of the CallBack delegate type, null until something
 * assigns it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using zalroVex.UI;
using zalroVex.UI.Pad;
using zalroVex.Data;

namespace zalroVex.UI.Pad
{
    public class TestBase : MonoBehaviour
    {
        public delegate void CallBack();
        public CallBack OnEnd;


       
    }
}
