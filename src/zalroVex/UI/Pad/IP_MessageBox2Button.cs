/*
 * The two-button variant of the message box. It has separate OK and Cancel labels and the same
 * optional countdown that triggers Cancel on timeout. initialize must run first to set the text,
 * the timer, the callbacks and the callback argument. bCallBack lets only the first click or the
 * timeout start a callback coroutine before the window is closed through ApplicationUI.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    public class IP_MessageBox2Button : MonoBehaviour
    {

        public Text text;
        public Text times;
        public Text buttonOkText;
        public Text buttonCancelText;
        public GameObject panel;

        object _callBackArgs;
        PromptManager.OnMessageBoxButtonClick _clickOK;
        PromptManager.OnMessageBoxButtonClick _clickCancel;

        enum MESSAGEBOX_TYPE
        {
            NORMAL,
            TIME,
        }

        //打开这个全局变量防止同时点击两个按钮回调产生严重问题！
        private bool bCallBack = false;
        MESSAGEBOX_TYPE _type;
        float _endTime;

        void FixedUpdate()
        {
            if (_type == MESSAGEBOX_TYPE.TIME)
            {
                // The remaining time is truncated to whole seconds. Once it falls below one
                // second, OnClickCancel runs; later steps return early because bCallBack is
                // already set.
                int sec = (int)(_endTime - Time.time);
                if (sec < 0)
                    sec = 0;
                times.text = sec.ToString();
                if (sec <= 0)
                    OnClickCancel();
            }
        }
        public void initialize(float lengthTime, PromptManager.OnMessageBoxButtonClick clickOk, PromptManager.OnMessageBoxButtonClick clickCancel, object callBackArgs, string okText, string cancelText, string format, params object[] args)
        {
            // Resetting the guard here lets a reused box accept one new response.
            bCallBack = false;
            text.text = string.Format(format, args);
            // A null or empty label text keeps the button label already on the prefab.
            if (!string.IsNullOrEmpty(okText))
            {
                buttonOkText.text = okText;
            }
            if (!string.IsNullOrEmpty(cancelText))
            {
                buttonCancelText.text = cancelText;
            }

            // Zero or negative length gives a plain box with no countdown, and the timer label is
            // hidden.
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
        }

        public void OnClickOK()
        {
            if (bCallBack)
                return;
            bCallBack = true;

            // The OK callback gets the stored callBackArgs and is only started; the close request
            // follows at once without waiting for it.
            if (_clickOK != null)
                Common.StartCoroutine(_clickOK(_callBackArgs));

            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.MESSAGEBOX2BUTTON, SHOW_EFFECT.NONE, true);
        }

        public void OnClickCancel()
        {
            if (bCallBack)
                return;
            bCallBack = true;

            // Reached by the Cancel button or by the timer; either way only the first call gets
            // past the guard.
            if (_clickCancel != null)
                Common.StartCoroutine(_clickCancel(_callBackArgs));

            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.MESSAGEBOX2BUTTON, SHOW_EFFECT.NONE, true);
        }


    }
}
