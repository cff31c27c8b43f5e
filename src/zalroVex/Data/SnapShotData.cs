/*
 * Holds a swing's list of snapshot entries together with the record's own sync version, and
 * converts both to and from MiniJson. Each entry carries its image name and a separate version
 * whose id GetSnapShotObjectByID searches. A missing list in the json loads as no snapshots.
 */
using System.Collections.Generic;
using System.Linq;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    /// <summary>
    /// The snapshots taken of a swing. Each image is &lt;swing folder&gt;/SnapShot/&lt;imageName&gt;.jpg
    /// and is found by the id of its own sync version.
    /// </summary>
    public class SnapShotData : Json_BasicInfo
    {
        /// <summary>
        /// The record's own version, kept separate from each image's; the parameterless constructor
        /// gives it a new id.
        /// </summary>
        public SyncVersion syncVersion;
        public List<SnapShotObject> snapShotList = new List<SnapShotObject>();

        public SnapShotData()
        {
            syncVersion = new SyncVersion();
        }

        public SnapShotData(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        /// <summary>
        /// Compares against each entry's own version id; the first match wins, and null is returned
        /// if there is none.
        /// </summary>
        public SnapShotObject GetSnapShotObjectByID(string id)
        {
            return snapShotList.FirstOrDefault(s => s.syncVersion.id == id);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetInteger("DataVersionCode", vercode);
            json.Set("syncVersion", syncVersion.Serialize(vercode));
            json.Set("snapShotList", snapShotList.Select(s => s.Serialize(vercode)).ToList());
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            syncVersion = new SyncVersion(json.Get<Dictionary<string, object>>("syncVersion"), vercode);
            // A missing list gives no snapshots rather than failing.
            List<object> list = json.Get<List<object>>("snapShotList") ?? new List<object>();
            snapShotList = list.Select(o => new SnapShotObject(o as Dictionary<string, object>, vercode)).ToList();
        }
    }

    public class SnapShotObject : Json_BasicInfo
    {
        public string imageName = string.Empty;
        public SyncVersion syncVersion;

        /// <summary>
        /// There is no parameterless constructor, so an entry can only be built from a dictionary.
        /// </summary>
        public SnapShotObject(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetString("imageName", imageName);
            json.Set("syncVersion", syncVersion.Serialize(vercode));
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            imageName = json.GetString("imageName");
            syncVersion = new SyncVersion(json.Get<Dictionary<string, object>>("syncVersion"), vercode);
        }
    }
}
