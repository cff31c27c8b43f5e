/*
 * Shows recorded swing sessions grouped by player: players sorted by name on one side, and the
 * selected player's swings on the other, filtered by date range, radar type and club. OnEnable
 * picks the regular or tour record list from the current person or the last opened record.
 * RefresWnd then groups the records by owner name into dic, rebuilds both lists from pooled
 * prefabs and syncs the tab toggles. Dropdown and calendar callbacks change the filter state and
 * rebuild only the swing list. An edit mode (delete, export, import) shows check toggles on rows.
 * Confirming collects the checked records into _deleteList and then deletes their folders, exports
 * them or runs an import, and afterwards regroups the lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using zalroVex.Data;
using UnityEngine.UI;
using ALROVO;
using DG.Tweening;
using Client.Skin;
using Client.Language;
using zalroVex.Utls;
using Client.Utils;
using UnityEngine.EventSystems;
using Ionic.Zip;

namespace zalroVex.UI.Pad
{
    public class HistoryListControllerSwing : MonoBehaviour
    {
        /// <summary>
        /// Row model for one player. It holds the display name, whether the search filter currently
        /// shows the row, and the first character of Utils.GetSpellCode for the name, which is used
        /// as the index-letter header.
        /// </summary>
        private class PlayerNameShowInternal
        {
            public string name;
            public HitConfigData configData;
            public bool isShowItem;
            public bool isShowHeadTitle;
            public char CapitalAlphabet;
            public PlayerNameShowInternal(string name, bool isShowItem, bool isShowHeadTitle)
            {
                this.name = name;
                this.isShowItem = isShowItem;
                this.isShowHeadTitle = isShowHeadTitle;
                // Indexes [0], so GetSpellCode must return a non-empty string for every name, or
                // building the row throws and GenerateStudentGroup fails partway.
                this.CapitalAlphabet = Utils.GetSpellCode(name)[0];
            }
        }
        /// <summary>
        /// Maps each player display name to that player's non-deleted records from _swingDataList.
        /// GenerateStudentGroup rebuilds it, and its keys are exactly the names in PlayerListName.
        /// The swing list and DeleteAllCheckSwingData look up records through it.
        /// </summary>
        Dictionary<string, List<HitConfigData>> dic = new Dictionary<string, List<HitConfigData>>();
        /// <summary>
        /// One entry per distinct key of dic, in first-seen order until RefreshUILayoutPlayerName
        /// sorts it by name.
        /// </summary>
        List<PlayerNameShowInternal> PlayerListName = new List<PlayerNameShowInternal>();
        /// <summary>
        /// Calendar day (time of day dropped) of every record of the selected player, whether
        /// filtered out or not; refilled on each swing list rebuild.
        /// </summary>
        List<DateTime> CurrentSwingListDate = new List<DateTime>();

        /// <summary>
        /// Always points at one of two DataManager lists, regular or tour. RefresWnd compares it by
        /// reference to decide which tab toggle to turn on.
        /// </summary>
        List<HitConfigData> _swingDataList;
        public string currentSelectName = string.Empty;
        public DateTime CalendarStartTime;
        public DateTime CalendarEndTime;
        public RectTransform PlayerContent;
        public GameObject itemPlayerPrefab;
        public GameObject SwingHitDataPrefab;
        public RectTransform SwingContent;
        private List<DropDownListItem> clubScreenList = new List<DropDownListItem>();
        private List<DropDownListItem> RadarScreenList = new List<DropDownListItem>();
        public bool LastOpenSwingTab = true;
        /// <summary>
        /// Every record of the selected player, mapped to whether it passes the date, radar and
        /// club filters. The club and radar dropdowns read its keys to enable the entries that
        /// actually occur in the data.
        /// </summary>
        Dictionary<HitConfigData, bool> CurrentSelectUserAllSwingsDic = new Dictionary<HitConfigData, bool>();

        public Dictionary<string, bool> ScreenClubDicGlobal = new Dictionary<string, bool>();
        public Dictionary<string, bool> ScreenRadarDicGlobal = new Dictionary<string, bool>();

        [SerializeField]
        public Image TrackManIcon;
        [SerializeField]
        public Image FlightScopeIcon;
        [SerializeField]
        public Image NoneRadar;
        [SerializeField]
        public EToggleB SwingTabTog;
        [SerializeField]
        public EToggleB TourSwingTabTog;
        
        public HistoryDataEdit historyDataEdit;
        public HLSPlayerItem CurrentSelectHLSPlayerItem;

        public InputField selectPlayerNameIpt;
        public Text SelectPlayerTitleText;
        public Image SelectSearchIcon;
        public Image SelectSearchCancel;
        
        /// <summary>
        /// Created anew in every OnEnable. Each refresh returns all rows of its content to the pool
        /// before drawing, so rows are reused rather than destroyed.
        /// </summary>
        ResourcePool PlayerItemListPool;
        ResourcePool SwingItemListPool;
        /// <summary>
        /// 0 while waiting for a range start date, 1 while waiting for an end date; see
        /// ECalendarCallBack.
        /// </summary>
        int SelectCalendarState = 0;
        public string CalendarShowStr = string.Empty;
        public string firstStateStr = string.Empty;
        public GameObject clubSortBtn;


        void Start()
        {
            // IniScreenList is called only here, so the club filter entries are added once per
            // component instance; a second call would append duplicates.
            _swingDataList = DataManager.Instance.HitConfigDataList;			
            IniScreenList();

            // Requires a direct child named "Shadow" that carries a ShadowButton; otherwise the
            // chained calls throw.
            transform.FindChild("Shadow").gameObject.GetComponent<ShadowButton>().isDestroy = false;
            Client.Utils.MonoSingleton<WindowMod>.Instance.InitWnd();
        }

        /// <summary>
        /// Runs each time the window is shown. The data source must be chosen before RefresWnd,
        /// because RefresWnd picks the active tab by comparing _swingDataList with the regular
        /// list.
        /// </summary>
        void OnEnable()
        {
            _swingDataList = DataManager.Instance.HitConfigDataList;			
            PlayerItemListPool = new ResourcePool(this.itemPlayerPrefab);
            SwingItemListPool = new ResourcePool(this.SwingHitDataPrefab);
            
            SelectSwingDataList();
            RefresWnd();
        }
        /// <summary>
        /// The order matters. GenerateStudentGroup fills dic and PlayerListName. The player list
        /// then settles currentSelectName to a listed name. The swing list reads both, and finally
        /// the edit toolbar is set up for the chosen tab.
        /// </summary>
        private void RefresWnd()
        {
            // Reference comparison: any list other than the regular one selects the tour tab, and
            // the toggle is set through SetValueNotCallBack.
            if (_swingDataList == DataManager.Instance.HitConfigDataList)
            {
                LastOpenSwingTab = true;
                SwingTabTog.SetValueNotCallBack(true);

            }
            else
            {
                LastOpenSwingTab = false;
                TourSwingTabTog.SetValueNotCallBack(true);
            }
            GenerateStudentGroup();
            this.RefreshUILayoutPlayerName();
            this.RefreshUILayoutSwingData();
            
            InitializeDeleteLogic();
        }

        /// <summary>
        /// Chooses the list in priority order: the current person's open record, then
        /// MainUIContext's last opened record, then the tab remembered in LastOpenSwingTab. In the
        /// first two cases, the owner of that record becomes the preselected player. In the last
        /// case, the name is cleared so RefreshUILayoutPlayerName picks the first name
        /// alphabetically.
        /// </summary>
        private void SelectSwingDataList()
        {
            if (PeopleMag.Instance.GetCurrentPeople() != null && PeopleMag.Instance.GetCurrentPeople().CurrentHitConfigData != null)
            {
                if (PeopleMag.Instance.GetCurrentPeople().CurrentHitConfigData.isTourSwing)
                {
                    _swingDataList = DataManager.Instance.TourSwinghitConfigDataList;
                }
                else
                {
                    _swingDataList = DataManager.Instance.HitConfigDataList;
                }
                currentSelectName = getHitConfigName(PeopleMag.Instance.GetCurrentPeople().CurrentHitConfigData);
            }
            else if (Client.Utils.MonoSingleton<MainUIContext>.Instance.LastOpenHitConfigData != null)
            {

                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.LastOpenHitConfigData.isTourSwing)
                {
                    _swingDataList = DataManager.Instance.TourSwinghitConfigDataList;
                }
                else
                {
                    _swingDataList = DataManager.Instance.HitConfigDataList;
                }
                currentSelectName = getHitConfigName(Client.Utils.MonoSingleton<MainUIContext>.Instance.LastOpenHitConfigData);
            }
            else
            {
                currentSelectName = string.Empty;
                if (LastOpenSwingTab)
                {
                    _swingDataList = DataManager.Instance.HitConfigDataList;
                }
                else
                {
                    _swingDataList = DataManager.Instance.TourSwinghitConfigDataList;
                }
            }

        }

        /// <summary>
        /// Builds the club filter entries from localized names, all shown by default.
        /// ScreenClubSwingData and OnclickClubSort match these names against GetCurrentClubName, so
        /// a record whose club name matches no entry is never hidden by the club filter.
        /// </summary>
        public void IniScreenList()
        {
            clubScreenList.Add(new DropDownListItem(LocalLanguage.instance.GetValue("PopWnd.SelectClub.1Wood", "Error Language!"), true, 0));
            clubScreenList.Add(new DropDownListItem(LocalLanguage.instance.GetValue("PopWnd.SelectClub.3Wood", "Error Language!"), true, 0));
            clubScreenList.Add(new DropDownListItem(LocalLanguage.instance.GetValue("PopWnd.SelectClub.1HyBrid", "Error Language!"), true, 1));
            clubScreenList.Add(new DropDownListItem(LocalLanguage.instance.GetValue("PopWnd.SelectClub.3Iron", "Error Language!"), true, 2));
            clubScreenList.Add(new DropDownListItem(LocalLanguage.instance.GetValue("PopWnd.SelectClub.4Iron", "Error Language!"), true, 2));
            clubScreenList.Add(new DropDownListItem(LocalLanguage.instance.GetValue("PopWnd.SelectClub.5Iron", "Error Language!"), true, 2));
            clubScreenList.Add(new DropDownListItem(LocalLanguage.instance.GetValue("PopWnd.SelectClub.6Iron", "Error Language!"), true, 2));
            clubScreenList.Add(new DropDownListItem(LocalLanguage.instance.GetValue("PopWnd.SelectClub.7Iron", "Error Language!"), true, 2));
            clubScreenList.Add(new DropDownListItem(LocalLanguage.instance.GetValue("PopWnd.SelectClub.8Iron", "Error Language!"), true, 2));
            clubScreenList.Add(new DropDownListItem(LocalLanguage.instance.GetValue("PopWnd.SelectClub.9Iron", "Error Language!"), true, 2));
            clubScreenList.Add(new DropDownListItem(LocalLanguage.instance.GetValue("PopWnd.SelectClub.1Wedge", "Error Language!"), true, 2));
            clubScreenList.Add(new DropDownListItem(LocalLanguage.instance.GetValue("PopWnd.SelectClub.2Wedge", "Error Language!"), true, 3));

        }

        /// <summary>
        /// Called on player change. Club entries become disabled and shown again, and radar entries
        /// become disabled. Opening a dropdown later re-enables only the entries present in the new
        /// player's records.
        /// </summary>
        public void RestIniScreenList()
        {
            for (int i = 0; i < clubScreenList.Count; ++i)
            {
                clubScreenList[i].isEnable = false;
                clubScreenList[i].isShowItem = true;
            }

            for (int i = 0; i < RadarScreenList.Count; ++i)
            {
                RadarScreenList[i].isEnable = false;
				clubScreenList[i].isShowItem = true;
            }
        }

        /// <summary>
        /// Groups records by owner display name. Null records and records whose swingVersion state
        /// is DELETE are skipped, which is how records marked by deleteSwingList disappear on the
        /// next regroup. Example: records A(Ann), B(Bob), C(Ann) give dic {Ann:[A,C], Bob:[B]} and
        /// PlayerListName [Ann, Bob]. A null list returns before clearing, so the previous groups
        /// stay.
        /// </summary>
        private void GenerateStudentGroup()
        {
            if (_swingDataList == null)
            {
                return;
            }
            dic.Clear();
            PlayerListName.Clear();
            for (int i = 0; i < _swingDataList.Count; i++)
            {
                HitConfigData configTanget = _swingDataList[i];
                if (configTanget == null) continue;
                string userName = getHitConfigName(configTanget);
				if (configTanget.swingVersion.state == SyncDataProcesState.DELETE)
                {
                    continue;
                }
                if (dic.ContainsKey(userName))
                {
                    dic[userName].Add(configTanget);
                }
                else
                {
                    dic.Add(userName, new List<HitConfigData>() { configTanget });
                    // Every new entry starts visible, so a regroup drops any name search shown in
                    // the input until the user types again.
                    PlayerListName.Add(new PlayerNameShowInternal(userName, true, true));
                }
            }
        }
        /// <summary>
        /// Sorts names with string.CompareTo and makes currentSelectName a listed name, falling
        /// back to the first. It then draws only the rows whose isShowItem is set. The index letter
        /// appears on the first drawn row of each letter and is blanked on the ones after it.
        /// Example: Adam, Alice, Ben gives "A" on Adam, an empty letter on Alice and "B" on Ben.
        /// </summary>
        private void RefreshUILayoutPlayerName()
        {
            PlayerItemListPool.returnAllChild(this.PlayerContent);
            Dictionary<string, bool> dic = new Dictionary<string, bool>();
            PlayerListName.Sort(delegate (PlayerNameShowInternal t1, PlayerNameShowInternal t2)
            {
                return t1.name.CompareTo(t2.name);
            });
            // An empty selection takes the first name. A selection not in the list (for example
            // after switching tabs or deleting a player) is replaced below. With no players, the
            // name is left as it is.
            if (currentSelectName == string.Empty && PlayerListName.Count > 0)
            {
                currentSelectName = PlayerListName[0].name;
            }
            if (!string.IsNullOrEmpty(currentSelectName))
            {
                bool bExist = false;
                for (int i = 0; i < PlayerListName.Count; i++)
                {
                    if (PlayerListName[i].name == currentSelectName)
                    {
                        bExist = true;
                        break;
                    }
                }
                if (!bExist && PlayerListName.Count > 0)
                {
                    currentSelectName = PlayerListName[0].name;
                }
            }
            for (int i = 0; i < PlayerListName.Count; i++)
            {
                if (PlayerListName[i].isShowItem)
                {
                    GameObject ob = PlayerItemListPool.getPrefab;
					ob.transform.SetParent(this.PlayerContent);
					ob.transform.localScale = Vector3.one;
                    ob.GetComponent<HLSPlayerItem>().Initialization(PlayerListName[i].name, this);
                    ob.SetActive(true);

                    if (!dic.ContainsKey(PlayerListName[i].CapitalAlphabet.ToString()))
                    {
                        ob.GetComponent<HLSPlayerItem>().capitalAlbet.text = PlayerListName[i].CapitalAlphabet.ToString();
                        dic.Add(PlayerListName[i].CapitalAlphabet.ToString(), true);
                    }
                    else
                    {
                        ob.GetComponent<HLSPlayerItem>().capitalAlbet.text = string.Empty;
                        dic[PlayerListName[i].CapitalAlphabet.ToString()] = false;
                    }
					// Keeps the child order in line with the sorted list order.
					ob.transform.SetSiblingIndex(i);
                }
            }

            // Highlighting and striping run after all rows are placed, because
            // RefreshAllPlayerItemBG walks PlayerContent's children in order.
            RefreshAllPlayerItemBG();
            dic.Clear();
            if (this.PlayerContent.gameObject.GetComponent<ALROVO.EVerticalLayout>() != null)
            {
                this.PlayerContent.gameObject.GetComponent<ALROVO.EVerticalLayout>().RestLayout();
            }
        }

        /// <summary>
        /// Rebuilds the swing rows for currentSelectName. If the name is not in dic, it takes
        /// whichever key dic enumerates first. It then computes the filter map and sorts the
        /// passing records by time: newest first by default, while OnClickDateSelect passes its
        /// toggle state. With an empty dic it only clears the rows and leaves
        /// CurrentSelectUserAllSwingsDic as it was.
        /// </summary>
        private void RefreshUILayoutSwingData(bool isDescending=true)
        {
            SwingItemListPool.returnAllChild(this.SwingContent);
            if (dic.Count == 0)
            {
                return;
            }

            try
            {
                if (!dic.ContainsKey(currentSelectName))
                {
                    // Dictionary enumeration order is not alphabetical by contract, so this
                    // fallback can differ from the first name of the sorted player list.
                    foreach (KeyValuePair<string, List<HitConfigData>> kvp in dic)
                    {
                        currentSelectName = kvp.Key;
                        break;
                    }
                }
                if (dic.ContainsKey(currentSelectName))
                {
                    CurrentSelectUserAllSwingsDic = InitializationShowList(dic[currentSelectName]);
                }
            }
            catch (Exception e)
            {
                // On an exception, CurrentSelectUserAllSwingsDic keeps its previous contents, and
                // those records are what gets drawn below.
                Debug.Log(string.Empty + e.ToString());
            }
            CurrentSwingListDate.Clear();

            // Only records flagged true become rows, while CurrentSwingListDate gets a day for
            // every record of the player.
            List<HitConfigData> tempList = new List<HitConfigData>();
            foreach (var item in CurrentSelectUserAllSwingsDic)
            {
                if (item.Value)
                {
                    tempList.Add(item.Key);
                }
                CurrentSwingListDate.Add(new DateTime(item.Key.time.Year, item.Key.time.Month, item.Key.time.Day));
            }
            
            // Example: times 10:00, 12:00 and 11:00 are ordered 12:00, 11:00, 10:00 when
            // descending, and the reverse otherwise.
            tempList.Sort(delegate(HitConfigData h1, HitConfigData h2) {
                if (isDescending)
                {
                    return h2.time.CompareTo(h1.time);
                }
                return h1.time.CompareTo(h2.time);
            });
            for (int i = 0; i < tempList.Count; i++)
            {
                GameObject ob = SwingItemListPool.getPrefab;
				ob.transform.SetParent(this.SwingContent);
				ob.transform.localScale = Vector3.one;
                ob.GetComponent<HLSSwingData>().Initialization(tempList[i],this,swingHistroyModel);
                ob.SetActive(true);
                ob.transform.SetSiblingIndex(i);
                // Even rows get LeftBg and odd rows rightBg. The player list uses the opposite
                // mapping for even and odd rows.
                if (i % 2 == 0)
                {
                    ob.GetComponent<HLSSwingData>().shadaBg.color = GetColorFromExcel("HistoryListSort.LeftBg");
                }
                else
                {
                    ob.GetComponent<HLSSwingData>().shadaBg.color = GetColorFromExcel("HistoryListSort.rightBg");
                }
            }
            RefreshAllSwingBg();
            SwingContent.gameObject.GetComponent<ALROVO.EVerticalLayout>().RestLayout();
        }

        /// <summary>
        /// Builds the visibility flag for each record, trying the date, radar and club filters in
        /// that order and stopping at the first that hides it. The date filter applies only when
        /// both ends are set, and it keeps start &lt;= time &lt;= end + 1 day, so the whole end day
        /// counts. Example: start day 3 00:00, end day 5 00:00 shows day 5 18:00 and hides day 2
        /// 23:00. The same record listed twice makes Add throw, which the caller catches.
        /// </summary>
        private Dictionary<HitConfigData, bool> InitializationShowList(List<HitConfigData> _tempHitDataConfigList)
        {
            Dictionary<HitConfigData, bool> ShowHitConfigDics = new Dictionary<HitConfigData, bool>();
            for (int i = 0; i < _tempHitDataConfigList.Count; i++)
            {
                RadarType type = _tempHitDataConfigList[i].radarType;
                if (type == RadarType.Calculate)
                {
                    type = RadarType.none;
                }
                string ClubName = _tempHitDataConfigList[i].userInfo.bagInfo.GetCurrentClubName();
                DateTime time = _tempHitDataConfigList[i].time;
                bool isShowItem = true;
                // default(DateTime) means "not picked"; InitializeCalendar resets both ends to it.
                if (CalendarStartTime != default(DateTime))
                {
                    if (CalendarEndTime != default(DateTime))
                    {
                        if (time < CalendarStartTime)
                        {
                            isShowItem = false;
                        }
                        if (time > CalendarEndTime.AddDays(1))
                        {
                            isShowItem = false;
                        }
                    }
                }
                if (isShowItem)
                {
                    isShowItem = ScreenRadarSwingData(type);
                }
                if (isShowItem)
                {
                    isShowItem = ScreenClubSwingData(ClubName);
                }
                ShowHitConfigDics.Add(_tempHitDataConfigList[i], isShowItem);
            }
            return ShowHitConfigDics;
        }

        /// <summary>
        /// The first radar entry whose name equals the record type's display name decides. No
        /// match, or an empty RadarScreenList, keeps the record.
        /// </summary>
        private bool ScreenRadarSwingData(RadarType type)
        {
            for (int i = 0; i < RadarScreenList.Count; i++)
            {
                if (RadarScreenList[i].name == getRadarNameByType(type))
                {
                    return RadarScreenList[i].isShowItem;
                }
            }

            return true;
        }

        /// <summary>
        /// Same rule as the radar filter: the first club entry with an equal name decides, and an
        /// unknown club is kept.
        /// </summary>
        private bool ScreenClubSwingData(string ClubName)
        {
            for (int i = 0; i < clubScreenList.Count; i++)
            {
                if (clubScreenList[i].name == ClubName)
                {
                    return clubScreenList[i].isShowItem;
                }
            }
            return true;
        }

        /// <summary>
        /// Marks the row whose displayed name equals currentSelectName as selected and stores it in
        /// CurrentSelectHLSPlayerItem for ExaminePlayerNameDeletTog. It also stripes rows by child
        /// position: even rows rightBg, odd rows LeftBg. Names are unique because they come from
        /// dic keys, so at most one row matches.
        /// </summary>
        private void RefreshAllPlayerItemBG()
        {
            int index = 0;
            foreach (Transform child in this.PlayerContent)
            {
                if (child.GetComponent<HLSPlayerItem>()._playerNameText.text == currentSelectName)
                {
                    child.GetComponent<HLSPlayerItem>().onOnclickToggleChange(true);
                    CurrentSelectHLSPlayerItem = child.GetComponent<HLSPlayerItem>();
                }
                else
                {
                    child.GetComponent<HLSPlayerItem>().onOnclickToggleChange(false);
                }
                if (index % 2 == 0)
                {
                    Color shadowColor = GetColorFromExcel("HistoryListSort.rightBg");
                    child.GetComponent<HLSPlayerItem>().shadeImag.color = shadowColor;
                }
                else
                {
                    Color shadowColor = GetColorFromExcel("HistoryListSort.LeftBg");
                    child.GetComponent<HLSPlayerItem>().shadeImag.color = shadowColor;
                }
                index++;
            }
        }

        /// <summary>
        /// SkinManager's value is read as four 0–255 components (R, G, B, A) and scaled to Unity's
        /// 0–1 range. Example: [255, 128, 0, 255] gives (1, 0.502, 0, 1). A missing key or fewer
        /// than four values throws inside the try, and black is returned instead.
        /// </summary>
        public Color GetColorFromExcel(string str)
        {
            try
            {
                List<float> Data = SkinManager.instance.GetValue(str);
                return new Color(Data[0] / 255f, Data[1] / 255f, Data[2] / 255f, Data[3] / 255f);
            }
            catch (Exception)
            {
                
            }

            return Color.black;
        }

        private void RefreshAllSwingBg()
        {
            foreach (Transform child in SwingContent)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    child.gameObject.GetComponent<HLSSwingData>().SetHightLight();
                }

            }    
        }

        /// <summary>
        /// This is the grouping key for dic and for row matching. The record's userInfo and its
        /// userBaseInfo must be non-null, or this throws.
        /// </summary>
        string getHitConfigName(HitConfigData config)
        {
            UserInfo userinfo = config.userInfo;
            return userinfo.userBaseInfo.getCurrentLanguageShowName();
        }
        
        /// <summary>
        /// Filters and the calendar range are reset before the rebuild, so the previous player's
        /// club, radar or date choices cannot hide the new player's swings.
        /// </summary>
        public void OnClickPlayerName(string name)
        {
            currentSelectName = name;
            RestIniScreenList();
            InitializeCalendar();
            RefreshUILayoutSwingData();
            RefreshAllPlayerItemBG();			
            InitializeDeleteLogic ();
            
        }

        public void OnClickCloseButton()
        {
            // Ignored while in delete, export or import mode, so the window stays open during an
            // edit.
            if (swingHistroyModel != SwingHistoryModel.normal) return;
            selectPlayerNameIpt.text = string.Empty;
            selectPlayerNameIpt.gameObject.GetComponent<Image>().enabled = false;
            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW_SWING, SHOW_EFFECT.NONE, false);
        }


        /// <summary>
        /// Case-insensitive substring search on player names via ToLower. Example: "al" matches
        /// both "Alice" and "Sal". Empty text restores every row and brings back the title and
        /// search icon. Only isShowItem changes, so the selection itself stays the same.
        /// </summary>
        public void OnclickSelectuserNameInput(string name)
        {
            SelectPlayerTitleText.gameObject.SetActive(false);
            SelectSearchIcon.gameObject.SetActive(false);
            SelectSearchCancel.gameObject.SetActive(true);
            selectPlayerNameIpt.gameObject.GetComponent<Image>().enabled = true;
            if (string.IsNullOrEmpty(name))
            {
                SelectPlayerTitleText.gameObject.SetActive(true);
                SelectSearchIcon.gameObject.SetActive(true);
                SelectSearchCancel.gameObject.SetActive(false);
                for (int i = 0; i < PlayerListName.Count; ++i)
                {
                    PlayerListName[i].isShowItem = true;
                }
                RefreshUILayoutPlayerName();
                return;
            }
            for (int i = 0; i < PlayerListName.Count; ++i)
            {
                if (PlayerListName[i].name.ToLower().Contains(name.ToLower()))
                {
                    PlayerListName[i].isShowItem = true;
                }
                else
                {
                    PlayerListName[i].isShowItem = false;
                }
            }
            RefreshUILayoutPlayerName();
        }

        public void OnClickSelectInput()
        {
            KeyBoardManager.instance.callKeyBoardBtn(true, this.selectPlayerNameIpt.gameObject);
        }

        /// <summary>
        /// When the input loses focus with empty text, it resets like a cancel. The input
        /// background is hidden either way.
        /// </summary>
        public void OnclickDesSelectuserNameInput()
        {
            if (string.IsNullOrEmpty(selectPlayerNameIpt.text))
            {
                OnClickSelectNameCancel();
            }
            selectPlayerNameIpt.gameObject.GetComponent<Image>().enabled = false;
        }

        public void OnClickSelectNameCancel()
        {
            SelectPlayerTitleText.gameObject.SetActive(true);
            selectPlayerNameIpt.text = string.Empty;
            SelectSearchIcon.gameObject.SetActive(true);
            SelectSearchCancel.gameObject.SetActive(false);
			for (int i = 0; i < PlayerListName.Count; ++i)
			{
				PlayerListName[i].isShowItem = true;
			}
            RefreshUILayoutPlayerName();
            selectPlayerNameIpt.gameObject.GetComponent<Image>().enabled = false;
        }

        /// <summary>
        /// The toggle's isOn maps to descending, so on means newest first.
        /// </summary>
        public void OnClickDateSelect(GameObject go)
        {
            RefreshUILayoutSwingData(go.GetComponent<EToggle>().isOn);
        }
        private void SetTitleHighlight(GameObject go)
        {
        }


        /// <summary>
        /// Reacts only to the toggle turning on. currentSelectName is kept, and
        /// RefreshUILayoutPlayerName replaces it if that player has no records in this list.
        /// </summary>
        public void OnClickAllSwing(bool isCheck)
        {
            if (!isCheck)return;
            _swingDataList = DataManager.Instance.HitConfigDataList;			
            RefresWnd();
            
        }

        public void OnClickTourSwing(bool isCheck)
        {
            if (!isCheck) return;
            _swingDataList = DataManager.Instance.TourSwinghitConfigDataList;

            RefresWnd();
        }

        /// <summary>
        /// Enables the club entries that occur in any of the selected player's records, including
        /// filtered-out ones. Entries are never disabled here; that happens in RestIniScreenList on
        /// player change. ID 1 routes checks in the dropdown back to the club list in
        /// DropDownChangeItemCallBack. The dropdown is moved under this window as its last child so
        /// it draws on top.
        /// </summary>
        public void OnclickClubSort(GameObject go)
        {
            if (go.GetComponent<EToggle>() == null)return;

            if (!go.GetComponent<EToggle>().isOn) return;
			
			ALROVO.EDropDown clubdropDown = go.gameObject.GetComponent<ALROVO.EDropDown>();

			if (CurrentSelectUserAllSwingsDic != null)
            {
                foreach (var item in CurrentSelectUserAllSwingsDic)
                {
					string ClubNameKey = item.Key.userInfo.bagInfo.GetCurrentClubName();
                    DropDownListItem listItem = GetItemByName(clubScreenList, ClubNameKey);
					if (listItem != null)
                    {
                        listItem.isEnable = true;
                    }
                }
            }

			Color normTextColor = GetColorFromExcel("HistoryListSort.CalendarNormTextColor");
			Color disableTextColor = GetColorFromExcel("HistoryListSort.CalendarDisableTextColor");
			Color normalColor = GetColorFromExcel("HistoryListSort.ClubIconNormalColor");
			Color disableColor = GetColorFromExcel("HistoryListSort.ClubIconDisableColor");
            clubdropDown.IniDropDown(clubScreenList, 1, DropDownChangeItemCallBack,normTextColor,disableTextColor,normalColor,disableColor);
            clubdropDown.gameObject.transform.SetParent(this.transform);
            clubdropDown.gameObject.transform.SetAsLastSibling();
        }

        private DropDownListItem GetItemByName(List<DropDownListItem> list, string key)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].name == key)
                {
                    return list[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Calculate and none share "None", which matches the remap done in InitializationShowList.
        /// Any other type gives an empty string, which finds no radar entry unless one is named
        /// empty.
        /// </summary>
        private string getRadarNameByType(RadarType type)
        {
            switch (type)
            {
                case RadarType.Calculate:
                case RadarType.none:
                    return "None";
                case RadarType.FilghtScope:
                    return "FlightScope";
                case RadarType.TrackMan:
                    return "TrackMan";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Same flow as the club dropdown, using the radar list and ID 2. An EDropDown is added to
        /// the object if it has none.
        /// </summary>
        public void OnclickRadarSort(GameObject go)
        {
            ALROVO.EDropDown dropDown = go.gameObject.GetComponent<ALROVO.EDropDown>();
            if (dropDown == null)
            {
                dropDown = go.gameObject.AddComponent<ALROVO.EDropDown>();
            }
            if (CurrentSelectUserAllSwingsDic != null)
            {
                foreach (var item in CurrentSelectUserAllSwingsDic)
                {
                    RadarType DataRadar = item.Key.radarType;
                    string TypeRadar = getRadarNameByType(DataRadar);
                    DropDownListItem listItem = GetItemByName(RadarScreenList, TypeRadar);

                    if (listItem != null)
                    {
                        listItem.isEnable = true;
                    }
                }
            }
			Color normTextColor = GetColorFromExcel("HistoryListSort.CalendarNormTextColor");
			Color disableTextColor = GetColorFromExcel("HistoryListSort.CalendarDisableTextColor");
            dropDown.IniDropDown(RadarScreenList, 2, DropDownChangeItemCallBack,normTextColor,disableTextColor,disableTextColor,disableTextColor);
            dropDown.gameObject.transform.SetParent(this.transform);
            dropDown.gameObject.transform.SetAsLastSibling();
        }

        /// <summary>
        /// ID 1 updates the club entry and ID 2 the radar entry named by key. Any other ID changes
        /// nothing but still rebuilds the swing list.
        /// </summary>
        public void DropDownChangeItemCallBack(int EDropDownID, int gropID, string key, bool IsCheck)
        {
            if (EDropDownID == 1)
            {
                DropDownListItem listItem = GetItemByName(clubScreenList, key);
                if (listItem != null)
                {
                    listItem.isShowItem = IsCheck;
                }
            }
            else if (EDropDownID == 2)
            {
                DropDownListItem listItem = GetItemByName(RadarScreenList, key);
                if (listItem != null)
                {
                    listItem.isShowItem = IsCheck;
                }
            }
            RefreshUILayoutSwingData();
        }


        /// <summary>
        /// Clearing both ends to default(DateTime) turns the date filter off in
        /// InitializationShowList, and state 0 makes the next pick a start date.
        /// </summary>
        public void InitializeCalendar()
        {            
            CalendarShowStr = string.Empty;
            CalendarStartTime = default(DateTime);
            CalendarEndTime = default(DateTime);
            SelectCalendarState = 0;
            firstStateStr = string.Empty;
        }
        /// <summary>
        /// Picks a range in two checked clicks. The first sets the start and shows a prompt. The
        /// second is taken only if it is strictly later than the start; otherwise it is ignored and
        /// the state stays 1. Example: day 5 then day 3 is ignored, then day 7 gives the range 5–7.
        /// The state is not reset after finishing, so later picks keep replacing the end date until
        /// InitializeCalendar runs.
        /// </summary>
        public void ECalendarCallBack(int wid, DateTime time, bool isChek, GameObject go)
        {
            ECalendar rcelendar = go.GetComponent<ECalendar>();
            if (rcelendar != null&&isChek)
            {
                if (SelectCalendarState == 0)
                {
                    CalendarStartTime = time;
                    // A new DateTimeFormatInfo formats with the invariant culture, giving an
                    // abbreviated English day and month name plus a two-digit day, whatever the
                    // device language.
                    firstStateStr = CalendarStartTime.ToString("ddd,MMM dd", new System.Globalization.DateTimeFormatInfo())+"-";
                    CalendarShowStr = "Pick end date\n<size=18>" + firstStateStr+"</size>";
                    rcelendar.SetG_ShowSelectResult(CalendarShowStr);
                    SelectCalendarState = 1;
                }
                else if (SelectCalendarState == 1&&time > CalendarStartTime)
                {
                    CalendarEndTime = time;
                    CalendarShowStr = "Pick finished\n<size=18>" + firstStateStr+ CalendarEndTime.ToString("ddd,MMM dd", new System.Globalization.DateTimeFormatInfo())+"</size>";
                    rcelendar.SetG_ShowSelectResult(CalendarShowStr);
                    CalendarEndTime = time;
                    RefreshUILayoutSwingData();
                    rcelendar.OnClickCloseCalendar(true, go);
                }

            }
        }


        void OnGUI3()
        {
            GUILayout.Space(100.0f);
            if (GUILayout.Button("WindowMod.appStyle.WindowedFullScreen"))
            {
                Client.Utils.MonoSingleton<WindowMod>.Instance.SetWindow(WindowMod.appStyle.WindowedFullScreen);
            }

            if (GUILayout.Button("WindowMod.appStyle.FullScreen"))
            {
                Client.Utils.MonoSingleton<WindowMod>.Instance.SetWindow(WindowMod.appStyle.FullScreen);
            }
            if (GUILayout.Button("WindowMod.Instance.WindMin()"))
            {
                Client.Utils.MonoSingleton<WindowMod>.Instance.WindMin();
                
            }
        }

        #region 删除逻辑
        /// <summary>
        /// Records checked in edit mode. DeleteAllCheckSwingData fills it, and both deleteSwingList
        /// and exportSwingList consume it.
        /// </summary>
        private List<HitConfigData> _deleteList = new List<HitConfigData>();
        /// <summary>
        /// Folder paths whose deletion failed, retried by DeleteFailListFun.
        /// </summary>
        public LinkedList<string> DeleteFailList = new LinkedList<string>();

        [Space(20), Header("删除逻辑相关变量")]
        public Image DeleteDetailContent;
        public Image Deletebtn;
        public void InitializeDeleteLogic()
        {
            historyDataEdit.InitTopEdit(LastOpenSwingTab);
        }
        public void OnclickDeleteConfirm()
        {
            DeleteAllCheckSwingData();
        }
        /// <summary>
        /// Collects checked visible swing rows of the selected player, then every record of each
        /// other player whose name is checked. The selected player is skipped in the second pass
        /// because its swings already come from the individual rows, and adding its dic list would
        /// also bring in unchecked and filtered-out records. Example: Ann selected with 2 of 3
        /// swings checked, and Bob checked, gives 2 records plus all of Bob's.
        /// </summary>
        private void DeleteAllCheckSwingData()
        {
            
            _deleteList.Clear();
            // 遍历 挥杆数据，操作开启
            foreach (Transform child in this.SwingContent)
            {
                if (!child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (child.GetComponent<HLSSwingData>().deletePattern.isOn)
                {
                    _deleteList.Add(child.GetComponent<HLSSwingData>().HitDateConfig);
                }
            }

            // 遍历 玩家名字列表 打开的
            foreach (Transform child in this.PlayerContent)
            {
                if (!child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (child.gameObject.GetComponent<HLSPlayerItem>().deletePattern.isOn && child.gameObject.GetComponent<HLSPlayerItem>().NameKey() != currentSelectName)
                {
                    _deleteList.AddRange(dic[child.gameObject.GetComponent<HLSPlayerItem>().NameKey()]);
                }
            }
            Debug.Log(_deleteList.Count);

        }

        /// <summary>
        /// Processes only as many entries as were queued at the start. A path that fails again is
        /// appended to the back and waits for the next call instead of looping forever. A failed
        /// path that no longer exists is dropped.
        /// </summary>
        public void DeleteFailListFun()
        {
            int count = DeleteFailList.Count;
            for (int asd = 0; asd < count; ++asd)
            {
                string sourceDir = DeleteFailList.First.Value;
                DeleteFailList.RemoveFirst();

                try
                {
                    DirectoryInfo di = new DirectoryInfo(sourceDir);
                    di.Delete(true);
                }
                catch (Exception e)
                {
                    Debug.Log("删除出现异常：" + e.ToString() + "  " + sourceDir);
                    if (Directory.Exists(sourceDir))
                    {
                        DeleteFailList.AddLast(sourceDir);
                    }
                }
            }
        }


        /// <summary>
        /// Used after delete, export and import alike. The regroup drops records now in the DELETE
        /// state and redraws both lists.
        /// </summary>
        public void ResetGlobalListAfterDelete()
        {
            GenerateStudentGroup();
            this.RefreshUILayoutPlayerName();
            this.RefreshUILayoutSwingData();

        }
        /// <summary>
        /// Keeps the selected player's check toggle in step with its swing rows. Any visible
        /// unchecked row unchecks it, otherwise it is checked, including when no row is visible.
        /// The value is set through SetValueNotCallback.
        /// </summary>
        public void ExaminePlayerNameDeletTog()
        {
            foreach (Transform child in this.SwingContent)
            {
                if (!child.gameObject.GetComponent<HLSSwingData>().deletePattern.isOn && child.gameObject.activeInHierarchy)
                {
                    if (this.CurrentSelectHLSPlayerItem!=null )
                    {
                        this.CurrentSelectHLSPlayerItem.deletePattern.SetValueNotCallback(false);
                    }
                    return;
                }
            }
            if (this.CurrentSelectHLSPlayerItem != null)
            {
                this.CurrentSelectHLSPlayerItem.deletePattern.SetValueNotCallback(true);
            }
        }
        /// <summary>
        /// A player check cascades to every swing row, via SetValueNotCallback, only for the
        /// selected player. Checks on other players are read only when DeleteAllCheckSwingData runs
        /// at confirm time.
        /// </summary>
        public void OnclcikPlayerItemToggle(bool isChek,string name)
        {
            if (name != currentSelectName)
            {
                return;
            }
            foreach (Transform child in this.SwingContent)
            {
                if (child.gameObject.GetComponent<HLSSwingData>().deletePattern.isOn != isChek)
                {
                    child.gameObject.GetComponent<HLSSwingData>().deletePattern.SetValueNotCallback(isChek);
                }
            }
        }
        /// <summary>
        /// For each collected record, bumps the version, marks it DELETE so GenerateStudentGroup
        /// drops it, and removes its folder if present. A failure on one record is logged and the
        /// loop goes on to the next; these paths are not queued in DeleteFailList. Afterwards it
        /// regroups and closes the progress window; the body has no yield before the end.
        /// </summary>
        private IEnumerator deleteSwingList()
        {
            if (_deleteList.Count > 0)
            {
                try
                {
                    for (int i = 0; i < _deleteList.Count; i++)
                    {
                        HitConfigData config = _deleteList[i];
                        config.swingVersion.IncreaseVersionNumber();
                        config.swingVersion.state = SyncDataProcesState.DELETE;
                        string path = config.GetHitConfigDataDir();
                        DirectoryInfo di = new DirectoryInfo(path);
                        try
                        {
                            if (Directory.Exists(path))
                            {
                                di.Delete(true);
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.Log("删除出现异常：" + e.ToString() + "  " + config.swingVersion.id + " ");
                        }
                    }
                }
                catch (Exception e2)
                {
                    Debug.Log("删除数据时，出现异常 " + e2.ToString());
                }
            }
            this.ResetGlobalListAfterDelete();
            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.ZOOM,true);
            yield break;
        }


        /// <summary>
        /// Needs checked records. An empty list, or a save dialog that throws or returns no path,
        /// reports false to ac right away. Otherwise the progress window opens and
        /// HistoryDataManager receives the records, the target path and ac to report the result.
        /// </summary>
        private void exportSwingList(System.Action<bool> ac)
        {
            if (_deleteList.Count == 0)
            {
                ac(false);
                return;
            }
            string sourceDir = string.Empty;
            try
            {
                sourceDir = FileSave.SaveFileWindow();
            }
            catch (System.Exception e)
            {
                sourceDir = string.Empty;
                Debug.Log("导出历史数据文件时，出现异常："+e.ToString());
            }
            Debug.Log("保存的文件地址："+sourceDir);

            if (string.IsNullOrEmpty(sourceDir) == false)
            {
                ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.ZOOM,true,false);
                HistoryDataManager.Instance.AddExportList(_deleteList, sourceDir, ac);
            }
            else
            {
                ac(false);
            }
        }

        /// <summary>
        /// Independent of _deleteList. The chosen path must name an existing file, otherwise ac
        /// gets false.
        /// </summary>
        private void importSwingList(System.Action<bool> ac)
        {
            string sourceDir = string.Empty;
            try
            {
                sourceDir = FileSave.OpenFileWindow();
            }
            catch (System.Exception e)
            {
                sourceDir = string.Empty;
                Debug.Log("导入历史数据文件时，打开文件窗口出现异常"+e.ToString());
            }
            Debug.Log("需要导入的文件地址：" + sourceDir);
            if (string.IsNullOrEmpty(sourceDir)==false && File.Exists(sourceDir))
            {
                HistoryDataManager.Instance.UnZipSwingData(sourceDir,ac);
            }
            else
            {
                ac(false);
            }
        }

        #region 确认 取消 进入编辑状态
        /// <summary>
        /// Only delete and export show check toggles; import just records the mode. On the selected
        /// player's row, the toggle is shown unchecked and the index letter hidden. Other rows are
        /// unchecked, then the toggle is hidden and the letter shown. Swing rows owned by the
        /// selected player show an unchecked toggle, and the rest are unchecked and hidden.
        /// </summary>
        public void EnterToEditState(SwingHistoryModel model)
        {
            swingHistroyModel = model;
            if (swingHistroyModel == SwingHistoryModel.delete || swingHistroyModel == SwingHistoryModel.export)
            {
                foreach (Transform child in this.PlayerContent)
                {
                    if (!child.gameObject.activeInHierarchy) continue;

                    if (child.GetComponent<HLSPlayerItem>()._playerNameText.text == currentSelectName)
                    {
                        child.gameObject.GetComponent<HLSPlayerItem>().deletePattern.gameObject.SetActive(true);
                        child.gameObject.GetComponent<HLSPlayerItem>().deletePattern.isOn = false;
                        child.gameObject.GetComponent<HLSPlayerItem>().capitalAlbet.gameObject.SetActive(false);
                    }
                    else
                    {
                        child.gameObject.GetComponent<HLSPlayerItem>().deletePattern.gameObject.SetActive(true);
                        child.gameObject.GetComponent<HLSPlayerItem>().deletePattern.isOn = false;
                        child.gameObject.GetComponent<HLSPlayerItem>().deletePattern.gameObject.SetActive(false);
                        child.gameObject.GetComponent<HLSPlayerItem>().capitalAlbet.gameObject.SetActive(true);
                    }
                }

                foreach (Transform child in this.SwingContent)
                {
                    if (!child.gameObject.activeInHierarchy) continue;

                    if (currentSelectName == getHitConfigName(child.gameObject.GetComponent<HLSSwingData>().HitDateConfig))
                    {
                        child.gameObject.GetComponent<HLSSwingData>().deletePattern.gameObject.SetActive(true);
                        child.gameObject.GetComponent<HLSSwingData>().deletePattern.isOn = false;
                    }
                    else
                    {
                        child.gameObject.GetComponent<HLSSwingData>().deletePattern.gameObject.SetActive(true);
                        child.gameObject.GetComponent<HLSSwingData>().deletePattern.isOn = false;
                        child.gameObject.GetComponent<HLSSwingData>().deletePattern.gameObject.SetActive(false);
                    }
                }
            }

        }

        /// <summary>
        /// Returns to normal mode and hides all check toggles. Check states are left as they are,
        /// but EnterToEditState unchecks them next time.
        /// </summary>
        public void OnclickEditCancel()
        {
            swingHistroyModel = SwingHistoryModel.normal;
            foreach (Transform child in this.PlayerContent)
            {
                if (!child.gameObject.activeInHierarchy) continue;

                child.gameObject.GetComponent<HLSPlayerItem>().deletePattern.gameObject.SetActive(false);
                child.gameObject.GetComponent<HLSPlayerItem>().capitalAlbet.gameObject.SetActive(true);
            }

            foreach (Transform child in this.SwingContent)
            {
                if (!child.gameObject.activeInHierarchy) continue;

                child.gameObject.GetComponent<HLSSwingData>().deletePattern.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Collecting first means _deleteList reflects the toggles as they are at confirm time.
        /// Import ignores it.
        /// </summary>
        public void OnConfirmEditOperate()
        {
            DeleteAllCheckSwingData();
            if (swingHistroyModel == SwingHistoryModel.delete)
            {
                Client.Utils.Common.StartCoroutine(deleteSwingList());
            }
            else if (swingHistroyModel == SwingHistoryModel.export)
            {
                exportSwingList(exportSuccessAc);
            }
            else if (swingHistroyModel == SwingHistoryModel.import)
            {
                importSwingList(importSuccessAc);
            }
        }

        /// <summary>
        /// Also called with false on the empty or cancelled export path, so the progress window
        /// always closes and the lists refresh; the prompt is shown only on success. Unlike
        /// importSuccessAc, this leaves swingHistroyModel unchanged.
        /// </summary>
        private void exportSuccessAc(bool isSuccess)
        {
            this.ResetGlobalListAfterDelete();
            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.ZOOM, true);
            if (isSuccess)
            {
                PromptManager.Instance.ShowPrompt(5059);
            }
            MonoSingleton<WindowMod>.Instance.ReShowCurrentWindow();
        }

        /// <summary>
        /// Back in normal mode, it reloads history from disk and switches to the regular list
        /// before regrouping, so imported records appear under the regular tab.
        /// </summary>
        private void importSuccessAc(bool isSuccess)
        {
            swingHistroyModel = SwingHistoryModel.normal;
            DataManager.Instance.ReadHitHistoryConfig(true);
            _swingDataList = DataManager.Instance.HitConfigDataList;
            this.ResetGlobalListAfterDelete();
            if (isSuccess)
            {
                PromptManager.Instance.ShowPrompt(5060);
            }
            MonoSingleton<WindowMod>.Instance.ReShowCurrentWindow();
        }
        #endregion

        #endregion


        
        /// <summary>
        /// The current edit mode. Anything but normal blocks closing the window and playing a
        /// record.
        /// </summary>
        public SwingHistoryModel swingHistroyModel; 
        #region 打开详细数据 

        public void PlayThisData(HitConfigData config)
        {
            // Ignored in edit mode, so tapping a row while check toggles are shown does not start
            // playback.
            if (swingHistroyModel != SwingHistoryModel.normal) return;
            Client.Utils.Common.StartCoroutine(ReadSwingData(config));
            ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.ZOOM,true,false);
        }

        /// <summary>
        /// Hands the record to PeopleMag for playback, then closes this window through
        /// OnClickCloseButton, which also clears the search input.
        /// </summary>
        IEnumerator ReadSwingData(HitConfigData data)
        {
            MonoSingleton<PeopleMag>.Instance.HistoryPlay(data);
            OnClickCloseButton();
            yield break;
        }

        #endregion
    }
}
