/*
 * Runs an activation panel where the user types a user name and password that are checked against
 * a server. Login puts a progress overlay over this window and sends a pre-login request.
 * PreLoginCallBack reads a public key and session id from the JSON reply, RSA-encrypts the trimmed
 * credentials with that key and sends the activation request. UserActivationCallBack closes the
 * overlay, then either stores the returned key data and destroys the window, or flips to the
 * failure face. The userName and password fields are shared between these steps and end up holding
 * the encrypted text.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MiniJSON;
using PritaTix.client;
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;


namespace zalroVex.UI.Pad
{
    public class ActiveWindow : MonoBehaviour
    {
        [SerializeField]
        private InputField UserNameIpt;
        [SerializeField]
        private InputField PassWordIpt;
        [SerializeField]
        private RectTransform ActivationLogin;
        [SerializeField]
        private RectTransform ActivationFail;
        [SerializeField]
        private RectTransform ActivationSuccess;
        [SerializeField]
        private RectTransform MainPain;
        string userName;
        string password;
        void Start()
        {
            // A face is shown at 0 degrees about X and turned edge-on, so unseen, at 90 degrees;
            // all three faces are activated below, so rotation alone decides which one is visible.
            ActivationLogin.localRotation = Quaternion.Euler(0, 0, 0);
            ActivationFail.localRotation = Quaternion.Euler(90, 0, 0);
            ActivationSuccess.localRotation = Quaternion.Euler(90, 0, 0);

            ActivationLogin.gameObject.SetActive(true);
            ActivationSuccess.gameObject.SetActive(true);
            ActivationFail.gameObject.SetActive(true);

            // Both fields call SelectInput when selected, but only the password field is wired to
            // DeSelectInput, which puts the panel back from its raised position.
            EventTriggerListener.Get(UserNameIpt.gameObject).onSelect += SelectInput;
            EventTriggerListener.Get(PassWordIpt.gameObject).onSelect  += SelectInput;
            EventTriggerListener.Get(PassWordIpt.gameObject).onDeSelect  += DeSelectInput;
        }
        /// <summary>
        /// Clears both input fields, so the cached userName and password become empty strings.
        /// </summary>
        public void OnClickRest()
        {
            UserNameIpt.text = string.Empty;
            PassWordIpt.text = string.Empty;
            userName = UserNameIpt.text.Trim();
            password = PassWordIpt.text.Trim();
        }

        public void Login()
        {
            //准备激活的时候打开遮罩
            ProgressBarUI _ProgressBarUI = Singleton<ApplicationUI>.Instance.openWindowObject<ProgressBarUI>(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.ZOOM, true);

            // The overlay is moved under this window at sibling index 2; UI children later in
            // sibling order draw on top of earlier ones.
            _ProgressBarUI.gameObject.transform.SetParent(this.transform);
            _ProgressBarUI.gameObject.transform.SetSiblingIndex(2);
            // The reply arrives in PreLoginCallBack.
            NetSynchronization.Instances.UserPreLogin(PreLoginCallBack);
        }

        /// <summary>
        /// 预登陆检测回调
        /// </summary>
        public void PreLoginCallBack(string msg, NetRequestCallBack result)
        {
            // Any failure here is passed on as a network error, so the overlay still closes and
            // the failure face is shown. A non-dictionary reply leaves dataJson null, and a
            // missing key throws.
            try
            {
                // The credentials are read when the pre-login reply arrives, so whatever is in the
                // fields at that moment is sent.
                userName = UserNameIpt.text.Trim();
                password = PassWordIpt.text.Trim();
                //成功返回publickey
                Dictionary<string, object> dataJson = Json.Deserialize(msg) as Dictionary<string, object>;
                string publickey = dataJson["public_key"].ToString();
                string sessionid = dataJson["sessionid"].ToString();

                Debug.Log("激活阶段，预登陆成功，返回publickey：" + publickey + "  sessionid:" + sessionid);

                Debug.Log("激活阶段，加密之前的userName:" + userName);
                // The fields are overwritten with the encrypted text, so the plain values are no
                // longer kept in them.
                userName = BgNetManagerSimple.Instances.getRSACryStr(userName, publickey);
                password = BgNetManagerSimple.Instances.getRSACryStr(password, publickey);

                NetSynchronization.Instances.UserActivation(userName, password, sessionid, UserActivationCallBack);
            }
            catch (Exception e)
            {
                UserActivationCallBack("预登陆出现后，激活请求出现错误，错误原因：" + e.ToString(), NetRequestCallBack.userActivation_NetError);
            }
        }

        /// <summary>
        /// Only two result values are handled. For any other value the overlay is closed and no
        /// face changes.
        /// </summary>
        public void UserActivationCallBack(string msg, NetRequestCallBack result)
        {
            //关掉遮罩
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW);

            if (result == NetRequestCallBack.userActivation_Success)
            {
                //成功回调会拿到 SK秘匙以及到期时间
                try
                {
                    Dictionary<string, object> temp = Json.Deserialize(msg) as Dictionary<string, object>;
                    // A missing "flg" key throws, and so does a value that is not a bool. Both are
                    // caught below and end on the failure face.
                    if (temp["flg"]!=null && (bool)(temp["flg"]))
                    {
                        Debug.Log("Activation----success");

                        // When the reply has no "versioninfo" key, the literal string
                        // "versioninfo" itself is passed on.
                        string VersionInfo = "versioninfo";
                        if (temp.ContainsKey(VersionInfo))
                        {
                           VersionInfo =  temp[VersionInfo].ToString();
                        }

                        // email, firstName, lastName, security_key and expire_time must all be
                        // present. A missing one throws and ends on the failure face, even though
                        // flg was true.
                        PritaTix.client.BgNetManagerSimple.Instances.ReadSKFromNet(temp["email"].ToString(), temp["firstName"].ToString(),
                            temp["lastName"].ToString(), temp["security_key"].ToString(), temp["expire_time"].ToString(), VersionInfo);

                        ActivationLogin.DORotate(new Vector3(90, 0, 0), 0.3f);
                        ActivationSuccess.DORotate(new Vector3(0, 0, 0), 0.3f);
                        // This destroys the window in the same call that starts the success
                        // rotation. Unity defers Destroy until the end of the frame, so the calls
                        // below still run.
                        OnGoToPlay();

                        PritaTix.client.BgNetManagerSimple.Instances.CheckUserDataUpdateSK();

                        PritaTix.client.BgNetManagerSimple.Instances.CheckUserDataUpdateSK();

                        PritaTix.client.BgNetManagerSimple.Instances.SyncUserData();
                    }
                    else
                    {
                        FunActivationFail(msg);
                    }
                }
                catch (Exception e)
                {
                    FunActivationFail(msg + "  " + e.ToString());
                }
            }
            else if (result == NetRequestCallBack.userActivation_NetError)
            {
                FunActivationFail(msg);
            }
        }

        /// <summary>
        /// Logs the message, then over 0.3 s turns the login face edge-on and rotates the failure
        /// face in.
        /// </summary>
        private void FunActivationFail(string msg)
        {
            Debug.Log("Error:" + msg);
            ActivationLogin.DORotate(new Vector3(90, 0, 0), 0.3f);
            ActivationFail.DORotate(new Vector3(0, 0, 0), 0.3f);
        }

        /// <summary>
        /// Reverses FunActivationFail so the login face is shown again.
        /// </summary>
        public void OnClikBackLogin()
        {
            ActivationLogin.DORotate(new Vector3(0, 0, 0), 0.3f);
            ActivationFail.DORotate(new Vector3(90, 0, 0), 0.3f);
        }

        public void OnClikQuit()
        {
            TopMenuController.flagClose = false;
            Application.Quit();
        }

        public void OnGoToPlay()
        {
            CloseActivationWnd();
        }

        public void SelectInput(GameObject go)
        {
            // On a pad the panel is raised 150 units, and DeSelectInput sets it back to 0.
            KeyBoardManager.instance.callKeyBoardBtn(true,go);
            if (KeyBoardManager.instance.isPad)
            {
                MainPain.anchoredPosition3D= new Vector3(0,150,0);
            }
        }

        public void DeSelectInput(GameObject go)
        {
            if (KeyBoardManager.instance.isPad)
            {
                MainPain.anchoredPosition3D= new Vector3(0,0,0);
            }
        }

        public void CloseActivationWnd()
        {
            Destroy(this.gameObject);
        }
    }
}
