/*
 * Drives the running program with StartTests' scripted commands (click, type, set, send, show,
 * frames) and checks the Users page, the player and club pickers and the handedness and model
 * dialogs. Results are read back from DataManager's users, from the scene's Text components and
 * from PlayerPrefs. Each test that needs the UI gets a Session from StartTests.StartProgram. Row
 * finds a list row by its visible text, and SceneText.PathOf turns that row back into a path the
 * click command accepts. The body-size test calls the static calculation directly and never starts
 * the program, yet Dispose still ends it.
 */
using System.Linq;
using Client.Utils;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zalroVex;
using zalroVex.Data;
using zalroVex.UI.Pad;

namespace zalroVexPro.Tests
{
    public class UsersPageTests : System.IDisposable
    {
        public void Dispose()
        {
            // xUnit builds a new instance for each test and disposes it afterwards, so the program
            // is ended after every test in this class.
            StartTests.EndProgram();
        }

        /// <summary>
        /// Shared prefix for the user editor's fields. A command appends the field path, for
        /// example Editor + "FirstName/Input".
        /// </summary>
        const string Editor = "EditInfoUI/MainScrollView/";

        // The row of a list (children of the object at the path) whose texts hold the text.
        static GameObject Row(string list, string text)
        {
            // The true argument includes inactive Text components, so a row the search has hidden
            // is still found and its activeSelf can be checked. The parent of the first matching
            // label is returned. The result is null when no label matches, which is how the
            // deletion is checked further down.
            return SceneText.Find(list).GetComponentsInChildren<Text>(true).Where(t => t.text == text)
                .Select(t => t.transform.parent.gameObject).FirstOrDefault();
        }

        [Fact]
        public void TheUsersPageAddsSearchesEditsAndDeletesAStudent()
        {
            // Typing the email also sets the user's id: the record is fetched below by that same
            // email.
            Session session = StartTests.StartProgram();
            // The Users tab's own handler: TopMenuController.Start hides the tab, as written.
            StartTests.Run(session, "send \"TopMenuUI(Clone)\" OnClickUsersButton true", "click SearchUI/AddUser",
                "type " + Editor + "FirstName/Input Anna", "type " + Editor + "LastName/Input Smith",
                "type " + Editor + "Email/Input anna@users.example", "set " + Editor + "Gender/Female on",
                "click " + Editor + "Age", "click PopWnd/Grid/3",
                "type " + Editor + "BodyHeight/Input 170", "type " + Editor + "BodyWingspan/Input 168", "click " + Editor + "Save");

            // Reading the record back through DataManager checks what Save stored, not just what
            // the form shows.
            UserInfo anna = DataManager.Instance.ReadUsersData().GetUserInfoByID("anna@users.example");
            Assert.Equal("Smith", anna.userBaseInfo.lastName);
            Assert.Equal(GenderEnum.Female, anna.userBaseInfo.gender);
            // The Age field opens a popup grid, and clicking its cell "3" is expected to give
            // AgeGroup4.
            Assert.Equal(UserAgeGroup.AgeGroup4, anna.userBaseInfo.userAgeEnum);
            // The form never sets a user type, so Student is the type a user added here ends up
            // with.
            Assert.Equal(UserType.Student, anna.userBaseInfo.userType);
            Assert.Equal(170f, anna.bodyInfo.bodyHeightSkeleton);
            // Head and upper arm are never typed. They are derived from height 170 and wingspan
            // 168 and compared to three decimal places.
            Assert.Equal(15.1f, anna.bodyInfo.head, 3);
            Assert.Equal(25.2f, anna.bodyInfo.upperArm, 3);
            Assert.NotEmpty(anna.bagInfo.clubs);
            // The row's label joins the first and last names with a space.
            Assert.NotNull(Row("SearchUI/Scroll/userGrid", "Anna Smith"));

            // A non-matching search leaves the row in the grid but deactivates it.
            StartTests.Run(session, "type SearchUI/searchInput bob");
            Assert.False(Row("SearchUI/Scroll/userGrid", "Anna Smith").activeSelf);
            // The empty quoted argument clears the search box, which makes the row active again.
            StartTests.Run(session, "type SearchUI/searchInput \"\"");
            Assert.True(Row("SearchUI/Scroll/userGrid", "Anna Smith").activeSelf);

            // Chosen from the list, the student's profile is edited in place.
            string row = SceneText.PathOf(Row("SearchUI/Scroll/userGrid", "Anna Smith"));
            // Only the first name changes. The email stays the same, so the same record is read
            // back on the next line.
            StartTests.Run(session, "click \"" + row + "\"", "type " + Editor + "FirstName/Input Anne", "click " + Editor + "Save");
            Assert.Equal("Anne", DataManager.Instance.ReadUsersData().GetUserInfoByID("anna@users.example").userBaseInfo.firstName);
            // The label now reads with the new first name, so the row is looked up again by that
            // text.
            row = SceneText.PathOf(Row("SearchUI/Scroll/userGrid", "Anne Smith"));
            // Run returns the output of the show command, which quotes the confirm box's text. The
            // two frames after OK give the list time to refresh before the row is checked.
            string shown = StartTests.Run(session, "click \"" + row + "\"", "click \"" + row + "/delObject\"",
                "show IP_MessageBox2Button/panel/text", "click IP_MessageBox2Button/panel/OK", "frames 2");
            Assert.Contains("\"Delete it?\"", shown);
            Assert.Null(Row("SearchUI/Scroll/userGrid", "Anne Smith"));
            // The row is gone, but the record is still there with its sync state set to DELETE.
            Assert.Equal(SyncDataProcesState.DELETE, DataManager.Instance.ReadUsersData().GetUserInfoByID("anna@users.example").syncVersion.state);
        }

        [Fact]
        public void ChoosingThePlayerAndTheClubChangesThemAndTellsTheScreens()
        {
            Session session = StartTests.StartProgram();
            // AddStudent goes through the session and returns the stored UserInfo, so a change to
            // it can be checked on the object directly.
            UserInfo bob = StartTests.AddStudent(session, "Bob", "bob@users.example");
            // Counters for the two Messenger broadcasts. The listeners are removed again before
            // the asserts, so the counts cover only the window's clicks.
            int playerEvents = 0, clubEvents = 0;
            Callback onPlayer = () => playerEvents++, onClub = () => clubEvents++;
            Messenger.AddListener(UserContext.M_EVT_CURRENT_APPlY_USER_ID_CHANGED, onPlayer);
            Messenger.AddListener(ClubSettingController.M_UI_EVT_CURRENT_APPLAYCLUB_CHANGED, onClub);

            // As the player panel's club button does for a coach on the Swing page: the player first, then the club.
            ApplicationUI.Instance.openWindowObject<SelectUserController>(WINDOWOBJECT_TYPE.IP_SELECTUSER, SHOW_EFFECT.ZOOM, true, true).setNeedOpenClubWnd(true);
            // Two frames let the window build its player grid before the row is looked up.
            session.RunFrames(2);
            // The player row is found by the email in its label. Because of
            // setNeedOpenClubWnd(true), picking the player leads on to the club window, where
            // Irons/07 is clicked.
            StartTests.Run(session, "click \"" + SceneText.PathOf(Row("PlayerSelect/panel/Grid", "bob@users.example")) + "\"", "frames 2",
                "click ClubWindow/panel/Irons/07", "frames 2");
            Messenger.RemoveListener(UserContext.M_EVT_CURRENT_APPlY_USER_ID_CHANGED, onPlayer);
            Messenger.RemoveListener(ClubSettingController.M_UI_EVT_CURRENT_APPLAYCLUB_CHANGED, onClub);

            Assert.Equal("bob@users.example", DataManager.Instance.usersData.CurrentApplyUserID);
            // The player change must be broadcast exactly once.
            Assert.Equal(1, playerEvents);
            Assert.Equal(7, bob.bagInfo.GetCurrentClubNum());
            // For the club, only at least one broadcast is required.
            Assert.True(clubEvents > 0);
        }

        [Fact]
        public void TheHandednessWearAndModelDialogsStoreTheChoice()
        {
            Session session = StartTests.StartProgram();
            // The user is captured before the dialogs. The asserts then check both this reference
            // and a fresh read from DataManager.
            UserInfo player = DataManager.Instance.usersData.CurrentApplyUser;

            // Handedness leads to the student's wear mode.
            ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTHANDEDNESS, SHOW_EFFECT.NONE, true, true);
            // Choosing the left hand and OK opens the student mode box. Its right-arm toggle is
            // expected to set the KinematicSequence model and the UpperBody_Right wear mode, both
            // in ClientConfig and in PlayerPrefs.
            StartTests.Run(session, "frames 1", "set IP_SELECTHANDEDNESS/panel/Hand/leftToggle on", "click IP_SELECTHANDEDNESS/panel/OK",
                "frames 1", "set IP_StudentModeTypeBox/panel/Mode/rightArmToggle on", "click IP_StudentModeTypeBox/panel/OK", "frames 1");
            Assert.False(player.userBaseInfo.grasp_ClubeStyle);
            Assert.False(DataManager.Instance.ReadUsersData().CurrentApplyUser.userBaseInfo.grasp_ClubeStyle);
            Assert.Equal(EnumModelType.KinematicSequence, ClientConfig.modelType);
            Assert.Equal(EnumWearMode.UpperBody_Right, ClientConfig.wearMode);
            Assert.Equal((int)EnumWearMode.UpperBody_Right, PlayerPrefs.GetInt(PlayerPrefsConfig.KEY_WEAR_MODE));

            ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_ZALROVEXPROMODETYPEBOX, SHOW_EFFECT.ZOOM, true, true);
            // The dark panel's upper-body toggle switches the model type to UpperBody and stores
            // it under KEY_Model_TYPE.
            StartTests.Run(session, "frames 1", "set IP_zalroVexProModeTypeBox/dark_panel/UpperBodyTog_dark on", "click IP_zalroVexProModeTypeBox/dark_panel/OK", "frames 1");
            Assert.Equal(EnumModelType.UpperBody, ClientConfig.modelType);
            Assert.Equal((int)EnumModelType.UpperBody, PlayerPrefs.GetInt(PlayerPrefsConfig.KEY_Model_TYPE));
            // The next start of this test run begins from the defaults again.
            player.userBaseInfo.grasp_ClubeStyle = true;
            // True is put back here, the opposite of the left-hand choice asserted above, and then
            // saved before the two prefs keys are removed.
            DataManager.Instance.SaveUserData();
            PlayerPrefs.DeleteKey(PlayerPrefsConfig.KEY_Model_TYPE);
            PlayerPrefs.DeleteKey(PlayerPrefsConfig.KEY_WEAR_MODE);
        }

        [Fact]
        public void TheBodySizesFollowTheHeightAndTheWingspan()
        {
            UserInfo user = new UserInfo();
            // Height 200 and wingspan 160 go into an empty UserInfo.
            UserInfoEditorVB.CalculateBodySizeByHeightWingspan(user, 200f, 160f);

            // Trunk and legs from the height, shoulders and arms from the wingspan, to a tenth of a centimetre.
            Assert.Equal(63.6f, user.bodyInfo.body, 3);
            // For example, body 63.6 is 0.318 × 200, and forearm 23.2 is 0.145 × 160.
            Assert.Equal(49f, user.bodyInfo.upperLeg, 3);
            Assert.Equal(25.4f, user.bodyInfo.hipWidth, 3);
            Assert.Equal(28f, user.bodyInfo.shoulderWidth, 3);
            Assert.Equal(23.2f, user.bodyInfo.foreArm, 3);
            // The wingspan itself is stored exactly as given.
            Assert.Equal(160f, user.bodyInfo.bodySwingspanSkeleton);
        }
    }
}
