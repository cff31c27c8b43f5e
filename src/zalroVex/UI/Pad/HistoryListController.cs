/*
 * Builds and maintains the history list window, showing swing records, blank records or grouped
 * screen-test records depending on MainUIContext.CurrentOpenDataType. Start asks DataManager to
 * read the matching list, and each of the three read-end messages registered in Awake leads to
 * Refreash. Refreash restarts the RefreashIE coroutine, which clears the grid, sorts the data and
 * instantiates one row prefab per record, spreading later rows over frames. On-screen order comes
 * from the row GameObject names: rows are named for the sort key, and the ReOrder methods sort the
 * active grid children by name, set their sibling indices, stripe their backgrounds and highlight
 * the last opened record. Click handlers for rows, toggles and delete buttons mark records as
 * DELETE through DataManager and then rebuild or reorder the grid.
 */
using UnityEngine;
using System.Collections;
using Client.Utils;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using zalroVex.Data;
using System.Linq;
using Client.Skin;
using System.IO;
namespace zalroVex.UI.Pad{
    public class HistoryListController : MonoSingleton<HistoryListController> {

        /// <summary>
        /// Row components currently built in the grid for swing or blank data; cleared at the start
        /// of every rebuild and shrunk by the single-row delete.
        /// </summary>
        public List<HitDataUIItem> hitItemList = new List<HitDataUIItem>();
        public GameObject swingDataTitleObj;//Title obj
        public GameObject screensDataTitleObj;//Title obj

        /// <summary>
        /// Parent of all row objects; the ReOrder methods read its active children and set their
        /// sibling indices, so the name order of these children is the displayed order.
        /// </summary>
        public UnityEngine.UI.GridLayoutGroup grid;

        [SerializeField] public Image TrackManIcon;
        [SerializeField] public Image FlightScopeIcon;

        [SerializeField] public Scrollbar mainScroolbar;

        /// <summary>
        /// Rows whose select toggle is on, kept free of duplicates by AddSelectList; the upload and
        /// bulk delete buttons consume it and then clear it.
        /// </summary>
        public List<HitDataUIItem> selectItemList = new List<HitDataUIItem>();
        /// <summary>
        /// Screen-test rows built by the Screens branch of RefreashIE.
        /// </summary>
        public readonly List<TestDataUIItem> testDataItemList = new List<TestDataUIItem>();
        /// <summary>
        /// Key used to name hit rows (time, player name or club); defaults to Time and is changed
        /// only by RefreshDataList.
        /// </summary>
        SortType sortType = SortType.Time;
        /// <summary>
        /// Handle of the running rebuild, so Refreash can stop it before starting another and two
        /// rebuilds never fill the same grid at once.
        /// </summary>
        private Coroutine refreashRoutine;
        /// <summary>
        /// Subscribes in Awake so the listeners are in place before Start asks DataManager to read;
        /// OnDestroy removes the same three.
        /// </summary>
        public void Awake()
        {
            Messenger.AddListener("m_evt_hitdataconfiglist_readend", OnReadHitDataListEnd);
            Messenger.AddListener("m_evt_testdataconfiglist_readend", OnReadTestDataListEnd);
            Messenger.AddListener("m_evt_blankdataconfiglist_readend", OnReadBlankDataListEnd); 
        }

        public void Start()
        {  
            // Only the list for the current open type is read; any other type reads nothing here.
            OpenDataType openType = MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType;
            if (openType == OpenDataType.Swing)
            {
                DataManager.Instance.ReadHitHistoryConfig(false); 
            }
            else if (openType == OpenDataType.Screens)
            {
                DataManager.Instance.ReadTestConfigList(false);
            }
            else if(openType == OpenDataType.Blank)
            {
                DataManager.Instance.ReadBlankHistoryConfig(false);
            }

            // ColorBlock is a struct, so it is copied, changed and assigned back; assigning to
            // mainScroolbar.colors.normalColor directly would not compile.
            ColorBlock _colorBlock = mainScroolbar.colors;
            _colorBlock.normalColor = GetColorFromExcel("Common.PopWndUI.ScrollBarHandle");
            mainScroolbar.colors = _colorBlock;
        }

        public void OnDestroy()
        {
            Messenger.RemoveListener("m_evt_hitdataconfiglist_readend", OnReadHitDataListEnd);
            Messenger.RemoveListener("m_evt_testdataconfiglist_readend", OnReadTestDataListEnd);
            Messenger.RemoveListener("m_evt_blankdataconfiglist_readend", OnReadBlankDataListEnd);
        }

        /// <summary>
        /// All three read-end handlers do the same thing: rebuild from whatever CurrentOpenDataType
        /// is at that moment, not from the list whose read ended.
        /// </summary>
        void OnReadTestDataListEnd()
        {
            Refreash();
        }

        void OnReadHitDataListEnd()
        {
            Refreash();
        }

        void OnReadBlankDataListEnd()
        {
            Refreash();
        }

        /// <summary>
        /// The row's HitConfigData is stored as LastOpenBlankData for both swing and blank rows,
        /// and ReOrderHistoryDataList compares that value by swingVersion.id to highlight the last
        /// opened row.
        /// </summary>
        public void OnClickHitDataItem(object obj)
        {
            GameObject item = obj as GameObject;
            if (item != null)
            {
                Common.StartCoroutine(ReadSwingData(item.GetComponent<HitDataUIItem>().data));
                MonoSingleton<MainUIContext>.Instance.LastOpenBlankData = item.GetComponent<HitDataUIItem>().data;
                ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.ZOOM, true, false);
            }
        }

        /// <summary>
        /// Starts history playback of the chosen record and closes the history window; it yields
        /// nothing, so all its work happens in the coroutine's first step.
        /// </summary>
        IEnumerator ReadSwingData(HitConfigData data)
        { 
            PeopleMag.Instance.HistoryPlay(data);
            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true);
            yield break;
        }

        public void OnClickSelectToggle(object obj)
        {
            GameObject item = obj as GameObject;
            if (item != null)
            {
                HitDataUIItem hitObj = item.GetComponent<HitDataUIItem>();
                // Both states are passed on; AddSelectList adds when on and removes when off.
                AddSelectList(hitObj);
            }
        }

        /// <summary>
        /// Deletes one hit row: bumps the swing version and marks it DELETE so later rebuilds skip
        /// it, writes the record through WriteBlankSwingMapping, then removes the row and its data
        /// folder.
        /// </summary>
        public void OnClickDeleteButton(object obj)
        {
            GameObject item = obj as GameObject;
            if (item != null)
            {
                HitDataUIItem hitObj = item.GetComponent<HitDataUIItem>();
                HitConfigData dataObj = hitObj.data;
                dataObj.swingVersion.IncreaseVersionNumber();
                dataObj.swingVersion.state = SyncDataProcesState.DELETE;
                DataManager.Instance.WriteBlankSwingMapping(dataObj);
                hitItemList.Remove(hitObj);
                // Destroy is deferred until after the current Update loop, so the row is
                // deactivated first; getChilidList skips inactive children, which keeps the
                // deleted row out of the reorder and striping that follows.
                hitObj.gameObject.SetActive(false);
                GameObject.Destroy(hitObj.gameObject);
                ReOrderHistoryDataList();
                string _path = dataObj.GetHitConfigFreeDataDir();
                DirectoryInfo directoryInfo = new DirectoryInfo(_path);
                // The recursive delete of the record's data folder runs last, after the mapping
                // write and the UI removal; DirectoryInfo.Delete throws if the folder is missing,
                // and by then those earlier steps are already done.
                directoryInfo.Delete(true);
            }
        }

        /// <summary>
        /// Queues sync objects only when a user token is set: first every selected row, then every
        /// row in the list, then clears the selection; the toggles themselves are not reset here.
        /// </summary>
        public void OnClickUpLoadButton()
        {
            if (DataManager.Instance.userToken == string.Empty)
                return;

            foreach (HitDataUIItem dataObj in selectItemList) 
            {
				SyncManager.Instance.AddSyncObject(dataObj.data, null, null);
            }

            foreach (HitDataUIItem dataObj in hitItemList) 
            {
				SyncManager.Instance.AddSyncObject(dataObj.data, null, null);
            }

            selectItemList.Clear();
        }

        public void OnClickCloseButton()
        {
            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.NONE, true);
        }

        /// <summary>
        /// Bulk delete marks each selected record DELETE and writes it with WriteSwingMapping but
        /// leaves the rows in the grid; they disappear on the next RefreashIE, which skips DELETE
        /// records.
        /// </summary>
        public void OnClickDeleteButton()
        {
            foreach (HitDataUIItem hitObj in selectItemList)
            {
                HitConfigData dataObj = hitObj.data;
                dataObj.swingVersion.IncreaseVersionNumber();
                dataObj.swingVersion.state = SyncDataProcesState.DELETE;
                DataManager.Instance.WriteSwingMapping(dataObj);
            }
            selectItemList.Clear();
        }

        /// <summary>
        /// Loads the clicked screen-test group into whichever person is current: that person's slot
        /// is cleared first, and on the Compare page the other person, if it holds test data, is
        /// paused and set to frame 0.
        /// </summary>
        public void OnClickTestDataItem(object obj)
        {
            GameObject item = obj as GameObject;
            if (item != null)
            {
                if (PeopleMag.CurrentPeolpe.IsMain) //当前为主人物
                {
                    PeopleMag.Instance.ClearPeople1(false);
                    if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare && PeopleMag.Instance.SecondPeople != null
                        && PeopleMag.Instance.SecondPeople.testSortTempObject != null)
                    {
                        PeopleMag.Instance.SecondPeople.Pause();
                        PeopleMag.Instance.SecondPeople.PlayFrame(0);
                    }
                    // The chosen group also becomes LastOpenScreenData, which
                    // ReOrderHistoryTestDataList matches by username and date to highlight the row
                    // on the next reorder.
                    PeopleMag.CurrentPeolpe.testSortTempObject = item.GetComponent<TestDataUIItem>().data;
                    MonoSingleton<MainUIContext>.Instance.LastOpenScreenData = item.GetComponent<TestDataUIItem>().data;
                }
                else
                {
                    PeopleMag.Instance.ClearPeople2();
                    if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare && PeopleMag.Instance.FirstPeople != null
                        && PeopleMag.Instance.FirstPeople.testSortTempObject != null)
                    {
                        PeopleMag.Instance.FirstPeople.Pause();
                        PeopleMag.Instance.FirstPeople.PlayFrame(0);
                    }
                    PeopleMag.CurrentPeolpe.testSortTempObject = item.GetComponent<TestDataUIItem>().data;
                    MonoSingleton<MainUIContext>.Instance.LastOpenScreenData = item.GetComponent<TestDataUIItem>().data;
                }
            }
        }

        /// <summary>
        /// Deletes a screen-test group row by marking as DELETE every TestConfigData record from
        /// the same calendar day with the same email; time of day is ignored, so all records in
        /// that day's group are covered.
        /// </summary>
        public void OnClickDeleteTestDataButton(object obj)
        {
            GameObject item = obj as GameObject;
            if (item != null)
            {
                TestDataUIItem hitObj = item.GetComponent<TestDataUIItem>();
                TestSortTempObject dataObj = hitObj.data;

                List<TestConfigData> dataList = DataManager.Instance.TestConfigDataList;
                // Convert.ToDateTime throws FormatException if the stored date string cannot be
                // parsed, and this happens before anything is marked.
                DateTime tempDateTime = System.Convert.ToDateTime(dataObj.date);
                foreach (TestConfigData item2 in dataList)
                {
                    if (item2.time.Year == tempDateTime.Year && item2.time.Month == tempDateTime.Month 
                        && item2.time.Day == tempDateTime.Day && item2.userInfo.userBaseInfo.email.Equals(dataObj.email))
                    {
                        item2.testDataVersion.IncreaseVersionNumber();
                        item2.testDataVersion.state = SyncDataProcesState.DELETE;
                        DataManager.Instance.WriteTestMapping(item2);
                    }
                }
                testDataItemList.Remove(hitObj);
                GameObject.Destroy(hitObj.gameObject);
                // All rows are destroyed, not just the deleted one, and Refreash rebuilds the
                // whole grid from the remaining non-deleted records.
                foreach (Transform child in this.grid.transform)
                {
                    GameObject.Destroy(child.gameObject);
                }
                Refreash();
            }
        }
        
        /// <summary>
        /// Rebuilds the grid for the open data type captured before the one-frame wait. Rows are
        /// created in one frame up to index 5 for hits or index 6 for tests, and the list is
        /// ordered once at that index, so the first rows appear sorted before the rest arrive. Each
        /// later row waits a frame, and a final rename and reorder runs after the loop.
        /// </summary>
        IEnumerator RefreashIE()
        {
            OpenDataType _openDataType = MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType;
            // The one-frame wait lets any Destroy calls made in the same frame as Refreash
            // complete before the grid is cleared and refilled.
            yield return null;
            if (_openDataType == OpenDataType.Swing)
            {
                swingDataTitleObj.gameObject.SetActive(true);
                screensDataTitleObj.gameObject.SetActive(false);
                 
                hitItemList.Clear();
				Common.ClearChildren(grid);
                List<HitConfigData> _swingDataList = DataManager.Instance.HitConfigDataList;
                // SortHistoryDataList orders a copy by time; the swap pass below then reorders
                // that copy newest first by swingDataCreateTime. The displayed order is decided
                // later by row names, so this order only decides which records go into the first
                // batch.
                HitConfigData[] _swingDataArray = SortHistoryDataList(_swingDataList);
                for (int i = 0; i < _swingDataArray.Length; i++)
                {
                    // For each i, any later element with a larger swingDataCreateTime is swapped
                    // into slot i, so after pass i that slot holds the largest remaining value.
                    // Example: 3, 7, 5 becomes 7, 3, 5 after i=0, then 7, 5, 3 after i=1.
                    for (int j = i; j < _swingDataArray.Length; j++)
                    {
                        if (_swingDataArray[i].swingDataCreateTime < _swingDataArray[j].swingDataCreateTime)
                        {
                            HitConfigData tempHitConfitData = _swingDataArray[i];
                            _swingDataArray[i] = _swingDataArray[j];
                            _swingDataArray[j] = tempHitConfitData;
                        }
                    }   
                }
                for (int i = 0; i < _swingDataArray.Length; i++)
                {
                    HitConfigData data = _swingDataArray[i];
                    // Records marked DELETE are skipped, but i is the array index, so skipped
                    // records still count toward the index 5 batch threshold.
                    if (data.swingVersion.state == SyncDataProcesState.DELETE)
                        continue;
					GameObject hDataItem = GameObject.Instantiate(Resources.Load("Pad/UI/HistoryList/HisDataItem") as GameObject) as GameObject;
                    if (hDataItem != null)
                    {
						HitDataUIItem hitDataUIItem = Common.GetComponet<HitDataUIItem>(hDataItem);
                        hitDataUIItem.init(data, this.gameObject);

                        DateTime time = data.time;

                        // Row names carry the sort key; a sortType matching none of these branches
                        // leaves the clone's prefab name, and RefreshListByName renames the rows
                        // again anyway.
                        if (sortType == SortType.Time)
                        {
                            hitDataUIItem.gameObject.name = hitDataUIItem.getTimeStr;
                        }
                        else if (sortType == SortType.Name)
                        {
                            hitDataUIItem.gameObject.name = hitDataUIItem.getPalyerNameStr;
                        }
                        else if (sortType == SortType.Club)
                        {
                            hitDataUIItem.gameObject.name = hitDataUIItem.getClubStr;
                        }

                        hitItemList.Add(hitDataUIItem); 
                        
						Common.AddChild(grid.GetComponent<RectTransform>(),hitDataUIItem.GetComponent<RectTransform>());

                        // At index 5 the rows built so far are renamed, sorted and highlighted
                        // once; from index 6 on, every row yields a frame after being added.
                        if (i == 5)
                        {
                            RefreshListByName();
                            ReOrderHistoryDataList();
                        }
                        else if (i > 5)
                        {
                            yield return null;
                        }
                    }
                }
                RefreshListByName();
                ReOrderHistoryDataList();
            }
            else if (_openDataType == OpenDataType.Screens)
            {
                swingDataTitleObj.gameObject.SetActive(false);
                screensDataTitleObj.gameObject.SetActive(true);
                
                // Hit rows and screen-test rows share the grid, so both lists are cleared before
                // the test rows are built.
                hitItemList.Clear();
				Common.ClearChildren (grid);
                testDataItemList.Clear();
				Common.ClearChildren (grid);
                List<TestConfigData> _testDataList = DataManager.Instance.TestConfigDataList;
                //按照名称 和 日期分
                //分组加排序
                var query = from d in _testDataList
                            orderby d.time descending
                            where (d.testDataVersion.state != SyncDataProcesState.DELETE)        //过滤已删除的数据
                            select d;
                // Groups the non-deleted records by email, localized user name and day string, so
                // each row stands for one user's tests on one day; the groups are ordered
                // ascending by that day string and each becomes a TestSortTempObject.
                var query2 = from d in query.ToList()
                             group d by new  //使用匿名对象  
                             {
                                 email = d.userInfo.userBaseInfo.email,
                                 username = d.userInfo.userBaseInfo.getCurrentLanguageShowName(),
                                 date = d.time.ToString("yyyy-MM-dd"),
                             } into g
                             orderby g.Key.date    //按照年月日顺序排个序
                             select new TestSortTempObject(g.Key.email, g.Key.username, g.Key.date, "ZalroVex");  //g的Key就是我们分组指定的多个字段或者字段

                // Re-sorts the groups newest first by parsing each day string and comparing year,
                // month, day, hour, minute and second in turn, swapping the later one into slot i.
                // A failed parse yields DateTime.MinValue, which sorts last. Because the strings
                // hold only a date, hour, minute and second parse as zero and never decide a swap.
                TestSortTempObject[] _testDataArray = query2.ToArray();
                for (int i = 0; i < _testDataArray.Length; i++)
                {
                    for (int j = i; j < _testDataArray.Length; j++)
                    {
                        DateTime tempDateTimer_A, tempDateTimer_B;
                        DateTime.TryParse(_testDataArray[i].date, out tempDateTimer_A);
                        DateTime.TryParse(_testDataArray[j].date, out tempDateTimer_B);
                        TestSortTempObject tempObj;
                        if (tempDateTimer_A.Year < tempDateTimer_B.Year)
                        {
                            tempObj = _testDataArray[i];
                            _testDataArray[i] = _testDataArray[j];
                            _testDataArray[j] = tempObj;
                        }
                        else if (tempDateTimer_A.Year == tempDateTimer_B.Year)
                        {
                            if (tempDateTimer_A.Month < tempDateTimer_B.Month)
                            {
                                tempObj = _testDataArray[i];
                                _testDataArray[i] = _testDataArray[j];
                                _testDataArray[j] = tempObj;
                            }
                            else if (tempDateTimer_A.Month == tempDateTimer_B.Month)
                            {
                                if (tempDateTimer_A.Day < tempDateTimer_B.Day)
                                {
                                    tempObj = _testDataArray[i];
                                    _testDataArray[i] = _testDataArray[j];
                                    _testDataArray[j] = tempObj;
                                }
                                else if (tempDateTimer_A.Day == tempDateTimer_B.Day)
                                {
                                    if (tempDateTimer_A.Hour < tempDateTimer_B.Hour)
                                    {
                                        tempObj = _testDataArray[i];
                                        _testDataArray[i] = _testDataArray[j];
                                        _testDataArray[j] = tempObj;
                                    }
                                    else if (tempDateTimer_A.Hour == tempDateTimer_B.Hour)
                                    {
                                        if (tempDateTimer_A.Minute < tempDateTimer_B.Minute)
                                        {
                                            tempObj = _testDataArray[i];
                                            _testDataArray[i] = _testDataArray[j];
                                            _testDataArray[j] = tempObj;
                                        }
                                        else if (tempDateTimer_A.Minute == tempDateTimer_B.Minute)
                                        {
                                            if (tempDateTimer_A.Second < tempDateTimer_B.Second)
                                            {
                                                tempObj = _testDataArray[i];
                                                _testDataArray[i] = _testDataArray[j];
                                                _testDataArray[j] = tempObj;
                                            }
                                        }
                                    }
                                }
                            }      
                        }
                    }
                }
                for (int i = 0; i < _testDataArray.Length; i++)
                {
                    TestSortTempObject data = _testDataArray[i];
					GameObject hDataItem = GameObject.Instantiate(Resources.Load("Pad/UI/HistoryList/TestHisDataItem") as GameObject) as GameObject;
                    if (hDataItem != null)
                    {
						TestDataUIItem testDataUIItem = Common.GetComponet<TestDataUIItem>(hDataItem);

                        testDataUIItem.init(data, this.gameObject);

                        // TryParse always writes its out argument, so on failure the name is built
                        // from DateTime.MinValue and the Today initializer is not used.
                        DateTime _dateTime = DateTime.Today;
                        DateTime.TryParse(data.date, out _dateTime);
                        // Name fields are inverted (10000-Year, 12-Month, 31-Day, 24-Hour), so an
                        // ascending name sort puts newer days first; day 20 gives 11 and day 5
                        // gives 26, so day 20 sorts ahead. Hour is zero here, so the repeated {3}
                        // writes 24 twice, and the two random products only make names differ
                        // between groups from the same day.
                        testDataUIItem.gameObject.name = string.Format("{0:D5}-{1:D2}-{2:D2}-{3:D2}-{3:D2}-{4:D2}-{5:D2}item", 10000 - _dateTime.Year, 12 - _dateTime.Month, 31 - _dateTime.Day, 24 - _dateTime.Hour, UnityEngine.Random.Range(0, 40) * UnityEngine.Random.Range(5, 40), UnityEngine.Random.Range(2, 89) * UnityEngine.Random.Range(-52, 410));

                        testDataItemList.Add(testDataUIItem);
                        
						Common.AddChildRecTransform(grid.GetComponent<RectTransform>(),testDataUIItem.GetComponent<RectTransform>());
                        // Same batching as the hit list, but the first batch runs through index 6
                        // and only ReOrderHistoryTestDataList is called, since test rows are
                        // already named.
                        if (i == 6)
                        {
                            ReOrderHistoryTestDataList();
                        }
                        else if (i > 6)
                        {
                            yield return null;
                        }
                    }
                }
                ReOrderHistoryTestDataList();
            }
            else if (_openDataType == OpenDataType.Blank)
            {
                // Blank records use the swing title and the same hit row prefab and are built as
                // in the Swing branch, but from BlankConfigDataList.
                swingDataTitleObj.gameObject.SetActive(true);
                screensDataTitleObj.gameObject.SetActive(false);
                hitItemList.Clear();
				Common.ClearChildren(grid);
                List<HitConfigData> _swingDataList = DataManager.Instance.BlankConfigDataList;
                HitConfigData[] _swingDataArray = SortHistoryDataList(_swingDataList);
                for (int i = 0; i < _swingDataArray.Length; i++)
                {
                    for (int j = i; j < _swingDataArray.Length; j++)
                    {
                        if (_swingDataArray[i].swingDataCreateTime < _swingDataArray[j].swingDataCreateTime)
                        {
                            HitConfigData tempHitConfitData = _swingDataArray[i];
                            _swingDataArray[i] = _swingDataArray[j];
                            _swingDataArray[j] = tempHitConfitData;
                        }
                    }
                }
                for (int i = 0; i < _swingDataArray.Length; i++)
                {
                    HitConfigData data = _swingDataArray[i];
                    if (data.swingVersion.state == SyncDataProcesState.DELETE)
                        continue;
					GameObject hDataItem = GameObject.Instantiate(Resources.Load("Pad/UI/HistoryList/HisDataItem") as GameObject) as GameObject;
                    if (hDataItem != null)
                    {
						HitDataUIItem hitDataUIItem = Common.GetComponet<HitDataUIItem>(hDataItem);
                        hitDataUIItem.init(data, this.gameObject);

                        DateTime time = data.time;

                        if (sortType == SortType.Time)
                        {
                            hitDataUIItem.gameObject.name = hitDataUIItem.getTimeStr;
                        }
                        else if (sortType == SortType.Name)
                        {
                            hitDataUIItem.gameObject.name = hitDataUIItem.getPalyerNameStr;
                        }
                        else if (sortType == SortType.Club)
                        {
                            hitDataUIItem.gameObject.name = hitDataUIItem.getClubStr;
                        }

                        hitItemList.Add(hitDataUIItem);
						Common.AddChild(grid.GetComponent<RectTransform>(),hitDataUIItem.GetComponent<RectTransform>());

                        if (i == 5)
                        {
                            RefreshListByName();
                            ReOrderHistoryDataList();
                        }
                        else if (i > 5)
                        {
                            yield return null;
                        }
                    }
                }
                RefreshListByName();
                ReOrderHistoryDataList();
            }
        }

        /// <summary>
        /// Entry point for every rebuild; stopping the previous coroutine first means a rebuild
        /// requested mid-build replaces the running one instead of running alongside it.
        /// </summary>
        public void Refreash()
        {
            if (refreashRoutine != null)
            {
                StopCoroutine(refreashRoutine);
            }
            refreashRoutine = StartCoroutine(RefreashIE());
        }

        /// <summary>
        /// Orders active test rows by GameObject name using string.CompareTo, which is
        /// culture-sensitive, and sets sibling indices to match. It stripes even rows ItemNormal
        /// and odd rows InnerColor, and highlights the row whose username and date equal
        /// LastOpenScreenData. Every active grid child must carry a TestDataUIItem.
        /// </summary>
        public void ReOrderHistoryTestDataList()
        {
			List<Transform> TempList = getChilidList(grid.gameObject.transform);
            TempList.Sort(delegate(Transform t1, Transform t2) { return t1.gameObject.name.ToString().CompareTo(t2.gameObject.name.ToString()); });
            for (int i = 0; i < TempList.Count; i++)
            {
                TempList[i].transform.SetSiblingIndex(i);
                if (i % 2 == 0)
                {
                    TempList[i].gameObject.GetComponent<TestDataUIItem>().BackGroundUI.color = GetColorFromExcel("PopWnd.HistoryListWindow.ItemNormal");
                }
                else
                {
                    TempList[i].gameObject.GetComponent<TestDataUIItem>().BackGroundUI.color = GetColorFromExcel("Common.PopWndUI.InnerColor");
                }
                if (MonoSingleton<MainUIContext>.Instance.LastOpenScreenData != null && TempList[i].gameObject.GetComponent<TestDataUIItem>().data.username == MonoSingleton<MainUIContext>.Instance.LastOpenScreenData.username
                    && TempList[i].gameObject.GetComponent<TestDataUIItem>().data.date == MonoSingleton<MainUIContext>.Instance.LastOpenScreenData.date)
                {
                    TempList[i].gameObject.GetComponent<TestDataUIItem>().setLastOpenedHighLight(true);
                }
                else
                {
                    TempList[i].gameObject.GetComponent<TestDataUIItem>().setLastOpenedHighLight(false);
                }
            }
        }

        /// <summary>
        /// Hit-row counterpart of ReOrderHistoryTestDataList, with the stripe colours swapped (even
        /// rows InnerColor) and the highlight keyed on the swingVersion.id of LastOpenBlankData;
        /// every active grid child must carry a HitDataUIItem.
        /// </summary>
        public void ReOrderHistoryDataList()
        {
			List<Transform> TempList =getChilidList(grid.gameObject.transform);
            TempList.Sort(delegate(Transform t1, Transform t2) { return t1.gameObject.name.ToString().CompareTo(t2.gameObject.name.ToString()); });
            for (int i = 0; i < TempList.Count; i++)
            {
                TempList[i].transform.SetSiblingIndex(i);
                if (i % 2 == 0)
                {
                    TempList[i].gameObject.GetComponent<HitDataUIItem>().BackGroundUI.color = GetColorFromExcel("Common.PopWndUI.InnerColor");
                }
                else
                {
                    TempList[i].gameObject.GetComponent<HitDataUIItem>().BackGroundUI.color = GetColorFromExcel("PopWnd.HistoryListWindow.ItemNormal");
                }
                if (MonoSingleton<MainUIContext>.Instance.LastOpenBlankData != null && TempList[i].gameObject.GetComponent<HitDataUIItem>().data.swingVersion.id == MonoSingleton<MainUIContext>.Instance.LastOpenBlankData.swingVersion.id)
                {
                    TempList[i].gameObject.GetComponent<HitDataUIItem>().setLastOpenedHighLight(true);
                }
                else
                {
                    TempList[i].gameObject.GetComponent<HitDataUIItem>().setLastOpenedHighLight(false);
                }
            }
        }

        /// <summary>
        /// Reads a skin entry as four 0-255 floats (red, green, blue, alpha) and scales each to
        /// 0-1; for example 255, 128, 0, 255 gives (1, 0.502, 0, 1). An entry with fewer than four
        /// values throws when indexed.
        /// </summary>
        public Color GetColorFromExcel(string str)
        {
            List<float> cc = SkinManager.instance.GetValue(str);
            return new Color(cc[0] / 255, cc[1] / 255, cc[2] / 255, cc[3] / 255);
        }
        /// <summary>
        /// Renames every active hit row from sortType, sorts the rows by name and restripes them,
        /// but leaves the last-opened highlight alone; RefreashIE follows it with
        /// ReOrderHistoryDataList for that. It requires a HitDataUIItem on each active child, so it
        /// fits only the swing and blank lists.
        /// </summary>
        private void RefreshListByName()
        {
			List<Transform> TempList = getChilidList(grid.gameObject.transform);
            for (int i = 0; i < TempList.Count; i++)
            {
                HitDataUIItem hitDataUIItem = TempList[i].gameObject.GetComponent<HitDataUIItem>();
                if (sortType == SortType.Time)
                {
                    hitDataUIItem.gameObject.name = hitDataUIItem.getTimeStr;
                }
                else if (sortType == SortType.Name)
                {
                    hitDataUIItem.gameObject.name = hitDataUIItem.getPalyerNameStr;
                }
                else if (sortType == SortType.Club)
                {
                    hitDataUIItem.gameObject.name = hitDataUIItem.getClubStr;
                }
            }
            // List.Sort is not stable, so rows with equal names, such as two shots by the same
            // player under Name sort, can come out in either order.
            TempList.Sort(delegate(Transform t1, Transform t2) { return t1.gameObject.name.ToString().CompareTo(t2.gameObject.name.ToString()); });
            for (int i = 0; i < TempList.Count; i++)
            {
                TempList[i].transform.SetSiblingIndex(i);
                if (i % 2 == 0)
                {
                    TempList[i].gameObject.GetComponent<HitDataUIItem>().BackGroundUI.color = GetColorFromExcel("Common.PopWndUI.InnerColor");
                }
                else
                {
                    TempList[i].gameObject.GetComponent<HitDataUIItem>().BackGroundUI.color = GetColorFromExcel("PopWnd.HistoryListWindow.ItemNormal");
                }
            }
        }

        /// <summary>
        /// Copies the list so the caller's DataManager list keeps its order, then for each slot i
        /// swaps in any later record whose time is greater or equal, leaving the copy newest first.
        /// Equal times are swapped too, so records with the same time change places as the pass
        /// moves on.
        /// </summary>
        private HitConfigData[] SortHistoryDataList(List<HitConfigData> _swingDataList)
        {
            List<HitConfigData> _configList = new List<HitConfigData>(_swingDataList);
            for (int i = 0; i < _configList.Count; i++)
            {
                HitConfigData temp = _configList[i];
                for (int j = i; j < _configList.Count; j++)
                {
                    DateTime _timeJ = _configList[j].time;
                    DateTime _timeI = _configList[i].time;    
                    if (_timeJ >= _timeI)
                    {
                        temp = _configList[j];
                        _configList[j] = _configList[i];
                        _configList[i] = temp;
                    }
                }
            }
            return _configList.ToArray();
        }

        #region SaleList
        
        /// <summary>
        /// Keeps the selection in line with the toggle: off and listed removes the row, on and
        /// unlisted adds it, and any other case does nothing, so the list never holds a row twice.
        /// </summary>
        public void AddSelectList(HitDataUIItem item)
        {
            if (!item.selectToggle.isOn && selectItemList.Contains(item))
            {
                selectItemList.Remove(item);
                return; 
            }
            if (!selectItemList.Contains(item) && item.selectToggle.isOn)
            {
                selectItemList.Add(item);
            }
        }
        #endregion
         

        /// <summary>
        /// Returns only children active in the hierarchy, in sibling order; inactive rows, such as
        /// one deactivated just before Destroy, are left out of every sort and stripe pass.
        /// </summary>
        public List<Transform> getChilidList(Transform parent)
        {
            List<Transform> list = new List<Transform>();
            foreach (Transform child in parent) {
                if (child.gameObject.activeInHierarchy) {
                    list.Add (child);
                }
            }
            return list;
        }

        /// <summary>
        /// Sort-header toggle handler: the first character of the toggle's GameObject name picks
        /// the key (1 name, 2 time, 3 club), and the hit rows are renamed and resorted. When on,
        /// the header text and its Sort child icon are highlighted and shown; when off, the text is
        /// recoloured and the icon hidden. A name starting with any other character only changes
        /// the header's look.
        /// </summary>
        public void RefreshDataList(GameObject go) 
        {
            bool isSelect = go.GetComponent<Toggle>().isOn;
            if (isSelect)
            {
                if (go.name.StartsWith("1"))
                {
                    sortType = SortType.Name; 
                    RefreshListByName();
                }
                else if (go.name.StartsWith("2"))
                {
                    sortType = SortType.Time;
                    RefreshListByName();
                }
                else if (go.name.StartsWith("3"))
                {
                    sortType = SortType.Club;
                    RefreshListByName();
                }
                go.GetComponent<Text>().color = GetColorFromExcel("PopWnd.HistoryListWindow.TitleHighLight");
                go.gameObject.transform.FindChild("Sort").gameObject.GetComponent<Image>().color = GetColorFromExcel("PopWnd.HistoryListWindow.TitleHighLight");
                go.transform.FindChild("Sort").gameObject.GetComponent<Image>().enabled = true;
            }
            else
            {
                go.GetComponent<Text>().color = GetColorFromExcel("PopWnd.HistoryListWindow.Title");
                go.transform.FindChild("Sort").gameObject.GetComponent<Image>().enabled = false;
            }
        } 
    }
}
