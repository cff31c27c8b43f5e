using System.Collections.Generic;
using System.Linq;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    /// <summary>
    /// The stored users. A user's id is its email: CurrentUserID names the signed-in coach,
    /// CurrentApplyUserID the player whose swings are taken, DefalutUserID the first coach.
    /// </summary>
    public class UsersData : Json_BasicInfo
    {
        public List<UserInfo> userList = new List<UserInfo>();
        public string CurrentUserID = string.Empty;
        public string CurrentApplyUserID = string.Empty;
        public string DefalutUserID = string.Empty;

        public UsersData()
        {
        }

        public UsersData(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        public UserInfo CurrentUser
        {
            get { return GetUserInfoByID(CurrentUserID); }
        }

        public UserInfo CurrentApplyUser
        {
            get { return GetUserInfoByID(CurrentApplyUserID); }
            set { CurrentApplyUserID = value.userBaseInfo.email; }
        }

        public UserInfo GetUserInfoByID(string id)
        {
            return userList.FirstOrDefault(u => u.userBaseInfo.email == id);
        }

        public void AddUser(UserInfo user)
        {
            userList.Add(user);
        }

        /// <summary>
        /// The user is kept and marked DELETE, so the deletion still reaches the server; the lists
        /// skip such users.
        /// </summary>
        public void DelUser(UserInfo user)
        {
            user.syncVersion.state = SyncDataProcesState.DELETE;
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetInteger("DataVersionCode", vercode);
            json.Set("userList", userList.Select(u => u.Serialize(vercode)).ToList());
            json.SetString("CurrentUserID", CurrentUserID);
            json.SetString("CurrentApplyUserID", CurrentApplyUserID);
            json.SetString("DefalutUserID", DefalutUserID);
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            userList = json.Get<List<object>>("userList").Select(o => new UserInfo(o as Dictionary<string, object>, vercode)).ToList();
            CurrentUserID = json.GetString("CurrentUserID");
            CurrentApplyUserID = json.GetString("CurrentApplyUserID");
            DefalutUserID = json.GetString("DefalutUserID");
        }
    }
}
