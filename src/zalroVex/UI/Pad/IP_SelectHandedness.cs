/*
 * Popup that lets the current applying user choose a right-hand or left-hand club grip. The choice
 * is stored as the boolean grasp_ClubeStyle on that user's base info, with true meaning right
 * hand. Start pre-checks the right toggle when the stored flag is true. OK writes the toggle state
 * back, saves user data, then closes this popup and opens the student mode-type box, so the two
 * popups run in sequence.
 */
using Client.Utils;
using zalroVex.Data;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// 选择握杆方向 弹出框
    /// </summary>
    public class IP_SelectHandedness : MonoBehaviour
    {

        public Toggle leftToggle;
        public Toggle rightToggle;

        // Use this for initialization
        void Start()
        {
            UserInfo curUserInfo = Singleton<DataManager>.Instance.usersData.CurrentApplyUser;
            // When the flag is false nothing is set here, so the left toggle keeps whatever state
            // the prefab gave it.
            if (curUserInfo.userBaseInfo.grasp_ClubeStyle == true)        //右手握杆
            {
                rightToggle.isOn = true;
            }
        }

        public void OnClickOkButton()
        {
            // Any state other than the right toggle being checked, including neither toggle
            // checked, is saved as left hand.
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

            //关闭当前窗口，显示学生账户类型选择框
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SELECTHANDEDNESS, SHOW_EFFECT.NONE , true);

            Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_STUDENTMODETYPEBOX, SHOW_EFFECT.NONE, true, true);
        }

        public void OnClickCloseButton()
        {
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SELECTHANDEDNESS, SHOW_EFFECT.NONE, true);
        }
    }
}
