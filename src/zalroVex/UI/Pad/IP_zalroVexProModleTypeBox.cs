/*
 * Popup for choosing the body model type (full body, upper body, kinematic sequence or core) under
 * either the Sunshine skin or a dark skin. Start shows the panel that matches SkinManager's
 * current skin and points the four working toggle fields at that panel's serialized toggles, so
 * every later method acts on the visible set. InitModelType locks the options that the current
 * open-data type excludes and checks the toggle for the given model. OK maps the checked toggle to
 * ClientConfig.modelType, reinitialises sensors, saves the type to prefs, refreshes settings,
 * broadcasts a change and closes.
 */
using System;
using Client.Skin;
using Client.Utils;
using zalroVex.Data;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// 人体模型后脊椎弹出框
    /// </summary>
    public class IP_zalroVexProModleTypeBox : MonoBehaviour
    {
        /// <summary>
        /// 暗主题
        /// </summary>
        public GameObject dark_panel;
        /// <summary>
        /// 亮主题
        /// </summary>
        public GameObject light_panel;

        /// <summary>
        /// These working references are filled in Start from the light or dark set and stay null
        /// until then, so InitModelType and OnClickOkButton depend on Start having run first.
        /// </summary>
        private Toggle FullBodyTog;
        private Toggle UpperBodyTog;
        private Toggle KinematicSequenceTog;
        private Toggle CoreTog;


        [SerializeField]
        private Toggle FullBodyTog_light;
        [SerializeField]
        private Toggle UpperBodyTog_light;
        [SerializeField]
        private Toggle KinematicSequenceTog_light;
        [SerializeField]
        private Toggle CoreTog_light;
        [SerializeField]
        private Toggle FullBodyTog_dark;
        [SerializeField]
        private Toggle UpperBodyTog_dark;
        [SerializeField]
        private Toggle KinematicSequenceTog_dark;
        [SerializeField]
        private Toggle CoreTog_dark;
        // Use this for initialization
        void Start()
        {
            dark_panel.SetActive(SkinManager.instance.CurrentSkin != EnumSkinSetting.Sunshine);
            light_panel.SetActive(SkinManager.instance.CurrentSkin == EnumSkinSetting.Sunshine);

            // Every skin other than Sunshine uses the dark toggles, matching the panel shown.
            if (SkinManager.instance.CurrentSkin != EnumSkinSetting.Sunshine)
            {
                FullBodyTog = FullBodyTog_dark;
                KinematicSequenceTog = KinematicSequenceTog_dark;
                CoreTog = CoreTog_dark;
                UpperBodyTog = UpperBodyTog_dark;
            }
            else
            {
                FullBodyTog = FullBodyTog_light;
                KinematicSequenceTog = KinematicSequenceTog_light;
                CoreTog = CoreTog_light;
                UpperBodyTog = UpperBodyTog_light;
            }
            InitModelType(ClientConfig.modelType);
        }

        public void InitModelType(EnumModelType modelType)
        {
            // Blank data leaves only full body selectable, and Swing data disables only core. Any
            // other data type changes no interactable flags.
            switch (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType)
            {
                case OpenDataType.Blank:
                    UpperBodyTog.interactable = false;
                    KinematicSequenceTog.interactable = false;
                    CoreTog.interactable = false;
                    break;
                case OpenDataType.Swing:
                    CoreTog.interactable = false;
                    break;
            }
            // Example: a modelType of Spine checks the core toggle. A value outside these four
            // cases checks none.
            switch (modelType)
            {
                case EnumModelType.None:
                    FullBodyTog.isOn = true;
                    break;
                case EnumModelType.UpperBody:
                    UpperBodyTog.isOn = true;
                    break;
                case EnumModelType.KinematicSequence:
                    KinematicSequenceTog.isOn = true;
                    break;
                case EnumModelType.Spine:
                    CoreTog.isOn = true;
                    break;
            }
        }
        public void OnClickOkButton()
        {

            // Toggles are tested in a fixed order, so the first checked one wins. If none is
            // checked, ClientConfig.modelType keeps its previous value.
            if (FullBodyTog.isOn)
            {
                ClientConfig.modelType = EnumModelType.None;
            }
            else if (UpperBodyTog.isOn)
            {
                ClientConfig.modelType = EnumModelType.UpperBody;
            }
            else if (KinematicSequenceTog.isOn)
            {
                ClientConfig.modelType = EnumModelType.KinematicSequence;
            }
            else if (CoreTog.isOn)
            {
                ClientConfig.modelType = EnumModelType.Spine;
            }

            //pn
            Com.Torvafen.PNLibrary.PNLibManager.initForSensors();

            //传感器状态清0
            MonoSingleton<SenserManager>.Instance.ClearSenserState();

            // The scene model type is copied only after ClientConfig is final. The same value is
            // then saved under the ModelType key name that the student mode box also reads.
            MonoSingleton<SwingSceneContext>.Instance.currentModelType = ClientConfig.modelType;

            PlayerPrefs.SetInt("ModelType", (Int32)ClientConfig.modelType);

            Debug.Log("ModelType=" + PlayerPrefs.GetInt("ModelType"));

            // The settings page refresh and the broadcast both run before the popup closes. The
            // broadcast is sent even when no listener is registered.
            MonoSingleton<SettingControlProcess>.Instance.OnPageChange();

            Messenger.Broadcast("m_ui_evt_mainui_current_opendatatype_changed", MessengerMode.DONT_REQUIRE_LISTENER);

            // Closing goes through the same path as the close button.
            OnClickCloseButton();
        }

        public void OnClickCloseButton()
        {
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_ZALROVEXPROMODETYPEBOX, SHOW_EFFECT.NONE, true);
        }

    }
}
