/*
 * Reads a local encrypted key file to decide whether the program is activated, copies the key's
 * email and names into the current user, and then asks the network layer for a version check whose
 * callback may open an update window and records an "isNeedUpdateSoft" flag in PlayerPrefs.
 * CheckActive is the entry point: it copies or reads the key file and falls back to instantiating
 * an activation window when the file is missing, unreadable or rejected. ReadSKFromNet writes the
 * key file after activation, and both WriteSecurityKey overloads rewrite fields of the file at
 * securityKeyDir. A second path merges a downloaded user-list file into DataManager's users, marks
 * deletions and writes the coach name back into the key file. Helpers at the end convert Unix
 * millisecond timestamps, write and read plain files, and wrap RSA and AES transforms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using Ionic.Zip;
using PritaTix;
using zalroVex.Data;
using MiniJSON;
using Client.Utils;
using Client.MiniJson.Extension;
using zalroVex;
using zalroVex.UI.Pad;
using System.Linq;
using UnityEngine.UI;

namespace PritaTix.client
{
    /// <summary>
    /// Public fields hold the values parsed from the key file and are shared by the read, write and
    /// merge paths below; the static Instances property locates the scene object.
    /// </summary>
    public class BgNetManagerSimple : MonoBehaviour
    {
        public static int DebugMode = 1;
        private static BgNetManagerSimple _instances;
        public const String CODE_TOKEN_ERROR = "0x001000";
        public const String CODE_ACCOUNT_EXPIRED = "0x000010";
        public const String CODE_ACCOUNT_CLOSED = "0x010000";
        public const String CODE_ACCOUNT_UPGRADED = "0x101000";

        /// <summary>
        /// Lazy lookup with FindObjectOfType. If no such object is in the scene, null is returned,
        /// and because the cache stays null the search repeats on every later access.
        /// </summary>
        public static BgNetManagerSimple Instances
        {
            get
            {
                if (_instances == null)
                {
                    _instances = (BgNetManagerSimple)FindObjectOfType(typeof(BgNetManagerSimple));
                }
                return _instances;
            }
        }
        /// <summary>
        /// Holds the key read by ReadSK. The parameterless WriteSecurityKey writes this field back
        /// into the file, so it must be loaded before that overload runs.
        /// </summary>
        public string security_key = "security_key";
        public long expire_time;
        /// <summary>
        /// Set only by CheckActive. ReadSK and both WriteSecurityKey overloads read from this path,
        /// so CheckActive has to run before any of them.
        /// </summary>
        public string securityKeyDir = string.Empty;
        public bool isCheck = false;
        public string RawEmail = string.Empty;
        /// <summary>
        /// Millisecond Unix timestamp kept as text. InvokeOutDate parses it with long.Parse and
        /// treats "0" as having no expiry.
        /// </summary>
        public string RawExpiretime = string.Empty;
        public string RawLastName = string.Empty;
        public string RawFirstName = string.Empty;

        /// <summary>
        /// Stored by mergeUserData only when a read actually starts, and invoked at the end of
        /// IEMergerUserData. A second call before the first merge ends replaces the stored
        /// callback.
        /// </summary>
        public System.Action acCallBack;
        /// <summary>
        /// Bare file name; mergeUserData joins it under the private data directory through
        /// getAppPrivateFilename.
        /// </summary>
        private string DownMergeuserDataFN = "userInfo.ts";
        private List<UserInfo> ListUserTemp = new List<UserInfo>();

        public float CheckTime = 10f;
        [SerializeField]
        private float timer = 0f;

        public float CheckUpdateDelay = 1f;
        public DateTime zalroVexProUpdateDelay = DateTime.Now;

        /// <summary>
        /// Set to true once ReadSK accepts the key file, or once ReadSKFromNet has attempted its
        /// write, whether or not that write reported success.
        /// </summary>
        public bool zalroVexProIsActivation = false;

        /// <summary>
        /// Subscribes to window-loaded events. OnDestroy removes the same handler, so the static
        /// Messenger does not keep calling into a destroyed object.
        /// </summary>
        void Awake()
        {
            Messenger<WINDOWOBJECT_TYPE>.AddListener(ApplicationUI.M_EVT_CUR_WINDOW_LOADED, OnCurrentWindowChange);

        }
        void OnDestroy()
        {
            Messenger<WINDOWOBJECT_TYPE>.RemoveListener(ApplicationUI.M_EVT_CUR_WINDOW_LOADED, OnCurrentWindowChange);

        }
        /// <summary>
        /// Only the main UI window reaches Init; every other window type is only logged.
        /// </summary>
        private void OnCurrentWindowChange(WINDOWOBJECT_TYPE type)
        {
            Debug.LogError("OnCurrentWindowChange "+type);
            if (type == WINDOWOBJECT_TYPE.IP_MAINUI)
            {
                Init(); 
               
            }
        }
        

        void Init()
        {
           
        }
        
       
        /// <summary>
        /// Android only. Gets the current activity through UnityPlayer and calls its Java method
        /// startServer. Only that call is inside the try, so a failure while creating the Java
        /// class or reading currentActivity is not caught here.
        /// </summary>
        private void CallAndroidServices()
        {
            Debug.Log("开始调用android 服务1" + Time.time);
            if (Application.platform == RuntimePlatform.Android)
            {
                Debug.Log("开始调用android 服务2" + Time.time);
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (jo != null)
                {
                    try
                    {
                        jo.Call("startServer"); //Java中的方法
                        Debug.Log("开始调用android 服务3" + Time.time);
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("调用Androd正式服务失败" + Time.time + "  " + ex.ToString());
                    }

                }
            }
        }

        /// <summary>
        /// Android only. Asks the current activity to run executeSyncUserInfoPro. The whole bridge
        /// sequence is inside the try, so any JNI failure is logged and swallowed. SyncUserData
        /// calls this before it writes its marker file.
        /// </summary>
        private void CallUpLoadUserData()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    Debug.Log("用户点击了保存用户数据按钮，需要立刻同步用户数据1");
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    if (jo != null)
                    {
                        
                        jo.Call("executeSyncUserInfoPro"); //Java中的方法
                        Debug.Log("用户点击了保存用户数据按钮，需要立刻同步用户数据2");
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log("立刻同步用户数据请求失败，失败原因3：  " + ex.ToString());
                }
            }
        }



        /// <summary>
        /// 程序启动时检查用户数据，并把每个用户的教练ID重置为当前用户的邮箱
        /// </summary>
        public void CheckUserDataUpdateSK()
        {
            // Every user in the list, including the current user, gets the current user's email as
            // coach ID, and each bodyInfo validates itself. One exception stops the loop for the
            // remaining users and is only logged.
            try
            {

            
            UsersData _userData = DataManager.Instance.usersData;
            if (_userData != null)
            {
                for (int i = 0; i < _userData.userList.Count; i++)
                {
                    UserInfo u = _userData.userList[i];
                    u.userBaseInfo.coachID = DataManager.Instance.CurrentUser.userBaseInfo.email;
                    u.bodyInfo.CheckBodyInfoData();
                }
            }
            Debug.Log("程序启动检查完毕，检查数据&更新教练ID" + Time.time);
            }
            catch (Exception ex)
            {
                Debug.Log("程序启动时，检查数据，重置学生教练ID出现异常：异常代码：" + ex.ToString());
            }

        }

        /// <summary>
        /// Copies the network version number into the shared config and maps the client type to a
        /// type string. Any client type not listed keeps the previous string. The config is then
        /// serialized to XML at NetBaseConfigPath; OpenUpdateWnd later parses zalrovex_version with
        /// int.Parse.
        /// </summary>
        private void UpdateNetBaseConfig()
        {
            Base.It.NetConfigData.zalrovex_version = ClientConfig.NetVesrion.ToString();
            if (ClientConfig.clientType == EnumClientType.PC)
            {
                Base.It.NetConfigData.zalrovex_type = "windesktop";
            }
            else if (ClientConfig.clientType == EnumClientType.WINPAD)
            {
                Base.It.NetConfigData.zalrovex_type = "wintablet";
            }
            else if (ClientConfig.clientType == EnumClientType.ANDROID_PAD)
            {
                Base.It.NetConfigData.zalrovex_type = "android";
            }

            FileSave.ObjectToXML<NetBaseConfig>(Base.It.NetConfigData, CommonVariable.NetBaseConfigPath, true);
            Debug.Log("NetBaseConfigPath:" + CommonVariable.NetBaseConfigPath);
        }

        /// <summary>
        /// When the key file is absent, FileHelper tries to copy one into place. If the copy fails,
        /// the activation window opens and the version check still runs with isOpenWnd false, so no
        /// update window is shown. If the file existed or the copy succeeded, ReadSK decides
        /// instead.
        /// </summary>
        public void CheckActive()
        {
            securityKeyDir = CommonVariable.SecurityKeyPath;
            Debug.Log("sk:路径：" + securityKeyDir);
            Debug.Log(" Application.persistentDataPath：" + Application.persistentDataPath);
            if (!File.Exists(securityKeyDir))
            {
                bool flg = FileHelper.CopySecurityKey(securityKeyDir);
                if (!flg)
                {
                    ActiveLoadSK();
                    CheckVersion(false);
                    return;
                }
            }
            ReadSK();
        }

        private void ReadSK()
        {
            // A null result means the file could not be read and leads to the else branch, which
            // opens the activation window.
            string sr = MonoSingleton<FileManager>.Instance.ReadEncryptZipString(securityKeyDir);
           
            if (sr != null)
            {
                try
                {
                    // The keys securitykey, email, firstname and lastname are required. A missing
                    // key or a null value throws and lands in the outer catch, which opens
                    // activation without a version check. Only expiretime has its own fallback.
                    Dictionary<string, object> jd = Json.Deserialize(sr) as Dictionary<string, object>;
                    security_key = jd["securitykey"].ToString();
                    RawEmail = jd["email"].ToString();
                    try
                    {
                        RawExpiretime = jd["expiretime"].ToString();
                    }
                    catch (Exception)
                    {
                        // Fallback expiry is one day ahead, in milliseconds. For example, if now
                        // plus one day is 1,000.6 s after the epoch, the stored text is "1001000".
                        RawExpiretime = GetTimeStampLong(DateTime.Now.AddDays(1)).ToString();
                    }

                    RawFirstName = jd["firstname"].ToString();
                    RawLastName = jd["lastname"].ToString();
                    Debug.Log("email=" + RawEmail);
                    Debug.Log("RawExpiretime=" + RawExpiretime);
                    Debug.Log("RawLastName=" + RawLastName);
                    Debug.Log("RawFirstName=" + RawFirstName);
                    // A key or an email that is present but empty is treated the same as a missing
                    // file.
                    if (string.IsNullOrEmpty(security_key) || string.IsNullOrEmpty(RawEmail))
                    {
                        Debug.Log("读取Sk文件，出现Sk字段或者邮箱字段为空，直接进行激活逻辑，不再进行版本检查");
                        ActiveLoadSK();
                        return;
                    }


                    string versioninfo = "versioninfo";
                    // When versioninfo is absent the key is accepted. When it is present, any
                    // value other than "Pro" or "ProCHN" sends the user to activation.
                    if (jd.ContainsKey(versioninfo))
                    {
                        //如果没有激活的话  没有权限
                        if (!jd["versioninfo"].ToString().Equals("Pro")&&!jd["versioninfo"].ToString().Equals("ProCHN"))
                        {
                            ActiveLoadSK();
                            return;
                        }
                    }
                    // The email serves as the current user's email, coach ID and user ID at the
                    // same time.
                    DataManager.Instance.usersData.CurrentUser.userBaseInfo.email = RawEmail;
                    DataManager.Instance.usersData.CurrentUser.userBaseInfo.coachID = RawEmail;
                    DataManager.Instance.usersData.CurrentUserID = RawEmail;
                    DataManager.Instance.usersData.CurrentUser.userBaseInfo.firstName = RawFirstName;
                    DataManager.Instance.usersData.CurrentUser.userBaseInfo.lastName = RawLastName;
                    // May show a prompt whose button quits the application. Its return value is
                    // not used, and activation is still marked true right after.
                    IsAccountClose(jd);
                    zalroVexProIsActivation = true;
                }
                catch (Exception ex)
                {
                    Debug.Log("软件启动阶段，读取securityKey时，错误原因，读出的字符串为空，进入激活逻辑，不再检查版本" + ex.ToString());
                    ActiveLoadSK();
                    return;
                }
            }
            else
            {
                Debug.Log("软件启动阶段，读取securityKey时，错误原因，读出的字符串为空,重新激活，不再检查版本");
                ActiveLoadSK();
                return;
            }
            // Reached only when the key was accepted; the version check may then open its update
            // window.
            CheckVersion(true);
        }

        /// <summary>
        /// 当激活的时候调用此方法，写入SK文件
        /// ，这是激活的时候调用的
        /// </summary>
        /// <param name="email"></param>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <param name="security_key"></param>
        /// <param name="expire_time"></param>
        /// <param name="versioninfo"></param>
        public void ReadSKFromNet(string email, string firstName, string lastName, string security_key, string expire_time, string versioninfo)
        {
            // Builds the same six keys that ReadSK reads, so the file written here is accepted on
            // the next start.
            Dictionary<string, object> jd = new Dictionary<string, object>();
            jd.Add("email", email);
            jd.Add("firstname", firstName);
            jd.Add("lastname", lastName);
            jd.Add("securitykey", security_key);
            jd.Add("expiretime", expire_time);
            jd.Add("versioninfo", versioninfo);

            // The parameter security_key hides the field of the same name. The parameter's value
            // goes into the file, while the field itself is left unchanged.
            RawEmail = email;
            RawFirstName = firstName;
            RawLastName = lastName;
            //当用户激活软件成功的时候，更改用户信息，相当于登录了。
            DataManager.Instance.usersData.CurrentUser.userBaseInfo.email = email;
            DataManager.Instance.usersData.CurrentUser.userBaseInfo.coachID = email;
            DataManager.Instance.usersData.CurrentUserID = email;
            DataManager.Instance.usersData.CurrentUser.userBaseInfo.firstName = firstName;
            DataManager.Instance.usersData.CurrentUser.userBaseInfo.lastName = lastName;


            // DONT_REQUIRE_LISTENER lets the broadcast go through even when no user-list view is
            // subscribed.
            Messenger.Broadcast(UserContext.M_EVT_USER_LIST_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);

            try
            {
                Debug.Log("回写sk--3--:" + jd["expiretime"].ToString());
                // Writes to CommonVariable.SecurityKeyPath directly, not to securityKeyDir, so
                // this method works even if CheckActive never ran.
                bool flg = MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(CommonVariable.SecurityKeyPath, jd);
                if (flg)
                {
                    Debug.Log("激活阶段，SK写入成功");
                }
                else
                {
                    Debug.Log("激活阶段，SK写入失败");

                }
                // Set after the write attempt regardless of flg. Only an exception thrown by the
                // write skips it.
                zalroVexProIsActivation = true;
            }
            catch (Exception ex)
            {
                Debug.Log("激活回写securitykey阶段，写入时出现错误：错误码：" + ex.ToString());
            }
        }

        private void ActiveLoadSK()
        {
            // Loads the activation window prefab by resource name and assumes it carries a Canvas
            // component. A sortingOrder of 5 draws it above canvases with a lower order.
            GameObject obj = (GameObject)Instantiate(Resources.Load(ResourceDefine.GetResourceName(RESOURCE_ENUM.IP_ACTIVEWND)));
            Canvas can = obj.GetComponent<Canvas>();
            can.sortingOrder = 5;
        }

        /// <summary>
        /// check for some version data
        /// 检查软件更新
        /// </summary>
        public void CheckVersion(bool isOpenWnd, bool isNeenDirectDownLoad = false)
        {
            // Only forwards to ReadSoftwareUpdateConfigFile with the same two flags.
            ReadSoftwareUpdateConfigFile(isOpenWnd,isNeenDirectDownLoad);
        }
        

        /// <summary>
        /// A null dictionary returns false without any prompt. The account_closed value is cast
        /// straight to bool, so a non-boolean value throws InvalidCastException, which ReadSK's
        /// catch turns into the activation window.
        /// </summary>
        private bool IsAccountClose(Dictionary<string, object> jd)
        {
            bool flg = true;
            if (jd == null)
            {
                return false;
            }
            string account_closed = "account_closed";
            if (jd.ContainsKey(account_closed))
            {
                flg = (bool)jd[account_closed];
                Debug.Log("获取账户状态：" + account_closed + "  " + flg);
                if (flg)
                {
                    // The prompt's callback is OnClickUserMessageBoxDel, which quits the
                    // application.
                    PromptManager.Instance.ShowPrompt(PromptType.MessageBox_Show_ACCOUNT_IS_DELAY, OnClickUserMessageBoxDel, null, null, false);
                }
                else
                {
                    Debug.Log("账户可以使用");

                }
            }
            else
            {
                Debug.Log("从Sk文件中未找到账户状态字段：程序可以运行：");
            }
            return flg;
        }

        private void InvokeOutDate()
        {
            //当用户账户过期的时候给出提示。
            string key = "BgNetCurrentSysDate";
            // Guards against the clock being turned back. The highest time seen so far is kept in
            // PlayerPrefs. For example, if the stored value is 5,000,000 and now is 4,000,000, the
            // check uses 5,000,000 and the stored value stays the same. Otherwise the current time
            // is stored.
            string strdate = PlayerPrefs.GetString(key);
            long lname = GetTimeStampLong();
            if (!string.IsNullOrEmpty(strdate) && lname < long.Parse(strdate))
            {
                // Milliseconds are divided by 1000 because GetTime expects seconds.
                string sskt = ((lname) / 1000).ToString();
                Debug.Log("检测当前系统时间小于曾经使用过的系统时间,用户可能修改过系统时间，修正后的系统时间：" + GetTime(sskt).ToString());
                lname = long.Parse(strdate);
            }
            else
            {
                PlayerPrefs.SetString(key, lname.ToString());
            }
            try
            {
                // Exactly "0" means no expiry, and the method returns silently. Text that cannot
                // be parsed is logged and also returns without any prompt.
                if (long.Parse(RawExpiretime) == 0)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Debug.Log("过期时间转换出现异常：" + ex.ToString());
                return;
            }
            // A time equal to the expiry already counts as expired, because the test is strictly
            // less than.
            if (lname < long.Parse(RawExpiretime))
            {

                Debug.Log("使用期限未过期....可以正常使用,过期时间:" + RawExpiretime);
                DateTime dt1 = GetTime((long.Parse(RawExpiretime) / 1000).ToString());
                DateTime dt2 = GetTime((lname / 1000).ToString());
                Debug.Log("过期时间,RawExpiretime：" + RawExpiretime + "  " + dt1);
                Debug.Log("现在时间GetTimeStampLong():：" + lname + " " + dt2);

            }
            else
            {
                PromptManager.Instance.ShowPrompt(PromptType.MessageBox_Show_ACCOUNT_IS_DELAY, OnClickUserMessageBoxDel, null, null, false);
                DateTime dt1 = GetTime((long.Parse(RawExpiretime) / 1000).ToString());

                DateTime dt2 = GetTime((lname / 1000).ToString());
                Debug.Log("该用户使用期限已过期....请立即停止该软件的使用，过期时间,RawExpiretime：" + RawExpiretime + "  " + dt1);
                Debug.Log("该用户使用期限已过期....请立即停止该软件的使用，现在时间GetTimeStampLong():：" + lname + " " + dt2);

            }
        }

        public IEnumerator OnClickUserMessageBoxDel(object o)
        {
            // Clears TopMenuController.flagClose before quitting. The IEnumerator shape matches
            // the prompt callback signature, and it ends at once.
            TopMenuController.flagClose = false;
            Application.Quit();
            yield break;
        }

        public void CheckVersion_DirectLoad()
        {
            // Only forwards to CheckVersionNet_DirectLoad.
            CheckVersionNet_DirectLoad();
        }
        public void CheckVersionNet_DirectLoad()
        {
            try
            {
                // Only a synchronous exception from starting the request is caught here. The
                // request's result arrives later in chkVersionCallBack_DirectLoad, and the info
                // log below runs in both cases.
                NetSynchronization.Instances.chkVersion_DirectLoad(chkVersionCallBack_DirectLoad);
            }
            catch (Exception)
            {
                LogManager.Instance.info("网络检查版本时检查版本时，出现异常");
                PlayerPrefs.SetInt("isNeedUpdateSoft", 0);
            }
            LogManager.Instance.info("检查更新的逻辑被触发");
        }
        private void chkVersionCallBack_DirectLoad(string msg, NetRequestCallBack result)
        {
            if (result == NetRequestCallBack.ChkVersionSuccess)
            {
                try
                {
                    Debug.Log("检查版本的返回：msg==="+msg);
                    Dictionary<string, object> jd = Json.Deserialize(msg) as Dictionary<string, object>;
                    bool flg = false;
                    // A missing "flg" key or a non-boolean value throws, and the catch then resets
                    // isNeedUpdateSoft to 0. When flg is true, the download starts at once with
                    // the URL and name from the reply.
                    if (((bool)jd["flg"]))
                    {
                        flg = (bool)jd["flg"];
                    }
                    if (flg)
                    {
                        // Unlike chkVersionCallBack, this path does not compare VersionCode with
                        // the local version before starting the download.
                        SoftWareUpdateComment.Instance.LoadUpadateSoftWareProscenium(jd["VersionUrl"].ToString(), CommonVariable.UpdatestzalroVexProPath, jd["VersionName"].ToString());
                    }
                    else
                    {
                        PlayerPrefs.SetInt("isNeedUpdateSoft", 0);
                    }

                }
                catch (Exception ex)
                {
                    Debug.Log("检查数据更新时，返回数据解析失败：错误提示：" + ex.ToString());
                    PlayerPrefs.SetInt("isNeedUpdateSoft", 0);
                }
            }
            else if (result == NetRequestCallBack.ChkVersionError)
            {
                Debug.Log("检查版本时，请求服务器出现错误：错误提示：" + msg);
                // Any result other than success or error is ignored, and the flag keeps its
                // previous value.
                SoftWareUpdateComment.Instance.loadFailed();
                PlayerPrefs.SetInt("isNeedUpdateSoft", 0);
            }
        }

        public void ReadSoftwareUpdateConfigFile(bool isOpenWnd = true,bool isNeenDirectDownLoad = false)
        {
            string vesionInfo = null;
          
            try
            {
                
                Debug.Log("读取软件更新文档地址：" + CommonVariable.SoftwareUpdateConfigPath);
                // The text read here is kept only in a local variable. After the read attempt,
                // CheckVersionNet runs with both flags.
                vesionInfo = MonoSingleton<FileManager>.Instance.ReadString(CommonVariable.SoftwareUpdateConfigPath);
                
            }
            catch (Exception)
            {
                CheckVersionNet(isOpenWnd);
                Debug.Log("更新时，从本地读取软件版本版本信息---失败" + Time.time);
            }
            CheckVersionNet(isOpenWnd, isNeenDirectDownLoad);
        }


        public void CheckVersionNet(bool isOpenWnd = true,bool isNeenDirectDownLoad = false)
        {
            try
            {
                // Both flags go to the network layer, which hands them back to chkVersionCallBack
                // together with the reply.
                NetSynchronization.Instances.chkVersion(chkVersionCallBack, isOpenWnd,isNeenDirectDownLoad);
            }
            catch (Exception)
            {
                Debug.Log("网络检查版本时检查版本时，出现异常");
                PlayerPrefs.SetInt("isNeedUpdateSoft", 0);
            }
            Debug.Log("检查更新的逻辑被触发");
        }
        private void chkVersionCallBack(string msg, NetRequestCallBack result ,bool isOpenWnd,bool isNeenDirectDownLoad )
        {
            if (result == NetRequestCallBack.ChkVersionSuccess)
            {
                try
                {
                    Dictionary<string, object> jd = Json.Deserialize(msg) as Dictionary<string, object>;
                    bool flg = false;
                    // Same parsing as the direct-load callback. A missing or non-boolean "flg"
                    // ends in the catch and resets the flag to 0, and flg true passes the whole
                    // reply to OpenUpdateWnd.
                    if (((bool)jd["flg"]))
                    {
                        flg = (bool)jd["flg"];
                    }
                    if (flg)
                    {
                        OpenUpdateWnd(jd, isOpenWnd, isNeenDirectDownLoad);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("isNeedUpdateSoft", 0);
                    }

                }
                catch (Exception ex)
                {
                    Debug.Log("检查数据更新时，返回数据解析失败：错误提示：" + ex.ToString());
                    PlayerPrefs.SetInt("isNeedUpdateSoft", 0);
                }
            }
            else if (result == NetRequestCallBack.ChkVersionError)
            {
                Debug.Log("检查版本时，请求服务器出现错误：错误提示：" + msg);
                // A server error only logs and clears the flag here; no window is opened.
                PlayerPrefs.SetInt("isNeedUpdateSoft", 0);
            }
        }

        private void OpenUpdateWnd(Dictionary<string, object> jd ,bool isOpenWnd = true,bool isNeenDirectDownLoad = false)
        {
            // Both sides are parsed as integers. For example, local "12" against VersionCode 13
            // continues, while 13 against 13 clears the flag and returns. Text that cannot be
            // parsed throws into chkVersionCallBack's catch.
            if(int.Parse(Base.It.NetConfigData.zalrovex_version) >= int.Parse(jd["VersionCode"].ToString()))
            {
                PlayerPrefs.SetInt("isNeedUpdateSoft", 0);
                return;
            }
            // When the reply is not marked Latest and no window was requested, LoadUpadateSoftWare
            // is asked to check for an installer; any error it throws is ignored.
            if(!((bool)jd["Latest"]) && !isOpenWnd )
            {
                try
                {
                    Instances.LoadUpadateSoftWare(jd["VersionUrl"].ToString(), CommonVariable.UpdatestzalroVexProPath, jd["VersionName"].ToString());
                }
                catch(Exception)
                {

                }
            }
            // On any page except Tutorial, a "zalroVexProUpdateDelay" date stored in PlayerPrefs
            // that is still in the future suppresses the window. The date is parsed with
            // Convert.ToDateTime, and a parse failure is swallowed, so the window can still open.
            if (MonoSingleton<MainUIContext>.Instance.currentPage != PageType.Tutorial)
            {
                try
                {
                    if (!((bool)jd["Latest"]))
                    {
                        PlayerPrefs.SetInt("isNeedUpdateSoft", 1);
                    }
                    string key = "zalroVexProUpdateDelay";
                    string preDelayTime = PlayerPrefs.GetString(key);
                    if (!String.IsNullOrEmpty(preDelayTime))
                    {
                        DateTime ltm = Convert.ToDateTime(preDelayTime);
                        if (DateTime.Now < ltm)
                        {
                            Debug.Log("用户选择了稍后提醒，提醒到期时间：" + ltm);
                            return;
                        }
                    }

                }
                catch (Exception)
                {

                }
            }
            // Latest false means an update is offered: the flag becomes 1 and, when isOpenWnd is
            // true, the window opens. Latest true clears the flag even though VersionCode was
            // newer.
            if (!((bool)jd["Latest"]))
            {
                PlayerPrefs.SetInt("isNeedUpdateSoft", 1);
                if (isOpenWnd)
                {
                    // The window is opened before its content is set. isNeenDirectDownLoad then
                    // picks which of the two setters fills it.
                    SoftwareUpdate updateForm = ApplicationUI.Instance.openWindowObject<SoftwareUpdate>(WINDOWOBJECT_TYPE.IP_UPDATESOFTWARE, SHOW_EFFECT.ZOOM, true, true);

                    string versionInfo = string.Empty;
                    string versionUrl = string.Empty;
                    string versionName = string.Empty;
                    try
                    {
                        // A missing key throws at the first lookup that needs it, and the later
                        // fields keep empty strings. For example, without VersionInfo, versionUrl
                        // is set but versionInfo and versionName stay empty.
                        if (jd["VersionUrl"] != null)
                        {
                            versionUrl = jd["VersionUrl"].ToString();
                        }
                        if (jd["VersionInfo"] != null)
                        {
                            versionInfo = jd["VersionInfo"].ToString();
                        }
                        if (jd["VersionName"] != null)
                        {
                            versionName = jd["VersionName"].ToString();
                        }
                    }
                    catch (Exception)
                    {
                        LogManager.Instance.info("版本更新时，读取网络或者本地返回的字符串出差");
                    }
                    if(isNeenDirectDownLoad)
                    {
                        updateForm.setContetnDirectDownLoad(versionUrl, versionInfo, versionName);
                    }
                    else
                    {
                        updateForm.setContent(versionUrl, versionInfo, versionName);
                    }
                }
            }
            else
            {
                PlayerPrefs.SetInt("isNeedUpdateSoft", 0);
            }
        }

        /// <summary>
        /// 获取当前UTC时间戳（按秒取整后换算成毫秒）
        /// </summary>
        /// <returns></returns>
        public static long GetTimeStampLong()
        {
            // TotalSeconds is rounded to the nearest whole second by Convert.ToInt64 and then
            // multiplied by 1000, so the result is always a multiple of 1000. For example, 1.6 s
            // gives 2000.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Convert.ToInt64(ts.TotalSeconds) * 1000;

        }

        public static long GetTimeStampLong(DateTime t)
        {
            // t is converted to UTC first; a value with Unspecified kind is treated as local time
            // by ToUniversalTime.
            return Convert.ToInt64((t.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds) * 1000;
        }



        private DateTime GetTime(string timeStamp)
        {
            // The epoch is shifted into local time. Appending seven zeros multiplies seconds by
            // 10,000,000 ticks, so "5" becomes 50,000,000 ticks, which is 5 seconds. Non-numeric
            // text throws FormatException.
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }

        public void WriteSecurityKey(string firstName,string lastName)
        {
            // Reads the file at securityKeyDir, replaces both name fields and writes the file
            // back. Expiretime is read for the log before the write, so a file without expiretime
            // throws KeyNotFoundException and the write is skipped.
            string sr = MonoSingleton<FileManager>.Instance.ReadEncryptZipString(securityKeyDir);
            if (sr != null)
            {
                Dictionary<string, object> jd = Json.Deserialize(sr) as Dictionary<string, object>;
                jd.SetString("firstname", firstName);
                jd.SetString("lastname", lastName);
                
                try
                {
                    Debug.Log("回写sk文件时的firsname:--:" + firstName + "  lastName:" + lastName + "  " + jd["expiretime"].ToString());
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(securityKeyDir, jd);
                  
                }
                catch (Exception ex)
                {
                    Debug.Log("Player界面，点击保存教练用户：securitykey阶段，写入时出现错误：错误码：" + ex.ToString());
                }
                ///激活以后的字符串写入到secuurityKey中
            }
            else
            {
                Debug.Log("Player界面，点击保存教练用户，读入时出现错误");
            }
        }

        public void WriteSecurityKey()
        {
            // Like the overload above, but it also writes the security_key field and the current
            // Raw names. mergetSigleUserInfo calls this overload when a coach is updated.
            string sr = MonoSingleton<FileManager>.Instance.ReadEncryptZipString(securityKeyDir);
            if (sr != null)
            {
                Dictionary<string, object> jd = Json.Deserialize(sr) as Dictionary<string, object>;
                jd.SetString("securitykey",security_key);
                jd.SetString("firstname", RawFirstName);
                jd.SetString("lastname", RawLastName);
                try
                {
                    Debug.Log("回写sk--2--:" + jd["expiretime"].ToString());
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(securityKeyDir, jd);
                }
                catch (Exception ex)
                {
                    Debug.Log("登录回写securitykey阶段，写入时出现错误：错误码：" + ex.ToString());
                }
                ///激活以后的字符串写入到secuurityKey中
            }
            else
            {
                Debug.Log("登录回写securitykey阶段，读入时出现错误");
            }
        }

        public void SyncSwingData()
        {

        }
        /// <summary>
        /// 当同步用户数据的时候写入文件信息。
        /// </summary>
        public void SyncUserData()
        {
            // Requests the Android sync first. Then it writes a small JSON marker with "flg" and
            // the local time to UserDataTxtPath, replacing any earlier file; the returned bool is
            // not used.
            CallUpLoadUserData();
            string path = CommonVariable.UserDataTxtPath;
            Dictionary<string, string> jd = new Dictionary<string, string>();
            jd.Add("flg", "true");
            jd.Add("time", System.DateTime.Now.ToLocalTime().ToString());
            try
            {
                bool bo = writeStrToFile(path, Json.Serialize(jd));
            }
            catch (Exception ex)
            {
                Debug.Log("UserData...写入时出现错误，错误原因：" + ex.ToString());

            }


        }

        #region 数据存取相关操作
        /// <summary>
        /// 获取应用私有文件名。
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string getAppPrivateFilename(string filename)
        {
            // For example, with data path "A", directory "B" and file "userInfo.ts", the result is
            // "A/B/userInfo.ts" using the platform's separator.
            char sep = System.IO.Path.DirectorySeparatorChar;
            return string.Format("{0}{1}{2}{3}{4}", CommonVariable.PrivateDataPath, sep, CommonVariable.PrivateDirectory, sep, filename);
        }

        /// <summary>
        /// 合并用户数据
        /// </summary>
        /// <param name="ac"></param>
        public void mergeUserData(Action ac)
        {
            // Nothing happens, and ac is never called, when the file is missing or its last-write
            // time matches the one saved under "LastAlterTime".
            string path = getAppPrivateFilename(DownMergeuserDataFN);
            Debug.Log("合并用户数据：查找路径：" + path);

            if (!System.IO.File.Exists(path))
            {
                Debug.Log("合并用户数据不存在，直接返回：" + DateTime.Now.ToString());
                return;
            }
            FileInfo fileInfo = new FileInfo(path);
            if (fileInfo.LastWriteTime.ToString() != PlayerPrefs.GetString("LastAlterTime"))
            {
                acCallBack = ac;
                MonoSingleton<FileManager>.Instance.AsyncReadEncryptZipString(path, FileReadUserDataTaskCallBack);
                // The timestamp is saved right after the asynchronous read starts, before it
                // succeeds. A failed read of the same file is therefore not retried until the file
                // changes again.
                PlayerPrefs.SetString("LastAlterTime", fileInfo.LastWriteTime.ToString());
            }
        }
        public void FileReadUserDataTaskCallBack(string filename, FileDataType dtype, FileTaskStatus status, object data)
        {
            // Progressing and Failed do nothing, so after a failure acCallBack is never invoked.
            switch (status)
            {
                case FileTaskStatus.Progressing:
                    break;
                case FileTaskStatus.Success:
                    try
                    {
                        // The downloaded file is deleted before the merge starts. A failed delete
                        // is only logged, and the merge still runs.
                        System.IO.File.Delete(filename);
                        Debug.Log("删除成功：");
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("删除失败：" + ex.ToString());
                    }


                    StartCoroutine(IEMergerUserData(data));

                    break;
                case FileTaskStatus.Failed:
                    break;
            }
        }
        /// <summary>
        /// 合并数据操作
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private IEnumerator IEMergerUserData(object data)
        {
            // Expects a JSON object with a "data" list of user objects and a "deleteList" of
            // emails; a missing key throws. All updates and additions run before the delete marks,
            // so an email in both lists ends marked DELETE. The coroutine's only yield is at the
            // end, so all of its work runs on the first step.
            ListUserTemp.Clear();
            string str = data as string;
            UsersData _userData = DataManager.Instance.usersData;
            List<UserInfo> listdata = _userData.userList;

            Dictionary<string, object> dic = Json.Deserialize(str) as Dictionary<string, object>;
            List<object> list = dic["data"] as List<object>;
            List<object> listDelete = dic["deleteList"] as List<object>;

            for (int i = 0; i < list.Count; i++)
            {
                UserInfo u = new UserInfo(list[i] as Dictionary<string, object>, ClientConfig.DataVersionCode);
                MergeUserData(listdata, u);
            }
            for (int i = 0; i < listDelete.Count; i++)
            {
                string strd = listDelete[i].ToString();
                DeleteUserData(listdata, strd);
            }
            DataManager.Instance.SaveUserData();
            Debug.Log("合并结束..." + DateTime.Now.ToString());
            Messenger.Broadcast(UserContext.M_EVT_USER_LIST_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
            if (acCallBack != null)
            {
                acCallBack.Invoke();
            }

            yield break;
        }
        /// <summary>
        /// 远程合并数据
        /// </summary>
        /// <param name="listdata"></param>
        /// <param name="u"></param>
        private void MergeUserData(List<UserInfo> listdata, UserInfo u)
        {
            // Matches by email and takes the first local match. A local user with a null email
            // throws. If the incoming list has the same email twice, the first entry is added and
            // the second is merged into it.
            UserInfo uifo = listdata.FirstOrDefault(u1 => u1.userBaseInfo.email.Equals(u.userBaseInfo.email));
            if (uifo != null)
            {
                mergetSigleUserInfo(uifo, u);
            }
            else
            {
                // A new user gets a default SyncVersion and default clubs when they are missing,
                // and the current user's email as coach ID.
                if (u.syncVersion == null)
                {
                    u.syncVersion = new SyncVersion();
                }

                if (u.bagInfo == null || u.bagInfo.clubs == null)
                {
                    u.bagInfo = new BagInfo();
                    u.bagInfo.CreateDefaultClubs();
                }
                u.userBaseInfo.coachID = DataManager.Instance.CurrentUser.userBaseInfo.email;
                listdata.Add(u);
            }

        }
        /// <summary>
        /// 删除列表
        /// </summary>
        /// <param name="listdata"></param>
        /// <param name="email"></param>
        public void DeleteUserData(List<UserInfo> listdata, string email)
        {

            // Only the first user with that email is marked DELETE and stays in the list until the
            // save logic handles it. An unknown email is ignored, and a matched user without a
            // syncVersion throws.
            int index = -1;
            for (int j = 0; j < listdata.Count; j++)
            {
                if (listdata[j].userBaseInfo.email == email)
                {
                    index = j;
                    break;
                }
            }
            if (index != -1)
            {
                listdata[index].syncVersion.state = SyncDataProcesState.DELETE;
            }

        }

        /// <summary>
        /// 合并单个数据
        /// </summary>
        /// <param name="Oldu"></param>
        /// <param name="u"></param>
        private void mergetSigleUserInfo(UserInfo Oldu, UserInfo u)
        {
            // Copies names, gender, grip and the enum fields, then clears the free-text HDCP, age
            // and height strings.
            Oldu.userBaseInfo.firstName = u.userBaseInfo.firstName;
            Oldu.userBaseInfo.lastName = u.userBaseInfo.lastName;
            Oldu.userBaseInfo.gender = u.userBaseInfo.gender;
            Oldu.userBaseInfo.grasp_ClubeStyle = u.userBaseInfo.grasp_ClubeStyle;
            Oldu.userBaseInfo.userAgeEnum = u.userBaseInfo.userAgeEnum;
            Oldu.userBaseInfo.userHDCPEnum = u.userBaseInfo.userHDCPEnum;
            Oldu.userBaseInfo.userHeightEnum = u.userBaseInfo.userHeightEnum;
            Oldu.userBaseInfo.userWeightEnum = u.userBaseInfo.userWeightEnum;
            Oldu.userBaseInfo.userHDCP = string.Empty;
            Oldu.userBaseInfo.userAge = string.Empty;
            Oldu.userBaseInfo.userHeight = string.Empty;
            Oldu.userBaseInfo.userAge = string.Empty;
            // If either incoming value is 50 or less, both are replaced with 180 before the local
            // user's body sizes are recalculated. For example, height 170 with span 40 becomes 180
            // and 180.
            if (u.bodyInfo.bodyHeightSkeleton <= 50 || u.bodyInfo.bodySwingspanSkeleton <= 50)
            {
                Debug.Log("身体数据合并时出现错误：身高或者翼展为非法：<=50，骨骼数据未合并:" + System.DateTime.Now.ToString());
                u.bodyInfo.bodyHeightSkeleton = 180;
                u.bodyInfo.bodySwingspanSkeleton = 180;
                UserInfoEditorVB.CalculateBodySizeByHeightWingspan(Oldu, u.bodyInfo.bodyHeightSkeleton, u.bodyInfo.bodySwingspanSkeleton);
            }
            else
            {
                UserInfoEditorVB.CalculateBodySizeByHeightWingspan(Oldu, u.bodyInfo.bodyHeightSkeleton, u.bodyInfo.bodySwingspanSkeleton);
            }
            if (Oldu.userBaseInfo.userType == UserType.Coach)
            {
                // A coach whose height or span is still zero gets 180 for both.
                if (Oldu.bodyInfo.bodyHeightSkeleton == 0 || Oldu.bodyInfo.bodySwingspanSkeleton == 0)
                {
                    Oldu.bodyInfo.bodyHeightSkeleton = 180;
                    Oldu.bodyInfo.bodySwingspanSkeleton = 180;
                }
            }
            if (Oldu.syncVersion == null)
            {
                Oldu.syncVersion = new SyncVersion();
            }
            // Every merged user ends in ADD state, whatever its state was before.
            Oldu.syncVersion.state = SyncDataProcesState.ADD;

            /// 如果被修改的用户是教练，则更改存储在sk文件中教练的名字。
            if (Oldu.userBaseInfo.userType == UserType.Coach)
            {
                // Storing the new names in the Raw fields is required, because WriteSecurityKey
                // copies those fields and security_key into the key file.
                RawFirstName = u.userBaseInfo.firstName;
                RawLastName = u.userBaseInfo.lastName;
                WriteSecurityKey();
            }

        }

        #region 后台软件更新
        /// <summary>
        /// 检查本地是否已有安装包：storePath 保存路径，url 下载地址，fileName 文件名
        /// </summary>
        /// <param name="url"></param>
        /// <param name="storePath"></param>
        /// <param name="fileName"></param>
        public void LoadUpadateSoftWare(string url, string storePath, string fileName)
        {
            
            // The installer path is storePath/fileName.exe. The method returns when the directory
            // or the file is missing and does nothing further when both exist.
            string file = storePath + "/" + fileName + ".exe";

            if (!Directory.Exists(storePath) || !File.Exists(file))
            {
                Debug.Log("软件更新阶段，用户选择了取消或者稍后提醒按钮后，此时启动后台程序进行下载最新安装包,不下载" + Time.time);
                return;
            }
        }
       

        private IEnumerator loadSoftware(string path, string url)
        {

            // Waits for the request to finish. The bytes are written asynchronously with no
            // completion callback, and only when there is no error and progress has reached 1.
            WWW w1 = new WWW(url);
            yield return w1;

            if (w1.isDone)
            {
                if (w1.error == null && w1.progress >= 1.0f)
                {
                    MonoSingleton<FileManager>.Instance.AsyncWriteByteStream(path, w1.bytes, null);
                }
                else
                {
                    if (w1.error != null)
                    {
                        Debug.Log("后台下载逻辑出现异常，无法正常保存文件：" + w1.error);
                    }
                }
            }
        }

        #endregion


        #region 其他
        /// <summary>
        /// Writes the string to file.
        /// </summary>
        /// <returns><c>true</c>, if string to file was writed, <c>false</c> otherwise.</returns>
        /// <param name="fileName">File name.</param>
        /// <param name="str">String.</param>
        private bool writeStrToFile(string fileName, string str)
        {

            // Creates the parent directory, deletes any existing file and writes the text with
            // Encoding.Default, the platform's default code page. Exceptions propagate to the
            // caller; true is returned only when every step finished.
            bool bo = false;
            FileInfo fi = new FileInfo(fileName);
            if (!Directory.Exists(fi.Directory.ToString()))
            {
                Directory.CreateDirectory(fi.Directory.ToString());
            }
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            FileStream fs = new FileStream(fileName, FileMode.Create);
            byte[] data = System.Text.Encoding.Default.GetBytes(str);
            fs.Write(data, 0, data.Length);
            fs.Flush();
            fs.Close();
            bo = true;
            return bo;
        }

        /// <summary>
        /// Reads the string from file.
        /// </summary>
        /// <returns>The string from file.</returns>
        /// <param name="fileName">File name.</param>
        private string ReadStrFromFile(string fileName)
        {
            try
            {
                // The file is deleted after it is read. Any failure, including a missing file,
                // returns null instead of throwing.
                StreamReader sr = new StreamReader(fileName);
                string str = string.Empty;

                str = sr.ReadToEnd();
                sr.Close();
                File.Delete(fileName);

                return str;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// RSA加密，返回Base64字符串
        /// </summary>
        /// <param name="sourceStr">sourceStr.</param>
        /// <param name="key">key.</param>
        ///<returns>returns return the string</returns>
        public string getRSACryStr(string sourceStr, string key)
        {
            // The key must be an RSA key in XML form. Passing false selects PKCS#1 v1.5 padding,
            // which limits the input to the modulus size minus 11 bytes; for example, a 1024-bit
            // key allows at most 117 UTF-8 bytes.
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
            provider.FromXmlString(key);
            byte[] data = provider.Encrypt(Encoding.UTF8.GetBytes(sourceStr), false);
            return Convert.ToBase64String(data);
        }


        /// <summary>
        /// AES 128解密.
        /// </summary>
        ///
        /// <param name="text">Text.</param>
        public string AESDecrypt(string text)
        {

            // Uses CBC mode with PKCS7 padding and 128-bit key and block sizes, with the key and
            // IV built by hex2Byte. The decrypted bytes are decoded with Encoding.Default, whereas
            // AESEncrypt encodes its text as UTF-8.
            byte[] keys = hex2Byte("00000000000000000000000000000000");
            byte[] vectors = hex2Byte("00000000000000000000000000000000");

            RijndaelManaged rijndael = new RijndaelManaged();

            rijndael.Mode = CipherMode.CBC;

            rijndael.Padding = PaddingMode.PKCS7;

            rijndael.KeySize = 128;

            rijndael.BlockSize = 128;

            // Invalid Base64 throws FormatException and bad padding throws CryptographicException;
            // neither is caught here.
            byte[] encryptedData = Convert.FromBase64String(text);

            rijndael.Key = keys;

            rijndael.IV = vectors;

            ICryptoTransform decryptor = rijndael.CreateDecryptor();

            byte[] plainText = decryptor.TransformFinalBlock(encryptedData, 0, encryptedData.Length);

            return System.Text.Encoding.Default.GetString(plainText);

        }

        /// <summary>
        /// AES加密.
        /// </summary>
        public string AESEncrypt(string text)
        {
            // Mirrors AESDecrypt: the text is encoded as UTF-8, encrypted with the same mode,
            // padding, key and IV, and returned as Base64.
            byte[] keys = hex2Byte("00000000000000000000000000000000");
            byte[] vectors = hex2Byte("00000000000000000000000000000000");
            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.KeySize = 128;
            rijndael.BlockSize = 128;
            rijndael.Key = keys;
            rijndael.IV = vectors;
            ICryptoTransform encryptor = rijndael.CreateEncryptor();
            byte[] plainText = Encoding.UTF8.GetBytes(text);
            byte[] encryptedData = encryptor.TransformFinalBlock(plainText, 0, plainText.Length);
            return Convert.ToBase64String(encryptedData);
        }



        /// <summary>
        /// He the x2_ byte.
        /// </summary>
        /// <returns>The x2_ byte.</returns>
        ///<param name="hex">Hex.</param>
        public static byte[] hex2Byte(string hex)
        {

            // Only uppercase hex digits are looked up; any other character gives IndexOf -1. For
            // example, "1F" gives 1*16+15 = 31. With an odd length, the last character is dropped
            // because the length is halved with integer division.
            String string1 = "0123456789ABCDEF";
            char[] karr = hex.ToCharArray();
            byte[] bt = new byte[hex.Length / 2];
            for (int i = 0; i < bt.Length; i++)
            {
                int n = string1.IndexOf(karr[2 * i]) * 16;
                n += string1.IndexOf(karr[2 * i + 1]);
                // The mask keeps only the low eight bits of n.
                bt[i] = (byte)(n & 0xff);
            }
            return bt;
        }
        #endregion

        #endregion

    }
}
