/*
 * Runs the firmware update window for a hub and up to 18 sensors. Start downloads the latest
 * firmware, and only then is connect offered. The connect button starts a timed chain: after 2 s
 * the cached versions are reset and new ones are requested, and after 15 s the replies are
 * checked. Each sensor's data ratio is then sampled for about 5 s, and the list rows are filled
 * while upgradable sensor ids are collected. Start passes those ids to the sensor manager, whose
 * status events move one rotating marker across the parts. The stored latest version is what every
 * comparison reads.
 */
using ALROVO;
using zalroVex.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Com.Torvafen.PNSerialPort;
using Client.Skin;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    public class FirmwareUpdateHubController : MonoBehaviour
    {
        /// <summary>
        /// Average data ratio a sensor needs to be queued; an average from 0.01 up to just below
        /// this value counts as a weak link and keeps the sensor out.
        /// </summary>
        private const float SENSOR_MINMUM_UPGRADE_RATIO = 0.8f;
        

        [SerializeField]
        private InputField hubFirmware1;
        [SerializeField]
        private InputField hubFirmware2;

        [SerializeField]
        private InputField sensorFirmware1;
        [SerializeField]
        private InputField sensorFirmware2;
        [SerializeField]
        private InputField sensorFirmware3;

		public Text ProgressMessage;

        /// <summary>
        /// Static and public, so these colours are shared by all instances; green marks a part
        /// equal to the latest version, red one that differs.
        /// </summary>
        public static Color SAME_COLOR = Color.green;
        public static Color DIFF_COLOR = Color.red;

        [SerializeField]
        private Text hubTopFirmware1;
        [SerializeField]
        private Text hubTopFirmware2;
        [SerializeField]
        private Text hubNoteTop;

        [SerializeField]
        private Image ConnectSignal;

        [SerializeField]
        private Image itemContents;
        [SerializeField]
        private Button connectBtn;
        [SerializeField]
        private Button startBtn;
        [SerializeField]
        private Button closeBtn;

        /// <summary>
        /// Ids passed to UpdateFirmWare; emptied in GetHubSensorVersions on each connect and
        /// refilled in RetriveSensorCollectionToUpdate.
        /// </summary>
        public IList<int> sensorIdsToUpgrade = new List<int>();

        /// <summary>
        /// Running mean of each sensor's data ratio over the sampling window, keyed by sensor id;
        /// cleared before each sampling run.
        /// </summary>
        private Dictionary<int, double> sensorAvgRatio = new Dictionary<int, double>();

        /// <summary>
        /// Fixed pool of 18 rows filled by AssignValues; rows are reused, not created, so at most
        /// 18 sensors can be listed.
        /// </summary>
        public FirwareUpdateHubItemController[] sensorItems = new FirwareUpdateHubItemController[18];

        private string MESSAGE_BEGIN;
        private string MESSAGE_BEGIN_CONNECT;
        private string MESSAGE_SENSOR_RETRIVE_UPGRADE_LIST;
        private string MESSAGE_SENSOR_WEAK;
        private string MESSAGE_TRY_AGAIN_RETRIEVE;
        private string MESSAGE_UPGRADE_RUNNING;
        private string MESSAGE_UPGRADE_DONE;
        private string MESSAGE_UPGRADE_FAILED;
        /// <summary>
        /// Set only when the download succeeds; every version comparison reads it, so the connect
        /// button stays disabled until then.
        /// </summary>
        private LatestFirmwareVersion latestVersion;
        /// <summary>
        /// Number of ticks already folded into sensorAvgRatio, used as the weight of the old mean.
        /// </summary>
        private int sensorRatioCounter = 0;

        /// <summary>
        /// 设置hubFirmware
        /// </summary>
        /// <param name="firmware1">BL 版本信息</param>
        /// <param name="firmware2">APP 版本信息</param>
        public void SetVersionInfoHubContent(string firmware1, string firmware2)
        {
            this.hubFirmware1.text = firmware1;
            this.hubFirmware2.text = firmware2;
        }


        /// <summary>
        /// 设置sendorContent
        /// </summary>
        /// <param name="firmware1">BL 版本信息</param>
        /// <param name="firmware2">M0 版本信息</param>
        /// <param name="firmware3">M4 版本信息</param>
        public void SetVersionInfoSensorContent(string firmware1, string firmware2, string firmware3)
        {
            this.sensorFirmware1.text = firmware1;
            this.sensorFirmware2.text = firmware2;
            this.sensorFirmware3.text = firmware3;
        }

        /// <summary>
        /// 设置右上角的HubFirmware
        /// </summary>
        /// <param name="firmware1">BL 版本信息</param>
        /// <param name="firmware2">APP 版本信息</param>
        /// <param name="cfir1">BL color</param>
        /// <param name="cfir2">APP color</param>
        public void RightTopHubFirmwareContent(string firmware1, string firmware2, string hubnote, Color cfir1, Color cfir2)
        {
            hubTopFirmware1.text = firmware1;
            hubTopFirmware2.text = firmware2;

            hubTopFirmware1.color = cfir1;
            hubTopFirmware2.color = cfir2;

            this.hubNoteTop.text = hubnote;
        }

        /// <summary>
        /// Connect Button
        /// </summary>
        public void OnClickConnectBtn()
        {
            // Clears the top-right hub versions before new ones arrive.
            RightTopHubFirmwareContent(string.Empty, string.Empty, string.Empty, SAME_COLOR, SAME_COLOR);

            // Both timers start from this click: versions are requested after 2 s and read back
            // after 15 s, leaving about 13 s for the replies. PNSerialPortOpenResult can run the
            // check early.
            Invoke("GetHubSensorVersions", 2f);
            Invoke("CheckHubSensorVersionsReturn", 15f);

			ProgressMessage.text = MESSAGE_SENSOR_RETRIVE_UPGRADE_LIST;
            // Both buttons stay off while the check is pending, so a second click cannot schedule
            // a second chain.
            DisableConnectionButton();
            DisableStartButton();

            SenserManager.Instance.StartSensors(EnmSenserAxisMode.Nine);
        }

        /// <summary>
        /// 查看是否连接成功
        /// </summary>
        private void CheckHubSensorVersionsReturn()
        {
            var retHubVer = SenserManager.Instance.GetHubVersion();
            // GetHubSensorVersions sets the cached hub version to invalid, so an invalid value
            // here means no new hub version was stored after the request.
            if (!retHubVer.isValid())
            {
                EnableConnectionButton();
                ProgressMessage.text = MESSAGE_TRY_AGAIN_RETRIEVE;
                return;
            }
            RightTopHubFirmwareContent(retHubVer.bootVer.str(), retHubVer.appVer.str(), string.Empty,
                retHubVer.bootVer.Equals(latestVersion.hub.bootVer) ? SAME_COLOR : DIFF_COLOR,
                retHubVer.appVer.Equals(latestVersion.hub.appVer) ? SAME_COLOR : DIFF_COLOR);

            var retMaybe = SenserManager.Instance.GetSensorsVersion().Count;
            // With no sensor reported and both hub parts already the latest, there is nothing to
            // upgrade. Start stays disabled and the user is asked to try again.
            if (retMaybe == 0 && retHubVer.bootVer.Equals(latestVersion.hub.bootVer) && retHubVer.appVer.Equals(latestVersion.hub.appVer))
            {
                EnableConnectionButton();
                ProgressMessage.text = MESSAGE_TRY_AGAIN_RETRIEVE;
                return;
            }

            // Sampling begins 5 s from here and repeats every 0.1 s until
            // RetriveSensorCollectionToUpdate cancels it at 10 s, so each mean covers roughly 50
            // ticks.
            SenserManager.Instance.StartSensors(EnmSenserAxisMode.Nine);
            sensorAvgRatio.Clear();
            sensorRatioCounter = 0;
            InvokeRepeating("RetriveSensorRatioSummary", 5f, 0.1f);
            Invoke("RetriveSensorCollectionToUpdate", 10f);
        }


        /// <summary>
        /// 统计传感器数据比率的平均值
        /// </summary>
        private void RetriveSensorRatioSummary()
        {
            foreach (var o in SenserManager.Instance.senserStatusList.Values)
            {
                if (!sensorAvgRatio.ContainsKey(o.sensorId))
                {
                    // A sensor first seen in this tick starts from its raw ratio.
                    sensorAvgRatio[o.sensorId] = o.dataRatio;
                }
                else
                {
                    // Folds the new ratio into the mean: with counter 2, old mean 0.9 and ratio
                    // 0.6, the result is (0.9 × 2 + 0.6) / 3 = 0.8.
                    sensorAvgRatio[o.sensorId] = (sensorAvgRatio[o.sensorId] * sensorRatioCounter + o.dataRatio) / (sensorRatioCounter + 1);
                }
            }
            // Counted once per tick for all sensors together.
            sensorRatioCounter++;
        }

        /// <summary>
        /// Ends the ratio sampling and lists each sensor that answered, a part behind the latest in
        /// red. Such a sensor joins the upgrade unless its link is weak: that one is greyed, to be
        /// mended first. Start is offered when the hub or a sensor has something to take.
        /// </summary>
        private void RetriveSensorCollectionToUpdate()
        {
            // Stops sampling so the means stay fixed while the rows are judged.
            CancelInvoke("RetriveSensorRatioSummary");
            // Emptied so the check at the end can tell whether a weak sensor left its message.
            ProgressMessage.text = string.Empty;
            foreach (SensorVersion sv in SenserManager.Instance.GetSensorsVersion())
            {
                // The name comes from the live status list when the sensor is in it; otherwise the
                // id is shown.
                SenserStatusInfo status = SenserManager.Instance.senserStatusList.Values.FirstOrDefault(s => s.sensorId == sv.sensorId);
                FirwareUpdateHubItemController item = AddSensorItem(sv.sensorId, status == null ? sv.sensorId.ToString() : status.sensorName,
                    sv.bootVer.str(), sv.m0Ver.str(), sv.m4Ver.str(), string.Empty);
                // AddSensorItem returns null when all 18 rows hold other sensors; such a sensor is
                // neither shown nor queued.
                if (item == null)
                {
                    continue;
                }
                item.setFirmware1Color(sv.bootVer.Equals(latestVersion.sensor.bootVer) ? SAME_COLOR : DIFF_COLOR);
                item.setFirmware2Color(sv.m0Ver.Equals(latestVersion.sensor.m0Ver) ? SAME_COLOR : DIFF_COLOR);
                item.setFirmware3Color(sv.m4Ver.Equals(latestVersion.sensor.m4Ver) ? SAME_COLOR : DIFF_COLOR);
                // True when the mean lies in [0.01, 0.8). A mean of 0.5 greys the row and skips
                // the sensor. A mean of 0.9, one below 0.01, or none at all lets the sensor be
                // queued if a part differs.
                if (IsSensorWithAGoodConnectionByDataRatio(sv))
                {
                    item.SetItemGray(Color.gray);
                    item.SetNoteText(MESSAGE_SENSOR_WEAK);
                    ProgressMessage.text = MESSAGE_SENSOR_WEAK;
                }
                else if (IsNotAnyKindOfSensorVerAsTheLatestIgnoreBoot(sv))
                {
                    sensorIdsToUpgrade.Add(sv.sensorId);
                }
            }
            // The hub needs no id in the list; a differing hub part on its own enables Start.
            HubVersion hub = SenserManager.Instance.GetHubVersion();
            // Connect is offered again in every case, so the check can be re-run.
            EnableConnectionButton();
            if (sensorIdsToUpgrade.Any() || !hub.bootVer.Equals(latestVersion.hub.bootVer) || !hub.appVer.Equals(latestVersion.hub.appVer))
            {
                EnableStartButton();
                // A weak sensor's message stays; otherwise the offered Start is named.
                if (string.IsNullOrEmpty(ProgressMessage.text))
                {
                    ProgressMessage.text = MESSAGE_BEGIN;
                }
            }
        }

        /// <summary>
        /// 读取固件版本
        /// </summary>
        private void GetHubSensorVersions()
        {
            // Runs 2 s after the click and before any reply is judged; rows and the upgrade list
            // are reset so nothing from an earlier run carries over.
            DeleteAllSensorItems();

            sensorIdsToUpgrade.Clear();
            SenserManager.Instance.StopDataCollecting();
            // Invalidating the cached versions means CheckHubSensorVersionsReturn sees only values
            // stored after these commands.
            PNSerialPortSocket.Instance.hubVersion.appVer = VersionDef.InvalidVersion();
            PNSerialPortSocket.Instance.hubVersion.bootVer = VersionDef.InvalidVersion();
            PNSerialPortSocket.Instance.sensorsVersion.Clear();
            PNSerialPortSocket.Instance.Cmd_GetHubVersion_New();
            PNSerialPortSocket.Instance.Cmd_ResetHubWithDelay(3);
            PNSerialPortSocket.Instance.Cmd_GetSensorsVersion();
        }

        private void EnableConnectionButton()
        {
            connectBtn.interactable = true;
        }

        private void EnableStartButton()
        {
            startBtn.interactable = true;
        }

        private void DisableConnectionButton()
        {
            connectBtn.interactable = false;
        }

        private void DisableStartButton()
        {
            startBtn.interactable = false;
        }

        /// <summary>
        /// 添加一个新的传感器选项
        /// </summary>
        public FirwareUpdateHubItemController AddSensorItem(int _sensorID, string name, string firmare1, string firmware2, string firmware3, string note)
        {

            // First looks for a visible, filled row with the same id, so a repeated sensor
            // overwrites its own row instead of taking a second one. Every slot is dereferenced,
            // so the array must be filled beforehand.
            FirwareUpdateHubItemController sensitem = sensorItems.FirstOrDefault(si=>si.sensorID==_sensorID && !si.IsNull && si.gameObject.activeInHierarchy);
            if (sensitem == null)
            {
                // Otherwise takes the first free row, meaning one marked empty or hidden.
                sensitem = sensorItems.FirstOrDefault(si => si.IsNull || !si.gameObject.activeInHierarchy);
            }
            if (sensitem != null)
            {
                sensitem.AddNewItem(_sensorID, name, firmare1, firmware2, firmware3,note);
                sensitem.gameObject.SetActive(true);
                // The layout is reset after the row is shown so the list re-stacks.
                itemContents.gameObject.GetComponent<EVerticalLayout>().RestLayout();
            }

            return sensitem;
        }

        public void OnClickUpdateBtn()
        {
            startUpdateFirmWare();
        }

        public void DeleteAllSensorItems()
        {
            for(int i = 0;i< sensorItems.Length;i++)
            {
                sensorItems[i].Clear();
                sensorItems[i].gameObject.SetActive(false);
                itemContents.gameObject.GetComponent<EVerticalLayout>().RestLayout();
            }
        }

        /// <summary>
        /// 将传感器从列表删除
        /// </summary>
        /// <param name="_sensorID"></param>
        public void DeleteSensorItem(int _sensorID)
        {
            for (int i = 0; i < sensorItems.Length; i++)
            {
                // Cleared rows carry id 0, so passing 0 also clears every empty row.
                if(sensorItems[i].sensorID ==_sensorID)
                {
                    sensorItems[i].Clear();
                    sensorItems[i].gameObject.SetActive(false);
                    itemContents.gameObject.GetComponent<EVerticalLayout>().RestLayout();
                }
            }
        }

        private void FirmwareDownloadFinished(bool result, string reason)
        {
            if (result)
            {
                // Connect is first enabled here, once latestVersion is loaded; Start stays off
                // until a check finds something to upgrade.
                EnableConnectionButton();
                ProgressMessage.text = Client.Language.LanguageCommon.GetValue("FirmwareUpdate.MessageTurnOnSensors");
                SenserManager.Instance.GetLatestFirmwareVersion(out latestVersion);
                SetVersionInfoHubContent(latestVersion.hub.bootVer.str(), latestVersion.hub.appVer.str());
                SetVersionInfoSensorContent(latestVersion.sensor.bootVer.str(), latestVersion.sensor.m0Ver.str(), latestVersion.sensor.m4Ver.str());
            }
            else
            {
                // On failure both buttons stay disabled from Start, and the reason is shown.
                ProgressMessage.text = string.Format(Client.Language.LanguageCommon.GetValue("FirmwareUpdate.MessageDownloadErrorFormat"), reason);
            }
        }
        private void Start()
        {
            
            MESSAGE_BEGIN = Client.Language.LanguageCommon.GetValue("FirmwareUpdate.MessageBegin");
            MESSAGE_BEGIN_CONNECT = Client.Language.LanguageCommon.GetValue("FirmwareUpdate.MessageBeginConnect");
            MESSAGE_SENSOR_RETRIVE_UPGRADE_LIST = Client.Language.LanguageCommon.GetValue("FirmwareUpdate.MessageRetrieveList");
            MESSAGE_SENSOR_WEAK = Client.Language.LanguageCommon.GetValue("FirmwareUpdate.MessageSensorWeak");
            MESSAGE_TRY_AGAIN_RETRIEVE = Client.Language.LanguageCommon.GetValue("FirmwareUpdate.MessageRetrieveTryAgain");
            MESSAGE_UPGRADE_RUNNING = Client.Language.LanguageCommon.GetValue("FirmwareUpdate.MessageRunning");
            MESSAGE_UPGRADE_DONE = Client.Language.LanguageCommon.GetValue("FirmwareUpdate.MessageSuccessful");
            MESSAGE_UPGRADE_FAILED = Client.Language.LanguageCommon.GetValue("FirmwareUpdate.MessageFailed");

            // Both buttons stay off until the firmware download succeeds.
            DisableConnectionButton();
            DisableStartButton();
            hubNoteTop.text = string.Empty;

            DeleteAllSensorItems();
            ProgressMessage.text = Client.Language.LanguageCommon.GetValue("FirmwareUpdate.MessageDownloading");
            
            // These handlers are removed in OnDestroy; a new delegate with the same method and
            // target removes the one added here.
            SenserManager.Instance.OnFirmwareDownloadFinished+=new SenserManager.FirmwareDownloadFinishHandler(FirmwareDownloadFinished);
            PNSerialPortSocket.Instance.OnPNSerialPortOpenResult += new PNSerialPortSocket.PNSerialPortOpenResultHandler(PNSerialPortOpenResult);
            // The download runs as a coroutine on this object and reports back through
            // FirmwareDownloadFinished.
            StartCoroutine(SenserManager.Instance.DownLoadFirmWare());

            Singleton<PromptManager>.Instance.ShowPrompt(5050, null, null, null);
        }

        public void CloseWindow()
        {
            SenserManager.Instance.SleepSensors();
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_FIRMWARE_UPDATE, SHOW_EFFECT.ZOOM);
        }
        

        private void OnDestroy()
        {
            SenserManager.Instance.OnFirmwareDownloadFinished -= new SenserManager.FirmwareDownloadFinishHandler(FirmwareDownloadFinished);
            PNSerialPortSocket.Instance.OnPNSerialPortOpenResult -= new PNSerialPortSocket.PNSerialPortOpenResultHandler(PNSerialPortOpenResult);
        }

        public void PNSerialPortOpenResult(object sender, SerialPortStatus data)
        {
            // If the port reports any status other than opened while the 15 s check is still
            // pending, the check runs at once instead of waiting.
            if (data != SerialPortStatus.PortOpened && IsInvoking("CheckHubSensorVersionsReturn"))
            {
                CancelInvoke("CheckHubSensorVersionsReturn");
                CheckHubSensorVersionsReturn();
            }
        }

        private void OnGUI()
        {
            
        }

        #region Var Define 
        /// <summary>
        /// Run from the inspector's context menu. It copies children whose names start with
        /// SensorItem into sensorItems in hierarchy order; at most 18 fit the array.
        /// </summary>
        [ContextMenu("AssignValues")]
        public void AssignValues()
        {
            int i = 0;
            foreach(Transform t in itemContents.transform)
            {
                if(t.gameObject.name.StartsWith("SensorItem"))
                {
                    sensorItems[i++] = t.gameObject.GetComponent<FirwareUpdateHubItemController>();
                }
            }
        }
        #endregion

        private void startUpdateFirmWare()
        {
            // Close is disabled too, so the window cannot be closed mid-upgrade;
            // finishUpdateFirmWare enables it again.
            DisableConnectionButton();
            DisableStartButton();
            closeBtn.interactable = false;

            ProgressMessage.text = MESSAGE_UPGRADE_RUNNING;

            // Handlers are added for each run and removed in finishUpdateFirmWare, so repeated
            // upgrades don't stack them.
            SenserManager.Instance.OnFirmwareUpgradeStatusChanged+=new SenserManager.FirmwareUpgradeStatusChanged(FirmwareUpgradeStatusChanged);
            SenserManager.Instance.OnUpdateFirmWareFinished +=new SenserManager.OnUpdateFirmWareFinishedHandler(onUpdateFirmWareFinished);
            SenserManager.Instance.UpdateFirmWare(sensorIdsToUpgrade);
        }


        private void FirmwareUpgradeStatusChanged(int _id, int _subid, SenserManager.FirmwareUpgradeStatus _status, string _msg)
        {
            // Id -1 is ignored, 0 is the hub and 1 to 18 are sensors. _subid picks the part: for
            // the hub 1 is boot and 2 is app; for a sensor 1 is boot, 2 is m0 and 3 is m4.
            if (_id == -1)
            {
                return;
            }
            else if (_id == 0) // Hub
            {
                hubNoteTop.text = _msg;

                // The one shared marker moves to the part being written; any other status hides
                // it.
                if (_status == SenserManager.FirmwareUpgradeStatus.InProgress)
                {
                    this.SetHubFirmwareConnectSig(_subid, this.ConnectSignal.rectTransform);
                }
                else
                {
                    this.ConnectSignal.gameObject.SetActive(false);
                    if (_status == SenserManager.FirmwareUpgradeStatus.Done)
                    {
                        if (_subid == 1)
                        {
                            hubTopFirmware1.text = latestVersion.hub.bootVer.str();
                            hubTopFirmware1.color = SAME_COLOR;
                        }
                        else if (_subid == 2)
                        {
                            hubTopFirmware2.text = latestVersion.hub.appVer.str();
                            hubTopFirmware2.color = SAME_COLOR;
                        }
                    }
                }
            }
            else if (_id >= 1 && _id <= 18) // Sensor
            {
                // Only a visible, filled row with this id is updated; a sensor without such a row
                // is skipped.
                FirwareUpdateHubItemController currSensor = sensorItems.FirstOrDefault(sv => !sv.IsNull && sv.gameObject.activeInHierarchy && sv.sensorID == _id);
                if (currSensor == null) return;
                currSensor.SetNoteText(_msg);

                if (_status == SenserManager.FirmwareUpgradeStatus.InProgress)
                {
                    currSensor.setSignalPos(_subid, this.ConnectSignal.rectTransform);
                }
                else
                {
                    this.ConnectSignal.gameObject.SetActive(false);
                    if (_status == SenserManager.FirmwareUpgradeStatus.Done)
                    {
                        switch (_subid)
                        {
                            case 1:
                                currSensor.setFirmware1Text(latestVersion.sensor.bootVer.str());
                                currSensor.setFirmware1Color(SAME_COLOR);
                                break;
                            case 2:
                                currSensor.setFirmware2Text(latestVersion.sensor.m0Ver.str());
                                currSensor.setFirmware2Color(SAME_COLOR);
                                break;
                            case 3:
                                currSensor.setFirmware3Text(latestVersion.sensor.m4Ver.str());
                                currSensor.setFirmware3Color(SAME_COLOR);
                                break;
                        }
                    }
                }
            }
        }


        private void SetHubFirmwareConnectSig(int posNum, RectTransform signal)
        {
            // Any other part number returns early and leaves the marker untouched.
            if (posNum != 1 && posNum != 2) return;

            signal.gameObject.SetActive(true);
            if (posNum == 1)
            {
                // Reparenting with world position kept, then setting anchoredPosition and scale,
                // puts the marker at a fixed offset from the new parent's anchor.
                signal.transform.SetParent(hubTopFirmware1.transform, true);
            }
            else if (posNum == 2)
            {
                signal.transform.SetParent(hubTopFirmware2.transform, true);
            }
            // Offset (65, -8) from the hub text's anchor; sensor rows use (65, -18).
            signal.anchoredPosition = new Vector2(65, -8);
            signal.transform.localScale = Vector3.one;
        }


        private void finishUpdateFirmWare()
        {
            // Hidden here in case the last status left it shown.
            this.ConnectSignal.gameObject.SetActive(false);
            closeBtn.interactable = true;
            SenserManager.Instance.OnFirmwareUpgradeStatusChanged -= new SenserManager.FirmwareUpgradeStatusChanged(FirmwareUpgradeStatusChanged);
            SenserManager.Instance.OnUpdateFirmWareFinished -=new SenserManager.OnUpdateFirmWareFinishedHandler(onUpdateFirmWareFinished);
            // Rows are rebuilt from the versions read after the upgrade, not from the status
            // events.
            UpdateSensorFirmwareStatus();
        }

        private void UpdateSensorFirmwareStatus()
        {
            var sensorsVer = SenserManager.Instance.GetSensorsVersion();
            foreach (FirwareUpdateHubItemController item in sensorItems.Where(si=>!si.IsNull && si.gameObject.activeInHierarchy))
            {
                var sensorVer = sensorsVer.FirstOrDefault(sv => sv.sensorId == item.sensorID);
                item.setFirmware1Text(sensorVer.bootVer.str());
                item.setFirmware2Text(sensorVer.m0Ver.str());
                item.setFirmware3Text(sensorVer.m4Ver.str());
                // Any part still differing from the latest marks the row as failed.
                bool isFail = false;

                if (sensorVer.bootVer.Equals(latestVersion.sensor.bootVer))
                {
                    item.setFirmware1Color(SAME_COLOR);
                }
                else
                {
                    isFail = true;
                    item.setFirmware1Color(DIFF_COLOR);
                }

                if (sensorVer.m0Ver.Equals(latestVersion.sensor.m0Ver))
                {
                    item.setFirmware2Color(SAME_COLOR);
                }
                else
                {
                    isFail = true;
                    item.setFirmware2Color(DIFF_COLOR);
                }

                if (sensorVer.m4Ver.Equals(latestVersion.sensor.m4Ver))
                {
                    item.setFirmware3Color(SAME_COLOR);
                }
                else
                {
                    isFail = true;
                    item.setFirmware3Color(DIFF_COLOR);
                }

                if (isFail)
                {
                    item.SetNoteText(Client.Language.LanguageCommon.GetValue("SensorCali.RotationCali.Note.Fail"));
                }
                else
                {
                    item.SetNoteText(Client.Language.LanguageCommon.GetValue("SensorCali.RotationCali.Note.Done"));
                }
            }
        }

        private void onUpdateFirmWareFinished(bool result, string reason)
        {
            // Unsubscribes and refreshes the rows first, whatever the result.
            finishUpdateFirmWare();
            if (result)
            {
                ProgressMessage.text =MESSAGE_UPGRADE_DONE;
            }
            else
            {
                ProgressMessage.text = MESSAGE_UPGRADE_FAILED;
            }
            EnableConnectionButton();
            // Start is disabled so a new connect check must rebuild the upgrade list before
            // another run.
            DisableStartButton();
        }

        public void Update()
        {
            RectTransform progressRT = this.ConnectSignal.rectTransform;
            // Turns the marker by -100 degrees per second about z, which is clockwise. At 60 fps
            // that is about 1.67 degrees per frame.
            progressRT.localRotation = progressRT.localRotation * Quaternion.Euler(0f, 0f, Time.deltaTime * -100f);
        }
        private bool IsNotAnyKindOfSensorVerAsTheLatestIgnoreBoot(SensorVersion sv)
        {
            // True when any of the three parts differs from the latest, boot included.
            var needM0M4Upgrade = !sv.bootVer.Equals(latestVersion.sensor.bootVer) 
                || !sv.m0Ver.Equals(latestVersion.sensor.m0Ver) 
                || !sv.m4Ver.Equals(latestVersion.sensor.m4Ver);
            // Queued when a part differs and the mean is absent, below 0.01 or at least 0.8. A
            // mean of 0.005 or 0.85 queues the sensor; 0.5 does not.
            return needM0M4Upgrade && (!sensorAvgRatio.ContainsKey(sv.sensorId)
                || sensorAvgRatio[sv.sensorId] < 0.01f
                || sensorAvgRatio[sv.sensorId] >= SENSOR_MINMUM_UPGRADE_RATIO);
        }

        private bool IsSensorWithAGoodConnectionByDataRatio(SensorVersion sv)
        {
            // True for a mean from 0.01 up to just below 0.8, the range that
            // RetriveSensorCollectionToUpdate greys as weak.
            return sensorAvgRatio.ContainsKey(sv.sensorId) && sensorAvgRatio[sv.sensorId] >= 0.01f && sensorAvgRatio[sv.sensorId] < SENSOR_MINMUM_UPGRADE_RATIO;
        }
    }
}
