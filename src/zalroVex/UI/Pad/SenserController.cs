/*
 * Drives a sensor settings panel: it builds one list row per sensor that the library's sensor
 * filter does not ignore, keeps the rows keyed by skeleton type, and colours a set of body-figure
 * images by each sensor's data ratio. The list is rebuilt on enable and on page, user and
 * model-type events, but only when the model type or the user's grip setting has changed or no
 * rows exist yet. While the offset object is active, every frame pushes fresh status into the rows
 * and images. Button handlers power off, sleep or wake the sensors through the shared sensor
 * manager.
 */
using zalroVex.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class SenserController : CacheUIObject
    {
        /// <summary>
        /// Rows currently shown, keyed by the skeleton type of the status each was built from;
        /// cleared and refilled only by RefreshSensorList.
        /// </summary>
        private Dictionary<SkeletonType, SettingsSenserItem> _SenserStatusList = new Dictionary<SkeletonType, SettingsSenserItem>();

        /// <summary>
        /// Refilled from the children of senserImageParent on each rebuild; each entry's
        /// skeletonType selects the status used to colour its image.
        /// </summary>
        public SenserImageItem[] senserImageArray;
        public GameObject senserImageParent;
        public GridLayoutGroup grid;
        public GameObject offset;

        /// <summary>
        /// Supplies and takes back the row objects parented under the grid, so rebuilds reuse them
        /// rather than keep adding new ones.
        /// </summary>
        private ResourcePool SensorListPool;

        /// <summary>
        /// Model type the current rows were built for; compared against the client config to decide
        /// whether a rebuild is needed.
        /// </summary>
        private Client.Utils.EnumModelType currentModelType;

        private Client.Utils.EnumWearMode currentWearMode = Client.Utils.ClientConfig.wearMode;

        /// <summary>
        /// Grip setting the rows were built for, read from the current user when the object is
        /// constructed, so that user data must already exist by then.
        /// </summary>
        private bool currentHand = Client.Utils.Singleton<DataManager>.Instance.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle;

        private void Awake()
        {
            // Listeners are added here and removed in OnDestroy with the same handlers and event
            // names, so the two lists must be kept in step.
            Client.Utils.Messenger.AddListener("m_evt_senser_state_changed", new Callback(OnSenserStateChange));
            Client.Utils.Messenger.AddListener("m_evt_connection_state_changed", new Callback(OnConnectionStateChange));
            Client.Utils.Messenger.AddListener("m_evt_current_apply_user_id_changed", new Callback(OnCurrentApplyUserChange));
            Client.Utils.Messenger<Client.Utils.EnumModelType>.AddListener("m_ui_evt_swingscene_modeltype_changed", new Callback<Client.Utils.EnumModelType>(OnModelTypeChange));
            Client.Utils.Messenger.AddListener("m_ui_evt_mainui_current_page_changed", new Callback(OnPageChange));
            SensorListPool = new ResourcePool(Client.Utils.RESOURCE_ENUM.IP_SETTINGSENSERITEM);
        }

        private void OnPageChange()
        {
            RefreshSensorList();
        }

        private void OnEnable()
        {
            RefreshSensorList();
        }

        /// <summary>
        /// Rebuilds the rows from the sensor manager's status list, after asking the manager to
        /// recreate that list when the user's grip setting has changed.
        /// </summary>
        private void RefreshSensorList()
        {
            UserInfo currentApplyUser = Client.Utils.Singleton<DataManager>.Instance.CurrentApplyUser;
            // Skips the rebuild only when the model type and grip are unchanged and rows already
            // exist; with no rows, every call rebuilds again.
            if (Client.Utils.ClientConfig.modelType == currentModelType && _SenserStatusList.Any() && currentHand == currentApplyUser.userBaseInfo.grasp_ClubeStyle) return;
            if (Client.Utils.ClientConfig.modelType != currentModelType) currentModelType = Client.Utils.ClientConfig.modelType;
            if (currentHand != currentApplyUser.userBaseInfo.grasp_ClubeStyle)
            {
                currentHand = currentApplyUser.userBaseInfo.grasp_ClubeStyle;
                // Must come before the loop below, which reads the recreated status list.
                Client.Utils.MonoSingleton<SenserManager>.Instance.RecreateSensorStatusList(currentHand);
            }
            var filter = Com.Torvafen.PNLibrary.PNLibManager.CreateSensorFilter();
            // Returns all existing rows to the pool and clears the map before new rows are taken,
            // so old rows are not left in the grid.
            SensorListPool.returnAllChild(grid.transform);
            _SenserStatusList.Clear();
            senserImageArray = senserImageParent.GetComponentsInChildren<SenserImageItem>();
            var index = 0;
            foreach (var status in Client.Utils.MonoSingleton<SenserManager>.Instance.senserStatusList.Values)
            {
                // A null filter skips every status, which leaves the list empty and lets the next
                // refresh try again.
                if (filter == null || filter.Ignore(status.sensorId)) continue;
                GameObject item = SensorListPool.getPrefab;
                // Gives each row a running sibling index in enumeration order, so rows appear in
                // the order of the manager's status values.
                item.transform.SetSiblingIndex(index++);
                SettingsSenserItem senserItem = Client.Utils.Common.GetComponet<SettingsSenserItem>(item);
                if (senserItem != null)
                {
                    senserItem.Init(status.sensorName, status);
                    Client.Utils.Common.AddChildRecTransform(grid.transform, item.transform);
                    // Dictionary.Add throws if two statuses share a skeleton type, so each type
                    // may appear at most once among the statuses the filter keeps.
                    _SenserStatusList.Add(status.skeletonType, senserItem);
                }
            }
        }

        /// <summary>
        /// Removes the listeners added in Awake.
        /// </summary>
        private void OnDestroy()
        {
            Client.Utils.Messenger.RemoveListener("m_evt_senser_state_changed", new Callback(OnSenserStateChange));
            Client.Utils.Messenger.RemoveListener("m_evt_connection_state_changed", new Callback(OnConnectionStateChange));
            Client.Utils.Messenger.RemoveListener("m_evt_current_apply_user_id_changed", new Callback(OnCurrentApplyUserChange));
            Client.Utils.Messenger<Client.Utils.EnumModelType>.RemoveListener("m_ui_evt_swingscene_modeltype_changed", new Callback<Client.Utils.EnumModelType>(OnModelTypeChange));
            Client.Utils.Messenger.RemoveListener("m_ui_evt_mainui_current_page_changed", new Callback(OnPageChange));
        }

        public void OnCurrentApplyUserChange()
        {
            RefreshSensorList();
        }

        private void Update()
        {
            // Polls every frame while the offset object is active, refreshing rows and figure
            // colours even without a state-change event.
            if (offset.activeSelf) ShowAllSenserStatus();
        }

        private void OnSenserUIStateChange()
        {
            SenserShowState senserUIState = Client.Utils.MonoSingleton<SenserContext>.Instance.SenserUIState;
        }

        private void OnModelTypeChange(Client.Utils.EnumModelType type)
        {
            RefreshSensorList();
        }

        /// <summary>
        /// Sensor state events refresh the rows and the figure colours, whether or not the offset
        /// object is active.
        /// </summary>
        public void OnSenserStateChange()
        {
            RefreshAllSenserStatus();
            RefreshAllSensorsState();
        }

        public void OnConnectionStateChange()
        {
            // Shows prompt 5021 on losing the connection, but only while the Swing or Tutorial
            // page is open.
            if (Client.Utils.MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Unconnect)
                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing || Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Tutorial)
                    Client.Utils.Singleton<Client.Utils.PromptManager>.Instance.ShowPrompt(5021, null, null, null);
        }

        /// <summary>
        /// On the Swing page, does nothing while the first player is recording or training playback
        /// is running; otherwise clears players, then stops the sensors if connected, or shows
        /// prompt 5014.
        /// </summary>
        public void OnClickPowerOffButton()
        {
            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                if (Client.Utils.MonoSingleton<PeopleMag>.Instance.G_PeopleList[0] != null && Client.Utils.MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.Recording)
                    return;
                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                    return;
            }
            Client.Utils.MonoSingleton<PeopleMag>.Instance.Clear(true);
            if (Client.Utils.MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
                Client.Utils.MonoSingleton<SenserManager>.Instance.StopSensors();
            else
                Client.Utils.Singleton<Client.Utils.PromptManager>.Instance.ShowPrompt(5014, null, null, null);
        }

        /// <summary>
        /// Same guards and player clearing as power off, but sleeps the sensors, or shows prompt
        /// 5010 when not connected.
        /// </summary>
        public void OnClickSleepButton()
        {
            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                if (Client.Utils.MonoSingleton<PeopleMag>.Instance.G_PeopleList[0] != null && Client.Utils.MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.Recording)
                    return;
                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                    return;
            }
            Client.Utils.MonoSingleton<PeopleMag>.Instance.Clear(true);
            if (Client.Utils.MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
                Client.Utils.MonoSingleton<SenserManager>.Instance.SleepSensors();
            else
                Client.Utils.Singleton<Client.Utils.PromptManager>.Instance.ShowPrompt(5010, null, null, null);
        }

        /// <summary>
        /// Same Swing-page guards; then, depending on the third ishows flag, opens the help tips
        /// window in its Connect state or opens the sensor check window, and in both cases first
        /// resets CheckSenserStateController.isConnSuccessCabri.
        /// </summary>
        public void OnClickAwakButton()
        {
            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                if (Client.Utils.MonoSingleton<PeopleMag>.Instance.G_PeopleList[0] != null && Client.Utils.MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.Recording)
                    return;
                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                    return;
            }
            if (Client.Utils.MonoSingleton<PlayerContext>.Instance.ishows[2])
            {
                HelpTipsController helpTipsController = Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject<HelpTipsController>(Client.Utils.WINDOWOBJECT_TYPE.IP_HELPTIPS, Client.Utils.SHOW_EFFECT.ZOOM, true, true);
                CheckSenserStateController.isConnSuccessCabri = false;
                helpTipsController.RefreshUI(TipsTypeEnum.Connect);
            }
            else
            {
                CheckSenserStateController.isConnSuccessCabri = false;
                Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject(Client.Utils.WINDOWOBJECT_TYPE.IP_CHECKSENSER, Client.Utils.SHOW_EFFECT.NONE, false, true);
            }
        }

        public void RefreshUI()
        {
            StartCoroutine(RefreshUI_impl());
        }

        private System.Collections.IEnumerator RefreshUI_impl()
        {
            yield break;
        }

        /// <summary>
        /// 界面
        /// </summary>
        private void ShowAllSenserStatus()
        {
            RefreshAllSenserStatus();
            RefreshAllSensorsState();
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        private void RefreshAllSenserStatus()
        {
            // Rows whose skeleton type has no status, or whose row object is null, are left
            // unchanged.
            foreach (KeyValuePair<SkeletonType, SettingsSenserItem> data in _SenserStatusList)
            {
                SenserStatusInfo info = Client.Utils.MonoSingleton<SenserManager>.Instance.GetSenserStateBySkeletonType(data.Key);
                if (info != null && data.Value != null)
                {
                    data.Value.Refresh(info);
                }
            }
        }

        /// <summary>
        /// 刷新小人变色
        /// </summary>
        private void RefreshAllSensorsState()
        {
            // Images whose skeleton type has no status keep their current colour.
            for (int i = 0; i < senserImageArray.Length; i++)
            {
                SkeletonType skeletonType = senserImageArray[i].skeletonType;
                if (Client.Utils.MonoSingleton<SenserManager>.Instance.senserStatusList.ContainsKey(skeletonType))
                {
                    SenserStatusInfo info = Client.Utils.MonoSingleton<SenserManager>.Instance.senserStatusList[skeletonType];
                    if (info != null)
                    {
                        Image image = senserImageArray[i].sprite;
                        // Colour by data ratio: at most 0.01 is grey, above 0.01 up to 0.6 is red,
                        // and above 0.6 is green; for example 0.5 gives red and 0.7 gives green.
                        if (info.dataRatio <= 0.01f)
                        {
                            image.color = Color.grey;
                        }
                        else if (info.dataRatio > 0.01f && info.dataRatio <= 0.6f)
                        {
                            image.color = Color.red;
                        }
                        else if (info.dataRatio > 0.6f && info.dataRatio <= 0.8f)
                        {
                            image.color = Color.green;
                        }
                        else if (info.dataRatio > 0.8f)
                        {
                            image.color = Color.green;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes true to the manager's all-connected check when the open data type is Swing and
        /// false otherwise, with the library's sensor filter in both cases.
        /// </summary>
        public static bool CheckCurrentActiveSensor()
        {
            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                return Client.Utils.MonoSingleton<SenserManager>.Instance.isAllSensorConnected(true, Com.Torvafen.PNLibrary.PNLibManager.sensorFilter);
            else
                return Client.Utils.MonoSingleton<SenserManager>.Instance.isAllSensorConnected(false, Com.Torvafen.PNLibrary.PNLibManager.sensorFilter);
        }

        /// <summary>
        /// 设置球杆是否可见
        /// </summary>
        private void SetClubVis(bool flag)
        {
            // The club image is looked up under the parent of senserImageParent, while the club
            // point is looked up directly under senserImageParent.
            Transform senserTrans = senserImageParent.transform.parent;
            Transform club_Point = senserImageParent.transform.FindChild("sensorPoint_Club");
            Transform club_Image = senserTrans.transform.FindChild("Club_Image");
            // Either object may be absent; each found one is shown or hidden on its own.
            if (club_Point != null)
            {
                club_Point.gameObject.SetActive(flag);
            }
            if (club_Image != null)
            {
                club_Image.gameObject.SetActive(flag);
            }
        }
    }
}
