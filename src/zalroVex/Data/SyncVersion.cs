using System.Collections.Generic;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    /// <summary>
    /// The sync identity of a stored record: a generated id, a version number raised on each change
    /// the server must see, and the state of the record towards the server.
    /// </summary>
    public class SyncVersion : Json_BasicInfo
    {
        public string id = string.Empty;
        public int version = 1;
        public SyncDataProcesState state = SyncDataProcesState.ADD;

        public SyncVersion()
        {
            id = Utls.Utils.GenerateId();
        }

        /// <summary>
        /// A null json leaves a new id, as the parameterless constructor gives.
        /// </summary>
        public SyncVersion(Dictionary<string, object> json, int vercode) : this()
        {
            if (json != null)
            {
                Deserialize(json, vercode);
            }
        }

        public void IncreaseVersionNumber()
        {
            version++;
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetString("id", id);
            json.SetInteger("version", version);
            json.SetInteger("state", (int)state);
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            id = json.GetString("id");
            version = json.GetInteger("version");
            state = (SyncDataProcesState)json.GetInteger("state");
        }
    }
}
