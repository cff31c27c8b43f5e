/*
 * Swing-missed popup. Its toggle callback stores the inverse of the toggle state in
 * MainUIContext.isShowSwingMissedWnd, and its close handler closes IP_SWINGMISSED with a zoom
 * effect.
 */
using DG.Tweening;
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;
using zalroVex.Data;

namespace zalroVex.UI.Pad
{
    public class SwingMissedWindow : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void OnclikAginShow(bool isShow)
        {
            // A checked toggle (isShow true) sets the flag to false.
            MonoSingleton<MainUIContext>.Instance.isShowSwingMissedWnd = !isShow;
        }

        public void OnClickCoseWnd()
        {
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SWINGMISSED, SHOW_EFFECT.ZOOM, true);
        }
    }
}
