using System;
using System.IO;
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
    public class StartTests : IDisposable
    {
        public void Dispose()
        {
            EndProgram();
        }

        /// <summary>
        /// The program as the player runs it on the test run's data folder: the start component on its
        /// own object, then its first frames (the config copy, the main window).
        /// </summary>
        internal static Session StartProgram()
        {
            TestData.Wipe();
            Session session = new Session(TestData.In("Data"), new StringWriter());
            session.Start();
            session.RunFrames(5);
            return session;
        }

        /// <summary>
        /// Ends a run as closing the window and the process end would: the program lets its devices go
        /// (OnApplicationQuit), its objects are gone, and so are their Messenger listeners, which the first
        /// commit's UI never removes (its Destory methods don't run) and a new session would still call.
        /// </summary>
        internal static void EndProgram()
        {
            Application.Quit();
            EngineHost.Reset();
            ForgetDestroyedObjects();
        }

        static void ForgetDestroyedObjects()
        {
            foreach (string name in MessengerInternal.eventTable.Keys.Where(name => MessengerInternal.eventTable[name] != null).ToList())
            {
                MessengerInternal.eventTable[name] = Delegate.Combine(MessengerInternal.eventTable[name].GetInvocationList()
                    .Where(listener => !(listener.Target is UnityEngine.Object) || (UnityEngine.Object)listener.Target != null).ToArray());
            }
        }

        /// <summary>A student added on the Users page as the user adds one: first name, email, height and wingspan, Save.</summary>
        internal static UserInfo AddStudent(Session session, string firstName, string email)
        {
            const string Editor = "EditInfoUI/MainScrollView/";
            // The Users tab's own handler: TopMenuController.Start hides the tab, as written.
            Run(session, "send \"TopMenuUI(Clone)\" OnClickUsersButton true", "click SearchUI/AddUser", "type " + Editor + "FirstName/Input " + firstName,
                "type " + Editor + "Email/Input " + email, "type " + Editor + "BodyHeight/Input 170",
                "type " + Editor + "BodyWingspan/Input 168", "click " + Editor + "Save");
            return DataManager.Instance.usersData.GetUserInfoByID(email);
        }

        /// <summary>The player's answer to the commands.</summary>
        internal static string Run(Session session, params string[] commands)
        {
            StringWriter output = (StringWriter)session.Output;
            output.GetStringBuilder().Clear();
            foreach (string command in commands)
            {
                session.Execute(command);
            }
            return output.ToString();
        }

        [Fact]
        public void TheMainWindowOpensWithItsTextsAndSkinColours()
        {
            Session session = StartProgram();

            string shown = Run(session, "show TopMenuUI");
            Assert.Contains("Label \"Review\"", shown);
            Assert.Contains("Label \"Compare\"", shown);
            Assert.NotNull(Base.It.ConfigData);
            // The Normal skin's MainUI.Background is colour card 2.
            Color background = SceneText.Find("Pad_MainUI/Background").GetComponent<Image>().color;
            Assert.Equal(new Color(31 / 255f, 34 / 255f, 43 / 255f, 1f), background);
        }

        [Fact]
        public void TheTopMenuTabsSwitchThePage()
        {
            Session session = StartProgram();
            Assert.Equal(PageType.Review, MainUIContext.Instance.currentPage);

            Run(session, "click TopMenuUI/rect_Anchor1/compareToggle");

            Assert.Equal(PageType.Compare, MainUIContext.Instance.currentPage);
            Assert.True(SceneText.Find("TopMenuUI/rect_Anchor1/compareToggle/Highlight").activeSelf);
            Assert.False(SceneText.Find("TopMenuUI/rect_Anchor1/reviewToggle/Highlight").activeSelf);
            // The Compare page: the figures, the player, the left and right panels; not the Users page.
            foreach (string panel in new[] { "anchor_Center/CameraAreaUI", "anchor_Bottom/PlayerUI", "anchor_Left/LeftActionUI", "anchor_Right/TopSwitchMenuUI" })
            {
                Assert.True(SceneText.Find("Pad_MainUI/" + panel).activeInHierarchy, panel);
            }
            Assert.False(SceneText.Find("Pad_MainUI/anchor_Center2/UserPageUI").activeInHierarchy);
        }

        [Fact]
        public void QuitAsksFirstThenSavesTheUsersAndQuits()
        {
            Session session = StartProgram();
            string users = Path.Combine(CommonVariable.PersistentUserDataPath, CommonVariable.UsersDataFileName + ".ts");
            File.Delete(users);

            string shown = Run(session, "click TopMenuUI/CloseBtn", "show IP_MessageBox2Button/panel/text", "click IP_MessageBox2Button/panel/Cancel", "frames 2");
            Assert.Contains("\"Quit zalroVex Pro?\"", shown);
            Assert.False(session.Stopped);
            Assert.False(File.Exists(users));

            Run(session, "click TopMenuUI/CloseBtn", "click IP_MessageBox2Button/panel/OK", "wait 1.5");
            Assert.True(session.Stopped);
            Assert.True(File.Exists(users));
        }

        [Fact]
        public void EveryRegisteredWindowHasAViewPath()
        {
            ClientConfig.clientType = EnumClientType.WINPAD;
            foreach (WINDOWOBJECT_TYPE type in Enum.GetValues(typeof(WINDOWOBJECT_TYPE)))
            {
                WindowObject window = ApplicationUI.Instance.getWindowObjectByType(type);
                Assert.True(window == null || window.res.Length > 0, type + " has no path");
            }
        }

        [Fact]
        public void ACopyOfAUserSharesNothingWithIt()
        {
            UserInfo user = new UserInfo();
            user.userBaseInfo.firstName = "Anna";
            user.bagInfo.clubs.Add(new ClubInfo(new System.Collections.Generic.Dictionary<string, object> { { "uid", "c7" }, { "clubNum", 7 } }, ClientConfig.DataVersionCode));

            UserInfo copy = FileSave.Copy(user);
            copy.bagInfo.clubs.Clear();
            copy.userBaseInfo.firstName = "Bob";

            Assert.Single(user.bagInfo.clubs);
            Assert.Equal("Anna", user.userBaseInfo.firstName);
            Assert.Equal("c7", FileSave.Copy(user).bagInfo.clubs[0].uid);
        }
    }
}
