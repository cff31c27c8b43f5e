using System.Collections.Generic;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    /// <summary>
    /// One user: profile, body sizes and golf bag. syncVersion carries the user's state towards the
    /// server; a deleted user stays in the list in state DELETE until the server has seen it.
    /// </summary>
    public class UserInfo : Json_BasicInfo
    {
        public UserBaseInfo userBaseInfo;
        public BodyInfo bodyInfo;
        public BagInfo bagInfo;
        public SyncVersion syncVersion;

        public UserInfo()
        {
            userBaseInfo = new UserBaseInfo();
            bodyInfo = new BodyInfo();
            bagInfo = new BagInfo();
            syncVersion = new SyncVersion();
        }

        /// <summary>
        /// A record without a bag gets a BagInfo whose clubs are null, which the user merge checks
        /// for.
        /// </summary>
        public UserInfo(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.Set("userBaseInfo", userBaseInfo.Serialize(vercode));
            json.Set("bodyInfo", bodyInfo.Serialize(vercode));
            json.Set("bagInfo", bagInfo.Serialize(vercode));
            json.Set("syncVersion", syncVersion.Serialize(vercode));
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            userBaseInfo = new UserBaseInfo(json.Get<Dictionary<string, object>>("userBaseInfo"), vercode);
            bodyInfo = new BodyInfo(json.Get<Dictionary<string, object>>("bodyInfo"), vercode);
            bagInfo = new BagInfo(json.Get<Dictionary<string, object>>("bagInfo"), vercode);
            syncVersion = new SyncVersion(json.Get<Dictionary<string, object>>("syncVersion"), vercode);
        }
    }
}
