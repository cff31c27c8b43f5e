/*
 * Runs the program against a BackEndServer that each test instance starts on its own data folder,
 * holding one account line, and checks what the server recorded. The server's Requests log holds
 * lines of the form "path [form field names] -> status", and its stored files sit under
 * DataFolder. The constructor waits until the program's start has created BgNetManagerSimple, then
 * rewrites UrlConfig's static URLs to the server's base. Tests call WebAccessManager, DataManager,
 * SyncManager, the WebPlayerPlugin send commands and BgNetManagerSimple's jobs directly. The
 * helpers run in order: Login, then SaveSwing, then Upload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Client.Utils;
using Player;
using PritaTix.client;
using Server;
using UnityEngine;
using Xunit;
using zalroVex;
using zalroVex.Data;
using zalroVex.UI.Pad;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// The web back end jobs, from the program's start, against the server stand-in on a free loopback
    /// port: the program's UrlConfig table row names 127.0.0.1:8090, and only that port is swapped.
    /// </summary>
    public class WebSyncTests : IDisposable
    {
        /// <summary>
        /// Written with its password as one line of accounts.txt, and logged in by Login.
        /// </summary>
        const string Coach = "coach@demo.example";
        readonly BackEndServer server;
        readonly ProgramRun run;
        readonly Session session;

        public WebSyncTests()
        {
            // A new Guid in "N" form names a fresh folder for each test instance, so stored swings
            // and users never carry over between tests.
            string serverData = TestData.In("server-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(serverData, "files"));
            File.WriteAllText(Path.Combine(serverData, "accounts.txt"), Coach + " secret\n");
            // Port 0 is passed, and the address that results is read back through BaseUrl.
            server = new BackEndServer(0, serverData);
            server.Start();
            run = new ProgramRun();
            session = run.Session;
            // RunUntil keeps the program running until the condition holds; the text labels the
            // wait.
            run.RunUntil(() => GameObject.Find("BgNetManagerSimple") != null, "the start has made the web back end's objects");
            foreach (FieldInfo field in typeof(UrlConfig).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // Every public static field is read as a string. Only the host-and-port prefix is
                // replaced, and each URL keeps its own path.
                field.SetValue(null, ((string)field.GetValue(null)).Replace("http://127.0.0.1:8090", server.BaseUrl));
            }
            // Nothing is sent anywhere but here.
            Assert.StartsWith(server.BaseUrl + BackEndServer.ClientPath, UrlConfig.LoginUrl);
            // Activation comes from UrlAddress rather than UrlConfig, and it is checked to point
            // at the server as well.
            Assert.StartsWith(server.BaseUrl + BackEndServer.ClientPath, UrlAddress.Activation);
        }

        public void Dispose()
        {
            // The program run is disposed first, and only then is the server stopped.
            run.Dispose();
            server.Stop();
        }

        List<string> Requests(string endpoint)
        {
            // The server shares this list, so it is read under a lock on the list and copied with
            // ToList. The trailing space in the prefix keeps the match exact: "upload" does not
            // match an "uploadFileCheck" line.
            lock (server.Requests)
            {
                return server.Requests.Where(r => r.StartsWith(BackEndServer.ClientPath + endpoint + " ")).ToList();
            }
        }

        void Login()
        {
            CoroutineParam login = new CoroutineParam();
            WebAccessManager.Instance.UserLogin(Coach, "secret", login);
            // The param becomes 1 on a successful login; the wrong-password test expects -1.
            run.RunUntil(() => Equals(login.param, 1), "the coach logs in");
        }

        HitConfigData SaveSwing()
        {
            // A swing is recorded with a club picked, as the player bar asks for one first.
            BagInfo bag = DataManager.Instance.CurrentUser.bagInfo;
            // The bag's first club is made current before the save.
            bag.currentClubId = bag.clubs[0].uid;
            // Two empty frames, which is the hitData count the web player test expects after
            // download.
            List<HitData> frames = new List<HitData> { new HitData(), new HitData() };
            // "Range day" comes back as the swing's title and "Driver, light fade" is stored as
            // swingDesc on the server.
            HitConfigData config = DataManager.Instance.AsyncSaveSwingClubData(frames, new Dictionary<HitState, int>(), DataManager.Instance.CurrentUser,
                "Range day", "Driver, light fade", "1", "2", "3", null);
            // The save is asynchronous, so the test waits until ReadSwingClubData finds it.
            run.RunUntil(() => DataManager.Instance.ReadSwingClubData(config) != null, "the swing is saved");
            return config;
        }

        SyncObject Upload(HitConfigData config)
        {
            // AddSyncObject returns a key that getSyncObject resolves. The wait ends on either
            // terminal state, Uped or UpFail.
            SyncObject item = SyncManager.Instance.getSyncObject(SyncManager.Instance.AddSyncObject(config, null, null));
            run.RunUntil(() => item.state == SyncState.Uped || item.state == SyncState.UpFail, "the upload ends");
            return item;
        }

        [Fact]
        public void ASavedSwingIsUploadedAfterLoginAndASecondCheckFindsItThere()
        {
            Login();
            HitConfigData config = SaveSwing();

            Assert.Equal(SyncState.Uped, Upload(config).state);
            // The server stores each swing in a folder named by its swingVersion id. Its
            // swingData.bin must equal the local encrypted swing file byte for byte.
            string stored = Path.Combine(server.DataFolder, "swings", config.swingVersion.id);
            Assert.Equal(File.ReadAllBytes(config.GetEncryptSwingDataFileName()), File.ReadAllBytes(Path.Combine(stored, "swingData.bin")));

            // The second check finds the swing and its comment in sync: nothing is sent again, and
            // the item ends without the uploaded state (only a sent part counts as uploaded).
            Assert.Equal(SyncState.UpFail, Upload(config).state);
            // One check per Upload call, but only a single upload of the swing and of its comment.
            Assert.Equal(2, Requests("uploadFileCheck").Count);
            Assert.Single(Requests("uploadSwingData"));
            Assert.Single(Requests("uploadComment"));
        }

        [Fact]
        public void TheUploadFormsCarryTheTokenTheSwingRecordAndTheCommentAsJson()
        {
            Login();
            HitConfigData config = SaveSwing();
            Upload(config);

            // Each log line lists the endpoint path, the posted form field names in brackets, and
            // the response status.
            Assert.Equal(new[] { "/myswservice/client/uploadFileCheck [token,jsonData] -> 200" }, Requests("uploadFileCheck"));
            Assert.Equal(new[] { "/myswservice/client/uploadSwingData [token,userID,syncVersion,swingDesc,swingGrade,swingData] -> 200" }, Requests("uploadSwingData"));
            string stored = Path.Combine(server.DataFolder, "swings", config.swingVersion.id);
            Dictionary<string, object> swing = MiniJSON.Json.Deserialize(File.ReadAllText(Path.Combine(stored, "swing.json"))) as Dictionary<string, object>;
            Assert.Equal(Coach, swing["userID"]);
            Assert.Equal("Driver, light fade", swing["swingDesc"]);
            // swingGrade is kept as a JSON string inside swing.json, so its key is searched for as
            // quoted text.
            Assert.Contains("\"turn_angle\"", (string)swing["swingGrade"]);
            // The comment file is named after the first comment version id and stores that id
            // again under syncVersion.
            string commentId = config.commentVersionList[0].id;
            Dictionary<string, object> comment = MiniJSON.Json.Deserialize(File.ReadAllText(Path.Combine(stored, "comments", commentId + ".json"))) as Dictionary<string, object>;
            Assert.Equal(commentId, ((Dictionary<string, object>)comment["syncVersion"])["id"]);
        }

        [Fact]
        public void TheWebPlayerLoadsSwingsFromTheServerAndPlaysThem()
        {
            Login();
            HitConfigData first = SaveSwing();
            Upload(first);

            // The host page's calls, as the player's send command makes them.
            session.Execute("send WebPlayerPlugin WebPlayerInitOver");
            // SetUrl points the player at the server's loadSwingData endpoint, and Review
            // downloads one swing by its id.
            session.Execute("send WebPlayerPlugin SetUrl " + server.BaseUrl + BackEndServer.ClientPath + "loadSwingData");
            session.Execute("send WebPlayerPlugin Review " + first.swingVersion.id);
            // The first figure plays the reviewed swing.
            People figure = PeopleMag.Instance.G_PeopleList[0];
            run.RunUntil(() => figure.CurrentSwingClubData != null, "the swing is downloaded and played");
            Assert.Equal("Range day", figure.CurrentHitConfigData.swingDescTitle);
            Assert.Equal(2, figure.CurrentSwingClubData.hitData.Count);

            HitConfigData second = SaveSwing();
            Upload(second);
            // Compare takes two ids joined by "&". The second one plays on the second figure.
            session.Execute("send WebPlayerPlugin Compare " + first.swingVersion.id + "&" + second.swingVersion.id);
            // Three loads in total: one from Review and two from Compare.
            run.RunUntil(() => Requests("loadSwingData").Count == 3 && PeopleMag.Instance.G_PeopleList[1].CurrentSwingClubData != null, "both swings are downloaded");
            Assert.Equal(PageType.Compare, MainUIContext.Instance.currentPage);
            Assert.Equal(second.swingVersion.id, PeopleMag.Instance.G_PeopleList[1].CurrentSwingClubData.syncVersion.id);

            // A first swing that the server lacks ends the Compare there, and the prompt says so.
            session.Execute("send WebPlayerPlugin Compare nope-0001&" + second.swingVersion.id);
            // The failed download is reported through the two-button message box.
            run.RunUntil(() => SceneText.Find("IP_MessageBox2Button/panel/text") != null, "the failed download is told");
            Assert.StartsWith("The first swing could not be downloaded", SceneText.Find("IP_MessageBox2Button/panel/text").GetComponent<UnityEngine.UI.Text>().text);
            // Only one more load: the unknown first id stops the Compare before the second id is
            // requested.
            Assert.Equal(4, Requests("loadSwingData").Count);
            // A single id is downloaded alone, and the progress window closes.
            session.Execute("send WebPlayerPlugin Compare " + first.swingVersion.id);
            // Five loads: a Compare with one id requests only that swing.
            run.RunUntil(() => Requests("loadSwingData").Count == 5 && SceneText.Find("ProgressbarUI_WindowStart") == null, "the one swing is downloaded");
        }

        [Fact]
        public void AQueuedUploadWaitsAsNotUploadedAndEndsAsFailedWhenTheServerCannotBeReached()
        {
            Login();
            HitConfigData config = SaveSwing();
            // The server is stopped after the swing is saved and before the upload is queued.
            server.Stop();

            SyncObject item = SyncManager.Instance.getSyncObject(SyncManager.Instance.AddSyncObject(config, null, null));
            // Right after queuing, before any frame has run, the item reads as not uploaded.
            Assert.Equal(SyncState.NormalNotUp, item.state);
            run.RunUntil(() => item.state == SyncState.UpFail, "the upload fails");
        }

        [Fact]
        public void AWrongPasswordGetsNoTokenAndTheCoachsChangedStudentsAreSentAfterLogin()
        {
            // The token from before the attempt, compared after the refused login.
            string token = DataManager.Instance.userToken;
            CoroutineParam refused = new CoroutineParam();
            WebAccessManager.Instance.UserLogin(Coach, "wrong", refused);
            run.RunUntil(() => Requests("login").Count == 1, "the login is answered");
            // Five more frames let the login callback run after the answer arrives, before param
            // is checked.
            session.Execute("frames 5");
            Assert.Equal(-1, refused.param);
            Assert.Equal(token, DataManager.Instance.userToken);

            UserInfo student = new UserInfo();
            student.userBaseInfo.email = "anna@demo.example";
            // The student names the coach as its coach, so logging in as the coach sends it with
            // the user list.
            student.userBaseInfo.coachID = Coach;
            DataManager.Instance.usersData.AddUser(student);
            Login();
            // Logging in leads to one userDataCheck request.
            run.RunUntil(() => Requests("userDataCheck").Count == 1, "the user list is sent");

            // The server files the student under a folder named from the coach id and a file named
            // from its email, with dots replaced by underscores.
            Assert.True(File.Exists(Path.Combine(server.DataFolder, "users", Coach.Replace(".", "_"), "anna@demo_example.json")));
        }

        [Fact]
        public void UsersDownloadedInTheBackgroundAreMergedAndADeletedOneIsMarked()
        {
            UserInfo kept = new UserInfo();
            kept.userBaseInfo.email = "old@demo.example";
            DataManager.Instance.usersData.AddUser(kept);
            UserInfo downloaded = new UserInfo();
            downloaded.userBaseInfo.email = "new@demo.example";
            downloaded.userBaseInfo.firstName = "Nia";
            // The merge file is written where the merge reads it: encrypted, zipped JSON holding
            // "data" (serialized users) and "deleteList" (ids).
            string merge = CommonVariable.PrivateDataPath + "/zalroVexPro/userInfo.ts";
            Directory.CreateDirectory(Path.GetDirectoryName(merge));
            MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(merge, new Dictionary<string, object>
            {
                { "data", new List<object> { downloaded.Serialize(ClientConfig.DataVersionCode) } },
                { "deleteList", new List<object> { "old@demo.example" } }
            });

            bool merged = false;
            // mergeUserData calls the callback once it has finished.
            BgNetManagerSimple.Instances.mergeUserData(() => merged = true);
            run.RunUntil(() => merged, "the merge ends");

            // The merge consumes the file, adds the downloaded user, and keeps the listed user but
            // marks it DELETE.
            Assert.False(File.Exists(merge));
            Assert.Equal("Nia", DataManager.Instance.usersData.GetUserInfoByID("new@demo.example").userBaseInfo.firstName);
            Assert.Equal(SyncDataProcesState.DELETE, DataManager.Instance.usersData.GetUserInfoByID("old@demo.example").syncVersion.state);
        }

        void OpenUpdateWindow()
        {
            // The installer file's name is VersionName plus ".exe", which is the name the download
            // test waits for.
            File.WriteAllText(Path.Combine(server.DataFolder, "version.json"), "{\"VersionCode\": 7, \"VersionName\": \"zalroVexPro_7\", \"VersionInfo\": \"Radar tilesEOFReport pages\"}");
            File.WriteAllBytes(Path.Combine(server.DataFolder, "files", "zalroVexPro_7.exe"), new byte[] { 77, 90, 1, 2, 3 });
            // Removing the delay key keeps an earlier "later" choice from hiding the window.
            PlayerPrefs.DeleteKey("zalroVexProUpdateDelay");
            BgNetManagerSimple.Instances.CheckVersion(true);
            run.RunUntil(() => GameObject.Find("SoftwareUpdate(Clone)") != null, "the update window opens");
        }

        [Fact]
        public void ANewerVersionOpensTheUpdateWindowWhoseUpdateDownloadsTheInstallerToTheUpdateFolder()
        {
            OpenUpdateWindow();
            // The VersionInfo text is shown in the window's tempTxt label.
            Assert.Contains("Report pages", GameObject.Find("SoftwareUpdate(Clone)/MainPanel/tempTxt").GetComponent<UnityEngine.UI.Text>().text);

            session.Execute("click SoftwareUpdate/MainPanel/Update");
            // The installer is saved into the update folder under the same name it has on the
            // server.
            string installer = CommonVariable.UpdatestzalroVexProPath + "/zalroVexPro_7.exe";
            run.RunUntil(() => File.Exists(installer), "the installer is downloaded");
            Assert.Equal(new byte[] { 77, 90, 1, 2, 3 }, File.ReadAllBytes(installer));
            // The downloaded installer is deleted so it is not left in the update folder.
            File.Delete(installer);
        }

        [Fact]
        public void RemindMeLaterKeepsTheUpdateWindowClosedForSevenDays()
        {
            OpenUpdateWindow();
            session.Execute("click SoftwareUpdate/MainPanel/Later");
            session.Execute("frames 2");
            // Later stores a date string about seven days ahead. The 6.9–7.0 range allows for the
            // time passed since the click.
            Assert.InRange((Convert.ToDateTime(PlayerPrefs.GetString("zalroVexProUpdateDelay")) - DateTime.Now).TotalDays, 6.9, 7.0);
            Assert.Null(GameObject.Find("SoftwareUpdate(Clone)"));

            BgNetManagerSimple.Instances.CheckVersion(true);
            // Waiting for the second chkVersion request shows that the check really ran. The five
            // frames that follow give a window time to appear if one were going to.
            run.RunUntil(() => Requests("chkVersion").Count == 2, "the second check is answered");
            session.Execute("frames 5");
            Assert.Null(GameObject.Find("SoftwareUpdate(Clone)"));
        }

        [Fact]
        public void ActivationWithoutAKeyIsRefusedAndTheWindowShowsTheFailure()
        {
            // CheckActive opens the activation window, and two frames let it build before its
            // fields are typed into.
            BgNetManagerSimple.Instances.CheckActive();
            session.Execute("frames 2");
            session.Execute("type ActiveWindow/MainPain/ActivationLogin/UserNameIpt " + Coach);
            session.Execute("type ActiveWindow/MainPain/ActivationLogin/PassWordIpt secret");
            session.Execute("click ActiveWindow/MainPain/ActivationLogin/Login");
            run.RunUntil(() => Requests("activation").Count == 1, "the activation request goes out");
            // Half a second lets the failure panel finish turning into place.
            session.Execute("wait 0.5");

            // The activation form sends email, password, sessionid and versioninfo, and the server
            // answers 403.
            Assert.Equal(new[] { "/myswservice/client/activation [email,password,sessionid,versioninfo] -> 403" }, Requests("activation"));
            Assert.Equal(Quaternion.identity, GameObject.Find("ActiveWindow(Clone)/MainPain/ActivationFail").transform.localRotation);
            // A refused activation leaves no security key file.
            Assert.False(File.Exists(CommonVariable.SecurityKeyPath));
        }
    }
}
