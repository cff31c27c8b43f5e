/*
 * Builds a club-selection popup and writes the chosen club into the current user's bag. Initialize
 * puts the four category toggles into parentGroup and every club toggle into childrenGroup. It
 * tints each club toggle, adds a skin-color component to its label and switches on the toggle
 * whose name prefix matches the bag's current club number. When a club toggle is clicked,
 * toggleChange switches on that club's category header and parses the club number from the
 * toggle's name. It then stores the number in the bag and broadcasts a change event.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Client.Utils;
using zalroVex.Data;
using Client.Skin;
namespace zalroVex.UI.Pad
{
    public class ClubSettingController : MonoBehaviour
    {

        /// <summary>
        /// Event name broadcast after the current club changes. It is sent with
        /// DONT_REQUIRE_LISTENER, so no subscriber has to exist.
        /// </summary>
        public const string M_UI_EVT_CURRENT_APPLAYCLUB_CHANGED = "m_ui_evt_currentApplyClub_changed";

        public Transform woodOptions;
        public Transform IronOptions;
        public Transform HyBridOptions;
        public Transform WedgeOpetions;
        public Toggle Woodtg;
        public Toggle Irontg;
        public Toggle HyBridtg;
        public Toggle Wedgetg;
        public ToggleGroup parentGroup;
        public ToggleGroup childrenGroup;
        void Start()
        {
            Initialize();
        }

        void Initialize()
        {
            // Category toggles share parentGroup and club toggles share childrenGroup, so the
            // groups keep one category header and one club selected at a time.
            Woodtg.group = parentGroup;
            Irontg.group = parentGroup;
            HyBridtg.group = parentGroup;
            Wedgetg.group = parentGroup;

            // Number of the user's current club. The club toggle whose name prefix parses to this
            // number starts switched on.
            int clubNum = Singleton<DataManager>.Instance.CurrentApplyUser.bagInfo.GetCurrentClubNum();
            Color currentColor = new Color(0, 0.70980394f, 0.67058825f);
            foreach (Transform trs in woodOptions)
            {
                var tg = trs.GetComponent<Toggle>();
                // Wood names carry a one-digit prefix and the other categories two digits. A child
                // named '3...' under woods parses to 3, and one named '07...' under irons parses
                // to 7. int.Parse throws FormatException for a non-digit prefix, which stops the
                // rest of Initialize.
                int i = int.Parse(tg.gameObject.name.Substring(0, 1));
                if (i == clubNum)
                { tg.isOn = true; }
                tg.group = childrenGroup;
                tg.graphic.color = currentColor;
                // Each club toggle needs a child named Label; otherwise FindChild returns null and
                // the AddComponent call throws. Initialize runs only from Start, so the skin
                // component is added once per toggle.
                tg.gameObject.transform.FindChild("Label").gameObject.AddComponent<UISkinColor>().key = "Common.PopWndUI.PlainTxt";

            }
            foreach (Transform trs in IronOptions)
            {
                var tg = trs.GetComponent<Toggle>();
                int i = int.Parse(tg.gameObject.name.Substring(0, 2));
                if (i == clubNum)
                { tg.isOn = true; }
                tg.group = childrenGroup;
                tg.graphic.color = currentColor;
                tg.gameObject.transform.FindChild("Label").gameObject.AddComponent<UISkinColor>().key = "Common.PopWndUI.PlainTxt";
            }
            foreach (Transform trs in HyBridOptions)
            {
                var tg = trs.GetComponent<Toggle>();
                int i = int.Parse(tg.gameObject.name.Substring(0, 2));
                if (i == clubNum)
                { tg.isOn = true; }
                tg.group = childrenGroup;
                tg.graphic.color = currentColor;
                tg.gameObject.transform.FindChild("Label").gameObject.AddComponent<UISkinColor>().key = "Common.PopWndUI.PlainTxt";
            }
            foreach (Transform trs in WedgeOpetions)
            {
                var tg = trs.GetComponent<Toggle>();
                int i = int.Parse(tg.gameObject.name.Substring(0, 2));
                if (i == clubNum)
                { tg.isOn = true; }
                tg.group = childrenGroup;
                tg.graphic.color = currentColor;
                tg.gameObject.transform.FindChild("Label").gameObject.AddComponent<UISkinColor>().key = "Common.PopWndUI.PlainTxt";
            }


        }

        //关闭按钮
        public void CloseClubSetting()
        {
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SELECTCLUB, SHOW_EFFECT.ZOOM, true);
        }
        //点击Toggle组里的toggle后切换 title
        public void toggleChange(GameObject go)
        {
            // Expects a club toggle whose parent is named Woods, Irons, Hybrids or Wedges. The
            // parent name selects the category header and the prefix length used to parse the club
            // number.
            string toggleGrop = go.transform.parent.name;

            if (toggleGrop.Equals("Woods"))
            {
                Woodtg.isOn = true;
            }
            else if (toggleGrop.Equals("Irons"))
            {
                Irontg.isOn = true;

            }
            else if (toggleGrop.Equals("Hybrids"))
            {
                HyBridtg.isOn = true;
            }
            else if (toggleGrop.Equals("Wedges"))
            {
                Wedgetg.isOn = true;
            }

            // A parent with any other name still falls through to the two-digit parse. Only a
            // number above zero updates the bag and broadcasts, so a '00' prefix changes nothing.
            int clubNum = -1;
            if (toggleGrop.Equals("Woods"))
            {
                clubNum = int.Parse(go.name.Substring(0, 1));
            }
            else
            {
                clubNum = int.Parse(go.name.Substring(0, 2));
            }
            if (clubNum > 0)
            {
                // The bag is updated before the broadcast, so listeners that read the current club
                // see the new selection.
                Singleton<DataManager>.Instance.CurrentApplyUser.bagInfo.setCurrentClubByClubNum(clubNum);
                string currentClubName = Singleton<DataManager>.Instance.CurrentApplyUser.bagInfo.GetCurrentClubName();
                Messenger.Broadcast(M_UI_EVT_CURRENT_APPLAYCLUB_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
            }


        }
    }
}
