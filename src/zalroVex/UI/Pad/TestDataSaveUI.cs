/*
 * Runs the dialog that records a pass/fail flag and a comment for a test result. Start fills the
 * toggles and the comment field from CommentTagMag's current entry. If that read fails, it falls
 * back to pass with an empty comment. The pass/fail toggles are shown only for test ID 5. OK
 * either saves a new result through PeopleMag or edits the current entry and writes it with
 * WriteTestMapping. It then clears the current entry, hides the keyboard and closes the window.
 */
using System;
using Client.Utils;
using zalroVex.Data;

using UnityEngine;
using UnityEngine.UI;



namespace zalroVex.UI.Pad
{
    public class TestDataSaveUI : MonoBehaviour
    {

        public bool isPass = false;
        public InputField commentsInput;
        public Toggle PassTog;
        public Toggle FailTog;

        [SerializeField]
        public GameObject commentTitleLabel;


        // Use this for initialization
        void Start()
        {
            // A null currentTestHitConfigData makes the field access throw. The catch then sets
            // Pass on, Fail off and an empty comment.
            try
            {
                isPass = MonoSingleton<CommentTagMag>.Instance.currentTestHitConfigData.isPass;
                // Both branches set the same values, so Fail always shows the opposite of Pass.
                if (isPass)
                {
                    PassTog.isOn = isPass;
                    FailTog.isOn = !isPass;

                }
                else
                {
                    PassTog.isOn = isPass;
                    FailTog.isOn = !isPass;
                }
                commentsInput.text = MonoSingleton<CommentTagMag>.Instance.currentTestHitConfigData.comment;
                commentsInput.text = MonoSingleton<CommentTagMag>.Instance.currentTestHitConfigData.comment;
            }
            catch (Exception)
            {
                PassTog.isOn = true;
                FailTog.isOn = false;
                commentsInput.text = string.Empty;
            }
            // Other tests hide the toggles, yet OnClickOkButton still reads PassTog.isOn for them,
            // whatever Start left it at.
            if (PeopleMag.CurrentPeolpe.CurrentTestConfigData.testID == 5)
            {
                PassTog.gameObject.SetActive(true);
                FailTog.gameObject.SetActive(true);
                if (commentTitleLabel != null)
                {
                }

            }
            else
            {
                PassTog.gameObject.SetActive(false);
                FailTog.gameObject.SetActive(false);
                if (commentTitleLabel != null)
                {
                }
            }
            // Selecting the comment field calls InputSelect, which opens the on-screen keyboard.
            EventTriggerListener.Get(commentsInput.gameObject).onSelect = InputSelect;
        }


        /// <summary>
        /// OnClickOkButton overwrites this field from PassTog.isOn, so the toggle state at OK time
        /// is what gets saved.
        /// </summary>
        public void OnChangePassToggle(bool isPass)
        {
            this.isPass = isPass;
        }

        public void OnClickCloseButton()
        {
           // Closing saves nothing and, unlike OK, leaves currentTestHitConfigData set.
           Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_TESTDATACOMMENTWINDOW,SHOW_EFFECT.NONE,true);
            if (MonoSingleton<WindowsPanelContext>.Instance.currentPanel == WinPanelType.None)
            {
                Messenger.Broadcast("m_ui_evt_current_panel_changed", MessengerMode.DONT_REQUIRE_LISTENER);
            }
            KeyBoardManager.instance.callKeyBoardBtn(false, null);
        }

        public void OnClickOkButton()
        {
            isPass = PassTog.isOn;
            // On the Swing page with no current entry, a new result is saved. On the Review page,
            // or on Swing showing Screens data with an entry, the entry is edited and written. Any
            // other case saves nothing but still closes.
            if(MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<CommentTagMag>.Instance.currentTestHitConfigData == null)
            {
                MonoSingleton<PeopleMag>.Instance.SaveTestData(isPass, commentsInput.text);
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review||(MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens && MonoSingleton<CommentTagMag>.Instance.currentTestHitConfigData != null))
            {
                MonoSingleton<CommentTagMag>.Instance.currentTestHitConfigData.comment = commentsInput.text;
                MonoSingleton<CommentTagMag>.Instance.currentTestHitConfigData.isPass = isPass;
                Singleton<DataManager>.Instance.WriteTestMapping(MonoSingleton<CommentTagMag>.Instance.currentTestHitConfigData);
                if (MonoSingleton<WindowsPanelContext>.Instance.currentPanel != WinPanelType.None) MonoSingleton<WindowsPanelContext>.Instance.currentPanel = WinPanelType.None;
            }
            // Cleared in every case, so the next Start falls into the catch defaults unless a
            // caller sets an entry again.
            MonoSingleton<CommentTagMag>.Instance.currentTestHitConfigData = null;
            KeyBoardManager.instance.callKeyBoardBtn(false, null);
            Singleton<ApplicationUI>.Instance.closeWindowObject (WINDOWOBJECT_TYPE.IP_TESTDATACOMMENTWINDOW, SHOW_EFFECT.ZOOM, true);

        }

        public void InputSelect(GameObject go)
        {
            KeyBoardManager.instance.callKeyBoardBtn(true, go);
            // Moves the dialog to local (0, 140, 0) while the keyboard is open. Nothing in this
            // class moves it back.
            this.transform.localPosition = new Vector3(0, 140, 0);

        }
    }
}
