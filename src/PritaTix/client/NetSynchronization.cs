/*
 * Sends the client's HTTP requests to the backend using Unity coroutines. Each public method
 * builds a WWWForm and starts a coroutine that posts it with WWW and waits for the reply. The
 * coroutine then passes the raw text or the error to a caller-supplied delegate, together with a
 * NetRequestCallBack status. Login takes two steps: preLogin fetches a session id and a public
 * key, then starts officialLogin, which RSA-encrypts the email with that key before posting. Swing
 * and user data are serialized with MiniJSON and sent with a token the caller supplies. Every
 * request runs as a coroutine of this MonoBehaviour, so it must be active in the scene for
 * requests to start and finish.
 */
using Client.Utils;
using Ionic.BZip2;
using MiniJSON;
using zalroVex.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace PritaTix.client
{
    /// <summary>
    /// 网络的同步逻辑
    /// </summary>
    public class NetSynchronization : MonoBehaviour
    {
        /// <summary>
        /// Cache for the scene instance found by Instances; it stays null until a lookup finds one.
        /// </summary>
        private static NetSynchronization _instances;

        /// <summary>
        /// Lazily finds the first NetSynchronization in the scene and caches it. While none exists,
        /// FindObjectOfType returns null, and every access searches again.
        /// </summary>
        public static NetSynchronization Instances
        {
            get
            {
                    if (_instances == null)
                    {
                        _instances = FindObjectOfType(typeof(NetSynchronization)) as NetSynchronization;
                    }
                return _instances;
            }
        }

        public string Token { set; get; }

        /// <summary>
        /// 检查网络是否可达
        /// </summary>
        public void IsNetReachable(Action<bool> ac)
        {
            // The result arrives on a later frame, after the request completes. ac gets true only
            // when the server replies with exactly the text true.
            StartCoroutine(IsNetReachable_IEnum(ac));
        }

        public void UserActivation(string userName, string password, string sessionid, LoginCallBack callBack)
        {
            // On success the callback receives the decoded server status; on failure it receives
            // the WWW error text.
            StartCoroutine(UserActivationIE(userName, password, sessionid, callBack));
        }

        IEnumerator UserActivationIE(string userName, string password, string sessionid, LoginCallBack callBack)
        {
            WWWForm wf = new WWWForm();
            wf.AddField("email", userName);
            wf.AddField("password", password);
            wf.AddField("sessionid", sessionid);
            // versioninfo is always the literal Pro, whatever the config values used by the
            // version checks hold.
            wf.AddField("versioninfo", "Pro");
            WWW w1 = new WWW(UrlAddress.Activation, wf);
            yield return w1;
            // Success is judged only by an empty error; the body is not inspected before it is
            // decrypted.
            if (string.IsNullOrEmpty(w1.error))
            {
                if (callBack != null)
                {
                    // The activation reply is binary. FileManager decrypts and decompresses it,
                    // and the result is read as UTF-8 text. This runs only when a callback exists,
                    // so with a null callback the reply is never read.
                    String returnStatus = Encoding.UTF8.GetString(MonoSingleton<FileManager>.Instance.DecryptAndDecompress(w1.bytes));
                    callBack(returnStatus, NetRequestCallBack.userActivation_Success);
                    Debug.Log("激活登录阶段，激活返回的状态信息：" + returnStatus);
                }
            }
            else
            {
                if (callBack != null)
                {  
                    callBack(w1.error, NetRequestCallBack.userActivation_NetError);
                }
            }
        }

        #region 登陆

        /// <summary>
        /// 用户登录
        /// </summary>
        public void userLogin(LoginCallBack callback)
        {
            // Full login: pre-login, then official login with the current user's email from
            // DataManager.
            StartCoroutine(preLogin(callback));
        }

        public void userLogin(LoginCallBack callback,string email)
        {
            // Same chain with an explicit email. An empty string still falls back to the current
            // user's email inside officialLogin.
            StartCoroutine(preLogin(callback, email));
        }

        /// <summary>
        /// 用户预登录
        /// </summary>
        public void UserPreLogin(LoginCallBack callback)
        {
            // Runs only the pre-login request and hands its raw reply to the callback, without
            // going on to log in.
            StartCoroutine(preLoginOnly(callback));
        }

        #endregion

        #region 版本检测

        public void chkVersion_DirectLoad(chkVersionCallBack_DirectLoad callBack)
        {
            // Reads version and type from Base.It.NetConfigData at call time. The callback
            // receives the raw response text, which the caller must parse.
            StartCoroutine(chkVersion_DirectLoad(Base.It.NetConfigData.zalrovex_version, Base.It.NetConfigData.zalrovex_type, callBack));
        }

        /// <summary>
        /// Variant of the version check whose callback takes only the text and status, without the
        /// window and download flags.
        /// </summary>
        IEnumerator chkVersion_DirectLoad(string sw_version, string os_type, chkVersionCallBack_DirectLoad callBack)
        {
            WWWForm wfChk = new WWWForm();
            wfChk.AddField("zalrovex_version", sw_version);
            wfChk.AddField("zalrovex_type", "Pro");
            // Same platform rule as the other version check. On platforms other than Windows and
            // Android, zalrovex_os is omitted.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                wfChk.AddField("zalrovex_os", "windows");
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                wfChk.AddField("zalrovex_os", "android");
            }
            Debug.Log("UrlAddress.chkVersion==" + UrlAddress.chkVersion);
            WWW wChk = new WWW(UrlAddress.chkVersion, wfChk);
            yield return wChk;
            // A null error means success. Any error text goes to the callback with
            // ChkVersionError.
            if (wChk.error != null)
            {
                if (callBack != null)
                {
                    callBack(wChk.error, NetRequestCallBack.ChkVersionError);
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack(wChk.text, NetRequestCallBack.ChkVersionSuccess);
                }
            }
        }

        public void chkVersion(chkVersionCallBack callBack, Boolean isOpenWnd, Boolean isNeenDirectDownLoad)
        {
            Debug.Log("Base.It.NetConfigData.zalrovex_version=" + Base.It.NetConfigData.zalrovex_version);
            Debug.Log("Base.It.NetConfigData.zalrovex_type=" + Base.It.NetConfigData.zalrovex_type);
            // isOpenWnd and isNeenDirectDownLoad are not sent to the server. They are carried
            // through the coroutine and handed back to the callback unchanged.
            StartCoroutine(chkVersion(Base.It.NetConfigData.zalrovex_version, Base.It.NetConfigData.zalrovex_type, callBack, isOpenWnd, isNeenDirectDownLoad));
        }

        #endregion

        #region 数据同步
        public void syncSwingDataList(string token, List<HitConfigData> _swingDataList, syncSwingDataListCallbak callback)
        {
            // Wraps the list so it can be serialized with the data version from ClientConfig. A
            // null result from Serialize makes the callback report synSwingDataList_DataNull, and
            // no request is sent.
            UploadSwingDataList dataUpload = new UploadSwingDataList(_swingDataList);
            Dictionary<string, object> data = dataUpload.Serialize(ClientConfig.DataVersionCode);
            string listString = String.Empty;
            if (data != null)
            {
                listString = MiniJSON.Json.Serialize(data);
                // Keeps only the JSON array, from the first '[' to the last ']' inclusive. For
                // example, {"list":[{"a":1}],"v":2} gives i = 8 and j = 16, so li = 9 and the
                // result is [{"a":1}]. If either bracket is missing, i is -1 or li is not
                // positive, and Substring throws. If the text holds several arrays, the slice
                // spans from the first to the last.
                int i = listString.IndexOf('[');
                int j = listString.LastIndexOf(']');
                int length = listString.Length;
                int li = j - i + 1;
                listString = listString.Substring(i, li);
                // Verbose logging is gated on DebugMode == 0, here and in the other request paths.
                if (BgNetManagerSimple.DebugMode == 0)
                {
                    Debug.Log("syncListupload----" + listString);
                }
                // Only the trimmed array is posted, with the token. Wrapper fields outside the
                // brackets are not sent.
                StartCoroutine(syncSwingDataList_IEnum(token, listString, callback));
            }
            else
            {
                if (callback != null)
                {
                    callback("错误提示：数据列表检查阶段,将hitCongfigData列表转换过程出现错误", NetRequestCallBack.synSwingDataList_DataNull);
                }
            }
        }

        #endregion

        #region 用户信息

        public void syncUserinfo(string token, syncUserInfoListCallback callBack)
        {
            // Sends the whole usersData of DataManager as one JSON object, without the array
            // trimming applied to swing data.
            UsersData userdata = Singleton<DataManager>.Instance.usersData;
            Dictionary<string, object> data = userdata.Serialize(ClientConfig.DataVersionCode);
            string listString = MiniJSON.Json.Serialize(data);
            StartCoroutine(synUserDataList_IEnum(token, listString, callBack));
        }
        #endregion setValue

        #region 私有方法

        #region 登陆
        IEnumerator preLoginOnly(LoginCallBack callback, string email = "")
        {
            WWWForm formPreLogin = new WWWForm();
            // Pre-login posts a fixed placeholder field; the form carries no user data.
            formPreLogin.AddField("userName", "userName");
            WWW wPreLogin = new WWW(UrlAddress.PreLogin, formPreLogin);
            yield return wPreLogin;

            if (wPreLogin.error != null)
            {
                if (BgNetManagerSimple.DebugMode == 0)
                {
                    Debug.Log(wPreLogin.error + "----");
                }
                if (callback != null)
                {
                    callback(wPreLogin.error, NetRequestCallBack.preLoginError);
                }
            }
            else
            {
                if (BgNetManagerSimple.DebugMode == 0)
                {
                    Debug.Log(wPreLogin.text + "-111---");
                }
                string returnString = string.Empty;
                Dictionary<string, object> dict = Json.Deserialize(wPreLogin.text) as Dictionary<string, object>;
                // The key check only decides whether a format error is logged. The callback gets
                // the raw text with preLoginError in both branches, so the caller must parse the
                // session id and public key itself.
                if (dict != null && dict.ContainsKey("sessionid") && dict.ContainsKey("public_key"))
                {
                    if (callback != null)
                    {
                        callback(wPreLogin.text, NetRequestCallBack.preLoginError);
                    }
                }
                else
                {
                    Debug.Log("预登陆阶段，出现错误，错误原因，返回字符串格式错误" + wPreLogin.text);
                    if (callback != null)
                    {
                        callback(wPreLogin.text, NetRequestCallBack.preLoginError);
                    }
                }
            }
        }

        /// <summary>
        /// First step of login. officialLogin needs the session id and public key from this reply,
        /// so it starts only when both keys are present. Otherwise the callback gets preLoginError
        /// and no login request is made.
        /// </summary>
        IEnumerator preLogin(LoginCallBack callback, string email = "")
        {
            WWWForm formPreLogin = new WWWForm();
            formPreLogin.AddField("userName", "userName");
            WWW wPreLogin = new WWW(UrlAddress.PreLogin, formPreLogin);
            yield return wPreLogin;

            if (wPreLogin.error != null)
            {
                if (BgNetManagerSimple.DebugMode == 0)
                {
                    Debug.Log(wPreLogin.error + "----");
                }
                if (callback != null)
                {
                    callback(wPreLogin.error, NetRequestCallBack.preLoginError);
                }
            }
            else
            {
                if (BgNetManagerSimple.DebugMode == 0)
                {
                    Debug.Log(wPreLogin.text + "-11111111---");
                }
                string returnString = string.Empty;
                Dictionary<string, object> dict = Json.Deserialize(wPreLogin.text) as Dictionary<string, object>;
                if (dict != null && dict.ContainsKey("sessionid") && dict.ContainsKey("public_key"))
                {
                    // Starts the second step as a new coroutine; from here on, officialLogin calls
                    // the callback.
                    StartCoroutine(officialLogin(dict["sessionid"].ToString(),dict["public_key"].ToString(),callback,email));
                }
                else
                {
                    Debug.Log("预登陆阶段，出现错误，错误原因，返回字符串格式错误" + wPreLogin.text);
                    if (callback != null)
                    {
                        callback(wPreLogin.text, NetRequestCallBack.preLoginError);
                    }
                }
            }
        }

        IEnumerator officialLogin(string sessionID, string public_key, LoginCallBack callback, string email = "")
        {
            // An empty email, the default for userLogin(callback), means the current user's stored
            // email is used.
            if (email == string.Empty)
            {
                email = Singleton<DataManager>.Instance.CurrentUser.userBaseInfo.email;
            }
            // BgNetManagerSimple encrypts the email with the public key from pre-login before it
            // is placed in the form.
            string emailEncryptStr = BgNetManagerSimple.Instances.getRSACryStr(email,public_key);
            string os_name = "zalroVexPro";
            string os_version = ClientConfig.NetVesrion.ToString();
            string os_Type = "wintablet";
            // Unity's device unique identifier is sent in the field named mac.
            string macAd = SystemInfo.deviceUniqueIdentifier;
            WWWForm wfLogin = new WWWForm();
            wfLogin.AddField("email", emailEncryptStr);
            wfLogin.AddField("sessionid", sessionID);
            wfLogin.AddField("os_name", os_name);
            wfLogin.AddField("os_version", os_version);
            wfLogin.AddField("os_type", os_Type);
            wfLogin.AddField("mac", macAd);
            // security_key is added only when a BgNetManagerSimple instance exists.
            if (BgNetManagerSimple.Instances != null)
            {
                wfLogin.AddField("security_key", BgNetManagerSimple.Instances.security_key);
            }
            else if (BgNetManagerSimple.Instances != null)
            {
                wfLogin.AddField("security_key", BgNetManagerSimple.Instances.security_key);
            }
            WWW wLogin = new WWW(UrlAddress.Login, wfLogin);
            yield return wLogin;

            // Whenever the transport succeeds, the callback gets LoginSuccess with the raw reply.
            // Checking the login result in the body is left to the caller.
            if (wLogin.error != null)
            {
                if (callback != null)
                {
                    callback(wLogin.error, NetRequestCallBack.LoginError);
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(wLogin.text, NetRequestCallBack.LoginSuccess);
                }
            }
        }

        #endregion


        #region 版本检测
        /// <summary>
        /// Same request as chkVersion_DirectLoad. os_type only appears in the log; the form always
        /// sends the literal type Pro.
        /// </summary>
        IEnumerator chkVersion(string sw_version, string os_type, chkVersionCallBack callBack, Boolean isOpenWnd, Boolean isNeenDirectDownLoad)
        {
            WWWForm wfChk = new WWWForm();
            wfChk.AddField("zalrovex_version", sw_version);
            wfChk.AddField("zalrovex_type", "Pro");
            // Only Windows and Android send zalrovex_os. On every other platform the field is left
            // out of the form.
            if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor){
                wfChk.AddField("zalrovex_os", "windows");
            }
            else if(Application.platform == RuntimePlatform.Android){
                wfChk.AddField("zalrovex_os", "android");
            }
            Debug.Log("检查版本时：发送的数据：sw_version:" +sw_version + "    os_type:" + os_type);
            WWW wChk = new WWW(UrlAddress.chkVersion, wfChk);
            yield return wChk;
            if (wChk.error != null)
            {
                if (callBack != null)
                {
                    callBack(wChk.error, NetRequestCallBack.ChkVersionError,isOpenWnd,isNeenDirectDownLoad);
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack(wChk.text, NetRequestCallBack.ChkVersionSuccess, isOpenWnd, isNeenDirectDownLoad);
                }
            }
        }

        #endregion

        #region 数据同步

        IEnumerator syncSwingDataList_IEnum(string token, string data, syncSwingDataListCallbak callBack)
        {
            WWWForm wf = new WWWForm();
            wf.AddField("token", token);
            wf.AddField("jsonData", data);
            WWW w1 = new WWW(UrlAddress.syncSwingDataList, wf);
            yield return w1;
            if (w1.error != null)
            {
                // callBack is invoked directly here, so syncSwingDataList must be given a non-null
                // callback whenever the data serializes.
                callBack(w1.error, NetRequestCallBack.synSwingDataList_Error);
            }
            else
            {
                callBack(w1.text, NetRequestCallBack.synSwingDataList_Success);
            }
        }

        #endregion

        #region 用户信息

        IEnumerator synUserDataList_IEnum(string token, string data, syncUserInfoListCallback callBack)
        {
            WWWForm wf = new WWWForm();
            wf.AddField("token", token);
            // User data goes in a field named data, while swing data uses jsonData.
            wf.AddField("data", data);
            if (BgNetManagerSimple.DebugMode == 0)
            {
                Debug.Log(data + "   ----");
            }
            WWW w1 = new WWW(UrlAddress.syncUserInfo, wf);
            yield return w1;
            if (w1.error != null)
            {
                if (callBack != null)
                {
                    callBack(w1.error, NetRequestCallBack.syncUserInfo_Error);
                }
            }
            else if (callBack != null)
            {
                callBack(w1.text, NetRequestCallBack.syncUserInfo_Success);
            }
        }

        #endregion setValue

        #region 针对网络的操作

        IEnumerator IsNetReachable_IEnum(Action<bool> ac)
        {
            WWWForm wf = new WWWForm();
            wf.AddField("Test", "Test");
            // Reachability is probed by posting a dummy field to the checkLogin address.
            WWW w1 = new WWW(UrlAddress.checkLogin, wf);
            yield return w1;
            if (w1.error != null)
            {
                ac(false);
                Debug.Log("检查网络联通性时出现错误：" + w1.error);
            }
            else
            {
                Debug.Log("检查网络联通性时：" + w1.text);
                // Only an exact body of true counts as reachable. Transport errors and any other
                // text, including True or text with surrounding whitespace, report false. ac is
                // called directly, so it must not be null.
                if (w1.text == "true")
                {
                    ac(true);
                }
                else
                {
                    ac(false);
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// RSA round-trip check. Creates a fresh key pair and logs both XML keys, the private one
        /// included. Encrypts a sample with the public key using PKCS#1 v1.5 padding (false
        /// disables OAEP), then decrypts it with the private key and logs the recovered text.
        /// </summary>
        public void testGeneratePubKey()
        {
            var rsa = new RSACryptoServiceProvider();
            var xmlPriKEY = rsa.ToXmlString(true);
            var xmlPubKey = rsa.ToXmlString(false);
            Debug.Log(xmlPriKEY);
            Debug.Log(xmlPubKey);

            var orignalData = Encoding.UTF8.GetBytes("RAS 加密解密");
            rsa.FromXmlString(xmlPubKey);                                                                         //初始化密钥对象
            var encryptData = rsa.Encrypt(orignalData, false);                                                    //进行加密
            var old = Encoding.UTF8.GetString(encryptData);
            rsa.FromXmlString(xmlPriKEY);                                                                        //初始化密钥对象
            var decryptData = rsa.Decrypt(encryptData, false);
            var decrytStr = Encoding.UTF8.GetString(decryptData);
            Debug.Log(decrytStr);
        }
    }
}
