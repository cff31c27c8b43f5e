/*
 * Popup that sets the grip hand and the sensor wearing mode (left arm, right arm or core) for a
 * student account, then hands off to the connection help tips. Start restores the UI from the
 * user's grip flag and from the ModelType and Perfs_Wear_Mode prefs. OK writes the choice to the
 * user record, the static ClientConfig fields and the prefs. It then reinitialises the sensor
 * library, clears sensor state, updates the swing scene and main UI, and swaps this popup for the
 * help tips window.
 */
using Client.Utils;
using zalroVex.Data;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// 学生账号类型选择  弹出框 (左臂/右臂 躯干)
    /// </summary>
    public class IP_StudentModleTypeBox : MonoBehaviour
    {
        public Toggle leftArmToggle;
        public Toggle rightArmToggle;
        public Toggle coreToggle;

        public Toggle leftToggle;
        public Toggle rightToggle;
        // Use this for initialization
        void Start()
        {
            UserInfo curUserInfo = Singleton<DataManager>.Instance.usersData.CurrentApplyUser;
            if (curUserInfo.userBaseInfo.grasp_ClubeStyle == true)        //右手握杆
            {
                rightToggle.isOn = true;
            }
            else
            {
                leftToggle.isOn = true;
            }

            int modelType = PlayerPrefsUtils.ReadIntegerFromPref("ModelType");
            // A value of -1 is treated as no stored choice, which leaves all three mode toggles as
            // the prefab set them.
            if (modelType != -1)
            {
                EnumModelType type = (EnumModelType)modelType;
                if (type == EnumModelType.KinematicSequence)
                {
                    int wearMode = PlayerPrefsUtils.ReadIntegerFromPref("Perfs_Wear_Mode");
                    // Under a kinematic-sequence model, wear mode 1 selects the left arm and any
                    // other saved number selects the right arm. When no wear mode is stored, left
                    // arm is the default.
                    if (wearMode != -1)
                    {
                        if (wearMode == 1)
                        {
                            leftArmToggle.isOn = true;
                        }
                        else
                        {
                            rightArmToggle.isOn = true;
                        }
                    }
                    else
                    {
                        leftArmToggle.isOn = true;
                    }
                }
                else if (type == EnumModelType.Spine)
                {
                    coreToggle.isOn = true;
                }
            }
        }

        public void OnClickOkButton()
        {
            if (this.rightToggle.isOn)
            {
                Singleton<DataManager>.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle = true;        //右手握杆
            }
            else
            {
                Singleton<DataManager>.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle = false;        //左手握杆
            }
            //保存

            Singleton<DataManager>.Instance.SaveUserData();
            // The core toggle takes precedence over the arm toggles. In that case
            // ClientConfig.wearMode keeps its previous value, yet it is still written to prefs
            // below.
            if (coreToggle.isOn)
            {
                ClientConfig.modelType = EnumModelType.Spine;
            }
            else
            {
                if (leftArmToggle.isOn)
                {
                    ClientConfig.wearMode = EnumWearMode.UpperBody_Left;
                }
                else
                {
                    ClientConfig.wearMode = EnumWearMode.UpperBody_Right;
                }
                ClientConfig.modelType = EnumModelType.KinematicSequence;
            }
            // Both prefs are written after ClientConfig is updated, so the next Start restores
            // this choice as the enums' integer values.
            PlayerPrefsUtils.WriteIntegerToPref("ModelType", (int)ClientConfig.modelType);

            PlayerPrefsUtils.WriteIntegerToPref("Perfs_Wear_Mode", (int)ClientConfig.wearMode);
            //往pn驱动传mode信息

            Com.Torvafen.PNLibrary.PNLibManager.initForSensors();

            // This runs after the sensor library call just above, so sensor state is reset once
            // the new mode is already in ClientConfig.
            MonoSingleton<SenserManager>.Instance.ClearSenserState();

            // The swing scene's model type mirrors the ClientConfig.modelType set above: Spine for
            // core, otherwise KinematicSequence.
            if (coreToggle.isOn)
            {
                MonoSingleton<SwingSceneContext>.Instance.currentModelType = EnumModelType.Spine;
            }
            else
            {
                MonoSingleton<SwingSceneContext>.Instance.currentModelType = EnumModelType.KinematicSequence;
            }

            MonoSingleton<MainUIContext>.Instance.CurrentHandedness(Singleton<DataManager>.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle);
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_STUDENTMODETYPEBOX, SHOW_EFFECT.NONE , true);

            // The generic overload returns the help tips controller. The two static flags are set
            // before RefreshUI, so the connect tips are drawn with them already in place.
            HelpTipsController helpTips = Singleton<ApplicationUI>.Instance.openWindowObject<HelpTipsController>(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.NONE, false, true);
            HelpTipsController.isShowAgainToggle = false;
            CheckSenserStateController.isConnSuccessCabri = true;
            helpTips.RefreshUI(TipsTypeEnum.Connect);
        }

        public void OnClickCloseButton()
        {
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_STUDENTMODETYPEBOX, SHOW_EFFECT.ZOOM, true);
        }

    }
}
