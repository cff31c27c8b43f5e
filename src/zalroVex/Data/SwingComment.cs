/*
 * Stores a swing's comment record as a single sync version, converted to and from MiniJson.
 */
using System.Collections.Generic;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    /// <summary>
    /// The comment record stored beside a swing; its syncVersion is the swing's comment version.
    /// </summary>
    public class SwingComment : Json_BasicInfo
    {
        public SyncVersion syncVersion;

        public SwingComment()
        {
            syncVersion = new SyncVersion();
        }

        public SwingComment(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetInteger("DataVersionCode", vercode);
            json.Set("syncVersion", syncVersion.Serialize(vercode));
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            // A missing syncVersion yields a SyncVersion with a freshly generated id rather than
            // failing.
            syncVersion = new SyncVersion(json.Get<Dictionary<string, object>>("syncVersion"), vercode);
        }
    }
}
