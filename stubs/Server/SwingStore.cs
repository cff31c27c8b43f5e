// Stand-in for the web back end: keeps uploaded swings, comments, snapshots and users in the data folder and answers checks from them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Server
{
    /// <summary>
    /// swings/ID/: version.json (the swing's syncVersion as uploaded), swing.json (upload fields),
    /// swingData.bin, mapping.json (the swing record last reported by a check or a list sync),
    /// comments/ and snapshots/ (ID.version plus the data). users/ACCOUNT/: one file per user.
    /// A sync version is an object with "id" and "state" (SyncDataProcesState: ADD 1, EDIT 2,
    /// DELETE 3, SYNC 5); the server holds a version when its other keys match the stored one.
    /// </summary>
    internal class SwingStore
    {
        readonly string swingFolder;
        readonly string userFolder;

        public SwingStore(string dataFolder)
        {
            swingFolder = Path.Combine(dataFolder, "swings");
            userFolder = Path.Combine(dataFolder, "users");
        }

        static string SafeName(object id)
        {
            string name = Regex.Replace(Convert.ToString(id) ?? string.Empty, "[^A-Za-z0-9_@-]", "_");
            if (name.Length == 0)
            {
                throw new ArgumentException("missing id");
            }
            return name;
        }

        static Dictionary<string, object> Parse(string json)
        {
            return string.IsNullOrEmpty(json) ? null : BackEndServer.Json.DeserializeObject(json) as Dictionary<string, object>;
        }

        static string Field(Dictionary<string, object> json, string key)
        {
            return json != null && json.ContainsKey(key) ? Convert.ToString(json[key]) : null;
        }

        static Dictionary<string, object> Child(Dictionary<string, object> json, string key)
        {
            return json != null && json.ContainsKey(key) ? json[key] as Dictionary<string, object> : null;
        }

        string SwingDir(Dictionary<string, object> syncVersion)
        {
            return Path.Combine(swingFolder, SafeName(Field(syncVersion, "id")));
        }

        static string VersionKey(Dictionary<string, object> syncVersion)
        {
            return BackEndServer.Json.Serialize(syncVersion.Where(kv => kv.Key != "state").OrderBy(kv => kv.Key).ToDictionary(kv => kv.Key, kv => kv.Value));
        }

        /// <summary>
        /// Writes into the checked version the state the server sees: SYNC when it holds this
        /// version, EDIT when it holds another version of the id, ADD when it holds none. A state
        /// sent as a name stays a name.
        /// </summary>
        static void MarkState(Dictionary<string, object> syncVersion, string versionFile)
        {
            int state = 1;
            if (File.Exists(versionFile))
            {
                state = VersionKey(Parse(File.ReadAllText(versionFile))) == VersionKey(syncVersion) ? 5 : 2;
            }
            bool asName = syncVersion.ContainsKey("state") && syncVersion["state"] is string;
            syncVersion["state"] = asName ? (object)(state == 5 ? "SYNC" : state == 2 ? "EDIT" : "ADD") : state;
        }

        static void Write(string file, byte[] content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, content);
        }

        static void Write(string file, string text)
        {
            Write(file, System.Text.Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// uploadFileCheck: the swing record (HitConfigData JSON) comes back with the state of its
        /// swingVersion, commentVersionList and snapShotVersionList set from what is stored.
        /// </summary>
        public Reply Check(string jsonData)
        {
            Dictionary<string, object> mapping = Parse(jsonData);
            Dictionary<string, object> swingVersion = Child(mapping, "swingVersion");
            if (swingVersion == null)
            {
                return Reply.Of(400, new { status = 0, msg = "jsonData holds no swingVersion" });
            }
            string dir = SwingDir(swingVersion);
            Write(Path.Combine(dir, "mapping.json"), jsonData);
            MarkState(swingVersion, Path.Combine(dir, "version.json"));
            foreach (string list in new[] { "commentVersionList", "snapShotVersionList" })
            {
                object[] versions = mapping.ContainsKey(list) ? mapping[list] as object[] : null;
                foreach (Dictionary<string, object> version in (versions ?? new object[0]).OfType<Dictionary<string, object>>())
                {
                    string kind = list == "commentVersionList" ? "comments" : "snapshots";
                    MarkState(version, Path.Combine(dir, kind, SafeName(Field(version, "id")) + ".version"));
                }
            }
            return Reply.Of(200, mapping);
        }

        /// <summary>
        /// syncSwingDataList: a JSON array of swing records, kept as each swing's mapping.
        /// </summary>
        public Reply StoreMappings(string jsonData)
        {
            object[] list = BackEndServer.Json.DeserializeObject(jsonData ?? "[]") as object[] ?? new object[0];
            foreach (Dictionary<string, object> mapping in list.OfType<Dictionary<string, object>>())
            {
                Write(Path.Combine(SwingDir(Child(mapping, "swingVersion")), "mapping.json"), BackEndServer.Json.Serialize(mapping));
            }
            return Reply.Of(200, new { status = 1, count = list.Length });
        }

        public Reply UploadSwing(string account, Form form)
        {
            string dir = SwingDir(Parse(form.Get("syncVersion")));
            Write(Path.Combine(dir, "version.json"), form.Get("syncVersion"));
            Write(Path.Combine(dir, "swing.json"), BackEndServer.Json.Serialize(new Dictionary<string, object>
            {
                { "account", account },
                { "userID", form.Get("userID") },
                { "swingDesc", form.Get("swingDesc") },
                { "swingGrade", form.Get("swingGrade") },
                { "uploaded", (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds }
            }));
            if (form.GetBytes("swingData") != null)
            {
                Write(Path.Combine(dir, "swingData.bin"), form.GetBytes("swingData"));
            }
            return Reply.Of(200, new { status = 1 });
        }

        /// <summary>
        /// uploadComment / uploadSnapShot: swingSyncVersion names the swing, syncVersion the item.
        /// </summary>
        public Reply UploadPart(Form form, string kind, string extension, byte[] content)
        {
            if (content == null)
            {
                return Reply.Of(400, new { status = 0, msg = "no data part" });
            }
            Dictionary<string, object> itemVersion = Parse(form.Get("syncVersion"));
            string file = Path.Combine(SwingDir(Parse(form.Get("swingSyncVersion"))), kind, SafeName(Field(itemVersion, "id")));
            Write(file + extension, content);
            Write(file + ".version", form.Get("syncVersion"));
            return Reply.Of(200, new { status = 1 });
        }

        /// <summary>
        /// loadSwingData: a stored swing that is not deleted, with the address of its data here.
        /// Title, creation time and radar type come from its mapping when it has them.
        /// </summary>
        public Reply Load(string swingId, string dataUrl)
        {
            string dir = Path.Combine(swingFolder, SafeName(swingId));
            string versionFile = Path.Combine(dir, "version.json");
            if (!File.Exists(versionFile) || !File.Exists(Path.Combine(dir, "swingData.bin")))
            {
                return Reply.Of(404, new { status = 0, msg = "no such swing" });
            }
            string state = Field(Parse(File.ReadAllText(versionFile)), "state");
            if (state == "3" || state == "DELETE")
            {
                return Reply.Of(404, new { status = 0, msg = "swing deleted" });
            }
            Dictionary<string, object> swing = Parse(File.ReadAllText(Path.Combine(dir, "swing.json")));
            string mappingFile = Path.Combine(dir, "mapping.json");
            Dictionary<string, object> mapping = File.Exists(mappingFile) ? Parse(File.ReadAllText(mappingFile)) : null;
            return Reply.Of(200, new
            {
                swingdata_url = dataUrl + SafeName(swingId),
                radar_url = string.Empty,
                create_time = Convert.ToInt64(Field(mapping, "swingDataCreateTime") ?? Field(swing, "uploaded")),
                title = Field(mapping, "swingDescTitle") ?? string.Empty,
                description = Field(swing, "swingDesc") ?? string.Empty,
                radar_type = Convert.ToInt32(Field(mapping, "radarType") ?? "0")
            });
        }

        public Reply SwingData(string swingId)
        {
            string file = Path.Combine(swingFolder, SafeName(swingId), "swingData.bin");
            if (!File.Exists(file))
            {
                return Reply.Of(404, new { status = 0, msg = "no such swing" });
            }
            return new Reply { Status = 200, Type = "application/octet-stream", Body = File.ReadAllBytes(file) };
        }

        /// <summary>
        /// userDataCheck: a JSON array of users, each kept under its userBaseInfo.email; the reply
        /// counts the users the account now has here.
        /// </summary>
        public Reply StoreUsers(string account, string jsonData)
        {
            string dir = Path.Combine(userFolder, SafeName(account));
            object[] users = BackEndServer.Json.DeserializeObject(jsonData ?? "[]") as object[] ?? new object[0];
            foreach (Dictionary<string, object> user in users.OfType<Dictionary<string, object>>())
            {
                string email = Field(Child(user, "userBaseInfo"), "email");
                Write(Path.Combine(dir, SafeName(email) + ".json"), BackEndServer.Json.Serialize(user));
            }
            int count = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.json").Count(f => Path.GetFileName(f) != "usersData.json") : 0;
            return Reply.Of(200, new { status = 1, count = count });
        }

        /// <summary>
        /// syncUserInfo: the whole users profile (UsersData JSON) of the account.
        /// </summary>
        public Reply StoreUsersData(string account, string data)
        {
            if (Parse(data) == null)
            {
                return Reply.Of(400, new { status = 0, msg = "data is not a JSON object" });
            }
            Write(Path.Combine(userFolder, SafeName(account), "usersData.json"), data);
            return Reply.Of(200, new { status = 1 });
        }
    }
}
