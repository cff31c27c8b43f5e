/*
 * Logs in to a web service and pushes locally changed user, swing, comment and snapshot data up to
 * it, all through coroutines started with Common.StartCoroutine. Each public entry point returns a
 * Coroutine and reports back through a CoroutineParam, so callers must yield on the coroutine
 * before reading its param, which the login and upload code sets to -1 before its requests and to
 * 1 on success. The login and upload requests go through Post, whose Post_impl overloads build a
 * WWWForm, wait on a WWW and write the response or the string "-1" into their own CoroutineParam.
 * Each Post_impl also stores its WWW in progressWWW, and the periodic update copies that request's
 * progress into the public progress field.
 */
using UnityEngine;
using System;
using System.Collections;
using zalroVex;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using System.IO;
using Client.MiniJson.Extension;
using Client.Utils;
using zalroVex.Data;


public class WebAccessManager : MonoSingleton<WebAccessManager>, UpdateComponent {

    /// <summary>
    /// Progress of the request held in progressWWW, from 0 to 1 as WWW reports it; once that
    /// request is done it is no longer refreshed, so it can stay below 1.
    /// </summary>
    public float progress;
    /// <summary>
    /// Holds the most recent request started by either Post_impl; a newer request replaces one
    /// still running, so progress only follows the newest.
    /// </summary>
    public WWW progressWWW;

    public WebAccessManager()
    {
        // Registers with the update manager at SECOND spacing, so update runs on that schedule
        // rather than every frame.
        Singleton<UpdateComponentManager>.Instance.addAlwayUpdateComponet(this, UPDATE_SPACE.SECOND);
    }

    ~WebAccessManager()
    {
    }

    public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
    {
        // Reading stops once the request is done, leaving progress at the last value seen while it
        // ran.
        if (progressWWW != null && progressWWW.isDone == false)
        {
            progress = progressWWW.progress;
        }

    }

    public Coroutine UserLogin(string email, string password,CoroutineParam param)
    {
        return Common.StartCoroutine(UserLogin_impl(email, password,param));
    }

    public IEnumerator UserLogin_impl(string email, string password, CoroutineParam param)
    {
        // Starts as failure; only a status of 1 from the server turns it to 1, so a network error
        // or any other status leaves -1.
        param.param = -1;
        Dictionary<string, string> _dic = new Dictionary<string, string>();
        _dic.Add("email", email);
        _dic.Add("password", password);
        // The device's unique identifier is sent with the credentials as a plain form field.
        _dic.Add("deviceInfo", SystemInfo.deviceUniqueIdentifier);

        CoroutineParam loginParam = new CoroutineParam();
        yield return Post(UrlConfig.LoginUrl, _dic, null, null, loginParam);
        // Post_impl writes the response text on success or the string "-1" on a network error;
        // that sentinel is what the next check tests.
        string loginResultText = loginParam.param.ToString();

        if (!loginResultText.Equals("-1"))
        {
            // The body is read as a JSON object with status, coachID and token; anything that is
            // not a JSON object gives null through the as cast.
            Dictionary<string, object> loginResultJson =
          Json.Deserialize(loginResultText) as Dictionary<string, object>;

            int Status = loginResultJson.GetInteger("status");
            string coachID = loginResultJson.GetString("coachID");
            string token = loginResultJson.GetString("token");
            Debug.LogError(string.Format("Status :{0}  CoachID:{1} ", Status, coachID));

            
            if (Status == 1)
            {
                LogManager.Instance.error("{0} login success.", email);
                param.param = 1;

                // Local users are looked up by email; a first login on this device creates a user
                // with default clubs and adds it before it becomes current.
                UserInfo _userInfo = DataManager.Instance.usersData.GetUserInfoByID(email);
                if (_userInfo == null)
                {
                    _userInfo = new UserInfo();
                    _userInfo.bagInfo.CreateDefaultClubs();
                    _userInfo.userBaseInfo.email = email;
                    DataManager.Instance.usersData.AddUser(_userInfo);
                }
                DataManager.Instance.usersData.CurrentUserID = email;
                DataManager.Instance.usersData.CurrentUser.userBaseInfo.email = email;
                DataManager.Instance.usersData.CurrentUser.userBaseInfo.coachID = coachID;
                // The logged-in user is marked as a coach carrying the server's coachID and a SYNC
                // state, and the token is kept on DataManager for every later upload request.
                DataManager.Instance.usersData.CurrentUser.userBaseInfo.userType = UserType.Coach;
                DataManager.Instance.usersData.CurrentUser.userBaseInfo.syncVersion.state = SyncDataProcesState.SYNC;
                DataManager.Instance.userToken = token;

                // Changed users of this coach are pushed right after login; the upload's own
                // result param is not read, so param stays 1 even if that upload fails.
                CoroutineParam parm = new CoroutineParam();
                yield return UpLoadUserData(parm);

            }
            else
            {
                LogManager.Instance.error("{0} login fail.",email);
            }
        }
    }

    public Coroutine UpLoadUserData(CoroutineParam param)
    {
        return Common.StartCoroutine(UpLoadUserData_impl(param));
    }

    public IEnumerator UpLoadUserData_impl(CoroutineParam param)
    {
        // Becomes 1 only when the check request gets a response other than the error sentinel.
        param.param = -1;

        List<UserInfo> userlist = DataManager.Instance.usersData.userList;
        string _currenCoachID = DataManager.Instance.usersData.CurrentUser.userBaseInfo.coachID;
        List<UserInfo> _tempUserList = new List<UserInfo>();
        // Picks users whose coachID matches the current user's and whose state is ADD, EDIT or
        // DELETE; a same-coach user in EDIT state is sent, while one in SYNC state or under
        // another coach is not.
        for (int i = 0; i < userlist.Count; i++)
        {
            if (userlist[i].userBaseInfo.coachID.Equals(_currenCoachID))
            {
                SyncDataProcesState state = userlist[i].syncVersion.state;
                if (state == SyncDataProcesState.ADD || state == SyncDataProcesState.EDIT || state == SyncDataProcesState.DELETE)
                {
                    _tempUserList.Add(userlist[i]);
                }
            }
        }

        // Each picked user is serialized at ClientConfig.DataVersionCode and the list becomes one
        // JSON array; with no picked users an empty array is still posted.
        List<Dictionary<string, object>> _synVersionObjectList = _tempUserList.Select(f => f.Serialize(ClientConfig.DataVersionCode)).ToList();
        string jsonDatastring = Json.Serialize(_synVersionObjectList);
        Dictionary<string, string> _dic = new Dictionary<string, string>();
        UserInfo currentUser = DataManager.Instance.usersData.CurrentUser;
        _dic.Add("token",DataManager.Instance.userToken);
        _dic.Add("jsonData", jsonDatastring);

        CoroutineParam checkUserResultParam = new CoroutineParam();
        yield return Post(UrlConfig.UserDataCheckUrl, _dic, null, null, checkUserResultParam);
        // Compares the result with the string "-1" set by Post_impl on error; any other response,
        // whatever it says, counts as success.
        if(!checkUserResultParam.param.Equals("-1"))
        {
            string resultData = (string)checkUserResultParam.param;
            
            param.param = 1;
        }
    }

    public Coroutine UpLoadData(SyncObject syncObject, CoroutineParam param)
    {
        return Common.StartCoroutine(UpLoadData_impl(syncObject, param));
    }

    /// <summary>
    /// For hit data, first posts the whole config to a check URL, then uses the sync versions in
    /// the reply to upload the swing, then each comment, then each snapshot, one request at a time
    /// and each waiting for the last.
    /// </summary>
    IEnumerator UpLoadData_impl(SyncObject syncObject, CoroutineParam param)
    {
        if (syncObject.dataSourceType == SyncDataType.HitData)
        {
            HitConfigData _configObject = (HitConfigData)syncObject.content;
            // Set only in the hit-data branch; for other data types param is left as the caller
            // gave it.
            param.param = -1;
            Dictionary<string, string> check_dic = new Dictionary<string, string>();

            check_dic.Add("token", DataManager.Instance.userToken);

            Dictionary<string, object> jsonData = _configObject.Serialize(ClientConfig.DataVersionCode);
            // If Serialize returns null, the jsonData field is still sent, as an empty string.
            string JsonDataString = string.Empty;
            if(jsonData != null)
            {
                JsonDataString = Json.Serialize(jsonData);
            }
            check_dic.Add("jsonData", JsonDataString);
            CoroutineParam checkParam = new CoroutineParam();
            yield return Post(UrlConfig.UpLoadSwingDataCheckUrl, check_dic, null, null, checkParam);

            Debug.LogError("send swingMapping:\n" + JsonDataString);

            if (!checkParam.param.ToString().Equals("-1"))
            {
                string upLoadCheckResultText = (string)checkParam.param;
                Dictionary<string, object> upLoadCheckResultOjbect =
                Json.Deserialize(upLoadCheckResultText) as Dictionary<string, object>;

                // The reply carries its own DataVersionCode, and the HitConfigData built from it
                // supplies the swing, comment and snapshot sync versions that decide which uploads
                // follow.
                int vercode = upLoadCheckResultOjbect.GetInteger("DataVersionCode");
                HitConfigData _checkHitConfigData = new HitConfigData(upLoadCheckResultOjbect, vercode);
                SyncVersion swingVersion = _checkHitConfigData.swingVersion;
                List<SyncVersion> commentVersionList = _checkHitConfigData.commentVersionList;
                SyncVersion snapShotVersion = _checkHitConfigData.snapShotVersion;
                List<SyncVersion> snapShotVersionList = _checkHitConfigData.snapShotVersionList;

                // Any swing state other than SYNC triggers an upload of the swing metadata and its
                // data file.
                if (swingVersion.state != SyncDataProcesState.SYNC)
                {
                    Dictionary<string, string> upLoad_dic = new Dictionary<string, string>();
                    upLoad_dic.Add("token", DataManager.Instance.userToken);
                    upLoad_dic.Add("userID", _configObject.userInfo.userBaseInfo.email);
                    // The sync version and grade sent here come from the local config, not from
                    // the check reply.
                    upLoad_dic.Add("syncVersion", Json.Serialize(_configObject.swingVersion.Serialize(ClientConfig.DataVersionCode)));
                    upLoad_dic.Add("swingDesc", _configObject.swingDesc);
                    upLoad_dic.Add("swingGrade", Json.Serialize(_configObject.swingGrade.Serialize(ClientConfig.DataVersionCode)));

                    Dictionary<string, byte[]> upLoadFile_dic = new Dictionary<string, byte[]>();
                    // The swing's data file as saved (encrypted, as the web player reads it back).
                    // If the file is missing, the swingData part is left out and the metadata is
                    // posted alone.
                    string fileName = _configObject.GetEncryptSwingDataFileName();
                    Debug.LogError("============2222====fileName========="+fileName);
                    if (File.Exists(fileName))
                    {
                        upLoadFile_dic.Add("swingData", File.ReadAllBytes(fileName));
                    }

                    CoroutineParam uploadParam = new CoroutineParam();
                    // Text fields go as post and the file bytes as typedata; the string-data
                    // dictionary is not used for this request.
                    yield return Post(UrlConfig.UpLoadSwingDataUrl, upLoad_dic, null, upLoadFile_dic, uploadParam);

                    if (!uploadParam.param.ToString().Equals("-1"))
                    {
                        string upLoadResultText = (string)uploadParam.param;
                        Dictionary<string, object> upLoadResultOjbect =
                        Json.Deserialize(upLoadResultText) as Dictionary<string, object>;
                        int Status = upLoadResultOjbect.GetInteger("status");
                        Debug.LogError("UpLoad SwingData status:" +Status);
                        // param becomes 1 on any upload request that gets a response, whatever
                        // status it returns, and a later failed request does not reset it.
                        param.param = 1;
                    }
                }
                else if (swingVersion.state == SyncDataProcesState.DOWN)
                {

                }

                if (commentVersionList != null && commentVersionList.Count > 0)
                {
                    // Each out-of-sync comment version gets its own request, and every one sends
                    // the comment read from this swing config, tagged with that version.
                    foreach (SyncVersion syncVersion in commentVersionList)
                    {
                        if (syncVersion.state != SyncDataProcesState.SYNC)
                        {
                            SwingComment _swingComent = DataManager.Instance.ReadSwingComment(_configObject);
                            Dictionary<string, string> upLoad_dic = new Dictionary<string, string>();
                            upLoad_dic.Add("token", DataManager.Instance.userToken);
                            upLoad_dic.Add("swingSyncVersion", Json.Serialize(_configObject.swingVersion.Serialize(ClientConfig.DataVersionCode)));
                            upLoad_dic.Add("syncVersion", Json.Serialize(syncVersion.Serialize(ClientConfig.DataVersionCode)));
                            Dictionary<string, string> upLoadFile_dic = new Dictionary<string, string>();
                            string jsonDataString = Json.Serialize(_swingComent.Serialize(ClientConfig.DataVersionCode));
                            // The comment JSON goes in the data dictionary, which Post_impl
                            // encodes as UTF-8 and attaches as a binary part named commentData.
                            upLoadFile_dic.Add("commentData", jsonDataString);

                            CoroutineParam uploadParam = new CoroutineParam();
                            yield return Post(UrlConfig.UpLoadCommentDataUrl, upLoad_dic, upLoadFile_dic, null, uploadParam);

                            if (!uploadParam.param.ToString().Equals("-1"))
                            {
                                string upLoadResultText = (string)uploadParam.param;
                                Dictionary<string, object> upLoadResultOjbect =
                                Json.Deserialize(upLoadResultText) as Dictionary<string, object>;
                                int Status = upLoadResultOjbect.GetInteger("status");
                                Debug.LogError("UpLoad CommentData status:" + Status);
                                param.param = 1;
                            }
                        }
                        else if (syncVersion.state == SyncDataProcesState.DOWN)
                        {

                        }
                    }
                }

                if (snapShotVersionList != null && snapShotVersionList.Count > 0)
                {
                    foreach (SyncVersion _snapShotSyncVersion in snapShotVersionList)
                    {
                        if (_snapShotSyncVersion.state != SyncDataProcesState.SYNC)
                        {
                            SnapShotData _snapShotData = DataManager.Instance.ReadSnapShotData(_configObject);
                            // Snapshots are matched by the version's id; a version with no local
                            // snapshot is logged and skipped without a request.
                            SnapShotObject _snapShotObject = _snapShotData.GetSnapShotObjectByID(_snapShotSyncVersion.id);
                            if(_snapShotObject == null)
                            {
                                Debug.LogError("_snapShotObject is null :" + _snapShotSyncVersion.id);
                                continue;
                            }
                            Dictionary<string, string> upLoad_dic = new Dictionary<string, string>();
                            upLoad_dic.Add("token", DataManager.Instance.userToken);
                            upLoad_dic.Add("swingSyncVersion", Json.Serialize(_configObject.swingVersion.Serialize(ClientConfig.DataVersionCode)));
                            upLoad_dic.Add("syncVersion", Json.Serialize(_snapShotSyncVersion.Serialize(ClientConfig.DataVersionCode)));

                            CoroutineParam uploadParam = new CoroutineParam();
                            byte[] image = DataManager.Instance.ReadSnapShotImage(_snapShotObject,_configObject);
                            LogManager.Instance.error(" image byte count:{0} ",image.Length);
                            Dictionary<string, byte[]> upLoadFile_dic = new Dictionary<string, byte[]>();
                            // If the image array is empty, Post_impl drops the imageData part and
                            // only the text fields are posted.
                            upLoadFile_dic.Add("imageData", image);

                            yield return Post(UrlConfig.UpLoadSnapShotUrl, upLoad_dic, null, upLoadFile_dic, uploadParam);

                            if (!uploadParam.param.ToString().Equals("-1"))
                            {
                                string upLoadResultText = (string)uploadParam.param;
                                Dictionary<string, object> upLoadResultOjbect =
                                Json.Deserialize(upLoadResultText) as Dictionary<string, object>;
                                int Status = upLoadResultOjbect.GetInteger("status");
                                Debug.LogError("UpLoad SnapShot status:" + Status);
                                param.param = 1;
                            }
                        }
                        else if (_snapShotSyncVersion.state == SyncDataProcesState.DOWN)
                        {

                        }
                    }
                }
            }
        }
        else if(syncObject.dataSourceType == SyncDataType.ScreenData)
        {

        }

    }

    /// <summary>
    /// Uses the Post_impl that always returns the response as text, or "-1" on error.
    /// </summary>
    public Coroutine Post(string url, Dictionary<string, string> post, Dictionary<string, string> data, Dictionary<string, byte[]> typedata, CoroutineParam param)
    {
        return Common.StartCoroutine(Post_impl(url, post, data, typedata, param));
    }

    /// <summary>
    /// Lets the caller choose whether the response comes back as bytes or text.
    /// </summary>
    public Coroutine Post(string url, Dictionary<string, string> post, Dictionary<string, string> data, Dictionary<string, byte[]> typedata, ReturnDataType type, CoroutineParam param)
    {
        return Common.StartCoroutine(Post_impl(url, post, data, typedata, type, param));
    }

    IEnumerator Post_impl(string url, Dictionary<string, string> post, Dictionary<string, string> data, Dictionary<string, byte[]> typedata, ReturnDataType type, CoroutineParam param)
    {
        WWWForm form = null;
        // The form exists only if there is something to send; with all three dictionaries null the
        // request goes out as a plain GET.
        if(post != null || data != null || typedata != null)
        {
            form = new WWWForm();
        }
       
        if (post != null)
            foreach (KeyValuePair<string, string> post_arg in post)
            {
                form.AddField(post_arg.Key, post_arg.Value);
            }

        if (data != null)
            foreach (KeyValuePair<string, string> post_arg in data)
            {
                // Null or empty values are skipped; others are UTF-8 encoded and attached as
                // binary parts, so a value "abc" becomes a 3-byte part under its key.
                if (!string.IsNullOrEmpty(post_arg.Value))
                {
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(post_arg.Value);
                    form.AddBinaryData(post_arg.Key, bytes);
                }
            }

        if (typedata != null)
            foreach (KeyValuePair<string, byte[]> post_arg in typedata)
            {
                // Null and zero-length arrays are left out, so an absent file simply omits its
                // part.
                if (post_arg.Value != null && post_arg.Value.Length > 0)
                {
                    form.AddBinaryData(post_arg.Key, post_arg.Value);
                }

            }


        Debug.LogError("Post:" + url);
        WWW www = (form != null) ? new WWW(url, form) : new WWW(url);
        progressWWW = www;
        yield return www;

        // Success is judged by an empty error string, and then only Bytes and String set param;
        // any other ReturnDataType leaves param unchanged.
        if (string.IsNullOrEmpty(www.error))
        {
            if (type == ReturnDataType.Bytes)
            {
                param.param = www.bytes;
            }
            else if(type == ReturnDataType.String)
            {
                param.param = www.text;
                Debug.Log("request ok : " + www.text);
            }
        }
        else
        {
            // On failure param is the string "-1" even when bytes were asked for, so a caller must
            // check what param holds before casting it.
            param.param = "-1";
            Debug.LogError("error is :" + www.error);
        }
    }

    /// <summary>
    /// Always builds a form and iterates post without a null check, so post must not be null or the
    /// foreach throws.
    /// </summary>
    IEnumerator Post_impl(string url, Dictionary<string, string> post, Dictionary<string, string> data, Dictionary<string, byte[]> typedata, CoroutineParam param)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }

        if (data != null)
            foreach (KeyValuePair<string, string> post_arg in data)
            {
                if (!string.IsNullOrEmpty(post_arg.Value))
                {
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(post_arg.Value);
                    form.AddBinaryData(post_arg.Key, bytes);
                }
            }

        if (typedata != null)
            foreach (KeyValuePair<string, byte[]> post_arg in typedata)
            {
                if (post_arg.Value != null && post_arg.Value.Length > 0)
                {
                    form.AddBinaryData(post_arg.Key, post_arg.Value);
                }

            }


        Debug.LogError("Post:" + url);
        WWW www = new WWW(url, form);
        progressWWW = www;
        yield return www;
        // Failure is judged by a non-null error; a successful reply whose text is exactly "-1"
        // looks like a failure to the callers above.
        if (www.error != null)
        {
            param.param = "-1";
            Debug.Log("error is :" + www.error);
        }
        else
        {
            param.param = www.text;
            Debug.Log("request ok : " + www.text);
        }
    }

    /// <summary>
    /// Fetches a URL and only logs the outcome; nothing is handed back to the caller.
    /// </summary>
    IEnumerator Get(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("error is :" + www.error);
        }
        else
        {
            Debug.Log("request ok : " + www.text);
        }
    }
}
