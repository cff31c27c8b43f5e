/*
 * Message box with OK and Cancel buttons plus a check box whose state is remembered per prompt
 * type and id through PlayerConfig. initialize must run first. It fills the text, overrides the
 * default labels only where values are given, loads the stored check box state and keeps the
 * callbacks. A click on either button fires at most once, starts the stored callback as a
 * coroutine with the saved argument, and closes the window.
 */
using UnityEngine;
using Client.Language;

namespace zalroVex.UI.Pad
{
    public class IP_MessageBoxCheckBox : MonoBehaviour
    {
        private object _callBackArgs;

        //确定事件
        private Client.Utils.PromptManager.OnMessageBoxButtonClick _clickOK;
        //取消事件
        private Client.Utils.PromptManager.OnMessageBoxButtonClick _clickCancel;

        /// <summary>
        /// Prompt id from initialize; -1 means none, and it stops the check box state from being
        /// saved.
        /// </summary>
        private int mOperate = -1;

        public UnityEngine.UI.Text text;
        public UnityEngine.UI.Text buttonOkText;
        public UnityEngine.UI.Text buttonCancelText;
        public UnityEngine.UI.Toggle checkBox;
        public UnityEngine.UI.Text checkBoxText;

        private byte mType;

        private bool bCallBack = false;
        /// <summary>
        /// Read in initialize to set overrideSorting on this object's Canvas, so it must be set
        /// before that call.
        /// </summary>
        public bool isoverSorting = false;
        





        public void initialize(
            byte type,
            int promptId,
            Client.Utils.PromptManager.OnMessageBoxButtonClick clickOk,
            Client.Utils.PromptManager.OnMessageBoxButtonClick clickCancel,
            object callBackArgs,
            string okText,
            string cancelText,
            string checkText,
            string format,///格式
            params object[] args)
        {
            bCallBack = false;
            mType = type;
            mOperate = promptId;
            if (gameObject.GetComponent<Canvas>() != null)
            {
                gameObject.GetComponent<Canvas>().overrideSorting = isoverSorting;
            }
            // Placeholders in format must match args; string.Format throws if an index is past the
            // end of args.
            text.text = string.Format(format, args);

            if (!string.IsNullOrEmpty(okText))
            {
                buttonOkText.text = okText;
            }

            if (!string.IsNullOrEmpty(cancelText))
            {
                buttonCancelText.text = cancelText;
            }

            if (!string.IsNullOrEmpty(checkText))
            {
                checkBoxText.text = checkText;
            }

            // Loads the last stored choice for this type and prompt id.
            checkBox.isOn = Client.Utils.PlayerConfig.getOperate(type, promptId);
            
            _clickOK = clickOk;
            _clickCancel = clickCancel;
            _callBackArgs = callBackArgs;
        }
        /// <summary>
        /// 点击确定
        /// </summary>
        public void OnClickOK()
        {
            // bCallBack is reset only in initialize, so the first click wins and any later OK or
            // Cancel is ignored.
            if (bCallBack)
            {
                return;
            }
            bCallBack = true;

            // Storing needs a nonzero type and a real prompt id; Cancel never stores the check box
            // state.
            if (mType != 0 
                && -1 != mOperate)
            {
                Client.Utils.PlayerConfig.addOperate(mType, mOperate, checkBox.isOn);
            }

            if (_clickOK != null)
            {
                Client.Utils.Common.StartCoroutine(_clickOK(_callBackArgs));
            }

            Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.closeWindowObject(Client.Utils.WINDOWOBJECT_TYPE.MESSAGEBOXCHECKBOX, Client.Utils.SHOW_EFFECT.NONE, true);
        }

        public void OnClickCancel()
        {
            if (bCallBack)
            {
                return;
            }
            bCallBack = true;

            if (_clickCancel != null)
            {
                Client.Utils.Common.StartCoroutine(_clickCancel(_callBackArgs));
            }

            Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.closeWindowObject(Client.Utils.WINDOWOBJECT_TYPE.MESSAGEBOXCHECKBOX, Client.Utils.SHOW_EFFECT.NONE, true);
        }
    }
}
