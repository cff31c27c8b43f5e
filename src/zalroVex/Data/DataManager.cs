/*
 * 数据管理模块
 * 负责与数据交互
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Client.Utils;
using MiniJSON;
using System.IO;
using System.Threading;
using Client.MiniJson.Extension;
using zalroVex.Utls;
using Client.TableConversion;
using zalroVex.UI.Pad;
using System.Xml;
using System.Linq;
using Ionic.Zip;
namespace zalroVex.Data
{
    /// <summary>
    /// Singleton that owns the user records and four in-memory catalogues of recorded sessions:
    /// regular swings, tour swings, blank swings and tests. It also reads and writes the
    /// per-session files those catalogues point to. Most synchronous readers here follow one
    /// pattern: a plain .txt JSON file is preferred when it exists, otherwise the encrypted zipped
    /// .ts file is read. A stored DataVersionCode that differs from ClientConfig.DataVersionCode
    /// causes the dictionary to be rewritten as .ts with the current code and the .txt to be
    /// deleted. Every writer in this class produces only the encrypted form.
    /// </summary>
    public class DataManager : Singleton<DataManager>
    {
        /// <summary>
        /// Event names broadcast through Messenger when a catalogue scan finishes. The hit, test
        /// and blank scans send theirs from inside their try blocks, so a scan that throws sends no
        /// event.
        /// </summary>
        public const string M_EVT_HITDATACONIFGLIST_READEND = "m_evt_hitdataconfiglist_readend";
        public const string M_EVT_TESTDATACONIFGLIST_READEND = "m_evt_testdataconfiglist_readend";
        public const string M_EVT_BLANKDATACONIFGLIST_READEND = "m_evt_blankdataconfiglist_readend";

        /// <summary>
        /// Holds every known user plus the default, current and applied user IDs. It is loaded from
        /// disk in the constructor or, when nothing can be read, built there around a single coach
        /// user, and it is persisted by SaveUserData.
        /// </summary>
        public UsersData usersData;

        public string userToken = string.Empty;

        /// <summary>
        /// 表xml
        /// </summary>
        public XmlDocument tableXmlDoc = null;

        //Swing的数据
        List<HitConfigData> tourSwinghitConfigDataList = new List<HitConfigData>();
        /// <summary>
        /// Catalogue of regular swing mapping records, matched by swingVersion.id.
        /// ReadHitHistoryProcess fills it and UpdateHitConfigData keeps it in step with writes. The
        /// tour swing list declared just above plays the same role for the tour swings folder and
        /// is chosen whenever a record's isTourSwing flag is set.
        /// </summary>
        List<HitConfigData> hitConfigDataList = new List<HitConfigData>();
        /// <summary>
        /// Catalogue of blank swing mapping records, matched by swingVersion.id.
        /// ReadBlankHistoryProcess fills it, and Blank_UpdateHitConfigData keeps it in step with
        /// blank writes.
        /// </summary>
        List<HitConfigData> blankConfigDataList = new List<HitConfigData>();

   
        /// <summary>
        /// Catalogue of test mapping records, matched by testDataVersion.id.
        /// ReadTestConfigListProcess fills it, and WriteTestMapping upserts into it through
        /// UpdateTestConfigData.
        /// </summary>
        List<TestConfigData> testConfigDataList = new List<TestConfigData>();


        /// <summary>
        /// 后台异步检查swing数据完整性
        /// </summary>
        public Thread swingDataListProcessThread = null;
        public delegate void CallBack();

        public UserInfo CurrentApplyUser
        {
            get
            {
                // Null while usersData is null; otherwise whatever UsersData returns for its
                // applied user, which on a fresh install is the same coach as CurrentUser.
                return usersData == null ? null : usersData.CurrentApplyUser;

            }
        }

        public UserInfo CurrentUser
        {
            get
            {
                return usersData == null ? null : usersData.CurrentUser;
            }
        }

        /// <summary>
        /// Each accessor in this chain returns null as soon as a link is missing. CurrentClubInfo
        /// is therefore null when there is no users data, no applied user or no bag, and callers
        /// have to check before dereferencing.
        /// </summary>
        public BagInfo CurrentBagInfo
        {
            get
            {
                return CurrentApplyUser == null ? null : CurrentApplyUser.bagInfo;
            }
        }
        public ClubInfo CurrentClubInfo
        {
            get {
                return CurrentBagInfo == null ? null : CurrentBagInfo.GetCurrentClub();
            }
        }

        /// <summary>
        /// Fills the three ref arguments from the JSON stored in the security key file, copying
        /// that file into place first when it is absent. The arguments are left untouched when the
        /// file reads as null or does not parse to a JSON object, and the constructor uses that to
        /// tell whether a coach identity is available. The three keys are indexed directly, so a
        /// parsed object lacking any of them throws KeyNotFoundException.
        /// </summary>
        public void InitialCoachUser(ref string email, ref string firstName, ref string lastName)
        {
            string filepath = CommonVariable.SecurityKeyPath;
            if (!File.Exists(filepath))
            {
                FileHelper.CopySecurityKey(filepath);
            }
            string text = MonoSingleton<FileManager>.Instance.ReadEncryptZipString(filepath);
            if (text != null)
            {
                Dictionary<string, object> dic = Json.Deserialize(text) as Dictionary<string, object>;
                if (dic != null)
                {
                    email = dic["email"].ToString();
                    firstName = dic["firstname"].ToString();
                    lastName = dic["lastname"].ToString();
                }
            }
        }

        /// <summary>
        /// Runs when the singleton is created. If no saved users file yields data, a single coach
        /// user is built in memory from the security key, or from a placeholder name and address
        /// when no email comes back. The coach gets a default bag and becomes the default, current
        /// and applied user. Nothing is written to disk here; that waits for SaveUserData.
        /// </summary>
        public DataManager()
        {
            usersData = ReadUsersData();
            if (usersData == null)
            {
                usersData = new UsersData();
                UserInfo userInfo = new UserInfo();

                string email = string.Empty;
                string lastName = string.Empty;
                string firstName = string.Empty;

                InitialCoachUser(ref email, ref firstName, ref lastName);

                // The security key identity is used only when its email is non-empty. That email
                // doubles as the coachID and as the value stored in all three usersData user IDs
                // below.
                if (email != string.Empty)
                {
                    userInfo.userBaseInfo.firstName = firstName;
                    userInfo.userBaseInfo.email = email;
                    userInfo.userBaseInfo.coachID = email;
                }
                else
                {
                    userInfo.userBaseInfo.firstName = "Coach";
                    userInfo.userBaseInfo.email = "Coach@demo.example";
                    userInfo.userBaseInfo.coachID = userInfo.userBaseInfo.email;
                }
                BagInfo bagInfo = new BagInfo();
                bagInfo.CreateDefaultClubs();
                userInfo.bagInfo = bagInfo;

                // All three user pointers are set to the same email, so the new coach is at once
                // the default, current and applied user.
                usersData.DefalutUserID = userInfo.userBaseInfo.email;
                userInfo.userBaseInfo.userType = UserType.Coach;
                usersData.userList.Add(userInfo);
                usersData.CurrentUserID = userInfo.userBaseInfo.email;
                usersData.CurrentApplyUserID = userInfo.userBaseInfo.email; 
            }
        }

        /// <summary>
        /// Starts the three catalogue loads, each clearing its list first. The hit and blank loads
        /// go through coroutines, while the test load runs inline on this call.
        /// </summary>
        public override void initialize()
        {
            base.initialize();
            ReadHitHistoryConfig(true);
            ReadTestConfigList(true);
            ReadBlankHistoryConfig(true);
           
        }

        /// <summary>
        /// Persists users data through the singleton instance and then broadcasts the hit read-end
        /// event. Despite the helper's name, no running scan is halted.
        /// </summary>
        public void Destroy()
        {
            DataManager.Instance.SaveUserData();
            StopHitHistoryProcess();
        }

        /// <summary>
        /// 读取用户信息
        /// </summary>
        /// <returns></returns>
        public UsersData ReadUsersData()
        {
            // Loads users data, preferring the plain .txt file and falling back to the encrypted
            // .ts file. When the stored DataVersionCode differs from the client's, the dictionary
            // is stamped with the current code, saved as .ts and the .txt removed. UsersData is
            // still built with the code read from the file. Example: a file stamped 3 with a
            // client code of 5 is rewritten stamped 5 and parsed with 3. Returns null when neither
            // file yields data.
            Dictionary<string, object> md = null;
            string path1 = string.Format("{0}/{1}.txt", CommonVariable.PersistentUserDataPath, CommonVariable.UsersDataFileName);
            string path2 = string.Format("{0}/{1}.ts", CommonVariable.PersistentUserDataPath, CommonVariable.UsersDataFileName);
            if (File.Exists(path1))
            {
                md = MonoSingleton<FileManager>.Instance.ReadJsonObject(path1);
            }
            else
            {
                md = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(path2);
            }
            if (md != null)
            {
                int dataVersionCode = md.GetInteger("DataVersionCode");
                if (dataVersionCode != ClientConfig.DataVersionCode)
                {
                    // The old key is removed before Add because Dictionary.Add throws
                    // ArgumentException on a key that is already present.
                    if (md.ContainsKey("DataVersionCode"))
                    {
                        md.Remove("DataVersionCode");
                    }
                    md.Add("DataVersionCode", ClientConfig.DataVersionCode);
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
                    // The plain file is deleted only after the encrypted copy has been written, so
                    // later reads fall through to the .ts file.
                    if (File.Exists(path1))
                    {
                        File.Delete(path1);
                    }
                }
                return new UsersData(md, dataVersionCode);
            }

            return null;
        }

        /// <summary>
        /// 写入用户信息
        /// </summary>
        /// <returns></returns>
        public bool WriteUsersData(UsersData data, string fileName)
        {
            // Writes only the encrypted .ts file named after fileName under the users data folder,
            // stamped with the current DataVersionCode. The return value is true in every case.
            string path2 = string.Format("{0}/{1}.ts", CommonVariable.PersistentUserDataPath, fileName); 
            var md = data.Serialize(ClientConfig.DataVersionCode);
            MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
            return true;
        }

        /// <summary>
        /// Saves the in-memory users data under the standard users file name.
        /// </summary>
        public void SaveUserData()
        {
            WriteUsersData(usersData, CommonVariable.UsersDataFileName);
        }
  
        public UsersData ReadDataFromUserinfotxt()
        {
            // Returns the in-memory usersData object; no file is read here.
            return usersData;
        }
      
        /// <summary>
        /// 读取挥杆历史数据
        /// </summary>
        public void ReadHitHistoryConfig(bool isClear)
        {
            // Starts the regular and tour swing scans together. Neither waits on the other, and
            // only the regular scan broadcasts a read-end event.
            Common.StartCoroutine(ReadHitHistoryProcess(isClear));
            Common.StartCoroutine(ReadTourSwingHitHistoryProcess(isClear));
        }

        public List<HitConfigData> TourSwinghitConfigDataList
        {
            // Returns the live list rather than a copy, so changes made by callers alter the
            // catalogue itself.
            get { return tourSwinghitConfigDataList; }
        }

        public List<HitConfigData> HitConfigDataList
        {
            get { return hitConfigDataList; }
        }

        //检查已经创建但是未及时写入，可能是程序被关闭导致
        void checkSwingDataCompelete() {

            if (Directory.Exists(CommonVariable.PersistentHitDataPath))
            {
                List<string> unReadFileInfo = new List<string>();
                DirectoryInfo info = new DirectoryInfo(CommonVariable.PersistentHitDataPath);

                if (info != null) {
                    DirectoryInfo[] dirs = info.GetDirectories();
                    foreach (DirectoryInfo dir in dirs)
                    {
                        FileInfo[] files = dir.GetFiles();

                        string[] baseInfo = Utils.GetSwingDataBaseInfo(dir.Name);
                        
                        bool isReadable = false;
                        //检查退出标志
                        if (baseInfo == null)
                        {
                            isReadable = false;
                        }
                        else {
                            if (baseInfo[1].Equals("1"))
                            {
                                isReadable = true;
                            }
                            else { 
                                isReadable = false;
                            }
                        }
                        //检查Mapping文件
                        if (isReadable)
                        {
                            isReadable = false;
                            for (int i = 0; i < files.Length; i++) {
                                if (files[i].Name.StartsWith(CommonVariable.SwingMappingFileName))
                                {
                                    isReadable = true;
                                }
                            }
                        }
                        //检查数据文件
                        if (isReadable) {
                            string swingDataFilePath = dir.FullName + Path.DirectorySeparatorChar + CommonVariable.SwingDataDirectory + Path.DirectorySeparatorChar + baseInfo[2] + ".hs";
                            if (File.Exists(swingDataFilePath))
                            {
                                isReadable = true; 
                            }
                            else
                            {
                                isReadable = false;
                            }
                        }
                        //记录
                        if (!isReadable)
                        {
                            unReadFileInfo.Add(dir.FullName);
                        }

                    }
                }

                for (int i = 0; i < unReadFileInfo.Count; i++) {
                    if (Directory.Exists(unReadFileInfo[i]))
                    {
                        DirectoryInfo info2 = new DirectoryInfo(unReadFileInfo[i]);
                        try
                        {
                            Debug.Log("准备删除删除不完整数据：" + info2.FullName);
                            info2.Delete(true);
                        }
                        catch (Exception e2)
                        {
                            Debug.Log("程序启动时，删除数据" + info2.FullName + "  出现异常：" + e2.ToString());
                        }
                    }
                }
            }
        }
        //读取数据
        public IEnumerator ReadHitHistoryProcess(bool isClear) {

            // Synchronises hitConfigDataList with the subfolders of the hit data folder. Each
            // folder name is split by Utils.GetSwingDataBaseInfo; names giving at least four parts
            // count, and part [2] is taken as the swing ID. An unknown ID has its mapping read and
            // is added unless the record is marked DELETE or neither its plain nor its encrypted
            // data file exists. Entries whose ID matches no folder are then dropped. With isClear
            // false, entries already listed are kept as they are and not reread.
            try
            {
                if (isClear)
                {
                    hitConfigDataList.Clear();
                }

                if (!Directory.Exists(CommonVariable.PersistentHitDataPath))
                {
                    // The folder is created when missing, so a first run scans an empty directory
                    // instead of throwing.
                    Directory.CreateDirectory(CommonVariable.PersistentHitDataPath);
                }

                DirectoryInfo info = new DirectoryInfo(CommonVariable.PersistentHitDataPath);

                List<string> swingidList = new List<string>();
                if (info != null)
                {
                    DirectoryInfo[] dirs = info.GetDirectories();
                    foreach (DirectoryInfo dir in dirs)
                    {
                        string[] baseInfo = Utils.GetSwingDataBaseInfo(dir.Name);
                        // Folders whose names yield no parts or fewer than four are ignored and
                        // their IDs are not recorded, so any matching list entries are pruned
                        // below.
                        if (baseInfo != null && baseInfo.Length >= 4)
                        {
                            // The ID is recorded before the checks that follow. A folder whose
                            // record is skipped for DELETE state or a missing data file therefore
                            // still counts as present in the pruning pass.
                            string swingid = baseInfo[2];
                            swingidList.Add(swingid);
                            //新添加的数据
                            if (!isExistHitConfigDataList(swingid))
                            {
                                HitConfigData data = ReadHitHistoryConfig(dir.Name);
                                if (data != null)
                                {
                                    // A record marked DELETE is left out of the catalogue even
                                    // though its folder and mapping file remain on disk.
                                    if (data.swingVersion.state == SyncDataProcesState.DELETE)
                                    {
                                        continue;
                                    }

                                    string _normalFile = data.GetSwingDataFileName();
                                    string _encryptFile = data.GetEncryptSwingDataFileName();

                                    if (!File.Exists(_normalFile) && (!File.Exists(_encryptFile)))
                                    {
                                        continue;
                                    }
                                    hitConfigDataList.Add(data);
                                }
                            }
                        }
                    }
                }
                // Removals are collected first because removing from hitConfigDataList while
                // enumerating it with foreach would throw InvalidOperationException.
                List<HitConfigData> removelist = new List<HitConfigData>();

                foreach (HitConfigData data in hitConfigDataList)
                {
                    bool isContains = swingidList.Contains(data.swingVersion.id);
                    if (!isContains)
                    {
                        removelist.Add(data);
                    }

                }

                foreach (HitConfigData data in removelist)
                {
                    hitConfigDataList.Remove(data);
                }
                // Reached only when the scan completes without an exception. Listeners waiting on
                // the hit read-end event get nothing when the catch below runs.
                StopHitHistoryProcess();

            }
            catch (System.Exception e)
            {
                Debug.LogError("ReadHitHistoryProcess Exception:" + e.ToString());
            }
            // Nothing is yielded before this point, so the coroutine does all its work in its
            // first step.
            yield break;
        }

        /// <summary>
        /// Adds tour swing records from the tour swings folder, reading each mapping through
        /// ReadAllHitHistoryConfigByDir with the folder's full path and flagging the record
        /// isTourSwing. If the folder does not exist, the method ends with no change beyond the
        /// optional clear. This scan does not remove entries whose folder is gone and broadcasts no
        /// read-end event.
        /// </summary>
        public IEnumerator ReadTourSwingHitHistoryProcess(bool isClear)
        {

            try
            {
                if (isClear)
                {
                    tourSwinghitConfigDataList.Clear();
                }

                if (!Directory.Exists(CommonVariable.PersistentTourSwingsPath))
                {
                    yield break;
                }

                DirectoryInfo info = new DirectoryInfo(CommonVariable.PersistentTourSwingsPath);

                List<string> swingidList = new List<string>();
                if (info != null)
                {
                    DirectoryInfo[] dirs = info.GetDirectories();
                    foreach (DirectoryInfo dir in dirs)
                    {
                        string[] baseInfo = Utils.GetSwingDataBaseInfo(dir.Name);
                        if (baseInfo != null && baseInfo.Length >= 4)
                        {
                            string swingid = baseInfo[2];
                            swingidList.Add(swingid);
                            //新添加的数据
                            if (!isExistHitConfigDataList(swingid,tourSwinghitConfigDataList))
                            {
                                // The full path is passed because tour swings live outside the hit
                                // data folder that ReadHitHistoryConfig(string) builds its paths
                                // from.
                                HitConfigData data = ReadAllHitHistoryConfigByDir(dir.FullName);
                                if (data != null)
                                {
                                    // The flag is set before the DELETE and file checks.
                                    // UpdateHitConfigData later reads it to route updates for this
                                    // record to the tour swing list rather than the regular one.
                                    data.isTourSwing = true;
                                    if (data.swingVersion.state == SyncDataProcesState.DELETE)
                                    {
                                        continue;
                                    }

                                    string _normalFile = data.GetSwingDataFileName();
                                    string _encryptFile = data.GetEncryptSwingDataFileName();

                                    if (!File.Exists(_normalFile) && (!File.Exists(_encryptFile)))
                                    {
                                        continue;
                                    }
                                    tourSwinghitConfigDataList.Add(data);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("ReadTourSwingsHitHistoryProcess Exception:" + e.ToString());
            }
            yield break;
        }


        //读取空挥数据
        public void ReadBlankHistoryConfig(bool isClear) {

            // Starts the blank swing scan, which broadcasts the blank read-end event when it
            // completes without error.
            Common.StartCoroutine(ReadBlankHistoryProcess(isClear));
        }

        public List<HitConfigData> BlankConfigDataList
        {
            get { return blankConfigDataList; }
        }


        /// <summary>
        /// Mirrors ReadHitHistoryProcess for the blank data folder. It uses the same four-part name
        /// rule with the ID at part [2] and reads mappings through ReadBlankHistoryConfig(string).
        /// DELETE records and records lacking both blank data files are skipped, and list entries
        /// with no matching folder are pruned.
        /// </summary>
        public IEnumerator ReadBlankHistoryProcess(bool isClear)
        {

            try
            {
                if (isClear)
                {
                    blankConfigDataList.Clear();
                }

                if (!Directory.Exists(CommonVariable.PersistentBlankDataPath))
                {
                    Directory.CreateDirectory(CommonVariable.PersistentBlankDataPath);
                }

                DirectoryInfo info = new DirectoryInfo(CommonVariable.PersistentBlankDataPath);

                List<string> swingidList = new List<string>();
                if (info != null)
                {
                    DirectoryInfo[] dirs = info.GetDirectories();
                    foreach (DirectoryInfo dir in dirs)
                    {
                        string[] baseInfo = Utils.GetSwingDataBaseInfo(dir.Name);
                        if (baseInfo != null && baseInfo.Length >= 4)
                        {
                            string swingid = baseInfo[2];
                            swingidList.Add(swingid);
                            //新添加的数据
                            if (!isExistBlankConfigDataList(swingid))
                            {
                                HitConfigData data = ReadBlankHistoryConfig(dir.Name);
                                if (data != null)
                                {
                                    if (data.swingVersion.state == SyncDataProcesState.DELETE)
                                    {
                                        continue;
                                    }


                                    string _encryFile = data.GetEncryptBlankDataFileName();
                                    string _normalFile = data.GetBlankDataFileName();

                                    // Either the encrypted or the plain blank data file is enough
                                    // to keep the record.
                                    if (!File.Exists(_encryFile) && (!File.Exists(_normalFile))) { 
                                        continue;
                                    }
                                    blankConfigDataList.Add(data);
                                }
                            }
                        }
                    }
                }
                // Collected first for the same reason as in the hit scan: the list cannot be
                // modified during its own foreach.
                List<HitConfigData> removelist = new List<HitConfigData>();

                foreach (HitConfigData data in blankConfigDataList)
                {
                    bool isContains = swingidList.Contains(data.swingVersion.id);
                    if (!isContains)
                    {
                        removelist.Add(data);
                    }

                }

                foreach (HitConfigData data in removelist)
                {
                    blankConfigDataList.Remove(data);
                }
                StopBlankHistoryProcess();

            }
            catch (System.Exception e)
            {
                Debug.LogError("ReadBlankHistoryProcess Exception:" + e.ToString());
            }
            yield break;
        }


        public void RefreashAddHitData()
        {
        }

        /// <summary>
        /// Puts a record into the list chosen by its isTourSwing flag. The first entry with the
        /// same swingVersion.id is replaced in place, keeping its position; otherwise the record is
        /// appended. Example: with IDs [a, b, c], updating b replaces index 1, while updating d
        /// makes the list [a, b, c, d].
        /// </summary>
        public void UpdateHitConfigData(HitConfigData _hitConfigData)
        {
            List<HitConfigData> temp_HitConfigDataList = null;
            if (_hitConfigData.isTourSwing)
            {
                temp_HitConfigDataList = tourSwinghitConfigDataList;
            }
            else {
                temp_HitConfigDataList = hitConfigDataList;
            }

            if (temp_HitConfigDataList == null) { return; }

            for (int i = 0; i < temp_HitConfigDataList.Count; i++)
            {

                if (temp_HitConfigDataList[i].swingVersion.id.Equals(_hitConfigData.swingVersion.id))
                {
                    temp_HitConfigDataList[i] = _hitConfigData;
                    return;
                }
            }
            temp_HitConfigDataList.Add(_hitConfigData);
        }

        /// <summary>
        /// Applies the same replace-or-append rule as UpdateHitConfigData, but to the blank list
        /// only; isTourSwing is not consulted.
        /// </summary>
        public void Blank_UpdateHitConfigData(HitConfigData _hitConfigData)
        {

            for (int i = 0; i < blankConfigDataList.Count; i++)
            {

                if (blankConfigDataList[i].swingVersion.id.Equals(_hitConfigData.swingVersion.id))
                {
                    blankConfigDataList[i] = _hitConfigData;
                    return;
                }
 
            }
            blankConfigDataList.Add(_hitConfigData);
        }

        /// <summary>
        /// Linear scan of the regular list by swingVersion.id using ordinal string equality. Scans
        /// call it once per folder, so a scan costs time proportional to folders times entries.
        /// </summary>
        public bool isExistHitConfigDataList(string swingid)
        {
            for (int i = 0; i < hitConfigDataList.Count; i++)
            {

                if (swingid.Equals(hitConfigDataList[i].swingVersion.id))
                {
                   
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Overload that searches whichever list it is given; the tour swing scan passes its own
        /// list here.
        /// </summary>
        public bool isExistHitConfigDataList(string swingid,List<HitConfigData> list)
        {
            for (int i = 0; i < list.Count; i++)
            {

                if (swingid.Equals(list[i].swingVersion.id))
                {

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear scan of the blank list by swingVersion.id.
        /// </summary>
        public bool isExistBlankConfigDataList(string swingid)
        {
            for (int i = 0; i < blankConfigDataList.Count; i++)
            {

                if (swingid.Equals(blankConfigDataList[i].swingVersion.id))
                {

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Broadcasts the hit read-end event in DONT_REQUIRE_LISTENER mode, so sending is allowed
        /// when nobody subscribes. It also writes a line to the error log.
        /// </summary>
        public void StopHitHistoryProcess()
        {
            
            Messenger.Broadcast(M_EVT_HITDATACONIFGLIST_READEND, MessengerMode.DONT_REQUIRE_LISTENER);
            Debug.LogError(" StopHitHistoryProcess");
        }
        /// <summary>
        /// Broadcasts the test read-end event; called at the end of a successful test scan.
        /// </summary>
        public void StopTestHistoryProcess()
        {

            Messenger.Broadcast(M_EVT_TESTDATACONIFGLIST_READEND, MessengerMode.DONT_REQUIRE_LISTENER);
        }

        /// <summary>
        /// Broadcasts the blank read-end event; called at the end of a successful blank scan.
        /// </summary>
        public void StopBlankHistoryProcess()
        {

            Messenger.Broadcast(M_EVT_BLANKDATACONIFGLIST_READEND, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        /// <summary>
        /// 读取挥杆数据
        /// </summary>
        /// <returns></returns>
        public HitConfigData ReadHitHistoryConfig(string dirname)
        {
            // Reads one regular swing mapping file from the given folder under the hit data
            // folder, where dirname is a bare folder name such as DirectoryInfo.Name gives. It
            // follows the shared rules: .txt first, .ts as fallback, and version stamping. Returns
            // null when neither file yields data.
            Dictionary<string, object> md = null;
            string path1 = string.Format("{0}/{1}/{2}.txt", CommonVariable.PersistentHitDataPath,dirname, CommonVariable.SwingMappingFileName);
            string path2 = string.Format("{0}/{1}/{2}.ts", CommonVariable.PersistentHitDataPath, dirname,CommonVariable.SwingMappingFileName);
            if (File.Exists(path1))
            {
                md = MonoSingleton<FileManager>.Instance.ReadJsonObject(path1);
            }
            else
            {
                md = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(path2);
            }
            if (md != null)
            {
                int dataVersionCode = md.GetInteger("DataVersionCode");
                if (dataVersionCode != ClientConfig.DataVersionCode)
                {
                    if (md.ContainsKey("DataVersionCode"))
                    {
                        md.Remove("DataVersionCode");
                    }
                    md.Add("DataVersionCode", ClientConfig.DataVersionCode);
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
                    if (File.Exists(path1))
                    {
                        File.Delete(path1);
                    }
                }
                return new HitConfigData(md, dataVersionCode);
            }

            return null;
        }

        /// <summary>
        /// Same as ReadHitHistoryConfig(string), except that dirname must be a full folder path, so
        /// mappings can be read from anywhere.
        /// </summary>
        public HitConfigData ReadAllHitHistoryConfigByDir(string dirname)
        {
            Dictionary<string, object> md = null;
            string path1 = string.Format("{0}/{1}.txt", dirname, CommonVariable.SwingMappingFileName);
            string path2 = string.Format("{0}/{1}.ts", dirname, CommonVariable.SwingMappingFileName);
            if (File.Exists(path1))
            {
                md = MonoSingleton<FileManager>.Instance.ReadJsonObject(path1);
            }
            else
            {
                md = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(path2);
            }
            if (md != null)
            {
                int dataVersionCode = md.GetInteger("DataVersionCode");
                if (dataVersionCode != ClientConfig.DataVersionCode)
                {
                    if (md.ContainsKey("DataVersionCode"))
                    {
                        md.Remove("DataVersionCode");
                    }
                    md.Add("DataVersionCode", ClientConfig.DataVersionCode);
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
                    if (File.Exists(path1))
                    {
                        File.Delete(path1);
                    }
                }
                return new HitConfigData(md, dataVersionCode);
            }

            return null;
        }


        //空挥
        /// <summary>
        /// 读取挥杆数据
        /// </summary>
        /// <returns></returns>
        public HitConfigData ReadBlankHistoryConfig(string dirname)
        {
            Dictionary<string, object> md = null;
            // Reads a blank swing mapping from the given folder under the blank data folder, using
            // the blank mapping file name and the shared .txt-first and version stamping rules.
            string path1 = string.Format("{0}/{1}/{2}.txt", CommonVariable.PersistentBlankDataPath, dirname, CommonVariable.BlankMappingFileName);
            string path2 = string.Format("{0}/{1}/{2}.ts", CommonVariable.PersistentBlankDataPath, dirname, CommonVariable.BlankMappingFileName);
            if (File.Exists(path1))
            {
                md = MonoSingleton<FileManager>.Instance.ReadJsonObject(path1);
            }
            else
            {
                md = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(path2);
            }
            if (md != null)
            {
                int dataVersionCode = md.GetInteger("DataVersionCode");
                if (dataVersionCode != ClientConfig.DataVersionCode)
                {
                    if (md.ContainsKey("DataVersionCode"))
                    {
                        md.Remove("DataVersionCode");
                    }
                    md.Add("DataVersionCode", ClientConfig.DataVersionCode);
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
                    if (File.Exists(path1))
                    {
                        File.Delete(path1);
                    }
                }
                return new HitConfigData(md, dataVersionCode);
            }

            return null;
        }

        /// <summary>
        /// 写入挥杆数据
        /// </summary>
        /// <returns></returns>
        public bool WriteSwingMapping(HitConfigData data)
        {
            // Saves the mapping as encrypted JSON at the path the record itself reports. Only when
            // that write succeeds is the record replaced or appended in the regular or tour list,
            // so a failed write leaves the catalogue untouched.
            string path2 = data.getEncryptSwingMappingFileName();
  
            var md = data.Serialize(ClientConfig.DataVersionCode);
            bool ret = MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
            if (ret)
            {
                UpdateHitConfigData(data);
            }
            return ret;
        }

        //空白
        /// <summary>
        /// 写入挥杆数据
        /// </summary>
        /// <returns></returns>
        public bool WriteBlankSwingMapping(HitConfigData data)
        {
            // Blank counterpart of WriteSwingMapping: writes the encrypted blank mapping and, on
            // success, upserts the blank list.
            string path2 = data.getEncryptBlankMappingFileName();

            var md = data.Serialize(ClientConfig.DataVersionCode);
            bool ret = MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
            if (ret)
            {
                Blank_UpdateHitConfigData(data);
            }
            return ret;
        }





        /// <summary>
        /// 读取挥杆数据
        /// </summary>
        public SwingClubData ReadSwingClubData(HitConfigData configData)
        {
            // Synchronously loads a swing's full data file under the shared .txt-first and version
            // stamping rules. Returns null when neither file yields data.
            Dictionary<string, object> md = null;
            string path1 = configData.GetSwingDataFileName();
            string path2 = configData.GetEncryptSwingDataFileName();
            if (File.Exists(path1))
            {
                md = MonoSingleton<FileManager>.Instance.ReadJsonObject(path1);
            }
            else
            {
                md = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(path2);
            }
            if (md != null)
            {
                int dataVersionCode = md.GetInteger("DataVersionCode");
                if (dataVersionCode != ClientConfig.DataVersionCode)
                {
                    if (md.ContainsKey("DataVersionCode"))
                    {
                        md.Remove("DataVersionCode");
                    }
                    md.Add("DataVersionCode", ClientConfig.DataVersionCode);
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
                    if (File.Exists(path1))
                    {
                        File.Delete(path1);
                    }
                }
                return new SwingClubData(md, dataVersionCode);
            }

            return null;
        }
        /// <summary>
        /// 异步读取挥杆数据
        /// </summary>
        /// <param name="configData"></param>
        /// <param name="handler"></param>
        public void AsyncReadSwingClubData(HitConfigData configData, FileReadTaskEventHandler handler)
        {
            // Starts a background read of the swing data file and passes the result to handler.
            // Plain JSON is used when its file exists, otherwise the encrypted file. This method
            // applies no DataVersionCode stamping.
            string path1 = configData.GetSwingDataFileName();
            if (File.Exists(path1))
            {
                MonoSingleton<FileManager>.Instance.AsyncReadJsonObject(path1, handler);
            }
            else
            {
                path1 = configData.GetEncryptSwingDataFileName();
                MonoSingleton<FileManager>.Instance.AsyncReadEncryptZipJsonObject(path1, handler);
            }
        }

        public void AsyncReadBlankData(HitConfigData configData, FileReadTaskEventHandler handler)
        {
            // Same selection as AsyncReadSwingClubData, but for the blank data file names.
            string path1 = configData.GetBlankDataFileName();
            if (File.Exists(path1))
            {
                MonoSingleton<FileManager>.Instance.AsyncReadJsonObject(path1, handler);
            }
            else
            {
                path1 = configData.GetEncryptBlankDataFileName();
                MonoSingleton<FileManager>.Instance.AsyncReadEncryptZipJsonObject(path1, handler);
            }
        }

        /// <summary>
        /// 读取挥杆数据
        /// </summary>
        public string ReadSwingClubDataFromFile(HitConfigData configData)
        {
            // Wraps ReadSwingClubData and returns the object passed through MiniJSON's Serialize,
            // or null when nothing was read.
            SwingClubData data = ReadSwingClubData(configData);
            if (data != null)
            {
                return Json.Serialize(data);
            }
            return null;
        }

        /// <summary>
        /// 写入挥杆数据
        /// </summary>
        /// <returns></returns>
        public bool WriteSwingClubData(SwingClubData data, HitConfigData _hitConfigData)
        {
            // Overwrites the encrypted data file for the given record and returns the FileManager
            // result; the catalogue is not updated here.
            string path2 = _hitConfigData.GetEncryptSwingDataFileName();
            var md = data.Serialize(ClientConfig.DataVersionCode);
            bool ret = MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
            return ret;
        }

        /// <summary>
        /// 异步保存挥杆数据
        /// </summary>
        /// <param name="hitBufferDatas"></param>
        /// <param name="hitStates"></param>
        /// <param name="userInfo"></param>
        /// <param name="title"></param>
        /// <param name="desc"></param>
        /// <param name="max_club_angle_speed"></param>
        /// <param name="max_thorax_turn_angle"></param>
        /// <param name="max_club_head_speed"></param>
        /// <param name="handler"></param>
        public HitConfigData AsyncSaveSwingClubData(List<HitData> hitBufferDatas, Dictionary<HitState, int> hitStates, UserInfo userInfo, string title, string desc
            ,string max_club_angle_speed,string max_thorax_turn_angle,string max_club_head_speed, FileWriteTaskEventHandler handler)
        {

            //保存原始数据
            SwingClubData data = new SwingClubData();
            // The caller's list is assigned directly, not copied.
            data.hitData = hitBufferDatas;
            data.peakData.Clear();

            // peakData gets one entry per HitState value, in order 0 to count-1 obtained by
            // casting the loop index, with -1 for states missing from hitStates. Example: with
            // five states and hitStates {1: 120, 3: 300}, the result is [-1, 120, -1, 300, -1].
            // The indexing relies on HitState values running from 0 without gaps.
            for (int i = 0; i < Enum.GetValues(typeof(HitState)).Length; i++)
            {
                if (hitStates.ContainsKey((HitState)i))
                {
                    data.peakData.Add(hitStates[(HitState)i]);
                }
                else
                {
                    data.peakData.Add(-1);
                }
            }

            // DeleteUnengagedClubs is applied to the object returned by FileSave.Copy. That same
            // object becomes the userInfo of both the data and the mapping.
            UserInfo writeUserInfo = FileSave.Copy(userInfo);
            writeUserInfo.bagInfo.DeleteUnengagedClubs();
          
            data.userInfo = writeUserInfo;

            //输出数据
            string path2;
            HitConfigData hitConfigData = new HitConfigData();
            hitConfigData.currentSwingType = OpenDataType.Swing;
            hitConfigData.time = DateTime.Now;
            hitConfigData.swingDataCreateTime = Utils.DateTimeToUnixTimestamp(hitConfigData.time.ToUniversalTime());
            hitConfigData.userInfo = writeUserInfo;
            // 如果没有设置教练ID，使用当前用户
            if (string.IsNullOrEmpty(hitConfigData.userInfo.userBaseInfo.coachID))
            {
                hitConfigData.userInfo.userBaseInfo.coachID = DataManager.Instance.CurrentUser.userBaseInfo.email;
            }

            // Gives the offset from UTC in hours as a float, by dividing minutes by 60. For
            // example, +330 minutes gives 5.5 and -480 gives -8.
            hitConfigData.time_zone = (float)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes / 60;
            hitConfigData.swingDescTitle = title;
            hitConfigData.swingDesc = desc;

            // The mapping and its data file share one swingVersion, whose id is what
            // UpdateHitConfigData and the scans compare.
            hitConfigData.swingVersion = data.syncVersion;
            // radarType keeps its default unless RadarMonitor holds real data and reports
            // isGetRealData.
            if (MonoSingleton<RadarMonitor>.Instance.radarRealData != null &&MonoSingleton<RadarMonitor>.Instance.isGetRealData)
            {
                hitConfigData.radarType = MonoSingleton<RadarMonitor>.Instance.radarRealData.radarType;
            }
            //写硬盘
            path2 = hitConfigData.GetEncryptSwingDataFileName();
            // The data dictionary is built here, after coachID was filled, and handed to a
            // background write; this method does not wait for it.
            MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(path2, data.Serialize(ClientConfig.DataVersionCode),handler);

            //写mapping文件
            SwingGrade swingGrade = new SwingGrade();
            SwingGradeObject gradeObject1 = new SwingGradeObject("angle_speed", max_club_angle_speed, "deg/s");
            swingGrade.gradeList.Add(gradeObject1);

            SwingGradeObject gradeObject2 = new SwingGradeObject("turn_angle", max_thorax_turn_angle, "deg");
            swingGrade.gradeList.Add(gradeObject2);

            SwingGradeObject gradeObject3 = new SwingGradeObject("speed", max_club_head_speed, "km/hr");
            swingGrade.gradeList.Add(gradeObject3);
            hitConfigData.swingGrade = swingGrade;

            // A new comment object and a new snapshot object are written alongside the swing, and
            // their sync versions are recorded on the mapping before it is serialised.
            SwingComment comment = new SwingComment();
            hitConfigData.swingCommentVersion = comment.syncVersion;
            string path3 = hitConfigData.GetEncryptCommentFileName();
            MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(path3, comment.Serialize(ClientConfig.DataVersionCode),handler);
            
            SnapShotData snapShotData = new SnapShotData();
            hitConfigData.snapShotVersion = snapShotData.syncVersion;
            // Records one version per snapshot entry, in list order.
            hitConfigData.snapShotVersionList = snapShotData.snapShotList.Select(f => f.syncVersion).ToList();//保存截图分段版本号
            WriteSnapShotData(snapShotData, hitConfigData);
            string path4 = hitConfigData.GetEncryptSnapshotFileName();
            MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(path4, snapShotData.Serialize(ClientConfig.DataVersionCode), handler);

            // The mapping is serialised last, after every version and grade field above is set.
            // Each of the background writes receives the same handler.
            string path = hitConfigData.getEncryptSwingMappingFileName();
            MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(path, hitConfigData.Serialize(ClientConfig.DataVersionCode), handler);
            // The catalogue is updated at once, before any background write has finished. The
            // returned record is the same object now held in the list.
            UpdateHitConfigData(hitConfigData);
            return hitConfigData;
        }

        //Radar原始数据
        public bool WriteRadarRawData(string str, HitConfigData _hitCofigData)
        {
            // Writes the raw radar text as an encrypted string and returns the FileManager result.
            string path2 = _hitCofigData.GetEncryptRadarRawDataFileName();
            bool ret = MonoSingleton<FileManager>.Instance.WriteEncryptZipString(path2, str);
            return ret;
        }

        //轨迹反演数据
        public bool WriteFlightScopeData(RadarRealData data, HitConfigData _hitCofigData)
        {
            // Writes the trajectory data encrypted, stamped with the current DataVersionCode, and
            // returns the FileManager result.
            string path2 = _hitCofigData.GetEncryptFlightScopeFileName();
            var md = data.Serialize(ClientConfig.DataVersionCode);
            bool ret = MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
            return ret;
        }


        /// <summary>
        /// Loads the trajectory data for a record under the shared .txt-first and version stamping
        /// rules, returning null when neither file yields data.
        /// </summary>
        public RadarRealData ReadFlightScopeData(HitConfigData _hitCofigData)
        {
            Dictionary<string, object> md = null;
            string path1 = _hitCofigData.GetFlightScopeFileName();
            string path2 = _hitCofigData.GetEncryptFlightScopeFileName();
            if (File.Exists(path1))
            {
                md = MonoSingleton<FileManager>.Instance.ReadJsonObject(path1);
            }
            else
            {
                md = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(path2);
            }
            if (md != null)
            {
                int dataVersionCode = md.GetInteger("DataVersionCode");
                if (dataVersionCode != ClientConfig.DataVersionCode)
                {
                    if (md.ContainsKey("DataVersionCode"))
                    {
                        md.Remove("DataVersionCode");
                    }
                    md.Add("DataVersionCode", ClientConfig.DataVersionCode);
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
                    if (File.Exists(path1))
                    {
                        File.Delete(path1);
                    }
                }
                return new RadarRealData(md, dataVersionCode);
            }

            return null;
        }

        //swing评论
        public bool WriteSwingComment(SwingComment data, HitConfigData _hitCofigData)
        {
            // Writes the comment as encrypted JSON; the value returned is true in every case.
            string path2 = _hitCofigData.GetEncryptCommentFileName();

            var md = data.Serialize(ClientConfig.DataVersionCode);
            MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
            return true;
        }

        /// <summary>
        /// Loads a swing's comment under the shared .txt-first and version stamping rules,
        /// returning null when neither file yields data.
        /// </summary>
        public SwingComment ReadSwingComment(HitConfigData _hitCofigData)
        {
            Dictionary<string, object> md = null;
            string path1 = _hitCofigData.GetCommentFileName();
            string path2 = _hitCofigData.GetEncryptCommentFileName();
        


            if (File.Exists(path1))
            {
                md = MonoSingleton<FileManager>.Instance.ReadJsonObject(path1);
            }
            else
            {
                md = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(path2);
            }
            if (md != null)
            {
                int dataVersionCode = md.GetInteger("DataVersionCode");
                if (dataVersionCode != ClientConfig.DataVersionCode)
                {
                    if (md.ContainsKey("DataVersionCode"))
                    {
                        md.Remove("DataVersionCode");
                    }
                    md.Add("DataVersionCode", ClientConfig.DataVersionCode);
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
                    if (File.Exists(path1))
                    {
                        File.Delete(path1);
                    }
                }
                return new SwingComment(md, dataVersionCode);
            }

            return null;
        }

        //截图
        public bool WriteSnapShotData(SnapShotData data, HitConfigData _hitCofigData)
        {
            // Writes the snapshot index as encrypted JSON and returns the FileManager result.
            string path2 = _hitCofigData.GetEncryptSnapshotFileName();
            var md = data.Serialize(ClientConfig.DataVersionCode);
            bool ret = MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
            return ret;
        }
       
        /// <summary>
        /// Loads the snapshot index for a record under the shared .txt-first and version stamping
        /// rules.
        /// </summary>
        public SnapShotData ReadSnapShotData(HitConfigData _hitCofigData)
        {
            Dictionary<string, object> md = null;
            string path1 = _hitCofigData.GetSnapshotFileName();
            string path2 = _hitCofigData.GetEncryptSnapshotFileName();
            if (File.Exists(path1))
            {
                md = MonoSingleton<FileManager>.Instance.ReadJsonObject(path1);
            }
            else
            {
                md = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(path2);
            }
            if (md != null)
            {
                int dataVersionCode = md.GetInteger("DataVersionCode");
                if (dataVersionCode != ClientConfig.DataVersionCode)
                {
                    if (md.ContainsKey("DataVersionCode"))
                    {
                        md.Remove("DataVersionCode");
                    }
                    md.Add("DataVersionCode", ClientConfig.DataVersionCode);
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
                    if (File.Exists(path1))
                    {
                        File.Delete(path1);
                    }
                }
                return new SnapShotData(md, dataVersionCode);
            }

            return null;
        }

        /// <summary>
        /// Builds the path SnapShot/&lt;imageName&gt;.jpg inside the folder
        /// Utils.GetSwingDataDirName reports, and returns the file's bytes from
        /// FileHelper.GetNormalBuffer. Returns null when no folder is reported. No decryption step
        /// happens here.
        /// </summary>
        public byte[] ReadSnapShotImage(SnapShotObject _snapShotObject, HitConfigData _hitCofigData)
        {
            string rootdir = Utils.GetSwingDataDirName(_hitCofigData);
            if (rootdir != null)
            {
                string path = string.Format("{0}/SnapShot/{1}.jpg", rootdir, _snapShotObject.imageName);
                byte[] image = FileHelper.GetNormalBuffer(path);                
                return image;
            }
            else
            {
                return null;
            }
        }

        public void AsyncSaveTestHitData(TestConfigData testConfigData, int step, SwingClubData _swingClubData, FileWriteTaskEventHandler handler)
        {
            // Writes one step's data for a test to its own encrypted file, chosen by step, in the
            // background; the test mapping is not touched.
            string path2 = testConfigData.GetEncryptTestStepDataFileName(step);
            var md = _swingClubData.Serialize(ClientConfig.DataVersionCode);
            MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(path2, md, handler);

        }

        /// <summary>
        /// 异步读取训练OGI数据
        /// </summary>
        /// <param name="configData"></param>
        /// <param name="step"></param>
        /// <param name="handler"></param>
        public void AsyncReadTestData(TestConfigData configData, int step, FileReadTaskEventHandler handler)
        {
            // Reads one test step's data in the background, preferring the plain file; no
            // DataVersionCode stamping is applied.
            string path1 = configData.GetTestStepDataFileName(step);
            string path2 = configData.GetEncryptTestStepDataFileName(step);
            if (File.Exists(path1))
            {
                MonoSingleton<FileManager>.Instance.AsyncReadJsonObject(path1, handler);
            }
            else
            {
                MonoSingleton<FileManager>.Instance.AsyncReadEncryptZipJsonObject(path2, handler);
            }

        }

        /// <summary>
        /// 写入训练GAUGE数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="_testCofigData"></param>
        /// <returns></returns>
        public bool WriteTestGaugeData(TestGaugeData data, TestConfigData _testCofigData)
        {
            // The mapping is written first, which also upserts the record in testConfigDataList
            // when that write succeeds. Its result is not checked, and the value returned reflects
            // only the gauge file write.
            WriteTestMapping(_testCofigData);
            string path2 = _testCofigData.GetEncryptTestGaugeDataFileName();
            var md = data.Serialize(ClientConfig.DataVersionCode);
            bool ret = MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
            return ret;
        }

        /// <summary>
        /// 读取训练GAUGE数据
        /// </summary>
        /// <param name="_testCofigData"></param>
        /// <returns></returns>
        public TestGaugeData ReadTestGaugeData(TestConfigData _testCofigData)
        {
            // Loads the gauge data for a test under the shared .txt-first and version stamping
            // rules, returning null when neither file yields data.
            Dictionary<string, object> md = null;
            string path1 = _testCofigData.GetTestGaugeDataFileName();
            string path2 = _testCofigData.GetEncryptTestGaugeDataFileName();

            if (File.Exists(path1))
            {
                md = MonoSingleton<FileManager>.Instance.ReadJsonObject(path1);
            }
            else
            {
                md = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(path2);
            }
            if (md != null)
            {
                int dataVersionCode = md.GetInteger("DataVersionCode");
                if (dataVersionCode != ClientConfig.DataVersionCode)
                {
                    if (md.ContainsKey("DataVersionCode"))
                    {
                        md.Remove("DataVersionCode");
                    }
                    md.Add("DataVersionCode", ClientConfig.DataVersionCode);
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
                    if (File.Exists(path1))
                    {
                        File.Delete(path1);
                    }
                }
                return new TestGaugeData(md, dataVersionCode);
            }
            return null;
        }

        /// <summary>
        /// Unlike the hit and blank loads, the test scan runs synchronously on the caller. When
        /// this returns, testConfigDataList is ready and the read-end event has been sent, unless
        /// the scan threw.
        /// </summary>
        public void ReadTestConfigList(bool isClear)
        {
            ReadTestConfigListProcess(isClear);
        }

        /// <summary>
        /// 读取训练Mapping文件
        /// </summary>
        /// <param name="dirName"></param>
        public TestConfigData ReadTestMapping(string dirName)
        {
            // Reads a test mapping from the given folder under the test data folder, with the
            // shared .txt-first and version stamping rules.
            Dictionary<string, object> md = null;
            string path1 = string.Format("{0}/{1}/{2}.txt", CommonVariable.PersistentTestDataPath, dirName, CommonVariable.TestMappingFileName);
            string path2 = string.Format("{0}/{1}/{2}.ts", CommonVariable.PersistentTestDataPath, dirName, CommonVariable.TestMappingFileName);
            if (File.Exists(path1))
            {
                md = MonoSingleton<FileManager>.Instance.ReadJsonObject(path1);
            }
            else
            {
                md = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(path2);
            }
            if (md != null)
            {
                int dataVersionCode = md.GetInteger("DataVersionCode");
                if (dataVersionCode != ClientConfig.DataVersionCode)
                {
                    if (md.ContainsKey("DataVersionCode"))
                    {
                        md.Remove("DataVersionCode");
                    }
                    md.Add("DataVersionCode", ClientConfig.DataVersionCode);
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
                    if (File.Exists(path1))
                    {
                        File.Delete(path1);
                    }
                }
                return new TestConfigData(md, dataVersionCode);
            }

            return null;
        }

        /// <summary>
        /// 写入训练Mapping文件
        /// </summary>
        public bool WriteTestMapping(TestConfigData data)
        {
            // Places the mapping in the folder Utils.GetTestDataDirName gives for this record,
            // writing only the encrypted .ts file. On success it upserts testConfigDataList by
            // testDataVersion.id.
            string dirName = Utils.GetTestDataDirName(data);
            string filePath = string.Format("{0}/{1}.ts", dirName, CommonVariable.TestMappingFileName);

            var md = data.Serialize(ClientConfig.DataVersionCode);
            bool ret = MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(filePath, md);

            if (ret)
            {
                UpdateTestConfigData(data);
            }

            return ret;
        }


  

        /// <summary>
        /// Synchronises testConfigDataList with the subfolders of the test data folder. Folder
        /// names are split on underscores directly rather than through Utils.GetSwingDataBaseInfo;
        /// a name with at least four parts counts, and part [2] is the test ID, so a_b_c_d yields
        /// c. New IDs have their mapping read and are added unless marked DELETE; there is no
        /// data-file check here. Entries whose ID matches no folder are removed, then the read-end
        /// event is sent.
        /// </summary>
        public void ReadTestConfigListProcess(bool isClear)
        {
            try
            {
                if (isClear)
                {
                    testConfigDataList.Clear();
                }

                if (!Directory.Exists(CommonVariable.PersistentTestDataPath))
                {
                    Directory.CreateDirectory(CommonVariable.PersistentTestDataPath);
                }

                DirectoryInfo info = new DirectoryInfo(CommonVariable.PersistentTestDataPath);

                List<string> swingidList = new List<string>();
                if (info != null)
                {
                    DirectoryInfo[] dirs = info.GetDirectories();
                    foreach (DirectoryInfo dir in dirs)
                    {
                        string[] baseInfo = dir.Name.Split('_');
                        if (baseInfo != null && baseInfo.Length >= 4)
                        {
                            string swingid = baseInfo[2];
                            // Recorded before the DELETE check, so a DELETE record's ID still
                            // protects an existing list entry from pruning.
                            swingidList.Add(swingid);
                            //新添加的数据
                            if (!isExitTestConfigDataList(swingid))
                            {
                                TestConfigData data = DataManager.Instance.ReadTestMapping(dir.Name);
                                if (data != null)
                                {
                                    if (data.testDataVersion.state == SyncDataProcesState.DELETE)
                                    {
                                        continue;
                                    }
                                    testConfigDataList.Add(data);
                                }
                            }
                        }
                    }
                }
                // Removals are gathered first because the list cannot be modified inside its own
                // foreach.
                List<TestConfigData> removelist = new List<TestConfigData>();

                foreach (TestConfigData data in testConfigDataList)
                {
                    bool isContains = swingidList.Contains(data.testDataVersion.id);
                    if (!isContains)
                    {
                        removelist.Add(data);
                    }

                }

                foreach (TestConfigData data in removelist)
                {
                    testConfigDataList.Remove(data);
                }
                StopTestHistoryProcess();

            }
            catch (System.Exception e)
            {
                Debug.LogError("ReadHitHistoryProcess Exception:" + e.ToString());
            }
        }

        public List<TestConfigData> TestConfigDataList
        {
            // Returns the live list rather than a copy.
            get { return testConfigDataList; }
        }

      

        /// <summary>
        /// Replaces the first entry with the same testDataVersion.id in place, or appends when
        /// there is none.
        /// </summary>
        public void UpdateTestConfigData(TestConfigData _testConfigData)
        {

            for (int i = 0; i < testConfigDataList.Count; i++)
            {

                if (testConfigDataList[i].testDataVersion.id.Equals(_testConfigData.testDataVersion.id))
                {
                    testConfigDataList[i] = _testConfigData;
                    return;
                }
            }
            testConfigDataList.Add(_testConfigData);
        }

        /// <summary>
        /// Linear scan of the test list by testDataVersion.id using ordinal equality.
        /// </summary>
        public bool isExitTestConfigDataList(string testid)
        {
            for (int i = 0; i < testConfigDataList.Count; i++)
            {

                if (testid.Equals(testConfigDataList[i].testDataVersion.id))
                {

                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Follows the same steps as ReadBlankData below: the blank data file is read with .txt
        /// preferred and the version stamped, returning null when neither file yields data.
        /// </summary>
        public SwingClubData ReadBlankClubData(HitConfigData configData)
        {
            Dictionary<string, object> md = null;
            string path1 = configData.GetBlankDataFileName();
            string path2 = configData.GetEncryptBlankDataFileName();
            if (File.Exists(path1))
            {
                md = MonoSingleton<FileManager>.Instance.ReadJsonObject(path1);
            }
            else
            {
                md = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(path2);
            }
            if (md != null)
            {
                int dataVersionCode = md.GetInteger("DataVersionCode");
                if (dataVersionCode != ClientConfig.DataVersionCode)
                {
                    if (md.ContainsKey("DataVersionCode"))
                    {
                        md.Remove("DataVersionCode");
                    }
                    md.Add("DataVersionCode", ClientConfig.DataVersionCode);
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
                    if (File.Exists(path1))
                    {
                        File.Delete(path1);
                    }
                }
                return new SwingClubData(md, dataVersionCode);
            }

            return null;
        }
        /// <summary>
        /// 异步读取挥杆数据
        /// </summary>
        /// <param name="configData"></param>
        /// <param name="handler"></param>
        public void AsyncReadBlankClubData(HitConfigData configData, FileReadTaskEventHandler handler)
        {
            // Background read of the blank data file, plain file first; its selection matches
            // AsyncReadBlankData.
            string path1 = configData.GetBlankDataFileName();
            if (File.Exists(path1))
            {
                MonoSingleton<FileManager>.Instance.AsyncReadJsonObject(path1, handler);
            }
            else
            {
                path1 = configData.GetEncryptBlankDataFileName();
                MonoSingleton<FileManager>.Instance.AsyncReadEncryptZipJsonObject(path1, handler);
            }
        }

        public string ReadBlankDataFromFile(HitConfigData configData)
        {
            // Returns the blank data passed through MiniJSON's Serialize, or null when nothing was
            // read.
            SwingClubData data = ReadBlankData(configData);
            if (data != null)
            {
                return Json.Serialize(data);
            }
            return null;
        }


        /// <summary>
        /// Synchronously loads the blank swing data file under the shared .txt-first and version
        /// stamping rules.
        /// </summary>
        public SwingClubData ReadBlankData(HitConfigData configData)
        {
            Dictionary<string, object> md = null;
            string path1 = configData.GetBlankDataFileName();
            string path2 = configData.GetEncryptBlankDataFileName();
            if (File.Exists(path1))
            {
                md = MonoSingleton<FileManager>.Instance.ReadJsonObject(path1);
            }
            else
            {
                md = MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObject(path2);
            }
            if (md != null)
            {
                int dataVersionCode = md.GetInteger("DataVersionCode");
                if (dataVersionCode != ClientConfig.DataVersionCode)
                {
                    if (md.ContainsKey("DataVersionCode"))
                    {
                        md.Remove("DataVersionCode");
                    }
                    md.Add("DataVersionCode", ClientConfig.DataVersionCode);
                    MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
                    if (File.Exists(path1))
                    {
                        File.Delete(path1);
                    }
                }
                return new SwingClubData(md, dataVersionCode);
            }

            return null;
        }


        public bool WriteBlankData(SwingClubData data, HitConfigData _hitConfigData)
        {
            // Overwrites the encrypted blank data file and returns the FileManager result; the
            // blank list is not updated here.
            string path2 = _hitConfigData.GetEncryptBlankDataFileName();
            var md = data.Serialize(ClientConfig.DataVersionCode);
            bool ret = MonoSingleton<FileManager>.Instance.WriteEncryptZipJsonObject(path2, md);
            return ret;
        }

        /// <summary>
        /// Saves a blank swing. The frame list is thinned, and the peak table and user object are
        /// built as in AsyncSaveSwingClubData. Only the data file and the mapping are then written
        /// in the background, and the blank list is updated at once. This path sets no coach ID
        /// fallback, radar type, grades, comment file or snapshot file.
        /// </summary>
        public HitConfigData AsyncSaveBlankData(List<HitData> hitBufferDatas, Dictionary<HitState, int> hitStates, 
            UserInfo userInfo, string title, string desc,string max_club_angle_speed, string max_thorax_turn_angle,
            string max_club_head_speed,FileWriteTaskEventHandler handler)
        {

            //保存原始数据
            SwingClubData data = new SwingClubData();
            List<HitData>tempHitBufferDatas = new List<HitData>();
            int currentIndex = -1;
            // Keeps only the first sample of each run of equal frameIndex values. Example: indices
            // [0, 0, 1, 1, 1, 2] keep three samples, while [0, 1, 0] keeps all three because only
            // neighbours are compared. Starting from -1 means a leading sample whose frameIndex is
            // -1 is dropped.
            foreach (HitData singleData in hitBufferDatas)
            {
                if (singleData.frameIndex != currentIndex)
                {
                    tempHitBufferDatas.Add(singleData);
                    currentIndex = singleData.frameIndex;
                }
            }
            data.hitData = tempHitBufferDatas;
            data.peakData.Clear();

            // Builds the same peak table as in AsyncSaveSwingClubData: one slot per HitState, with
            // -1 for states not reached.
            for (int i = 0; i < Enum.GetValues(typeof(HitState)).Length; i++)
            {
                if (hitStates.ContainsKey((HitState)i))
                {
                    data.peakData.Add(hitStates[(HitState)i]);
                }
                else
                {
                    data.peakData.Add(-1);
                }
            }

            UserInfo writeUserInfo = FileSave.Copy(userInfo);
            // When no current club is set, the first club's uid is taken before unengaged clubs
            // are removed. The bag must then hold at least one club: FirstOrDefault yields null
            // for an empty list, and reading uid from null throws NullReferenceException.
            if (string.IsNullOrEmpty(writeUserInfo.bagInfo.currentClubId))
                writeUserInfo.bagInfo.currentClubId = writeUserInfo.bagInfo.clubs.FirstOrDefault().uid;
            writeUserInfo.bagInfo.DeleteUnengagedClubs();
            data.userInfo = writeUserInfo;

            //输出数据
            HitConfigData hitConfigData = new HitConfigData();
            hitConfigData.currentSwingType = OpenDataType.Blank;
            hitConfigData.time = DateTime.Now;
            hitConfigData.swingDataCreateTime = Utils.DateTimeToUnixTimestamp(hitConfigData.time.ToUniversalTime());
            hitConfigData.userInfo = writeUserInfo;
            hitConfigData.time_zone = (float)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes / 60;
            hitConfigData.swingDescTitle = title;
            hitConfigData.swingDesc = desc;

            // Mapping and data file share the data's sync version, whose id is what the blank scan
            // and Blank_UpdateHitConfigData compare.
            hitConfigData.swingVersion = data.syncVersion;

            //写硬盘
            string path2 = hitConfigData.GetEncryptBlankDataFileName();
            MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(path2, data.Serialize(ClientConfig.DataVersionCode), handler);

            //写mapping文件
            string path = hitConfigData.getEncryptBlankMappingFileName();
            MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(path, hitConfigData.Serialize(ClientConfig.DataVersionCode), handler);
           
            // The blank list is updated before the background writes complete, and the returned
            // record is the object now held in the list.
            Blank_UpdateHitConfigData(hitConfigData);
            return hitConfigData;
        }


        #region text.xml
        public string GetTableText(string text)
        {
            // Passes tableXmlDoc as it stands; the field is null until some other code assigns it.
            return Utils.GetTableText(text, tableXmlDoc);
        }
        #endregion

        public void SetUrlConfig()
        {
            // Sets UrlConfig.baseUrl from the Url of table element 1, and the table must already
            // be loaded. If GetElement(1) returns null, reading Url throws NullReferenceException.
            MT_Data_UrlConfig configData = TableManager.Instance.TableUrlConfig.GetElement(1);
            UrlConfig.baseUrl = configData.Url;

            // For every row, the full address is baseUrl followed by the row's Url, stored in the
            // UrlConfig field its Type selects. Rows with other Type values are skipped, and when
            // two rows share a Type the later one in enumeration order wins. Example: a base B and
            // a Type 10 row whose Url is /x set LoginUrl to B/x.
            foreach (var kp in TableManager.Instance.TableUrlConfig.Datas())
            {
                MT_Data_UrlConfig data = kp.Value;
                string url = UrlConfig.baseUrl + data.Url;
                if (data.Type == 10)
                {
                    UrlConfig.LoginUrl = url;
                }
                else if (data.Type == 11)
                {
                    UrlConfig.LogoutUrl = url;
                }
                else if (data.Type == 12)
                {
                    UrlConfig.UserDataCheckUrl = url;
                }
                else if (data.Type == 15)
                {
                    UrlConfig.UpLoadSwingDataCheckUrl = url;
                }
                else if (data.Type == 16)
                {
                    UrlConfig.UpLoadSwingDataUrl = url;
                }
                else if (data.Type == 20)
                {
                    UrlConfig.UpLoadCommentDataUrl = url;
                }
                else if (data.Type == 25)
                {
                    UrlConfig.UpLoadSnapShotUrl = url;
                }
            }
        }
    }
}
