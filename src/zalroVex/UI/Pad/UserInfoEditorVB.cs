/*
 * Fills the profile form from the user being edited and keeps the picked age, height, weight and
 * handicap groups in private fields until the user is saved. RefreshUI runs on enable and whenever
 * the edited user changes; a picker opens through OnClickSelectBodyOption, and its choice comes
 * back through SetBodyOptionValue. Saving checks the body sizes and, for a new student, the email.
 * It then sets the sync state, writes the form and the computed segment lengths into the user,
 * stores all users and announces the changed list.
 */
using System.Collections.Generic;
using System.Globalization;
using Client.Language;
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;
using zalroVex.Data;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// The profile editor of the Users page: shows UserContext.EidtUser (none: a new student),
    /// lets the coach edit names, email, gender, hand, the age/height/weight/handicap groups (picked
    /// in UserInfoPopWnd) and the height and wingspan the body sizes are calculated from, and saves.
    /// </summary>
    public class UserInfoEditorVB : MonoBehaviour
    {
        public RectTransform MainScrollView;
        public BaseInfoUI baseInfoUI;
        public PersonalInfoUI personalInfoUI;
        public InputField BodyHeightIpt;
        public InputField BodySwingspanIpt;
        public UserInfoPopWnd popWnd;

        public static string CurrentLanguage_AgeTitle { get { return LanguageCommon.GetValue("UserInfo.AgeTitle"); } }
        public static string CurrentLanguage_AgeUnit { get { return LanguageCommon.GetValue("UserInfo.AgeUnit"); } }
        public static string CurrentLanguage_HeightTitle { get { return LanguageCommon.GetValue("UserInfo.HeightTitle"); } }
        public static string CurrentLanguage_WeightTitle { get { return LanguageCommon.GetValue("UserInfo.WeightTitle"); } }
        public static string CurrentLanguage_HDCPTitle { get { return LanguageCommon.GetValue("UserInfo.HDCPTitle"); } }

        /// <summary>
        /// The groups' texts, one comma-separated list per picker kind (1 age, 2 height, 3 weight,
        /// 4 handicap), in the order of the group enums.
        /// </summary>
        private static readonly string[] GroupKeys = { null, "UserInfo.AgeGroups", "UserInfo.HeightGroups", "UserInfo.WeightGroups", "UserInfo.HDCPGroups" };

        /// <summary>
        /// editState is set from the edited user on each refresh and decides whether the email can
        /// be typed.
        /// </summary>
        private UserInfoEditState editState;
        /// <summary>
        /// The picked groups stay here between RefreshUI and saving, so a pick changes the shown
        /// text but not the user until OnClickSaveButton.
        /// </summary>
        private UserAgeGroup ageGroup;
        private UserHeightGroup heightGroup;
        private UserWeightGroup weightGroup;
        private UserHDCPGroup hdcpGroup;

        private void Awake()
        {
            // The listener is added in Awake and removed in OnDestroy, so the form follows the
            // edited user even while disabled, and the messenger never calls a destroyed editor.
            Messenger.AddListener(UserContext.M_EVT_USER_EIDT_CHANGED, RefreshUI);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener(UserContext.M_EVT_USER_EIDT_CHANGED, RefreshUI);
        }

        private void OnEnable()
        {
            // The form is redrawn each time it is shown, so unsaved edits from its last opening
            // are dropped.
            RefreshUI();
        }

        /// <summary>
        /// Sets the segment lengths from the height (head, neck, trunk, legs, heel, pelvis) and the
        /// wingspan (shoulder, arms, hands) by the BodyDataRatio fractions, to a tenth of a centimetre.
        /// </summary>
        public static void CalculateBodySizeByHeightWingspan(UserInfo user, float height, float wingspan)
        {
            // The user's BodyInfo is written in place; the measured height and wingspan are kept
            // beside the derived lengths so RefreshUI can show them again.
            BodyInfo body = user.bodyInfo;
            body.bodyHeightSkeleton = height;
            body.bodySwingspanSkeleton = wingspan;
            body.head = Length(height, BodyDataRatio.head);
            body.neck = Length(height, BodyDataRatio.Neck);
            body.body = Length(height, BodyDataRatio.Body);
            body.upperLeg = Length(height, BodyDataRatio.Thigh);
            body.lowerLeg = Length(height, BodyDataRatio.shin);
            body.heelHeight = Length(height, BodyDataRatio.HeelHeight);
            body.hipWidth = Length(height, BodyDataRatio.Pelvis);
            body.shoulderWidth = Length(wingspan, BodyDataRatio.Shoulder);
            body.upperArm = Length(wingspan, BodyDataRatio.UpperArm);
            body.foreArm = Length(wingspan, BodyDataRatio.Forearm);
            body.palm = Length(wingspan, BodyDataRatio.Palm);
        }

        private static float Length(float size, float ratio)
        {
            // The length is rounded to one decimal: a size of 172.3 with a fraction of 0.25 gives
            // 43.075, times ten 430.75, rounded 431, back to 43.1.
            return Mathf.Round(size * ratio * 10f) / 10f;
        }

        private static List<string> GroupTexts(int kind)
        {
            // GroupKeys has null at index 0, so kind must be 1 to 4; a picker's indexes are
            // positions in this split list.
            return new List<string>(LanguageCommon.GetValue(GroupKeys[kind]).Split(','));
        }

        /// <summary>
        /// Opens the picker of one kind (1 age, 2 height, 3 weight, 4 handicap).
        /// </summary>
        public void OnClickSelectBodyOption(int kind)
        {
            popWnd.gameObject.SetActive(true);
            List<string> texts = GroupTexts(kind);
            // Age alone goes to the picker as an index-to-text map; the other kinds pass their
            // texts, a one-item list holding an empty string, and the kind.
            if (kind == 1)
            {
                Dictionary<int, string> ages = new Dictionary<int, string>();
                for (int i = 0; i < texts.Count; i++)
                {
                    ages.Add(i, texts[i]);
                }
                popWnd.initializePopWnd(ages);
            }
            else
            {
                popWnd.initializePopWnd(texts, new List<string> { string.Empty }, kind);
            }
        }

        /// <summary>
        /// The choice of a picker: the index of a group of the kind.
        /// </summary>
        public void SetBodyOptionValue(int kind, int index)
        {
            if (kind == 1)
            {
                // The index is cast as it is, so it must be a position in the same list that
                // GroupTexts(kind) gave the picker.
                ageGroup = (UserAgeGroup)index;
            }
            else if (kind == 2)
            {
                heightGroup = (UserHeightGroup)index;
            }
            else if (kind == 3)
            {
                weightGroup = (UserWeightGroup)index;
            }
            else if (kind == 4)
            {
                hdcpGroup = (UserHDCPGroup)index;
            }
            ShowGroups();
        }

        private void ShowGroups()
        {
            ShowGroup(personalInfoUI.agelist, 1, (int)ageGroup);
            ShowGroup(personalInfoUI.HeightList, 2, (int)heightGroup);
            ShowGroup(personalInfoUI.weightList, 3, (int)weightGroup);
            ShowGroup(personalInfoUI.HDCPList, 4, (int)hdcpGroup);
        }

        private static void ShowGroup(GameObject list, int kind, int index)
        {
            List<string> texts = GroupTexts(kind);
            // A stored group beyond the localized list shows as empty text: index 5 against four
            // texts gives an empty label.
            list.GetComponentInChildren<Text>().text = index < texts.Count ? texts[index] : string.Empty;
        }

        public void RefreshUI()
        {
            UserInfo user = MonoSingleton<UserContext>.Instance.EidtUser;
            if (user == null)
            {
                // No edited user means a new student; this empty UserInfo only supplies the form's
                // defaults and is not stored here.
                editState = UserInfoEditState.NewStudent;
                MonoSingleton<UserContext>.Instance.CurrentUserEditType = UserEditEnum.Add;
                user = new UserInfo();
            }
            else
            {
                // Any stored type other than Student is edited as a coach.
                editState = user.userBaseInfo.userType == UserType.Student ? UserInfoEditState.Student : UserInfoEditState.Coach;
                MonoSingleton<UserContext>.Instance.CurrentUserEditType = UserEditEnum.Edit;
            }
            UserBaseInfo info = user.userBaseInfo;
            baseInfoUI.FirstNameIpt.text = info.firstName;
            baseInfoUI.LastNameIpt.text = info.lastName;
            baseInfoUI.EmailNameIpt.text = info.email;
            // A stored user's email is its id: only a new student's can be typed.
            baseInfoUI.EmailNameIpt.interactable = editState == UserInfoEditState.NewStudent;
            // A gender that is neither Male nor Female leaves both toggles off, and saving then
            // stores Male.
            personalInfoUI.genderMaleTog.isOn = info.gender == GenderEnum.Male;
            personalInfoUI.genderFemalTog.isOn = info.gender == GenderEnum.Female;
            personalInfoUI.HandRightTog.isOn = info.grasp_ClubeStyle;
            personalInfoUI.HandLeftTog.isOn = !info.grasp_ClubeStyle;
            ageGroup = info.userAgeEnum;
            heightGroup = info.userHeightEnum;
            weightGroup = info.userWeightEnum;
            hdcpGroup = info.userHDCPEnum;
            ShowGroups();
            // Invariant culture matches the parse in OnClickSaveButton, so a decimal point
            // round-trips under any device locale.
            BodyHeightIpt.text = user.bodyInfo.bodyHeightSkeleton.ToString(CultureInfo.InvariantCulture);
            BodySwingspanIpt.text = user.bodyInfo.bodySwingspanSkeleton.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Stores the form into the edited user, or into a new student of the signed-in coach, and
        /// saves the users. A new student needs an email no stored user has; the height and wingspan
        /// must be bodies (more than 50 cm), as the user merge requires.
        /// </summary>
        public void OnClickSaveButton()
        {
            DataManager dataManager = Singleton<DataManager>.Instance;
            UserInfo user = MonoSingleton<UserContext>.Instance.EidtUser;
            string email = baseInfoUI.EmailNameIpt.text.Trim();
            float height, wingspan;
            // This check runs before anything changes, so a bad size leaves the user list and the
            // edited user untouched; 50 or less, or text that is not a number with a point
            // decimal, is refused.
            if (!float.TryParse(BodyHeightIpt.text, NumberStyles.Float, CultureInfo.InvariantCulture, out height) || height <= 50
                || !float.TryParse(BodySwingspanIpt.text, NumberStyles.Float, CultureInfo.InvariantCulture, out wingspan) || wingspan <= 50)
            {
                MonoSingleton<LogManager>.Instance.warning("UserInfoEditorVB: height or wingspan is not a body size");
                return;
            }
            if (user == null)
            {
                // GetUserInfoByID returns the first user with a given email, so an empty or
                // duplicate email would make a user unreachable by its id.
                if (string.IsNullOrEmpty(email) || dataManager.usersData.GetUserInfoByID(email) != null)
                {
                    MonoSingleton<LogManager>.Instance.warning("UserInfoEditorVB: the email is empty or taken: " + email);
                    return;
                }
                user = new UserInfo();
                // A new student gets the default clubs, the Student type and the signed-in coach's
                // id as coachID before joining the list.
                user.bagInfo.CreateDefaultClubs();
                user.userBaseInfo.email = email;
                user.userBaseInfo.userType = UserType.Student;
                user.userBaseInfo.coachID = dataManager.usersData.CurrentUserID;
                dataManager.usersData.AddUser(user);
            }
            else if (user.syncVersion.state != SyncDataProcesState.ADD)
            {
                // A user still in ADD has not reached the server as an addition, so it stays ADD;
                // any other stored user becomes EDIT with a higher version number.
                user.syncVersion.state = SyncDataProcesState.EDIT;
                user.syncVersion.IncreaseVersionNumber();
            }
            // The email field is not read back for an existing user, so a stored user's id never
            // changes here.
            UserBaseInfo info = user.userBaseInfo;
            info.firstName = baseInfoUI.FirstNameIpt.text.Trim();
            info.lastName = baseInfoUI.LastNameIpt.text.Trim();
            // Gender comes from the female toggle and hand from the left toggle: left off means
            // right-handed.
            info.gender = personalInfoUI.genderFemalTog.isOn ? GenderEnum.Female : GenderEnum.Male;
            info.grasp_ClubeStyle = !personalInfoUI.HandLeftTog.isOn;
            info.userAgeEnum = ageGroup;
            info.userHeightEnum = heightGroup;
            info.userWeightEnum = weightGroup;
            info.userHDCPEnum = hdcpGroup;
            // Age, height and handicap also keep the picked group's text in the current language;
            // weight keeps only its enum.
            info.userAge = GroupTexts(1)[(int)ageGroup];
            info.userHeight = GroupTexts(2)[(int)heightGroup];
            info.userHDCP = GroupTexts(4)[(int)hdcpGroup];
            CalculateBodySizeByHeightWingspan(user, height, wingspan);
            dataManager.SaveUserData();
            // The list broadcast may go out with no listener. Setting EidtUser makes a just-added
            // student the edited user, so a second save edits that student instead of adding
            // another.
            Messenger.Broadcast(UserContext.M_EVT_USER_LIST_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
            MonoSingleton<UserContext>.Instance.EidtUser = user;
        }
    }
}
