/*
 * Renders a stored swing into a folder of PNG captures and a JSON value file, then hands both to
 * the snapshot controller on the main UI. GenerateSnapShot records the hit and its output folder,
 * switches the UI into capture mode through prepareSnapShotUI(true), and asks the people manager
 * to read the swing file; OnSwingClubDataReaderEventStatus then parses a SwingClubData, plays it
 * and starts the PrepareSnapshot coroutine. That coroutine poses the model at chosen frames,
 * toggles body-line overlays and graph panels, and for each picture calls SnapShotSingle, which
 * starts GetSnapShotIEnumerator to place the camera and CaptureCamera to render, crop and save.
 * Measured values and threshold ranges are gathered into a string dictionary, written as
 * values.txt, and passed to prepareSnapShotUI(false, values), which restores the UI. The skin,
 * loop flag and controller saved by the start call are what the end call restores, so the two
 * calls have to come in pairs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using System.Threading;
using zalroVex;
using zalroVex.Data;
using PritaTix.client;
using Ionic.Zip;
using Client.Utils;
using Client.MiniJson.Extension;
using zalroVex.UI.Pad;
namespace PritaTix.client
{
    /// <summary>
    /// Expected once per scene and reached through Instances. Its fields hold the state of one
    /// capture run (hit, output folder, parsed swing, saved skin and loop flag), which the
    /// coroutines read across many frames.
    /// </summary>
    public class GetSwingDataSnapshot : MonoBehaviour
    {
        /// <summary>
        /// Chooses the camera pose and crop in GetSnapShotIEnumerator. Graphs and PelvisGraph set
        /// only a crop and leave the camera where the previous capture put it.
        /// </summary>
        public enum ViewType
        {
            topView,
            FrontView,
            DTLView,
            Graphs,
            PelvisGraph,
            Forerake
        }
        public enum ProcessState
        {
            Idle,
            Prcessing,
            End
        }
        static GetSwingDataSnapshot _instances;
        LinkedList<HitConfigData> list;
        public ProcessState processState = ProcessState.Idle;
        /// <summary>
        /// Output folder of the current run, built in GenerateSnapShot as the hit's folder plus
        /// SnapShotPDF and a trailing separator. PrepareSnapshot empties it first, then every PNG,
        /// the PDFImage copies and values.txt are written here.
        /// </summary>
        private string SingleFileStorePath = string.Empty;
        /// <summary>
        /// 当前的数据设置哦
        /// </summary>
        HitConfigData SnapShotcurrentHitConfigData;
        /// <summary>
        /// Swing parsed by the latest successful read. Its modelType is passed to SnapShotEnd;
        /// while it is null, EnumModelType.None is passed instead.
        /// </summary>
        public SwingClubData swingClubData;

        /// <summary>
        /// Graph panel shown only for the kinematic and pelvis captures. It is taken from MainUI in
        /// Start, or later in prepareSnapShotUI if it is still null.
        /// </summary>
        public PDFGraph pdfGraph = null;

        public Rect SnapRect = new Rect(0f, 0f, 512f, 512f);
        public Vector4 TempTes = new Vector4(0f, 0f, 100f, 100f);
        public Action SwingAc;
        [SerializeField]
        private Camera myCamera;
        /// <summary>
        /// Base pause in seconds between steps of PrepareSnapshot. Start overwrites this inspector
        /// default with the configured delay.
        /// </summary>
        public float totalDelayTime = 0.04f;
        Thread thread;
        GameObject anchorRight = null;
        /// <summary>
        /// Set each time prepareSnapShotUI runs. The failed-read branch and the end call use the
        /// instance stored by the start call.
        /// </summary>
        SnapShotPDFController snapShotPDFController = null;
        GameObject mainUI = null;
        /// <summary>
        /// Loop setting of the current person, saved by the start call and written back by the end
        /// call.
        /// </summary>
        public bool PeopleisLoopPlay = false;
        /// <summary>
        /// Skin that was active when capture began. The end call restores it if the start call
        /// swapped Sunshine for Normal.
        /// </summary>
        public EnumSkinSetting currentSkinModel = EnumSkinSetting.Normal;
        People _peopel1 = null;
        /// <summary>
        /// Looks up the scene component on first use and caches it in the static field. It stays
        /// null if no such component exists, and is looked up again on the next access.
        /// </summary>
        public static GetSwingDataSnapshot Instances
        {
            get
            {
                if (_instances == null)
                {
                    _instances = FindObjectOfType(typeof(GetSwingDataSnapshot)) as GetSwingDataSnapshot;
                }
                return _instances;
            }
        }

        public bool isUseTest = false;
        /// <summary>
        /// Caches the graph panel and hides the snapshot layout before any capture runs, so the
        /// layout only appears when prepareSnapShotUI turns it on.
        /// </summary>
        void Start()
        {
            if (mainUI == null)
            {
                // Looked up by the instantiated object's name, so nothing is cached if the main UI
                // has not been spawned under that name yet.
                mainUI = GameObject.Find("Pad_MainUI(Clone)");
            }
            if (mainUI != null && pdfGraph == null && mainUI.gameObject.GetComponent<MainUI>() != null)
            {
                pdfGraph = mainUI.gameObject.GetComponent<MainUI>().pf;
                if (mainUI.gameObject.GetComponent<MainUI>().anchor_SnanShotMainUI != null)
                {
                    mainUI.gameObject.GetComponent<MainUI>().anchor_SnanShotMainUI.gameObject.SetActive(false);
                }
            }
            // Replaces the serialized default, so changing the inspector value has no effect once
            // Start has run.
            totalDelayTime = Base.It.ConfigData.PFDGenerateDelay;
            Debug.Log("Base.It.ConfigData.PFDGenerateDelay:"+Base.It.ConfigData.PFDGenerateDelay);
            Debug.Log("totalDelayTime:" + totalDelayTime);
          
        }

        /// <summary>
        /// isStart true hides the main UI, disables the orbit camera and points the canvas at the
        /// snapshot camera, so captures contain only the snapshot layout. false undoes each step
        /// and hands the results, if any, to the report controller.
        /// </summary>
        void prepareSnapShotUI(bool isStart, Dictionary<string, string> dicValue)
        {
            // Every main-UI element below is shown when isStart is false and hidden when it is
            // true, so one flag drives both directions.
            bool isShow = !isStart;
            // The orbit camera script would move myCamera while captures are placing it, so it is
            // disabled for the whole run.
            if (myCamera.GetComponent<WowCamera>() != null)
            {
                myCamera.GetComponent<WowCamera>().enabled = isShow;
            }
            var target = ApplicationUI.Instance.getWindowObject(WINDOWOBJECT_TYPE.IP_MAINUI);
            var _left = target.GetComponent<MainUI>().anchor_Left.gameObject;
            _left.SetActive(isShow);

            var _bottom = target.GetComponent<MainUI>().anchor_Bottom.gameObject;
            _bottom.SetActive(isShow);

             anchorRight = target.GetComponent<MainUI>().anchor_Right.gameObject;
            anchorRight.SetActive(isShow);

            var _center = target.GetComponent<MainUI>().anchor_Center.gameObject;
            _center.gameObject.SetActive(isShow);


            Canvas _mainCanvas = target.transform.parent.gameObject.GetComponent<Canvas>();
            // The snapshot layout is activated in both directions. Its controller is re-read on
            // every call so that the end call and the failure path find it.
            target.gameObject.GetComponent<MainUI>().anchor_SnanShotMainUI.gameObject.SetActive(true);
            snapShotPDFController = target.gameObject.GetComponent<MainUI>().anchor_SnanShotMainUI.gameObject.GetComponent<SnapShotPDFController>();
            try
            {

                if (pdfGraph == null)
                {
                    pdfGraph = target.gameObject.GetComponent<MainUI>().pf;
                }
            }
            catch (Exception e) { Debug.Log(e.ToString()); }
            // Capture mode renders the canvas through myCamera, which lets CaptureCamera's
            // off-screen render include UI elements such as the graph panel.
            if (isStart)
            {
                _mainCanvas.renderMode = RenderMode.ScreenSpaceCamera;
                // The current skin is saved before any change so the end call can compare and
                // restore it.
                currentSkinModel = Client.Skin.SkinManager.instance.CurrentSkin;
                if (currentSkinModel == EnumSkinSetting.Sunshine)
                {
                    Client.Skin.SkinManager.instance.CurrentSkin = EnumSkinSetting.Normal;
                }
                _peopel1 = MonoSingleton<PeopleMag>.Instance.GetCurrentPeople();
                if (_peopel1 != null)
                {
                    // Looping is switched off so that the pose set by PlayInOneFarme stays put
                    // between the play call and the capture.
                    PeopleisLoopPlay = _peopel1.IsLoop;
                    if (_peopel1)
                    {
                        _peopel1.IsLoop = false;
                    }
                }

                _mainCanvas.worldCamera = myCamera;

                _mainCanvas.sortingOrder = 1;
                // Detaching the snapshot layout from the hidden main UI keeps it active while its
                // former siblings are switched off.
                target.gameObject.GetComponent<MainUI>().anchor_SnanShotMainUI.gameObject.transform.SetParent(null);


                if (snapShotPDFController)
                {
                    snapShotPDFController.SnapShotStart();
                }


            }
            else
            {
                // Undoes the skin swap only when the skin really differs, so a run that began in
                // Normal makes no skin change here.
                if (currentSkinModel != Client.Skin.SkinManager.instance.CurrentSkin)
                {
                    Client.Skin.SkinManager.instance.CurrentSkin = currentSkinModel;
                }
                if (_peopel1)
                {
                    _peopel1.IsLoop = PeopleisLoopPlay;
                }
                // Returns the canvas to overlay rendering with sort order 0, the reverse of the
                // start branch.
                _mainCanvas.renderMode = RenderMode.ScreenSpaceOverlay;

                _mainCanvas.sortingOrder = 0;
                // Re-attaches the layout under the main UI, draws it last, and stretches it to
                // fill its parent with zero offsets and size.
                target.gameObject.GetComponent<MainUI>().anchor_SnanShotMainUI.gameObject.transform.SetParent(target.gameObject.transform);
                snapShotPDFController.gameObject.transform.SetAsLastSibling();
                snapShotPDFController.gameObject.transform.localScale = Vector2.one;
                RectTransform rt = snapShotPDFController.gameObject.GetComponent<RectTransform>();
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.one;
                rt.anchoredPosition = Vector2.zero;
                rt.sizeDelta = Vector2.zero;
                // Results are forwarded only when a dictionary is given. The failure path passes
                // null, so a failed read restores the UI without calling SnapShotEnd.
                if (snapShotPDFController && dicValue != null)
                {
                    if (swingClubData != null)
                    {
                        snapShotPDFController.SnapShotEnd(SnapShotcurrentHitConfigData, swingClubData.modelType, SingleFileStorePath, dicValue);
                    }
                    else
                    {
                        snapShotPDFController.SnapShotEnd(SnapShotcurrentHitConfigData, EnumModelType.None, SingleFileStorePath, dicValue);
                    }

                }






            }



        }
        /// <summary>
        /// Starts one capture run for a hit. A null config only logs and returns, leaving the UI
        /// unchanged; otherwise capture mode begins before the file read, so the read's callback
        /// always finds the UI already prepared.
        /// </summary>
        public void GenerateSnapShot(HitConfigData config, Action<bool> generateReportCallback)
        {
            if (config == null)
            {
                Debug.Log("截图生成失败，传入的configdata为NULL");
                return;
            }
             SnapShotcurrentHitConfigData = config;
            // For a hit folder such as D/hit this gives D/hit/SnapShotPDF/ with the platform
            // separator.
            SingleFileStorePath = SnapShotcurrentHitConfigData.GetHitConfigDataDir() + Path.DirectorySeparatorChar + "SnapShotPDF" + Path.DirectorySeparatorChar;

            prepareSnapShotUI(true, null);
            // The read runs asynchronously and reports through OnSwingClubDataReaderEventStatus,
            // where the actual capture is started.
            MonoSingleton<PeopleMag>.Instance.AsyncReadHitDataAndPlay_GenerateSnapshot(config,new FileReadTaskEventHandler(OnSwingClubDataReaderEventStatus));



        }
        /// <summary>
        /// Only a successful read whose name matches the current hit's plain or encrypted swing
        /// file starts a capture. A failed read shows a prompt and restores the UI from its
        /// capture state.
        /// </summary>
        public void OnSwingClubDataReaderEventStatus(string fname, FileDataType dtype, FileTaskStatus status, object data)
        {
            // The name check compares against the current hit of the first person, not against the
            // config passed to GenerateSnapShot. With no current hit, every status is ignored.
            var currentP = MonoSingleton<PeopleMag>.Instance.FirstPeople;
            if (currentP.CurrentHitConfigData != null)
            {
                switch (status)
                {
                    case FileTaskStatus.Success:
                        if (fname.Equals(currentP.CurrentHitConfigData.GetSwingDataFileName())
                            ||
                            fname.Equals(currentP.CurrentHitConfigData.GetEncryptSwingDataFileName()))
                        {
                            // A successful read is expected to deliver a dictionary.
                            // DataVersionCode from that dictionary tells the SwingClubData
                            // constructor how to read the rest.
                            var src = (data as Dictionary<string, object>);
                            int dataVersionCode = JsonHelper.GetInteger(src, "DataVersionCode");
                            SwingClubData swingData = new SwingClubData(src, dataVersionCode);

                            swingClubData = swingData;
                            // The swing is loaded into the people manager before the capture
                            // coroutine starts, so that PlayInOneFarme has frames to show.
                            MonoSingleton<PeopleMag>.Instance.PlaySwingClubData_SnapShot(swingData);
                            MonoSingleton<SettingControlProcess>.Instance.RefreshSettingOptionByHistoryData(swingData.userInfo);
                            // The capture starts only when the first person holds at least one
                            // hit record.
                            if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].HitDatas.Count > 0)
                            {
                                // The coroutine poses the first person in the people list and uses
                                // the swing parsed just above.
                                StartCoroutine(PrepareSnapshot(swingData, MonoSingleton<PeopleMag>.Instance.G_PeopleList[0]));
                            }
                        }

                        break;
                    case FileTaskStatus.Failed:
                        // A failed read shows a prompt, restores the UI from capture mode without
                        // results, and closes the report window.
                        PromptManager.Instance.ShowPrompt(5018);
                        prepareSnapShotUI(false, null);
                        snapShotPDFController.OnClickColsePDFWin();
                        break;
                }
            }
        }
        /// <summary>
        /// Poses the person at one frame. Any exception is logged and swallowed, so the following
        /// capture shows whatever pose was there before.
        /// </summary>
        void SnapShotPlayFrame(People p, SwingClubData data, int count)
        {
            try
            {
                p.PlayInOneFarme(count);
            }
            catch (Exception e)
            {
                Debug.Log("播放单帧数据时，出现异常：" + e.ToString());
            }
        }
        /// <summary>
        /// Reads one sample of one counter series. Any exception, for example a frame outside the
        /// array, gives 0 instead, so a missing value is stored as 0 and not skipped.
        /// </summary>
        float getSingleSwingDataValue(SwingClubData data, HitDataCounterType type, int frame)
        {
            try
            {
                return data.dataStore.GetCounterStore(type)[frame];
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                return 0;
            }
        }
        /// <summary>
        /// Drives the whole capture run across many frames. Each step sets the pose or overlay,
        /// waits long enough for it to render, starts a capture, then waits again before changing
        /// the scene. Values go into dicValue in step with the captures, and the run ends by
        /// writing files and restoring the UI. Any uncaught exception ends the coroutine before the
        /// UI is restored.
        /// </summary>
        public IEnumerator PrepareSnapshot(SwingClubData data, People p)
        {
            // Driver thresholds are the default, used whenever data is null.
            Dictionary<string, Vector2> ScrollGraphThresholdKeyData = ScrollGraphKeyDataController.ThresholdKey_Driver;
            if (data != null)
            {
                string ClubHHHh = data.userInfo.bagInfo.GetCurrentClubNameEn();
                // Only these three English club names pick the driver thresholds; any other name,
                // including an empty one, picks the 6-iron table.
                if (ClubHHHh == "Driver" || ClubHHHh == "3 Wood" || ClubHHHh == "HyBrid")
                {
                    ScrollGraphThresholdKeyData = ScrollGraphKeyDataController.ThresholdKey_Driver;
                    Debug.Log("1----" + ClubHHHh);

                }
                else
                {
                    ScrollGraphThresholdKeyData = ScrollGraphKeyDataController.ThresholdKey_6Iron;
                    Debug.Log("2----" + ClubHHHh);

                }
              

               
            }
            
            // Old captures are removed first so the folder holds only this run's files. A failed
            // delete is logged, and the run then writes over whatever remains.
            if (Directory.Exists(SingleFileStorePath))
            {
                try
                {
                    Directory.Delete(SingleFileStorePath, true);
                }
                catch (Exception e)
                {
                    Debug.Log("删除图片存储目录，出现异常：" + e.ToString());
                }

            }
            // Checked again because the delete may have failed or the folder may never have
            // existed. A failed create is only logged, and later writes into the folder would then
            // fail.
            if (!Directory.Exists(SingleFileStorePath))
            {
                try
                {
                    Directory.CreateDirectory(SingleFileStorePath);
                }
                catch (Exception e)
                {
                    Debug.Log("新建目录出现异常：" + SingleFileStorePath + " " + e.ToString());
                }

            }

            //开始截图;
            //获取 Address、 Top、 Impact和finish的 帧数

            int totalNum = 1;

            // Each key frame is read in its own try, so a short peakData array leaves only the
            // missing indices at 0. For example, an array of 8 entries fills the address, top and
            // impact frames but leaves the finish frame at 0.
            int _addressFrame = 0;
            int _topFrame = 0;
            int _impactFrame = 0;
            int _finishFrame = 0;
            try
            {
                _addressFrame = data.peakData[0];
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            try
            {
                _topFrame = data.peakData[3];
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            try
            {
                _impactFrame = data.peakData[6];
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            try
            {
                _finishFrame = data.peakData[10];
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }

            // Clears every body line so that each section below shows only the overlay it turns
            // on.
            if (p != null)
            {
                p.bodyLine.SetAllLines(false);
            }
            // Shows the body, sets the club visual flag, hides the club and clears joint lines,
            // which gives every capture the same base scene.
            MonoSingleton<PeopleShowMag>.Instance.ShowBodysObj(true, 0);
            MonoSingleton<PeopleShowMag>.Instance.setClubVisual(true);
            MonoSingleton<PeopleShowMag>.Instance.ShowClub(false);
            MonoSingleton<PeopleShowMag>.Instance.ShowJointsLineClear();
            MonoSingleton<SettingControlProcess>.Instance.RefreshSettingOptionByHistoryData(swingClubData.userInfo);

            // These four speed series are read once and used for both the transition and downswing
            // searches near the end.
            float[] HipAngleSpeeds = data.dataStore.GetCounterStore(HitDataCounterType.HipAngleSpeed);
            float[] Spine3AngleSpeeds = data.dataStore.GetCounterStore(HitDataCounterType.Spine3AngleSpeed);
            float[] LeadarmAngleSpeeds = data.dataStore.GetCounterStore(HitDataCounterType.LeadarmAngleSpeed);
            float[] ClubAngleSpeeds = data.dataStore.GetCounterStore(HitDataCounterType.ClubAngleSpeed);
            //暂停时间
            float delayTime = totalDelayTime;

            //存各个阶段的值
            string directory1 = string.Empty;
            // Collects every reported value as text under keys such as 5-1, with _Min and _Max
            // entries taken from the x and y of a threshold pair. Add throws on a repeated key, so
            // each key may be written only once per run.
            Dictionary<string, string> dicValue = new Dictionary<string, string>();
            // Extra margin added to the pause after most captures. A capture only finishes after
            // its own 0.02 s wait and the end of a frame, so the scene must not change before
            // that.
            float currentValue = 0.04f;
            //第一阶段
            //1.	AddressPosture;
            //截图

            directory1 = "Swing";
            // With this set to true every indicator name carries its frame number, such as
            // Address_57; false gives bare names such as Address.
            bool isUsePageNumber = true;
           
            string indicatorName = string.Empty;
            SnapShotPlayFrame(p, data, _addressFrame);
            // The first pose gets one extra second, which gives the scene time to settle after
            // capture mode was switched on.
            yield return new WaitForSeconds(delayTime + 1);//移动完画面画面之后释放相应的的截图
            //1.1.AddressPosture
            indicatorName = isUsePageNumber ? "Address_" + _addressFrame : "Address";
            // totalNum++ passes the current number and then advances it, so the files are numbered
            // 1, 2, 3 and so on in capture order.
            SnapShotSingle(p, data, _addressFrame, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1.0f),4);


            yield return new WaitForSeconds(delayTime + currentValue);
            //1.2Top
            SnapShotPlayFrame(p, data, _topFrame);
            yield return new WaitForSeconds(delayTime);
            indicatorName = isUsePageNumber ? "Top_" + _topFrame : "Top";
            SnapShotSingle(p, data, _topFrame, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);

            yield return new WaitForSeconds(delayTime + currentValue);
            //1.3Impact
            SnapShotPlayFrame(p, data, _impactFrame);
            yield return new WaitForSeconds(delayTime);
            indicatorName = isUsePageNumber ? "Impact_" + _impactFrame : "Impact";
            SnapShotSingle(p, data, _impactFrame, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);

            yield return new WaitForSeconds(delayTime + currentValue);
            //1.4Finish
            SnapShotPlayFrame(p, data, _finishFrame);
            yield return new WaitForSeconds(delayTime);
            indicatorName = isUsePageNumber ? "Finish_" + _finishFrame : "Finish";
            SnapShotSingle(p, data, _finishFrame, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);

            yield return new WaitForSeconds(delayTime + currentValue);

            //第二阶段;
            //截图
            //2.1AddressPosture
            directory1 = "PositionAtAddress";
            // Each overlay is turned on, captured and turned off before the next one, so every
            // picture shows a single measurement line.
            p.bodyLine.isShowForwardTiltLine = true;
            yield return new WaitForSeconds(delayTime);
            //2.1.1正面
            yield return new WaitForSeconds(delayTime);
            SnapShotPlayFrame(p, data, _addressFrame);
            yield return new WaitForSeconds(delayTime);
            indicatorName = isUsePageNumber ? "ForwardTilt_" + _addressFrame : "ForwardTilt";
            SnapShotSingle(p, data, _addressFrame, ViewType.DTLView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),3);
            yield return new WaitForSeconds(delayTime + currentValue);
            p.bodyLine.isShowForwardTiltLine = false;
            yield return new WaitForSeconds(delayTime);
            //2.1.2侧面
            p.bodyLine.isShowSideTitle = true;
            yield return new WaitForSeconds(delayTime);
            indicatorName = isUsePageNumber ? "SideTilt_" + _addressFrame : "SideTilt";
            SnapShotSingle(p, data, _addressFrame, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),3);
            yield return new WaitForSeconds(delayTime + currentValue);
            p.bodyLine.isShowSideTitle = false;
            yield return new WaitForSeconds(delayTime);
            //2.1.3身体回转
            p.bodyLine.isShowRibcageLine = true;
            p.bodyLine.isShowHipLine = true;
            yield return new WaitForSeconds(delayTime);
            indicatorName = isUsePageNumber ? "SpineTurn_" + _addressFrame : "SpineTurn";
            SnapShotSingle(p, data, _addressFrame, ViewType.topView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),3);
            yield return new WaitForSeconds(delayTime + currentValue);
            p.bodyLine.isShowRibcageLine = false;
            p.bodyLine.isShowHipLine = false;
            yield return new WaitForSeconds(delayTime);
            // In each of these blocks an exception stops the remaining Adds of that block only;
            // values added before it stay. A missing threshold key throws here as well.
            try
            {
                float _AngleTypeAngle = 0.0f;
                _AngleTypeAngle = data.dataStore.GetCounterStore(HitDataCounterType.SpineForwardTiltAngle)[_addressFrame];
                dicValue.Add("5-1", Mathf.RoundToInt(_AngleTypeAngle).ToString());
                // Threshold pairs store the lower bound in x and the upper bound in y.
                dicValue.Add("5-1_Min", ScrollGraphThresholdKeyData["ForwardTilt_A"].x.ToString());
                dicValue.Add("5-1_Max", ScrollGraphThresholdKeyData["ForwardTilt_A"].y.ToString());

                _AngleTypeAngle = data.dataStore.GetCounterStore(HitDataCounterType.SpineSideTiltAngle)[_addressFrame];
                dicValue.Add("6-1", Mathf.RoundToInt(_AngleTypeAngle).ToString());
                dicValue.Add("6-1_Min", ScrollGraphThresholdKeyData["SideTilt_A"].x.ToString()); 
                dicValue.Add("6-1_Max", ScrollGraphThresholdKeyData["SideTilt_A"].y.ToString());

                _AngleTypeAngle = data.dataStore.GetCounterStore(HitDataCounterType.Spine3TurnAngle)[_addressFrame];
                dicValue.Add("7-1", Mathf.RoundToInt(_AngleTypeAngle).ToString());
                dicValue.Add("7-1_Min", ScrollGraphThresholdKeyData["Ribcage_A"].x.ToString());
                dicValue.Add("7-1_Max", ScrollGraphThresholdKeyData["Ribcage_A"].y.ToString());
                _AngleTypeAngle = data.dataStore.GetCounterStore(HitDataCounterType.HipTurnAngle)[_addressFrame];
                dicValue.Add("7-2", Mathf.RoundToInt(_AngleTypeAngle).ToString());
                dicValue.Add("7-2_Min", ScrollGraphThresholdKeyData["Pelvis_A"].x.ToString());
                dicValue.Add("7-2_Max", ScrollGraphThresholdKeyData["Pelvis_A"].y.ToString());
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            //输出数值。已经角度范围的json文件
            yield return new WaitForSeconds(delayTime);

            directory1 = "PositionAtTop";
            p.bodyLine.isShowForwardTiltLine = true;
            yield return new WaitForSeconds(delayTime);
            //2.2. PositionAtTop 
            //2.2.1正面

            SnapShotPlayFrame(p, data, _topFrame);
            yield return new WaitForSeconds(delayTime);
            indicatorName = isUsePageNumber ? "ForwardTilt_" + _topFrame : "ForwardTilt";
            SnapShotSingle(p, data, _topFrame, ViewType.DTLView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),3);
            yield return new WaitForSeconds(delayTime + currentValue);
            p.bodyLine.isShowForwardTiltLine = false;
            yield return new WaitForSeconds(delayTime);
            //2.2.2侧面
            p.bodyLine.isShowSideTitle = true;
            yield return new WaitForSeconds(delayTime);
            indicatorName = isUsePageNumber ? "SideTilt_" + _topFrame : "SideTilt";
            SnapShotSingle(p, data, _topFrame, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),3);
            yield return new WaitForSeconds(delayTime + currentValue);
            p.bodyLine.isShowSideTitle = false;
            yield return new WaitForSeconds(delayTime);
            //2.2.3身体回转
            p.bodyLine.isShowRibcageLine = true;
            p.bodyLine.isShowHipLine = true;
            yield return new WaitForSeconds(delayTime);
            indicatorName = isUsePageNumber ? "SpineTurn_" + _topFrame : "SpineTurn";
            SnapShotSingle(p, data, _topFrame, ViewType.topView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),3);
            yield return new WaitForSeconds(delayTime + currentValue);
            p.bodyLine.isShowRibcageLine = false;
            p.bodyLine.isShowHipLine = false;
            yield return new WaitForSeconds(delayTime);

            try
            {
                float _AngleTypeAngle = 0.0f;

                // Same four measurements as at address, read at the top frame and checked against
                // the _T thresholds.
                _AngleTypeAngle = data.dataStore.GetCounterStore(HitDataCounterType.SpineForwardTiltAngle)[_topFrame];
                dicValue.Add("8-1", Mathf.RoundToInt(_AngleTypeAngle).ToString());
                dicValue.Add("8-1_Min", ScrollGraphThresholdKeyData["ForwardTilt_T"].x.ToString());
                dicValue.Add("8-1_Max", ScrollGraphThresholdKeyData["ForwardTilt_T"].y.ToString());


                _AngleTypeAngle = data.dataStore.GetCounterStore(HitDataCounterType.SpineSideTiltAngle)[_topFrame];
                dicValue.Add("9-1", Mathf.RoundToInt(_AngleTypeAngle).ToString());
                dicValue.Add("9-1_Min", ScrollGraphThresholdKeyData["SideTilt_T"].x.ToString());
                dicValue.Add("9-1_Max", ScrollGraphThresholdKeyData["SideTilt_T"].y.ToString());


                _AngleTypeAngle = data.dataStore.GetCounterStore(HitDataCounterType.Spine3TurnAngle)[_topFrame];
                dicValue.Add("10-1", Mathf.RoundToInt(_AngleTypeAngle).ToString());
                dicValue.Add("10-1_Min", ScrollGraphThresholdKeyData["Ribcage_T"].x.ToString());
                dicValue.Add("10-1_Max", ScrollGraphThresholdKeyData["Ribcage_T"].y.ToString());

                _AngleTypeAngle = data.dataStore.GetCounterStore(HitDataCounterType.HipTurnAngle)[_topFrame];
                dicValue.Add("10-2", Mathf.RoundToInt(_AngleTypeAngle).ToString());
                dicValue.Add("10-2_Min", ScrollGraphThresholdKeyData["Pelvis_T"].x.ToString());
                dicValue.Add("10-2_Max", ScrollGraphThresholdKeyData["Pelvis_T"].y.ToString());

            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }


            //2.3PositionAtImpact


            directory1 = "PositionAtImpact";
            p.bodyLine.isShowForwardTiltLine = true;
            yield return new WaitForSeconds(delayTime);
            //2.3.1正面

            SnapShotPlayFrame(p, data, _impactFrame);
            yield return new WaitForSeconds(delayTime);
            indicatorName = isUsePageNumber ? "ForwardTilt_" + _impactFrame : "ForwardTilt";
            SnapShotSingle(p, data, _impactFrame, ViewType.DTLView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),3);
            yield return new WaitForSeconds(delayTime + currentValue);
            p.bodyLine.isShowForwardTiltLine = false;
            p.bodyLine.isShowSideTitle = true;
            yield return new WaitForSeconds(delayTime);
            //2.3.2侧面
            indicatorName = isUsePageNumber ? "SideTilt_" + _impactFrame : "SideTilt";
            SnapShotSingle(p, data, _impactFrame, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),3);
            yield return new WaitForSeconds(delayTime + currentValue);
            p.bodyLine.isShowSideTitle = false;
            p.bodyLine.isShowRibcageLine = true;
            p.bodyLine.isShowHipLine = true;
            yield return new WaitForSeconds(delayTime);
            //2.3.3身体回转
            indicatorName = isUsePageNumber ? "SpineTurn_" + _impactFrame : "SpineTurn";
            SnapShotSingle(p, data, _impactFrame, ViewType.topView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),3);
            yield return new WaitForSeconds(delayTime + currentValue);
            p.bodyLine.isShowRibcageLine = false;
            p.bodyLine.isShowHipLine = false;
            yield return new WaitForSeconds(delayTime);


            try
            {

                float _AngleTypeAngle = 0.0f;

                // Same four measurements again, read at the impact frame and checked against the
                // _I thresholds.
                _AngleTypeAngle = data.dataStore.GetCounterStore(HitDataCounterType.SpineForwardTiltAngle)[_impactFrame];
                dicValue.Add("11-1", Mathf.RoundToInt(_AngleTypeAngle).ToString());
                dicValue.Add("11-1_Min", ScrollGraphThresholdKeyData["ForwardTilt_I"].x.ToString());
                dicValue.Add("11-1_Max", ScrollGraphThresholdKeyData["ForwardTilt_I"].y.ToString());

                _AngleTypeAngle = data.dataStore.GetCounterStore(HitDataCounterType.SpineSideTiltAngle)[_impactFrame];
                dicValue.Add("12-1", Mathf.RoundToInt(_AngleTypeAngle).ToString());
                dicValue.Add("12-1_Min", ScrollGraphThresholdKeyData["SideTilt_I"].x.ToString());
                dicValue.Add("12-1_Max", ScrollGraphThresholdKeyData["SideTilt_I"].y.ToString());


                _AngleTypeAngle = data.dataStore.GetCounterStore(HitDataCounterType.Spine3TurnAngle)[_impactFrame];
                dicValue.Add("13-1", Mathf.RoundToInt(_AngleTypeAngle).ToString());
                dicValue.Add("13-1_Min", ScrollGraphThresholdKeyData["Ribcage_I"].x.ToString());
                dicValue.Add("13-1_Max", ScrollGraphThresholdKeyData["Ribcage_I"].y.ToString());


                _AngleTypeAngle = data.dataStore.GetCounterStore(HitDataCounterType.HipTurnAngle)[_impactFrame];
                dicValue.Add("13-2", Mathf.RoundToInt(_AngleTypeAngle).ToString());
                dicValue.Add("13-2_Min", ScrollGraphThresholdKeyData["Pelvis_I"].x.ToString());
                dicValue.Add("13-2_Max", ScrollGraphThresholdKeyData["Pelvis_I"].y.ToString());



            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }

            //2.4KinematicSequence
            directory1 = "leadWristSetAngle";
            // Wrist section: pictures at address, top, the extreme frame and impact. Only the top
            // and extreme values get threshold ranges.
            p.bodyLine.isShowLeadWrist = true;
            yield return new WaitForSeconds(delayTime);
            //2.4.1ADDRESS

            SnapShotPlayFrame(p, data, _addressFrame);
            yield return new WaitForSeconds(delayTime + currentValue);
            // Rounded to the nearest integer before being stored as text, so 12.6 is stored as
            // "13".
            float _singleValue = getSingleSwingDataValue(data, HitDataCounterType.LeadWristSetAngle, _addressFrame);
            dicValue.Add("14-1", Mathf.RoundToInt(_singleValue).ToString());

            indicatorName = isUsePageNumber ? "Address_" + _addressFrame : "Address";
            SnapShotSingle(p, data, _addressFrame, ViewType.DTLView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime + currentValue);
            //2.4.2Top Of Backswing

            SnapShotPlayFrame(p, data, _topFrame);
            yield return new WaitForSeconds(delayTime);
            _singleValue = getSingleSwingDataValue(data, HitDataCounterType.LeadWristSetAngle, _topFrame);
            dicValue.Add("15-1", Mathf.RoundToInt(_singleValue).ToString());
            dicValue.Add("15-1_Min", ScrollGraphThresholdKeyData["LeadWristAngle_T"].x.ToString());
            dicValue.Add("15-1_Max", ScrollGraphThresholdKeyData["LeadWristAngle_T"].y.ToString());
            indicatorName = isUsePageNumber ? "TopOfBackswing_" + _topFrame : "TopOfBackswing";
            // This top-of-backswing wrist picture uses the top-down view, while the other wrist
            // pictures use the down-the-line view.
            SnapShotSingle(p, data, _topFrame, ViewType.topView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime + currentValue);
            //2.4.3Max Wrist Set

            float _scopeMin = float.MaxValue;
            int _MinFrame = 0;
            float[] _leadWristSetValue = data.dataStore.GetCounterStore(HitDataCounterType.LeadWristSetAngle);
            // Finds the smallest wrist value from top to impact, with both ends included. For
            // samples 30, 12, 18 starting at the top frame, _scopeMin becomes 12 at the top frame
            // plus one. If the loop runs past the array, the exception is logged and the best
            // value found so far is kept.
            try
            {
                for (var i = _topFrame; i <= _impactFrame; i++)
                {
                    if (_leadWristSetValue[i] < _scopeMin)
                    {
                        _scopeMin = _leadWristSetValue[i];
                        _MinFrame = i;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }

            //MaxWristSet
            yield return new WaitForSeconds(delayTime);
            SnapShotPlayFrame(p, data, _MinFrame);
            yield return new WaitForSeconds(delayTime + currentValue);
            // The value is taken from the search itself rather than read again from the series. If
            // the loop examined no frame, it is still float.MaxValue.
            _singleValue = _scopeMin;
            dicValue.Add("16-1", Mathf.RoundToInt(_singleValue).ToString());
            dicValue.Add("16-1_Min", ScrollGraphThresholdKeyData["LeadWristAngle_M"].x.ToString());
            dicValue.Add("16-1_Max", ScrollGraphThresholdKeyData["LeadWristAngle_M"].y.ToString());
            indicatorName = isUsePageNumber ? "Max_" + _MinFrame : "Max";
            SnapShotSingle(p, data, _MinFrame, ViewType.DTLView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime + currentValue);
            //2.4.4Impact
            yield return new WaitForSeconds(delayTime);
            SnapShotPlayFrame(p, data, _impactFrame);
            yield return new WaitForSeconds(delayTime + currentValue);
            _singleValue = getSingleSwingDataValue(data, HitDataCounterType.LeadWristSetAngle, _impactFrame);
            dicValue.Add("17-1", Mathf.RoundToInt(_singleValue).ToString());
            indicatorName = isUsePageNumber ? "Impact_" + _impactFrame : "Impact";
            SnapShotSingle(p, data, _impactFrame, ViewType.DTLView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime + currentValue);

            p.bodyLine.isShowLeadWrist = false;
            directory1 = "leadArmAdductionAngle";

            // Lead-arm section: pictures at address, top, the smallest value between top and
            // impact, and impact, all from the Forerake view except address.
            p.bodyLine.isShowLeadArmAdduction = true;
            //PositionAtAddress
            yield return new WaitForSeconds(delayTime);

            SnapShotPlayFrame(p, data, _addressFrame);
            yield return new WaitForSeconds(delayTime);
            _singleValue = getSingleSwingDataValue(data, HitDataCounterType.LeadArmAdduction, _addressFrame);
            dicValue.Add("18-1", Mathf.RoundToInt(_singleValue).ToString());
            indicatorName = isUsePageNumber ? "Address_" + _addressFrame : "Address";
            SnapShotSingle(p, data, _addressFrame, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime + currentValue);

            //2.5.2Top Of Backswing
            SnapShotPlayFrame(p, data, _topFrame);
            yield return new WaitForSeconds(delayTime);

            _singleValue = getSingleSwingDataValue(data, HitDataCounterType.LeadArmAdduction, _topFrame);
            dicValue.Add("19-1", Mathf.RoundToInt(_singleValue).ToString());
            dicValue.Add("19-1_Min", ScrollGraphThresholdKeyData["LeadArmAdduction_T"].x.ToString());
            dicValue.Add("19-1_Max", ScrollGraphThresholdKeyData["LeadArmAdduction_T"].y.ToString());
            indicatorName = isUsePageNumber ? "TopOfBackswing_" + _topFrame : "TopOfBackswing";
            SnapShotSingle(p, data, _topFrame, ViewType.Forerake, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);

            yield return new WaitForSeconds(delayTime + currentValue);
            //MaxWristSet

            float[] LeadArmAdductions = data.dataStore.GetCounterStore(HitDataCounterType.LeadArmAdduction);
            float LeadArmAdductionValueMin = float.MaxValue;

            int LeadArmAdductionMinFrame = 0;
            // Same minimum search as for the wrist, with the lead-arm series, from top to impact
            // inclusive. An index error keeps the best value found so far.
            try
            {
                for (var i = _topFrame; i <= _impactFrame; i++)
                {
                    if (LeadArmAdductionValueMin > LeadArmAdductions[i])
                    {
                        LeadArmAdductionValueMin = LeadArmAdductions[i];
                        LeadArmAdductionMinFrame = i;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            SnapShotPlayFrame(p, data, LeadArmAdductionMinFrame);
            yield return new WaitForSeconds(delayTime);
            // Read again from the series, so a frame outside the array gives 0 through
            // getSingleSwingDataValue.
            _singleValue = getSingleSwingDataValue(data, HitDataCounterType.LeadArmAdduction, LeadArmAdductionMinFrame);
            dicValue.Add("20-1", Mathf.RoundToInt(_singleValue).ToString());
            dicValue.Add("20-1_Min", ScrollGraphThresholdKeyData["LeadArmAdduction_M"].x.ToString());
            dicValue.Add("20-1_Max", ScrollGraphThresholdKeyData["LeadArmAdduction_M"].y.ToString());
            indicatorName = isUsePageNumber ? "Min_" + LeadArmAdductionMinFrame : "Min";
            SnapShotSingle(p, data, LeadArmAdductionMinFrame, ViewType.Forerake, totalNum++, directory1, indicatorName, new Vector2(1f, 1f), 4);
            yield return new WaitForSeconds(delayTime + currentValue);

            //2.5.4Impact

            SnapShotPlayFrame(p, data, _impactFrame);
            yield return new WaitForSeconds(delayTime);
            _singleValue = getSingleSwingDataValue(data, HitDataCounterType.LeadArmAdduction, _impactFrame);
            dicValue.Add("21-1", Mathf.RoundToInt(_singleValue).ToString());
            indicatorName = isUsePageNumber ? "Impact_" + _impactFrame : "Impact";
            SnapShotSingle(p, data, _impactFrame, ViewType.Forerake, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime + currentValue);
            p.bodyLine.isShowLeadArmAdduction = false;
            directory1 = "KinemateicSequece";
            // The graph panel is shown for the graph pictures only. The half-second pause lets it
            // appear before the culling mask changes.
            pdfGraph.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // The camera then renders only the UI layer, so the person and the default scene are
            // left out of the graph pictures.
            UnityExtends.LayerCullingShow(myCamera, "UI");
            UnityExtends.LayerCullingHide(myCamera, "people1");
            UnityExtends.LayerCullingHide(myCamera, "Default");

            // Mode 1 draws the graph from the whole swing; the following capture crops it with the
            // Graphs size.
            pdfGraph.RefreshGraph(1, swingClubData);
            yield return new WaitForSeconds(delayTime + 0.5f);
            //2.5KinematicSequence

            SnapShotSingle(p, data, _addressFrame, ViewType.Graphs, totalNum++, directory1, "KinemateicSequece", new Vector2(1f, 1f),1);
            yield return new WaitForSeconds(delayTime + 0.5f);
            //2.6PelvisSway/Thrust/Lift
            directory1 = "PelvisSwayTrustLift";
            yield return new WaitForSeconds(delayTime + 1);

            // Mode 2 takes a frame, so the pelvis graph is redrawn at the top frame and again at
            // the impact frame before each capture. The longer pauses give the graph time to
            // update.
            pdfGraph.RefreshGraph(2, swingClubData, _topFrame);
            yield return new WaitForSeconds(delayTime + 2.0f);
            //2.6.1Top
            indicatorName = isUsePageNumber ? "Top_" + _topFrame : "Top";
            SnapShotSingle(p, data, _topFrame, ViewType.PelvisGraph, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),2);
            yield return new WaitForSeconds(delayTime + currentValue + 1.0f);
            // The divisor is 25.4 under either unit setting, so every hip value is divided by 25.4
            // and written with five decimals; for example 50.8 becomes "2.00000".
            float _unit = Base.It.ConfigData.isMetricUnit ? 25.4f : 25.4f;
            _singleValue = getSingleSwingDataValue(data, HitDataCounterType.HipSway, _topFrame) / _unit;
            dicValue.Add("22-1", string.Format("{0:F5}", _singleValue));
            _singleValue = getSingleSwingDataValue(data, HitDataCounterType.HipThrust, _topFrame) / _unit;
            dicValue.Add("22-2", string.Format("{0:F5}", _singleValue));
            _singleValue = getSingleSwingDataValue(data, HitDataCounterType.HipLift, _topFrame) / _unit;
            dicValue.Add("22-3", string.Format("{0:F5}", _singleValue));
            yield return new WaitForSeconds(delayTime);
            pdfGraph.RefreshGraph(2, swingClubData, _impactFrame);
            yield return new WaitForSeconds(delayTime);
            //2.6.2Impact

            indicatorName = isUsePageNumber ? "Impact_" + _impactFrame : "Impact";
            SnapShotSingle(p, data, _impactFrame, ViewType.PelvisGraph, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),2);
            yield return new WaitForSeconds(delayTime + currentValue + 1.0f);
            // The top-frame ranges are added after the impact capture; key order has no effect on
            // lookups in the dictionary.
            dicValue.Add("22-1_Min", ScrollGraphThresholdKeyData["Pelvis_Sway_T"].x.ToString());
            dicValue.Add("22-1_Max", ScrollGraphThresholdKeyData["Pelvis_Sway_T"].y.ToString());
            dicValue.Add("22-2_Min", ScrollGraphThresholdKeyData["Pelvis_Thrust_T"].x.ToString());
            dicValue.Add("22-2_Max", ScrollGraphThresholdKeyData["Pelvis_Thrust_T"].y.ToString());

            dicValue.Add("22-3_Min", ScrollGraphThresholdKeyData["Pelvis_Lift_T"].x.ToString());
            dicValue.Add("22-3_Max", ScrollGraphThresholdKeyData["Pelvis_Lift_T"].y.ToString());

            _singleValue = getSingleSwingDataValue(data, HitDataCounterType.HipSway, _impactFrame) / _unit;
            dicValue.Add("23-1", string.Format("{0:F5}", _singleValue));
            _singleValue = getSingleSwingDataValue(data, HitDataCounterType.HipThrust, _impactFrame) / _unit;
            dicValue.Add("23-2", string.Format("{0:F5}", _singleValue));
            _singleValue = getSingleSwingDataValue(data, HitDataCounterType.HipLift, _impactFrame) / _unit;
            dicValue.Add("23-3", string.Format("{0:F5}", _singleValue));
            dicValue.Add("23-1_Min", ScrollGraphThresholdKeyData["Pelvis_Sway_I"].x.ToString());
            dicValue.Add("23-1_Max", ScrollGraphThresholdKeyData["Pelvis_Sway_I"].y.ToString());
            dicValue.Add("23-2_Min", ScrollGraphThresholdKeyData["Pelvis_Thrust_I"].x.ToString());
            dicValue.Add("23-2_Max", ScrollGraphThresholdKeyData["Pelvis_Thrust_I"].y.ToString());
            dicValue.Add("23-3_Min", ScrollGraphThresholdKeyData["Pelvis_Lift_I"].x.ToString());
            dicValue.Add("23-3_Max", ScrollGraphThresholdKeyData["Pelvis_Lift_I"].y.ToString());
            // Hides the graph panel and returns the camera to people1 and Default without UI, the
            // reverse of the graph setup.
            pdfGraph.gameObject.SetActive(false);

            UnityExtends.LayerCullingShow(myCamera, "people1");
            UnityExtends.LayerCullingHide(myCamera, "UI");
            UnityExtends.LayerCullingShow(myCamera, "Default");



            //2.7TransitionPhase
            int findRange = 100;
            // The zero-crossing search looks from 100 frames before top to 100 frames after it,
            // with the start clamped at 0. For a top frame of 60 the window is frames 0 to 159.
            int i_1 = _topFrame - findRange;
            if (i_1 < 0)
            {
                i_1 = 0;
            }
            int i_2 = _topFrame + findRange;

            // Defaults used when a series never crosses zero in the window: top for pelvis, 50
            // before it for ribcage, 50 after for lead arm and 100 after for club.
            int _i_Pelvis = _topFrame;
            int _i_Ribcage = _topFrame - 50;
            int _i_LeadArm = _topFrame + 50;
            int _i_Club = _topFrame + 100;

            float _overZero_Pelvis = 0;
            float _overZero_Ribcage = 0;
            float _overZero_LeadArm = 0;
            float _overZero_Club = 0;

            // Each series keeps a pair of adjacent samples, current and next, and starts at the
            // first two frames of the window.
            _overZero_Pelvis = HipAngleSpeeds[i_1];
            float _next_overZero_Pelvis = HipAngleSpeeds[i_1 + 1];

            _overZero_Ribcage = Spine3AngleSpeeds[i_1];
            float _next_overZero_Ribcage = Spine3AngleSpeeds[i_1 + 1];

            _overZero_LeadArm = LeadarmAngleSpeeds[i_1];
            float _next_overZero_LeadArm = LeadarmAngleSpeeds[i_1 + 1];

            _overZero_Club = ClubAngleSpeeds[i_1];
            float _next_overZero_Club = ClubAngleSpeeds[i_1 + 1];
            try
            {
                // For each series, while both samples are negative the pair slides forward one
                // frame. When the current sample is negative and the next is not, the index is
                // recorded and the pair stops moving, because its current sample is then
                // non-negative. For samples -3, -2, -1, 4 starting at frame 0, the index recorded
                // is 3. A series whose first sample is non-negative never moves and keeps its
                // default. An index past the end of an array throws, which ends the search for all
                // four series.
                for (var i = i_1 + 2; i < i_2; i++)
                {
                    if (_overZero_Pelvis < 0 && _next_overZero_Pelvis < 0)
                    {
                        _overZero_Pelvis = _next_overZero_Pelvis;

                        _next_overZero_Pelvis = HipAngleSpeeds[i];
                    }
                    if (_overZero_Pelvis < 0 && _next_overZero_Pelvis >= 0)
                    {
                        _i_Pelvis = i;
                        _overZero_Pelvis = _next_overZero_Pelvis;

                        _next_overZero_Pelvis = HipAngleSpeeds[i];
                    }


                    if (_overZero_Ribcage < 0 && _next_overZero_Ribcage < 0)
                    {
                        _overZero_Ribcage = _next_overZero_Ribcage;

                        _next_overZero_Ribcage = Spine3AngleSpeeds[i];
                    }
                    if (_overZero_Ribcage < 0 && _next_overZero_Ribcage >= 0)
                    {
                        _i_Ribcage = i;
                        _overZero_Ribcage = _next_overZero_Ribcage;

                        _next_overZero_Ribcage = Spine3AngleSpeeds[i];
                    }

                    if (_overZero_LeadArm < 0 && _next_overZero_LeadArm < 0)
                    {
                        _overZero_LeadArm = _next_overZero_LeadArm;

                        _next_overZero_LeadArm = LeadarmAngleSpeeds[i];
                    }
                    if (_overZero_LeadArm < 0 && _next_overZero_LeadArm >= 0)
                    {
                        _i_LeadArm = i;
                        _overZero_LeadArm = _next_overZero_LeadArm;

                        _next_overZero_LeadArm = LeadarmAngleSpeeds[i];
                    }
                    if (_overZero_Club < 0 && _next_overZero_Club < 0)
                    {
                        _overZero_Club = _next_overZero_Club;

                        _next_overZero_Club = ClubAngleSpeeds[i];
                    }
                    if (_overZero_Club < 0 && _next_overZero_Club >= 0)
                    {
                        _i_Club = i;
                        _overZero_Club = _next_overZero_Club;

                        _next_overZero_Club = ClubAngleSpeeds[i];
                    }
                }


            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            directory1 = "TransitionPhase";


            //PositionAtEachPhase
            yield return new WaitForSeconds(delayTime); //截图
            SnapShotPlayFrame(p, data, _i_Pelvis);
            yield return new WaitForSeconds(delayTime);
            // The indicator name carries the frame and both stored samples, such as
            // Pelvis_132_0.5_0.5.
            indicatorName = isUsePageNumber ? "Pelvis_" + _i_Pelvis + "_" + _overZero_Pelvis + "_" + _next_overZero_Pelvis : "Pelvis";
            SnapShotSingle(p, data, _i_Pelvis, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime);

            // No separate play call is needed here, because SnapShotSingle itself plays the given
            // frame before starting the capture.
            indicatorName = isUsePageNumber ? "Ribcage_" + _i_Ribcage + "_" + _overZero_Ribcage + "_" + _next_overZero_Ribcage : "Ribcage";
            yield return new WaitForSeconds(delayTime);
            SnapShotSingle(p, data, _i_Ribcage, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime);

            indicatorName = isUsePageNumber ? "LeadArm_" + _i_LeadArm + "_" + _overZero_LeadArm + "_" + _next_overZero_LeadArm : "LeadArm";
            yield return new WaitForSeconds(delayTime);
            SnapShotSingle(p, data, _i_LeadArm, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime);

            indicatorName = isUsePageNumber ? "Club_" + _i_Club + "_" + _overZero_Club + "_" + _next_overZero_Club : "Club";
            yield return new WaitForSeconds(delayTime);
            SnapShotSingle(p, data, _i_Club, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime);
            // Orders the four body parts by crossing frame to describe the sequence of the
            // transition.
            Dictionary<string, int> DicPhaseType = new Dictionary<string, int>();
            DicPhaseType.Add("Pelvis", _i_Pelvis);
            DicPhaseType.Add("Ribcage", _i_Ribcage);
            DicPhaseType.Add("Lead Arm", _i_LeadArm);
            DicPhaseType.Add("Club", _i_Club);

            DicPhaseType = DicPhaseType.OrderBy(entry => entry.Value).ToDictionary<KeyValuePair<string, int>, string, int>(pair => pair.Key, pair => pair.Value);

            string _TransitionPhase = string.Empty;
            int tempValue = -1;
            // Joins the names in frame order, using = when a frame equals the one before it and -
            // otherwise. Frames Pelvis 120, Ribcage 130, Lead Arm 130 and Club 150 give
            // -Pelvis-Ribcage=Lead Arm-Club. Since tempValue starts at -1, the first name always
            // gets a leading separator.
            foreach (KeyValuePair<string, int> entry in DicPhaseType)
            {
                if (entry.Value == tempValue)
                {
                    _TransitionPhase = _TransitionPhase + "=";
                }
                else
                {
                    _TransitionPhase = _TransitionPhase + "-";
                }
                _TransitionPhase = _TransitionPhase + entry.Key;
                tempValue = entry.Value;
            }

            // Drops that leading separator, leaving Pelvis-Ribcage=Lead Arm-Club.
            dicValue.Add("transitionPhase", _TransitionPhase.Substring(1, _TransitionPhase.Length - 1));
            //generate the DownSwingPhase image
            //recording the target value in the down swing 
            int upSwingMinFrame = _topFrame;
            // A top frame of -1 is treated as frame 0 for the downswing search.
            if (upSwingMinFrame == -1)
            {
                upSwingMinFrame = 0;
            }
            // One past impact, so the loop below includes the impact frame.
            int upSwingMaxFrame = _impactFrame + 1;

            float valueOne = 0.0f;
            float valueTwo = 0.0f;
            float valueThree = 0.0f;
            float valueFour = 0.0f;
            // The peak search starts from the address-frame speeds. An index moves only when a
            // later sample is strictly greater; otherwise it keeps the value found by the
            // transition search.
            try
            {
                valueOne = HipAngleSpeeds[_addressFrame];
                valueTwo = Spine3AngleSpeeds[_addressFrame];
                valueThree = LeadarmAngleSpeeds[_addressFrame];
                valueFour = ClubAngleSpeeds[_addressFrame];
            }
            catch (Exception e)
            {

                Debug.Log(e.ToString());
            }

            // Finds, for each series, the frame of its largest speed from top through impact. On
            // equal values the earliest frame wins because the comparison is strict.
            for (int i = upSwingMinFrame; i < upSwingMaxFrame; i++)
            {

                if (HipAngleSpeeds[i] > valueOne)
                {
                    valueOne = HipAngleSpeeds[i];
                    _i_Pelvis = i;
                }
                if (Spine3AngleSpeeds[i] > valueTwo)
                {
                    valueTwo = Spine3AngleSpeeds[i];
                    _i_Ribcage = i;
                }
                if (LeadarmAngleSpeeds[i] > valueThree)
                {
                    valueThree = LeadarmAngleSpeeds[i];
                    _i_LeadArm = i;
                }
                if (ClubAngleSpeeds[i] > valueFour)
                {
                    valueFour = ClubAngleSpeeds[i];
                    _i_Club = i;
                }
            }

            directory1 = "DownSwingPhase";



            // Names carry the peak frame and the peak speed, such as Pelvis_140_812.3.
            indicatorName = isUsePageNumber ? "Pelvis_" + _i_Pelvis + "_" + valueOne : "Pelvis";
            yield return new WaitForSeconds(delayTime);
            SnapShotSingle(p, data, _i_Pelvis, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);

            yield return new WaitForSeconds(delayTime + currentValue);

            indicatorName = isUsePageNumber ? "Ribcage_" + _i_Ribcage + "_" + valueTwo : "Ribcage";
            SnapShotSingle(p, data, _i_Ribcage, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime + currentValue);

            indicatorName = isUsePageNumber ? "LeadArm_" + _i_LeadArm + "_" + valueThree : "LeadArm";
            SnapShotSingle(p, data, _i_LeadArm, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime + currentValue);

            indicatorName = isUsePageNumber ? "Club_" + _i_Club + "_" + valueFour : "Club";
            SnapShotSingle(p, data, _i_Club, ViewType.FrontView, totalNum++, directory1, indicatorName, new Vector2(1f, 1f),4);
            yield return new WaitForSeconds(delayTime + currentValue);



            // The dictionary becomes one JSON object whose values are all strings, and this object
            // is what values.txt holds.
            string strDicValue = MiniJSON.Json.Serialize(dicValue);
            CopyAssistFile(SingleFileStorePath);
            WriteValues(strDicValue);
            // Leaves capture mode and passes the values to SnapShotEnd. This must run after the
            // last capture's wait so that the UI switch is not recorded in it.
            prepareSnapShotUI(false, dicValue);
            // Afterwards the camera layout is set to match the page: double on the compare page
            // and single on any other.
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                MonoSingleton<CameraMag>.Instance.Double();
            }
            else
            {
                MonoSingleton<CameraMag>.Instance.Simple();
            }
        }

        /// <summary>
        /// Copies every texture under the Pad/UI/PDFImage resources folder into a PDFImage
        /// subfolder as PNG files named after each texture. Any exception ends the copy without a
        /// log, and files already written stay.
        /// </summary>
        void CopyAssistFile(string filePath)
        {
            try
            {
                object[] files = Resources.LoadAll("Pad/UI/PDFImage");
                string pathSource = filePath + "/PDFImage/";
                if (!Directory.Exists(pathSource))
                {
                    Directory.CreateDirectory(pathSource);
                }
                for (int i = 0; i < files.Length; i++)
                {
                    // Each loaded asset is used as a Texture2D. An asset of another type gives
                    // null here, which throws and ends the copy.
                    Texture2D t = files[i] as Texture2D;
                    byte[] bytes = t.EncodeToPNG();
                    File.WriteAllBytes(pathSource + t.name + ".png", bytes);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Writes the JSON to values.txt in the run folder, replacing any existing file.
        /// </summary>
        void WriteValues(string str)
        {
            StreamWriter sw = new StreamWriter(SingleFileStorePath + "/values.txt");
            sw.Write(str);
            sw.Close();
        }
        /// <summary>
        /// Builds the file name, poses the person and starts the capture coroutine, then returns
        /// right away. The picture is saved a few frames later, so callers wait before changing the
        /// scene. Exceptions raised while preparing are logged, and that picture is skipped.
        /// </summary>
        void SnapShotSingle(People p, SwingClubData data, int count, ViewType type, int totalNum, string PhaseType, string indicatorName, Vector2 vecScale,int pageCount)
        {
            try
            {


                // For totalNum 5, phase PositionAtAddress and indicator ForwardTilt_120 this gives
                // 5_PositionAtAddress_ForwardTilt_120.png in the run folder.
                string file = SingleFileStorePath + "/" + totalNum++ + "_" + PhaseType + "_" + indicatorName + ".png";
                p.PlayInOneFarme(count);
                // The grasp flag selects the side of the down-the-line camera in
                // GetSnapShotIEnumerator.
                bool _isRighthandClub = data.userInfo.userBaseInfo.grasp_ClubeStyle;
                StartCoroutine(GetSnapShotIEnumerator(pageCount,file, type, vecScale, _isRighthandClub));


            }
            catch (Exception e)
            {
                Debug.Log("图片生成时，出现异常；" + e.ToString());

            }
        }
        /// <summary>
        /// Places myCamera for the view and works out the crop as (x fraction, y fraction, width in
        /// pixels, height in pixels). After 0.02 s it starts CaptureCamera with that crop.
        /// pageCount sets the crop size for model views; graph views replace it.
        /// </summary>
        public IEnumerator GetSnapShotIEnumerator(int pageCount,string name, ViewType viewTyp, Vector2 vecScale, bool isRighthandClub = true)
        {
            // The perspective mode and full viewport are set here for every capture.
            myCamera.orthographic = false;
            myCamera.rect = new Rect(0, 0, 1, 1);

            float _withHeightRatio4 = 1.173913f;
            float _withHeightRatio3 = 0.8630137f;

            Vector4 _size = Vector4.one;

            // With four pictures per page the crop is 30% of the screen width, and the height is
            // that width times the first ratio. On a 2048-wide screen this gives 614.4 by about
            // 721.3. With three pictures the crop is 40% of the width times the second ratio. Any
            // other pageCount keeps the one-pixel default unless the view is a graph view.
            if (pageCount == 4)
            {
                float _with = 0.3f * Screen.width;
                _size = new Vector4(0.35f, 0.25f, _with, _with * _withHeightRatio4);
            }
            else if (pageCount == 3)
            {
                float _with = 0.4f * Screen.width;
                _size = new Vector4(0.31f, 0.25f, _with, _with * _withHeightRatio3);
            }


            if (viewTyp == ViewType.FrontView)
            {
                // Front view: the camera stands 4 units along +Z, 1 unit up, and is turned 180
                // degrees about Y to face the model.
                myCamera.transform.position = new Vector3(0, 1.0f, 4f);
                myCamera.transform.rotation = Quaternion.Euler(0f, 180, 0f);
            }
            else if (viewTyp == ViewType.Forerake)
            {
                // Forerake: 4 units up and 2.219 along +Z, pitched down 50.55 degrees and turned
                // to face back along -Z.
                myCamera.transform.position = new Vector3(0, 4, 2.219f);
                myCamera.transform.rotation = Quaternion.Euler(50.55f, 180, 0f);
            }
            else if (viewTyp == ViewType.DTLView)
            {
                // Down-the-line: a grasp flag of true places the camera on +X facing -X, and false
                // mirrors it to -X facing +X.
                if (isRighthandClub)
                {
                    myCamera.transform.position = new Vector3(4f, 1.2f, 0.3f);
                    myCamera.transform.rotation = Quaternion.Euler(0, -90, 0);
                }
                else
                {
                    myCamera.transform.position = new Vector3(-4f, 1.2f, 0.3f);
                    myCamera.transform.rotation = Quaternion.Euler(0, 90, 0);
                }
            }
            else if (viewTyp == ViewType.topView)
            {
                // Top view: 5 units up and pitched 90 degrees to look straight down.
                myCamera.transform.position = new Vector3(0, 5.0f, 0.25f);
                myCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
            }
            else if (viewTyp == ViewType.Graphs)
            {
                float curRatio = 1.6f / ((float)Screen.width / Screen.height);
                // The graph crop spans the full width and 70% of the height, starting at 10% of
                // the height.
                _size = new Vector4(0.0000f, 0.1f, Screen.width, 0.7f * Screen.height);
            }
            else if (viewTyp == ViewType.PelvisGraph)
            {
                // The pelvis graph crop starts at 31% of the width and 35% of the height and
                // covers 35% of each dimension.
                _size = new Vector4(0.31f, 0.35f, 0.35f * Screen.width, 0.35f * Screen.height);
            }

            // The short wait lets the new camera pose take effect before the render.
            yield return new WaitForSeconds(0.02f);

            StartCoroutine(CaptureCamera(myCamera, name, _size));
        }

        /// <summary>
        /// Waits for the end of the frame, reads the screen rectangle into a texture whose size is
        /// the rectangle scaled by vecScale, and writes it as PNG.
        /// </summary>
        IEnumerator CaptureByRect(Rect mRect, string mFileName, Vector2 vecScale)
        {
            yield return new WaitForEndOfFrame();
            Texture2D mTexture = new Texture2D((int)(mRect.width * vecScale.x), (int)(mRect.height * vecScale.y), TextureFormat.RGB24, false);
            mTexture.ReadPixels(mRect, 0, 0);
            mTexture.Apply();
            byte[] bytes = mTexture.EncodeToPNG();
            System.IO.File.WriteAllBytes(mFileName, bytes);
            Destroy(mTexture);
        }
        /// <summary>
        /// Waits for the end of the frame, renders the camera into a screen-sized texture, copies
        /// the crop out, and writes it as PNG. Both textures are destroyed and the camera is reset
        /// to render to the screen again.
        /// </summary>
        IEnumerator CaptureCamera(Camera camera, string path, Vector4 _size)
        {
            yield return new WaitForEndOfFrame();
            int _width = Screen.width;
            int _height = Screen.height;
            // The render target matches the current screen size, so the crop fractions and pixel
            // sizes from GetSnapShotIEnumerator refer to the same pixel grid.
            RenderTexture snapShotRenderTexure = new RenderTexture(_width, _height, 24);
            camera.targetTexture = snapShotRenderTexure;
            camera.Render();

            RenderTexture.active = snapShotRenderTexure;
            // The texture takes its size from the integer part of the crop size, so 614.4 by
            // 721.25 becomes 614 by 721.
            Texture2D screenShot = new Texture2D((int)_size.z, (int)_size.w, TextureFormat.RGB24, false);
            // The origin fractions are scaled by the screen size and the size is used as is. On
            // 2048 by 1536 with four pictures per page this reads from (716.8, 384), 614.4 wide
            // and about 721.3 high.
            Rect newRect = new Rect(_size.x * _width, _size.y * _height, _size.z, _size.w);

            screenShot.ReadPixels(newRect, 0, 0);
            screenShot.Apply();

            // Clearing the target texture and the active render texture returns the camera and
            // later reads to the screen before the textures are destroyed.
            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(snapShotRenderTexure);
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);

            // A failed write, such as when the folder could not be created, is only logged, and
            // that picture is missing from the run.
            try
            {
                File.WriteAllBytes(path, bytes);

            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }

        }

        /// <summary>
        /// Logs the screen size on every frame the P key is held. The capture crops are computed
        /// from this size.
        /// </summary>
        void Update()
        {
            if (Input.GetKey(KeyCode.P))
            {
                Debug.Log("width:" + Screen.width + "   height:" + Screen.height);
            }
        }
    }
}
