/*
 * A one-button message box that shows formatted text and can count down and close itself.
 * initialize must be called before use. It sets the text, the optional timer, the callbacks and
 * the argument passed back to them. The first OK click, Cancel click or timeout starts its
 * callback as a coroutine and asks ApplicationUI to close the window. bCallBack makes sure only
 * one of these paths runs per initialize.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    public class IP_MessageBox1Button : MonoBehaviour
    {
        public Text text;
        public Text times;
        public Text buttonOkText;
        public GameObject CloseImge;
        public GameObject bgCollider;

        object _callBackArgs;
        PromptManager.OnMessageBoxButtonClick _clickOK;
        PromptManager.OnMessageBoxButtonClick _clickCancel;

        enum MESSAGEBOX_TYPE
        {
            NORMAL,
            TIME,
        }

        MESSAGEBOX_TYPE _type;
        float _endTime;

        //打开这个全局变量防止同时点击两个按钮回调产生严重问题！
        private bool bCallBack = false;
        void FixedUpdate()
        {
            // Counts down in whole seconds by truncation. With lengthTime 5 the label reads 4
            // right after opening, and the cancel path runs once less than one second remains,
            // since (int)0.9 is 0. After that, later steps return early on bCallBack.
            if (_type == MESSAGEBOX_TYPE.TIME)
            {
                int sec = (int)(_endTime - Time.time);
                if (sec < 0)
                    sec = 0;
                times.text = sec.ToString();
                if (sec <= 0)
                    OnClickCancel();
            }
        }
        public void initialize(float lengthTime, PromptManager.OnMessageBoxButtonClick clickOk, PromptManager.OnMessageBoxButtonClick clickCancel, object callBackArgs, string buttonText, string format, params object[] args)
        {
            bCallBack = false;
            // The same args feed both the format string and the close-flag check below, so a
            // leading bool can also appear as {0}.
            text.text = string.Format(format, args);
            if (!string.IsNullOrEmpty(buttonText))
            {
                buttonOkText.text = buttonText;
            }

            // Zero or negative length means no timer, and the countdown label is hidden.
            if (lengthTime <= 0)
            {
                _type = MESSAGEBOX_TYPE.NORMAL;
                times.gameObject.SetActiveRecursively(false);
            }
            else
            {
                _type = MESSAGEBOX_TYPE.TIME;
                _endTime = Time.time + lengthTime;
                times.gameObject.SetActiveRecursively(true);
            }

            _clickOK = clickOk;
            _clickCancel = clickCancel;
            _callBackArgs = callBackArgs;

            // When args is not empty, args[0] must be a boxed bool, or the cast throws. false
            // hides the close image and disables the background button, so OK or the timer are the
            // only ways out.
            if (args.Length > 0 && !((bool)args[0]))
            {
                CloseImge.gameObject.SetActive(false);
                bgCollider.GetComponent<Button>().enabled = false;
            }
        }

        public void OnClickOK()
        {
            if (bCallBack)
                return;
            bCallBack = true;

            // The callback is started rather than awaited, so the window closes right away while
            // the coroutine keeps running.
            if (_clickOK != null)
                Common.StartCoroutine(_clickOK(_callBackArgs));

            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.MESSAGEBOX1BUTTON, SHOW_EFFECT.NONE, true);
        }

        public void OnClickCancel()
        {
            if (bCallBack)
                return;
            bCallBack = true;

            if (_clickCancel != null)
                Common.StartCoroutine(_clickCancel(_callBackArgs));

            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.MESSAGEBOX1BUTTON, SHOW_EFFECT.NONE, true);
        }

    }
}
