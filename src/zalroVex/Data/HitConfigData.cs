/*
 * Holds one stored swing's mapping record and converts it to and from a MiniJson dictionary. The
 * parameterless constructor gives the swing and snapshot versions new ids. The json constructor
 * fills every stored field through Deserialize, where a missing version object falls back to a
 * fresh id and a missing list to an empty one. The data, comment, snapshot and radar paths all end
 * in swingVersion.id, so that id must stay fixed once files are written. Fields that Serialize
 * does not write return to their defaults on each load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Client.MiniJson.Extension;
using zalroVex.UI.Pad;

namespace zalroVex.Data
{
    /// <summary>
    /// The mapping of one stored swing (or blank swing): who, when, titles, grade, radar type and the
    /// sync versions of its data, comment and snapshots. It also names the swing's files.
    /// A swing lives in the folder &lt;yyyyMMddHHmmss&gt;_1_&lt;swing id&gt;_swing under hitdata/
    /// (TourSwings/ for a tour swing), a blank swing in &lt;yyyyMMddHHmmss&gt;_1_&lt;swing id&gt;_blank
    /// under blankdata/: field 1 marks the folder complete, field 2 is the id. In it:
    /// swingMapping (blankMapping), SwingData/&lt;id&gt;, Comment/&lt;id&gt;, SnapShot/&lt;id&gt; with the
    /// snapshot images, RadarData/&lt;id&gt; and RadarData/&lt;id&gt;_raw. The swing data is plain in .hd
    /// and encrypted in .hs, every other file plain in .txt and encrypted in .ts.
    /// </summary>
    public class HitConfigData : Json_BasicInfo
    {
        /// <summary>
        /// Used both to write and to parse time with the invariant culture, so the stored text does
        /// not depend on the device's culture; fractions of a second are not kept, so a time read
        /// back loses its milliseconds.
        /// </summary>
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Left null by the parameterless constructor; it must be assigned before Serialize, which
        /// calls userInfo.Serialize.
        /// </summary>
        public UserInfo userInfo;
        /// <summary>
        /// Its id names this swing's data, comment, snapshot and radar files through DataFileName
        /// and also the blank folder, so changing it after saving points every path elsewhere.
        /// </summary>
        public SyncVersion swingVersion;
        public List<SyncVersion> commentVersionList = new List<SyncVersion>();
        public SyncVersion snapShotVersion;
        public List<SyncVersion> snapShotVersionList = new List<SyncVersion>();
        /// <summary>
        /// Stored as its integer value, as currentSwingType is, so renumbering RadarType or
        /// OpenDataType members changes how existing files are read.
        /// </summary>
        public RadarType radarType;
        // The radar summary RadarMonitor fills through Utils.SwitchRadar; not saved.
        public float RadarClubSpeed;
        /// <summary>
        /// Like RadarClubSpeed, neither this nor RadarTrajectory is written by Serialize, so after
        /// a load they are back at 0 and null.
        /// </summary>
        public int RadarClubSpeedRegion;
        public string RadarTrajectory;
        /// <summary>
        /// Defaults to the moment of creation; the blank folder name is built from it, so changing
        /// it after saving points GetHitConfigFreeDataDir at another folder.
        /// </summary>
        public DateTime time = DateTime.Now;
        public float time_zone;
        public long swingDataCreateTime;
        public string swingDescTitle = string.Empty;
        public string swingDesc = string.Empty;
        public SwingGrade swingGrade = new SwingGrade();
        public OpenDataType currentSwingType;
        public bool isGenerateReport;
        public bool synComment;
        public Dictionary<string, string> PDFCommentList = new Dictionary<string, string>();
        /// <summary>
        /// Set by the reader of the tour swings folder; not stored.
        /// </summary>
        public bool isTourSwing;
        /// <summary>
        /// The history list's delete tick; not stored.
        /// </summary>
        public bool isDelete;

        /// <summary>
        /// commentVersionList starts empty here, so swingCommentVersion is null until it is set.
        /// </summary>
        public HitConfigData()
        {
            swingVersion = new SyncVersion();
            snapShotVersion = new SyncVersion();
        }

        /// <summary>
        /// Skips the parameterless setup: every version field comes from Deserialize, which gives a
        /// fresh id to any version missing from the json.
        /// </summary>
        public HitConfigData(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        /// <summary>
        /// The swing's one comment version, kept as the single entry of commentVersionList, the
        /// list the server check answers on.
        /// </summary>
        public SyncVersion swingCommentVersion
        {
            // Null when the list is empty, as after loading a record with no stored comment
            // versions.
            get { return commentVersionList.FirstOrDefault(); }
            // Replaces the whole list, so any further stored versions are dropped.
            set { commentVersionList = new List<SyncVersion> { value }; }
        }

        public string GetHitConfigDataDir()
        {
            return Utls.Utils.GetSwingDataDirName(this);
        }

        public string GetHitConfigFreeDataDir()
        {
            // Built from time and swingVersion.id directly rather than through the swing folder
            // helper, so a blank swing's folder moves if either changes.
            return string.Format("{0}/{1}", CommonVariable.PersistentBlankDataPath, Utls.Utils.GetDataDirName(time, swingVersion.id, "blank"));
        }

        public string GetSwingDataFileName()
        {
            return DataFileName(GetHitConfigDataDir(), CommonVariable.SwingDataDirectory, ".hd");
        }

        public string GetEncryptSwingDataFileName()
        {
            return DataFileName(GetHitConfigDataDir(), CommonVariable.SwingDataDirectory, ".hs");
        }

        public string GetBlankDataFileName()
        {
            return DataFileName(GetHitConfigFreeDataDir(), CommonVariable.SwingDataDirectory, ".hd");
        }

        public string GetEncryptBlankDataFileName()
        {
            return DataFileName(GetHitConfigFreeDataDir(), CommonVariable.SwingDataDirectory, ".hs");
        }

        public string getEncryptSwingMappingFileName()
        {
            // Mapping files have only this encrypted .ts name; there is no plain .txt variant.
            return string.Format("{0}/{1}.ts", GetHitConfigDataDir(), CommonVariable.SwingMappingFileName);
        }

        public string getEncryptBlankMappingFileName()
        {
            return string.Format("{0}/{1}.ts", GetHitConfigFreeDataDir(), CommonVariable.BlankMappingFileName);
        }

        public string GetCommentFileName()
        {
            return DataFileName(GetHitConfigDataDir(), CommonVariable.CommentDirectory, ".txt");
        }

        public string GetEncryptCommentFileName()
        {
            return DataFileName(GetHitConfigDataDir(), CommonVariable.CommentDirectory, ".ts");
        }

        public string GetSnapshotFileName()
        {
            return DataFileName(GetHitConfigDataDir(), CommonVariable.SnapShotDirectory, ".txt");
        }

        public string GetEncryptSnapshotFileName()
        {
            return DataFileName(GetHitConfigDataDir(), CommonVariable.SnapShotDirectory, ".ts");
        }

        public string GetFlightScopeFileName()
        {
            return DataFileName(GetHitConfigDataDir(), CommonVariable.FlighScopeDataDirectory, ".txt");
        }

        public string GetEncryptFlightScopeFileName()
        {
            return DataFileName(GetHitConfigDataDir(), CommonVariable.FlighScopeDataDirectory, ".ts");
        }

        public string GetEncryptRadarRawDataFileName()
        {
            // Shares the radar folder and id with the radar data, so for an id abc the folder
            // holds abc.ts and abc_raw.ts side by side.
            return DataFileName(GetHitConfigDataDir(), CommonVariable.FlighScopeDataDirectory, "_raw.ts");
        }

        private string DataFileName(string dir, string folder, string extension)
        {
            // For dir D, folder F, id abc and extension .hd this gives D/F/abc.hd; the per-swing
            // files differ only in folder and extension.
            return string.Format("{0}/{1}/{2}{3}", dir, folder, swingVersion.id, extension);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            // Written for readers of the file; Deserialize does not read it back but uses the
            // vercode it is passed.
            json.SetInteger("DataVersionCode", vercode);
            json.Set("userInfo", userInfo.Serialize(vercode));
            json.Set("swingVersion", swingVersion.Serialize(vercode));
            json.Set("commentVersionList", commentVersionList.Select(v => v.Serialize(vercode)).ToList());
            json.Set("snapShotVersion", snapShotVersion.Serialize(vercode));
            json.Set("snapShotVersionList", snapShotVersionList.Select(v => v.Serialize(vercode)).ToList());
            json.SetInteger("radarType", (int)radarType);
            json.SetString("time", time.ToString(TimeFormat, CultureInfo.InvariantCulture));
            json.SetFloat("time_zone", time_zone);
            json.Set("swingDataCreateTime", swingDataCreateTime);
            json.SetString("swingDescTitle", swingDescTitle);
            json.SetString("swingDesc", swingDesc);
            json.Set("swingGrade", swingGrade.Serialize(vercode));
            json.SetInteger("currentSwingType", (int)currentSwingType);
            json.SetBoolean("isGenerateReport", isGenerateReport);
            json.SetBoolean("synComment", synComment);
            json.Set("PDFCommentList", PDFCommentList);
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            userInfo = new UserInfo(json.Get<Dictionary<string, object>>("userInfo"), vercode);
            swingVersion = new SyncVersion(json.Get<Dictionary<string, object>>("swingVersion"), vercode);
            // A missing list gives an empty one, and an entry that is not an object becomes a
            // SyncVersion with a new id.
            commentVersionList = VersionList(json, "commentVersionList", vercode);
            snapShotVersion = new SyncVersion(json.Get<Dictionary<string, object>>("snapShotVersion"), vercode);
            snapShotVersionList = VersionList(json, "snapShotVersionList", vercode);
            radarType = (RadarType)json.GetInteger("radarType");
            // ParseExact throws FormatException unless the stored text matches TimeFormat.
            time = DateTime.ParseExact(json.GetString("time"), TimeFormat, CultureInfo.InvariantCulture);
            time_zone = json.GetFloat("time_zone");
            swingDataCreateTime = json.GetLong("swingDataCreateTime");
            swingDescTitle = json.GetString("swingDescTitle");
            swingDesc = json.GetString("swingDesc");
            swingGrade = new SwingGrade(json.Get<Dictionary<string, object>>("swingGrade"), vercode);
            currentSwingType = (OpenDataType)json.GetInteger("currentSwingType");
            isGenerateReport = json.GetBoolean("isGenerateReport");
            synComment = json.GetBoolean("synComment");
            // A missing comment map becomes empty, and Convert.ToString turns each value into
            // text, with a null value becoming an empty string.
            Dictionary<string, object> comments = json.Get<Dictionary<string, object>>("PDFCommentList") ?? new Dictionary<string, object>();
            PDFCommentList = comments.ToDictionary(c => c.Key, c => Convert.ToString(c.Value));
        }

        private static List<SyncVersion> VersionList(Dictionary<string, object> json, string key, int vercode)
        {
            List<object> list = json.Get<List<object>>(key) ?? new List<object>();
            return list.Select(o => new SyncVersion(o as Dictionary<string, object>, vercode)).ToList();
        }
    }
}
