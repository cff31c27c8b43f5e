/*
 * Round-trips a user list and a swing mapping the way a save and a later read do: Serialize with
 * ClientConfig.DataVersionCode, JSON text, Deserialize, then the record's constructor that takes
 * the dictionary and the version stored under "DataVersionCode". The first test sets a current
 * user, an applied player with non-default choices and a club, and a deleted user, then checks
 * that each survives. The second checks the mapping's fields, its comment version, and the folder
 * and file names that the history reader depends on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Client.MiniJson.Extension;
using Client.Utils;
using MiniJSON;
using Xunit;
using zalroVex;
using zalroVex.Data;
using zalroVex.Utls;

namespace zalroVexPro.Tests
{
    public class DataModelTests
    {
        // What a save and a later read do to a record: to JSON text with the current data version and back.
        private static Dictionary<string, object> SaveAndRead(Json_BasicInfo record)
        {
            // Going through text rather than handing the dictionary straight to a constructor
            // makes numbers and lists come back as MiniJSON's parsed types, as they would from a
            // file.
            string text = Json.Serialize(record.Serialize(ClientConfig.DataVersionCode));
            // The as cast gives null if the top-level JSON is not an object, and the test then
            // fails on the first lookup.
            return Json.Deserialize(text) as Dictionary<string, object>;
        }

        /// <summary>
        /// Only the email and first name are set; every other field keeps the default of a new
        /// UserInfo. The email serves as the user's id, as the id assignments and GetUserInfoByID
        /// below show.
        /// </summary>
        private static UserInfo User(string email, string firstName)
        {
            UserInfo user = new UserInfo();
            user.userBaseInfo.email = email;
            user.userBaseInfo.firstName = firstName;
            return user;
        }

        [Fact]
        public void UsersComeBackWithTheirChoicesAndADeletedUserStaysMarked()
        {
            UsersData users = new UsersData();
            UserInfo coach = User("coach@demo.example", "Coach");
            coach.userBaseInfo.userType = UserType.Coach;
            UserInfo anna = User("anna@demo.example", "Anna");
            anna.userBaseInfo.grasp_ClubeStyle = false;
            anna.userBaseInfo.userHeightEnum = UserHeightGroup.HeightGroup5;
            anna.bodyInfo.head = 21.5f;
            // The club is built from a dictionary in its stored shape; its uid "c7" matches
            // currentClubId, which is how GetCurrentClub finds it again after the read.
            anna.bagInfo.clubs.Add(new ClubInfo(new Dictionary<string, object> { { "uid", "c7" }, { "ClubName", "7 Iron" }, { "clubNum", 7 }, { "type", (int)EnumClub.Iron }, { "clubLength", 37f } }, ClientConfig.DataVersionCode));
            anna.bagInfo.currentClubId = "c7";
            UserInfo bob = User("bob@demo.example", "Bob");
            users.AddUser(coach);
            users.AddUser(anna);
            users.AddUser(bob);
            // Current and default ids are both the coach's email, so read.CurrentUser must resolve
            // to the coach.
            users.CurrentUserID = users.DefalutUserID = coach.userBaseInfo.email;
            users.CurrentApplyUser = anna;
            // Deleting marks the user rather than removing it: the read list still holds three
            // users, with Bob's state at DELETE.
            users.DelUser(bob);

            Dictionary<string, object> saved = SaveAndRead(users);
            // The version is taken from the saved data, not from the constant, as a reader of a
            // stored file would do.
            UsersData read = new UsersData(saved, saved.GetInteger("DataVersionCode"));

            Assert.Equal(3, read.userList.Count);
            Assert.Equal(UserType.Coach, read.CurrentUser.userBaseInfo.userType);
            UserInfo player = read.CurrentApplyUser;
            Assert.Equal("Anna", player.userBaseInfo.firstName);
            Assert.False(player.userBaseInfo.grasp_ClubeStyle);
            Assert.Equal(UserHeightGroup.HeightGroup5, player.userBaseInfo.userHeightEnum);
            Assert.Equal(21.5f, player.bodyInfo.head);
            Assert.Equal(EnumClub.Iron, player.bagInfo.GetCurrentClub().type);
            Assert.Equal(37f, player.bagInfo.GetCurrentClub().clubLength);
            Assert.Equal(SyncDataProcesState.DELETE, read.GetUserInfoByID("bob@demo.example").syncVersion.state);
            // Anna was only ever added, so her state stays ADD through the save and read.
            Assert.Equal(SyncDataProcesState.ADD, read.GetUserInfoByID("anna@demo.example").syncVersion.state);
        }

        [Fact]
        public void SwingMappingComesBackNamingTheFolderTheHistoryReaderLists()
        {
            TestData.In(string.Empty);
            HitConfigData mapping = new HitConfigData();
            mapping.userInfo = User("anna@demo.example", "Anna");
            mapping.time = new DateTime(2024, 5, 6, 7, 8, 9);
            // Stored as a Unix timestamp of the UTC time; with no milliseconds in the time,
            // converting the timestamp back must equal the local time exactly.
            mapping.swingDataCreateTime = Utils.DateTimeToUnixTimestamp(mapping.time.ToUniversalTime());
            mapping.swingDescTitle = "Drive";
            mapping.radarType = RadarType.TrackMan;
            mapping.swingVersion.state = SyncDataProcesState.EDIT;
            // A fresh SyncVersion gives the comment version its own id, which is then looked for
            // both in the raw saved list and in the read object.
            mapping.swingCommentVersion = new SyncVersion();
            mapping.swingGrade.gradeList.Add(new SwingGradeObject("speed", "98", "km/hr"));
            mapping.PDFCommentList["Swing"] = "Good tempo";

            Dictionary<string, object> saved = SaveAndRead(mapping);
            HitConfigData read = new HitConfigData(saved, saved.GetInteger("DataVersionCode"));

            // Both file names are derived from the mapping's fields, so equal names show that the
            // fields they use survived.
            Assert.Equal(mapping.GetEncryptSwingDataFileName(), read.GetEncryptSwingDataFileName());
            Assert.Equal(mapping.getEncryptSwingMappingFileName(), read.getEncryptSwingMappingFileName());
            Assert.Equal(mapping.time, read.time);
            Assert.Equal(mapping.time, Utils.ConvertIntDateTime(read.swingDataCreateTime));
            Assert.Equal(SyncDataProcesState.EDIT, read.swingVersion.state);
            Assert.Equal(RadarType.TrackMan, read.radarType);
            Assert.Equal("Drive", read.swingDescTitle);
            Assert.Equal("98", read.swingGrade.gradeList[0].value);
            Assert.Equal("Good tempo", read.PDFCommentList["Swing"]);
            Assert.Equal("anna@demo.example", read.userInfo.userBaseInfo.email);
            // The server's upload check answers on commentVersionList.
            Dictionary<string, object> commentVersion = saved.Get<List<object>>("commentVersionList")[0] as Dictionary<string, object>;
            Assert.Equal(mapping.swingCommentVersion.id, commentVersion.GetString("id"));
            Assert.Equal(mapping.swingCommentVersion.id, read.swingCommentVersion.id);

            // The history reader takes field 1 of the folder name as the complete mark and field 2
            // as the swing id; the data file is SwingData/<id>.hs inside it.
            string folder = mapping.GetHitConfigDataDir();
            // Backslashes are replaced so that the comparison holds where Path returns Windows
            // separators.
            Assert.Equal(CommonVariable.PersistentHitDataPath, Path.GetDirectoryName(folder).Replace('\\', '/'));
            // Example: for this mapping, field 1 of the folder name must be "1" and field 2 the
            // swing version id.
            string[] fields = Utils.GetSwingDataBaseInfo(Path.GetFileName(folder));
            Assert.Equal("1", fields[1]);
            Assert.Equal(mapping.swingVersion.id, fields[2]);
            Assert.Equal(folder + "/SwingData/" + mapping.swingVersion.id + ".hs", mapping.GetEncryptSwingDataFileName());
        }
    }
}
