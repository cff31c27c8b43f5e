/*
 * Checks that DataManager's data outlives a restart of the program. Each test builds a start in
 * its own folder with Start.In, saves through the manager, then calls Start.In again on the same
 * folder and compares what the new manager reads back. Start.In resets the engine host, switches
 * the working folder, seeds the club table when it is absent and clears the DataManager singleton,
 * in that order. The history test also steps the engine while counting the asynchronous write
 * callbacks, and only then changes the saved files before the restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Client.MiniJson.Extension;
using Client.Utils;
using UnityEngine;
using Xunit;
using zalroVex;
using zalroVex.Data;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// xUnit makes a new instance of this class for each test and calls Dispose after it, so each
    /// test ends with the DataManager singleton cleared whether it passed or failed.
    /// </summary>
    public class DataManagerTests : IDisposable
    {
        // A start of the program as far as the data goes: a fresh engine in the data folder (the
        // working folder, where c:/zalroVex/zalroVexPro lands), the club table the start copies, and
        // a DataManager made anew on first use.
        private class Start : Singleton<DataManager>
        {
            public static DataManager In(string folder)
            {
                // Order matters here. The engine is reset and the working folder switched before
                // anything reads a path. Forget runs last, so Instance builds a new DataManager on
                // the new setup rather than handing back the previous start's one.
                EngineHost.Reset();
                Directory.CreateDirectory(folder);
                Environment.CurrentDirectory = folder;
                string club = Path.Combine(CommonVariable.PersistentTableDataPath, "Club.txt");
                // The table is copied only when absent. A second start in the same folder
                // therefore keeps the file, and File.Copy, which throws when the target exists, is
                // not reached.
                if (!File.Exists(club))
                {
                    Directory.CreateDirectory(CommonVariable.PersistentTableDataPath);
                    File.Copy(Path.Combine(Application.streamingAssetsPath, "table/Club.txt"), club);
                }
                Forget();
                return Instance;
            }

            public static void Forget()
            {
                // Start derives from Singleton<DataManager> to reach _instance; with it null, the
                // next Instance read makes a new manager.
                _instance = null;
            }
        }

        // The program started by the next test makes its own DataManager in its own folder.
        public void Dispose()
        {
            Start.Forget();
        }

        private static string UsersFile(string extension)
        {
            // Gives the users file under the user data folder with the given extension. The tests
            // use ".txt" for the plain JSON form and ".ts" for the form FileManager reads with
            // ReadEncryptZipJsonObject.
            return string.Format("{0}/{1}{2}", CommonVariable.PersistentUserDataPath, CommonVariable.UsersDataFileName, extension);
        }

        [Fact]
        public void FirstStartBuildsTheDemoCoachWhichTheNextStartReadsBack()
        {
            string folder = TestData.In("firststart");
            DataManager first = Start.In(folder);
            UserInfo coach = first.CurrentUser;
            Assert.Equal("Coach@demo.example", coach.userBaseInfo.email);
            Assert.Equal(UserType.Coach, coach.userBaseInfo.userType);
            // On a first start the applied user and the current user are the same object, and the
            // demo coach is also the default user.
            Assert.Same(coach, first.CurrentApplyUser);
            Assert.Equal(coach.userBaseInfo.email, first.usersData.DefalutUserID);
            Assert.NotEmpty(first.CurrentBagInfo.clubs);

            // What the quit confirmation does before Application.Quit.
            first.SaveUserData();
            // After saving, only the .ts form exists, and the coach's email does not appear in its
            // bytes read as UTF-8 text.
            Assert.False(File.Exists(UsersFile(".txt")));
            Assert.DoesNotContain("Coach@demo.example", Encoding.UTF8.GetString(File.ReadAllBytes(UsersFile(".ts"))));

            // This is a second start on the same folder: the engine is reset, the club table is
            // left as is and the new manager reads the .ts file back. Users are compared by
            // syncVersion.id because the objects are new.
            DataManager next = Start.In(folder);
            Assert.Single(next.usersData.userList);
            Assert.Equal(coach.syncVersion.id, next.CurrentUser.syncVersion.id);
            Assert.Equal(coach.syncVersion.id, next.CurrentApplyUser.syncVersion.id);
            // The bag's clubs come back with the same uids in the same order.
            Assert.Equal(first.CurrentBagInfo.clubs.Select(c => c.uid), next.CurrentBagInfo.clubs.Select(c => c.uid));
        }

        [Fact]
        public void UsersFileOfAnOlderDataVersionIsReadAndRewrittenEncrypted()
        {
            string folder = TestData.In("oldversion");
            // The folder and working folder are set up by hand here, before Start.In, so the old
            // users file is already in place when the manager is first made.
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            UsersData old = new UsersData();
            UserInfo anna = new UserInfo();
            anna.userBaseInfo.email = anna.userBaseInfo.coachID = "anna@demo.example";
            old.AddUser(anna);
            old.CurrentUserID = old.CurrentApplyUserID = old.DefalutUserID = "anna@demo.example";
            // Serializing with DataVersionCode - 1 gives the previous data version's layout. It is
            // written as plain JSON to the .txt file, which the start must read and convert.
            MonoSingleton<FileManager>.Instance.WriteString(UsersFile(".txt"), MiniJSON.Json.Serialize(old.Serialize(ClientConfig.DataVersionCode - 1)));

            DataManager data = Start.In(folder);

            Assert.Equal("anna@demo.example", data.CurrentUser.userBaseInfo.email);
            // The conversion deletes the .txt file and writes the .ts file, stamped with the
            // current DataVersionCode.
            Assert.False(File.Exists(UsersFile(".txt")));
            Dictionary<string, object> rewritten = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(UsersFile(".ts"));
            Assert.Equal(ClientConfig.DataVersionCode, rewritten.GetInteger("DataVersionCode"));
            // The rewritten dictionary parses back to the same current user, matched by
            // syncVersion.id.
            Assert.Equal(anna.syncVersion.id, new UsersData(rewritten, ClientConfig.DataVersionCode).CurrentUser.syncVersion.id);
        }

        [Fact]
        public void HistoryListsReadAtStartHoldTheSavedRecordsAndSkipDeletedOrIncompleteOnes()
        {
            string folder = TestData.In("history");
            DataManager data = Start.In(folder);
            UserInfo player = data.CurrentApplyUser;
            // Counts the write callbacks still to come. Each save adds what it expects before it
            // is called: four per swing save, two per blank save and one per test step. Every
            // callback asserts success and takes one off.
            int pending = 0;
            FileWriteTaskEventHandler written = (name, type, status) => { Assert.Equal(FileTaskStatus.Success, status); pending--; };
            Func<HitConfigData> saveSwing = () =>
            {
                pending += 4;
                return data.AsyncSaveSwingClubData(Frames(), States(), player, "Drive", "", "900", "80", "140", written);
            };
            // These are four identical swing saves. Which one is deleted, left incomplete or moved
            // to the tour swings is decided only after the writes finish.
            HitConfigData swing = saveSwing();
            HitConfigData deleted = saveSwing();
            HitConfigData incomplete = saveSwing();
            HitConfigData tour = saveSwing();
            pending += 2;
            HitConfigData blank = data.AsyncSaveBlankData(Frames(), States(), player, "Blank", "", "", "", "", written);
            TestConfigData test = SaveTest(data, player, written, ref pending);
            TestConfigData deletedTest = SaveTest(data, player, written, ref pending);
            // Each round sleeps 10 ms so the writes can run and steps the engine by 0.02 s. After
            // 500 rounds, at least 5 s, the loop gives up, and the next assert fails if any
            // callback is missing.
            for (int i = 0; i < 500 && pending > 0; i++)
            {
                System.Threading.Thread.Sleep(10);
                EngineHost.Step(0.02f);
            }
            Assert.Equal(0, pending);
            // HitConfigDataList holds the four swings in save order; the blank save is not in it.
            Assert.Equal(new[] { swing, deleted, incomplete, tour }, data.HitConfigDataList);

            // The history lists' delete: the mapping is rewritten in state DELETE.
            deleted.swingVersion.state = SyncDataProcesState.DELETE;
            data.WriteSwingMapping(deleted);
            deletedTest.testDataVersion.state = SyncDataProcesState.DELETE;
            data.WriteTestMapping(deletedTest);
            // The radar's reading of the first swing, as RadarMonitor saves it.
            data.WriteFlightScopeData(new RadarRealData { radarType = RadarType.TrackMan }, swing);
            data.WriteRadarRawData("<StrokeData/>", swing);
            // A swing whose data file never got written.
            File.Delete(incomplete.GetEncryptSwingDataFileName());
            // A shipped tour swing: a swing folder under TourSwings.
            string tourFolder = tour.GetHitConfigDataDir();
            Directory.CreateDirectory(CommonVariable.PersistentTourSwingsPath);
            // Moving the folder into TourSwings takes it out of the player's swings, so the next
            // start lists it among the tour swings and not in HitConfigDataList.
            Directory.Move(tourFolder, CommonVariable.PersistentTourSwingsPath + "/" + Path.GetFileName(tourFolder));

            DataManager next = Start.In(folder);

            // Of the four swings only the first survives: one is marked DELETE, one lacks its data
            // file and one now sits under TourSwings.
            Assert.Equal(new[] { swing.swingVersion.id }, next.HitConfigDataList.Select(d => d.swingVersion.id));
            Assert.Equal("Drive", next.HitConfigDataList[0].swingDescTitle);
            HitConfigData listed = next.HitConfigDataList[0];
            // The three frames are the ones Frames() built.
            Assert.Equal(3, next.ReadSwingClubData(listed).hitData.Count);
            Assert.Equal(swing.swingCommentVersion.id, next.ReadSwingComment(listed).syncVersion.id);
            Assert.Equal(swing.snapShotVersion.id, next.ReadSnapShotData(listed).syncVersion.id);
            Assert.Equal(RadarType.TrackMan, next.ReadFlightScopeData(listed).radarType);
            // The raw radar text is read back unchanged from its own encrypted file.
            Assert.Equal("<StrokeData/>", MonoSingleton<FileManager>.Instance.ReadEncryptZipString(listed.GetEncryptRadarRawDataFileName()));
            Assert.Equal(new[] { tour.swingVersion.id }, next.TourSwinghitConfigDataList.Select(d => d.swingVersion.id));
            Assert.True(next.TourSwinghitConfigDataList[0].isTourSwing);
            Assert.NotNull(next.ReadSwingClubData(next.TourSwinghitConfigDataList[0]));
            Assert.Equal(new[] { blank.swingVersion.id }, next.BlankConfigDataList.Select(d => d.swingVersion.id));
            // Only the first test remains; the one marked DELETE is skipped.
            Assert.Equal(new[] { test.testDataVersion.id }, next.TestConfigDataList.Select(d => d.testDataVersion.id));
            Assert.NotNull(next.ReadTestGaugeData(next.TestConfigDataList[0]));
        }

        // What the test screen's save does: gauge data with the mapping, then one data file per step.
        private static TestConfigData SaveTest(DataManager data, UserInfo player, FileWriteTaskEventHandler written, ref int pending)
        {
            TestConfigData test = new TestConfigData();
            test.testID = 1;
            test.userInfo = player;
            // The gauge data is written with no callback, so only the step's asynchronous write is
            // counted in pending.
            data.WriteTestGaugeData(new TestGaugeData(), test);
            SwingClubData step = new SwingClubData();
            step.userInfo = player;
            step.hitData = Frames();
            // One callback is expected for step 0, and it is counted before the call.
            pending++;
            data.AsyncSaveTestHitData(test, 0, step, written);
            return test;
        }

        private static List<HitData> Frames()
        {
            // Builds three frames with frameIndex 0, 1 and 2, and time i / 96, so 0, about 0.0104
            // and about 0.0208.
            return Enumerable.Range(0, 3).Select(i => new HitData { frameIndex = i, time = i / 96f }).ToList();
        }

        private static Dictionary<HitState, int> States()
        {
            // Maps Idle to 0 and End to 2, the first and last frameIndex values that Frames()
            // gives.
            return new Dictionary<HitState, int> { { HitState.Idle, 0 }, { HitState.End, 2 } };
        }
    }
}
