/*
 * Shows one of four help panels chosen by TipsTypeEnum and sends its buttons on to other windows
 * through ApplicationUI. RefreshUI has to run first, because it stores tipsType, and
 * OnClickOkButton and CancleHeleTips branch on that stored value. The calibration panel reads the
 * current language, the axis mode in WindowsPanelContext and the hub version's ctrl value to
 * decide what to show. The quick and advanced calibration buttons check the connection first. They
 * then write isNewCalibrateMode and tempSenserAxisMode into WindowsPanelContext before opening the
 * calibration window.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Client.Utils;
using Client.Language;
using Com.Torvafen.PNSerialPort;

namespace zalroVex.UI.Pad
{
    public class HelpTipsController : MonoBehaviour
    {
        [SerializeField]
        private GameObject clubHelpPanel;
        [SerializeField]
        private GameObject selectUserPanel;
        [SerializeField]
        private GameObject connectPanel;
        [SerializeField]
        private GameObject calibrationPanel;
        [SerializeField]
        private GameObject toggleGameObject;
        [SerializeField]
        private GameObject okButtonGameObject;
        [SerializeField]
        private GameObject CalibrationImgChs;
        [SerializeField]
        private GameObject CalibrationImgEn;
        /// <summary>
        /// Set only by RefreshUI; until that runs, the button callbacks compare against the enum's
        /// default value.
        /// </summary>
        private TipsTypeEnum tipsType;
        [SerializeField]
        private GameObject AdvanceCalibrationBtn;
        [SerializeField]
        private GameObject QuickCalibrationBtn;
        [SerializeField]
        private Toggle AxisModleToggle;
        /// <summary>
        /// Static, so it is shared by every instance. When it is false, the next Connect refresh
        /// hides the toggle once and sets the flag back to true, so it suppresses only a single
        /// showing.
        /// </summary>
        public static bool isShowAgainToggle = true;

        #region Public Method
        //刷新UI
        public void RefreshUI(TipsTypeEnum _tipsType)
        {
            // Everything is reset first so only the branch below decides what is visible. A
            // tipsType matching none of the four branches leaves all panels hidden, with the
            // toggle and OK button shown.
            clubHelpPanel.SetActive(false);
            selectUserPanel.SetActive(false);
            connectPanel.SetActive(false);
            calibrationPanel.SetActive(false);
            toggleGameObject.SetActive(true);
            okButtonGameObject.SetActive(true);
            tipsType = _tipsType;
            if (tipsType == TipsTypeEnum.Club)
            {
                clubHelpPanel.SetActive(true);
            }
            else if (tipsType == TipsTypeEnum.UserSelect)
            {
                selectUserPanel.SetActive(true);
            }
            else if (tipsType == TipsTypeEnum.Connect)
            {
                if (!isShowAgainToggle)
                {
                    toggleGameObject.SetActive(false);
                    isShowAgainToggle = true;
                }
                connectPanel.SetActive(true);
            }
            else if (tipsType == TipsTypeEnum.Calibration)
            {
                toggleGameObject.SetActive(false);
                calibrationPanel.SetActive(true);
                okButtonGameObject.SetActive(false);
                // Six turns the axis toggle on below; any other mode, for example Nine, turns it
                // off.
                bool _isChooseAxisMode = WindowsPanelContext.Instance.currentToggleSenserAxisMode == EnmSenserAxisMode.Six ? true : false;
                // Each image is shown only for its own language, so any language other than these
                // two leaves both images hidden.
                CalibrationImgChs.gameObject.SetActive(LocalLanguage.instance.CurrentLanguage == EnumLanguage.Chinese);
                CalibrationImgEn.gameObject.SetActive(LocalLanguage.instance.CurrentLanguage == EnumLanguage.English);


                AxisModleToggle.isOn = _isChooseAxisMode;
                // In this branch the quick button is always shown and the advanced button always
                // hidden.
                QuickCalibrationBtn.gameObject.SetActive(true);
                AdvanceCalibrationBtn.SetActive(false);

                HubVersion _hubVersion = SenserManager.Instance.GetHubVersion();
                // The axis toggle is visible only when ctrl is exactly 1; 0, 2 or any other value
                // hides it.
                if (_hubVersion.appVer.ctrl == 1)
                {
                    AxisModleToggle.gameObject.SetActive(true);
                }
                else
                {
                    AxisModleToggle.gameObject.SetActive(false);
                }

                // For these two model types the advanced button is disabled and its label greyed.
                // Other types keep whatever interactable state the button already had;
                // CancleHeleTips can set it back to true.
                if (ClientConfig.modelType == EnumModelType.KinematicSequence || ClientConfig.modelType == EnumModelType.Spine)
                {
                    AdvanceCalibrationBtn.gameObject.GetComponent<Button>().interactable = false;
                    AdvanceCalibrationBtn.transform.GetComponentInChildren<Text>().color = Color.gray;
                }
            }

        }
        #endregion
        #region Button CallBack
        public void OnClickCloseButton()
        {
            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true);
        }
        public void OnClickOkButton()
        {
            // Club and UserSelect swap the help window for their selection window. Connect opens
            // the sensor check window with no effect and leaves the help window open.
            if (tipsType == TipsTypeEnum.Club)
            {
                //打开选择俱乐部窗口
                ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTCLUB, SHOW_EFFECT.ZOOM, true, true);
                //关闭帮助提示窗口
                ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true);
            }
            else if (tipsType == TipsTypeEnum.UserSelect)
            {
                //打开选择用户窗口
                ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTUSER, SHOW_EFFECT.ZOOM, true, true);
                //关闭帮助提示窗口
                ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true);
            }
            else if (tipsType == TipsTypeEnum.Connect)
            {
                //打开连接窗口
                ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_CHECKSENSER, SHOW_EFFECT.NONE, false, true);
            }
            else if (tipsType == TipsTypeEnum.Calibration)
            {
                // Prompt 5010 is shown when not connected. In both cases the help window is closed
                // afterwards.
                if (SenserManager.Instance.currentConnectionStatus != EnumConnectionStatus.Connect)
                {
                    PromptManager.Instance.ShowPrompt(5010);
                }
                else
                {
                    ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_CALIBRATATION, SHOW_EFFECT.ZOOM, true, true);
                }

                ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true);
            }
        }

        public void OnClickQuikeButton()
        {
            if (SenserManager.Instance.currentConnectionStatus != EnumConnectionStatus.Connect)
            {
                PromptManager.Instance.ShowPrompt(5010);
            }
            else
            {
                // Data collection is stopped before a new axis mode is staged when the context
                // asks for axis mode.
                if (WindowsPanelContext.Instance.isNeedAxisMode == true)
                {
                    SenserManager.Instance.StopDataCollecting(true, true);
                }

                // False marks the quick calibration path; OnClickAdwanceButton sets true for the
                // advanced one.
                WindowsPanelContext.Instance.isNewCalibrateMode = false;
                // Toggle on stages Six, toggle off stages Nine.
                WindowsPanelContext.Instance.tempSenserAxisMode = AxisModleToggle.isOn == true ? EnmSenserAxisMode.Six : EnmSenserAxisMode.Nine;

                ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_CALIBRATATION, SHOW_EFFECT.ZOOM, true, true);
            }

            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true);
        }

        public void OnClickAdwanceButton()
        {
            if (SenserManager.Instance.currentConnectionStatus != EnumConnectionStatus.Connect)
            {
                PromptManager.Instance.ShowPrompt(5010);
            }
            else
            {
                if (WindowsPanelContext.Instance.isNeedAxisMode == true)
                {
                    SenserManager.Instance.StopDataCollecting(true, true);
                }

                WindowsPanelContext.Instance.isNewCalibrateMode = true;
                WindowsPanelContext.Instance.tempSenserAxisMode = AxisModleToggle.isOn == true ? EnmSenserAxisMode.Six : EnmSenserAxisMode.Nine;

                ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_CALIBRATATION, SHOW_EFFECT.ZOOM, true, true);
            }

            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true);
        }

        /// <summary>
        /// When isTrue is set, one flag in PlayerContext.ishows is written per type, at index 0 to
        /// 3 in enum order. Calibration writes true where the other three write false. The axis
        /// toggle check below runs whether or not isTrue is set.
        /// </summary>
        public void CancleHeleTips(bool isTrue)
        {
            if (isTrue)
            {
                if (tipsType == TipsTypeEnum.Club)
                {
                    PlayerContext.Instance.ishows[0] = false;
                }
                else if (tipsType == TipsTypeEnum.UserSelect)
                {
                    PlayerContext.Instance.ishows[1] = false;
                }
                else if (tipsType == TipsTypeEnum.Connect)
                {
                    PlayerContext.Instance.ishows[2] = false;

                }
                else if (tipsType == TipsTypeEnum.Calibration)
                {
                    PlayerContext.Instance.ishows[3] = true;

                }

            }

            if (AxisModleToggle.isOn == true)
            {

                HubVersion _hubVersion = SenserManager.Instance.GetHubVersion();

                // The six-axis toggle is refused only when the hub reports a valid version with
                // ctrl below 1. In that case prompt 5051 is shown and the toggle is switched off.
                // An invalid version lets it stay on and disables the advanced button instead.
                if (_hubVersion.appVer.isValidVersion() && _hubVersion.appVer.ctrl < 1)
                {
                    PromptManager.Instance.ShowPrompt(5051);
                    AxisModleToggle.isOn = false;
                }
                else {
                    AdvanceCalibrationBtn.gameObject.GetComponent<Button>().interactable = false;
                }
            }
            else if (ClientConfig.modelType != EnumModelType.KinematicSequence && ClientConfig.modelType != EnumModelType.Spine)
            {
                AdvanceCalibrationBtn.gameObject.GetComponent<Button>().interactable = true;
            }
        }
        #endregion
    }
}
