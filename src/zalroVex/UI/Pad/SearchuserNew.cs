/*
 * Keeps a scrollable list of user rows in step with the data manager's user list. It rebuilds the
 * rows when the panel is enabled or a user-list message arrives, filters them by the search box
 * text and orders them by GameObject name. Rows come from a resource pool and are tracked in a
 * dictionary keyed by email, which the filter, highlight and delete paths all read. Edit messages
 * re-run the highlight, which selects the row whose email matches the user being edited. Deleting
 * goes through a prompt callback that removes the user, rebuilds the list, resets the edited and
 * applied user to the current user, saves and, when a network manager exists, syncs.
 */
using zalroVex.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class SearchuserNew : MonoBehaviour
    {
        public UserInfoEditorVB userInfoEdVB;
        public Transform userGrid;
        public InputField searchInput;
        public Image magnifierSprite;
        public Text UserNameLabel;
        public InputField SearchInput;

        public Scrollbar mainScroolbar;
        /// <summary>
        /// Keyed by email; each value pairs a row with its type array and the isShow flag set when
        /// the row was built. ShowStudentUserList clears and refills it on every call.
        /// </summary>
        public Dictionary<string, UserItemObject> _userItemDic = new Dictionary<string, UserItemObject>();
        string firstName = string.Empty;
        string lastName = string.Empty;
        string email = string.Empty;

        /// <summary>
        /// Scratch list reused by RefreshSort, so each sort does not allocate a new list.
        /// </summary>
        List<Transform> childs;

        /// <summary>
        /// Backs getStudent and returnStudent only; the rows built by ShowStudentUserList come from
        /// userItemListPool instead.
        /// </summary>
        private List<GameObject> userListPool = new List<GameObject>();
        /// <summary>
        /// Created in Awake, which Unity runs before OnEnable, so OnEnable can already use it.
        /// </summary>
        ResourcePool userItemListPool;

        public void Awake()
        {

            // Listeners are added in Awake rather than OnEnable, so these handlers keep running
            // while the object is disabled. Both edit messages map to editUserChange.
            Client.Utils.Messenger.AddListener("m_evt_user_list_changed", new Callback(ShowStudentUserList));
            Client.Utils.Messenger.AddListener("m_evt_user_edit_changed", new Callback(editUserChange));
            Client.Utils.Messenger.AddListener("m_evt_user_edit_unchanged", new Callback(editUserChange));
            Client.Utils.Messenger.AddListener("m_ui_evt_mainui_current_page_changed", new Callback(OnPageChange));
            userItemListPool = new ResourcePool("Pad/UI/Users/UserItemUI");
        }

        public void OnDestroy()
        {
            // Each removal wraps the same instance method in a new Callback, which compares equal
            // under delegate equality to the one added in Awake.
            Client.Utils.Messenger.RemoveListener("m_evt_user_list_changed", new Callback(ShowStudentUserList));
            Client.Utils.Messenger.RemoveListener("m_evt_user_edit_changed", new Callback(editUserChange));
            Client.Utils.Messenger.RemoveListener("m_evt_user_edit_unchanged", new Callback(editUserChange));
            Client.Utils.Messenger.RemoveListener("m_ui_evt_mainui_current_page_changed", new Callback(OnPageChange));
        }

        void Start()
        {
        
            // Selecting the search field opens the on-screen keyboard through inputSelect.
            EventTriggerListener.Get(searchInput.gameObject).onSelect = inputSelect;
        }

        void Update()
        {

        }

        /// <summary>
        /// Sends every active child of the grid to the local pool; inactive children are left
        /// alone.
        /// </summary>
        void ClearAllChild()
        {
            foreach (Transform i in userGrid)
            {
                // returnStudent only deactivates and records the object, so the grid's child list
                // does not change while it is being enumerated.
                if (i.gameObject.activeInHierarchy) returnStudent(i.gameObject);
            }
        }

        public void OnEnable()
        {
            _userItemDic.Clear();
            userItemListPool.returnAllChild(userGrid.transform);
            ShowCurrentUserHeadInfo();
            ShowStudentUserList();

        }



        /// <summary>
        /// Sorts children by name with string.CompareTo, which is culture-sensitive, then writes
        /// each position back with SetSiblingIndex. For example, children named b, a, c end at
        /// indexes 1, 0 and 2.
        /// </summary>
        public void RefreshSort(Transform parent)
        {
            if (childs == null)
            {
                childs = new List<Transform>();
            }
            if (childs.Count > 0)
            {
                childs.Clear();
            }
            // Children are copied into the list first because SetSiblingIndex changes the order in
            // which the transform enumerates them.
            foreach (Transform trans in parent)
            {
                childs.Add(trans);
            }
            childs.Sort(delegate (Transform t1, Transform t2)
            {
                return t1.gameObject.name.ToString().CompareTo(t2.gameObject.name.ToString());
            });
            for (int i = 0; i < childs.Count; i++)
            {
                childs[i].transform.SetSiblingIndex(i);
            }
        }

        /// <summary>
        /// A row stays visible when the trimmed, lower-cased search text occurs in first+last name,
        /// either joined directly or with one space. For example, "ann s" matches "Ann Smith" only
        /// through the spaced form. A search of only spaces trims to "", which Contains always
        /// matches, so every row shows, just as for empty text.
        /// </summary>
        public void RefeashUserItemFilter()
        {

            foreach (KeyValuePair<string, UserItemObject> item in _userItemDic)
            {
                if ((item.Value.item.info.userBaseInfo.firstName + item.Value.item.info.userBaseInfo.lastName).ToLower().Contains(searchInput.text.Trim().ToLower()) ||
                    (item.Value.item.info.userBaseInfo.firstName + " " + item.Value.item.info.userBaseInfo.lastName).ToLower().Contains(searchInput.text.Trim().ToLower()) || string.IsNullOrEmpty(searchInput.text))
                {
                    item.Value.item.gameObject.SetActive(true);
                }
                else
                {
                    item.Value.item.gameObject.SetActive(false);
                }
            }
            RefreshSort(userGrid);
        }

        #region users View

        /// <summary>
        /// 删除一个用户按钮事件
        /// </summary>
        /// <param name="obj"></param>
        public void OnClickDelUserButton(object obj)
        {
            // obj must be a row's GameObject. Its UserItem goes to prompt 5000, whose confirm
            // callback is OnClickUserMessageBoxDel.
            GameObject gameObject = obj as GameObject;
            UserItem _userItem = gameObject.GetComponent<UserItem>();
            Client.Utils.Singleton<Client.Utils.PromptManager>.Instance.ShowPrompt(5000, OnClickUserMessageBoxDel, null, _userItem);
        }

        /// <summary>
        /// Runs as an iterator, so its body executes only as the prompt enumerates it. It does
        /// nothing if the argument is not a UserItem.
        /// </summary>
        public IEnumerator OnClickUserMessageBoxDel(object o)
        {
            UserItem _userItem = o as UserItem;
            if (_userItem == null)
                yield break;
            // The user is removed from the data store first, because the rebuild further down
            // reads that store.
            Client.Utils.Singleton<DataManager>.Instance.usersData.DelUser(_userItem.info);
            if (_userItemDic.ContainsKey(_userItem.info.userBaseInfo.email))
            {
                _userItemDic.Remove(_userItem.info.userBaseInfo.email);
                // The DELETE state is written to the deleted row's user, and only when the row's
                // email was in the dictionary.
                _userItem.info.syncVersion.state = SyncDataProcesState.DELETE;
            }
            // DestroyImmediate removes the row at once, so the rebuild and RefreshSort that follow
            // no longer see it among the grid's children.
            UnityEngine.Object.DestroyImmediate(_userItem.gameObject);
            ShowStudentUserList();
            RefreshSort(userGrid);
            // After a delete, the edited user, the applied user and the applied user ID all revert
            // to the current user before saving.
            Client.Utils.MonoSingleton<UserContext>.Instance.EidtUser = Client.Utils.Singleton<DataManager>.Instance.CurrentUser;
            Client.Utils.Singleton<DataManager>.Instance.usersData.CurrentApplyUser = Client.Utils.Singleton<DataManager>.Instance.CurrentUser;
            Client.Utils.MonoSingleton<UserContext>.Instance.CurrentApplyUserID = Client.Utils.Singleton<DataManager>.Instance.CurrentUser.userBaseInfo.email;
            Client.Utils.Singleton<DataManager>.Instance.SaveUserData();
            // Saving above happens in every case; the sync runs only when a network manager
            // instance exists.
            if (PritaTix.client.BgNetManagerSimple.Instances != null)
            {
                PritaTix.client.BgNetManagerSimple.Instances.SyncUserData();
            }
        }


        /// <summary>
        /// When no user matches the current ID, the label keeps its previous text.
        /// </summary>
        public void ShowCurrentUserHeadInfo()
        {
            string userid = Client.Utils.Singleton<DataManager>.Instance.usersData.CurrentUserID;
            UserInfo userInfo = Client.Utils.Singleton<DataManager>.Instance.usersData.GetUserInfoByID(userid);
            if (userInfo != null)
                UserNameLabel.text = userInfo.userBaseInfo.getCurrentLanguageShowName();
        }

        /// <summary>
        /// Skips users whose email equals their coachID, coaches, demo users and users marked
        /// DELETE, then builds one pooled row per remaining email. It then applies the filter,
        /// refreshes the header and highlight, and schedules the scroll reset.
        /// </summary>
        public  void ShowStudentUserList()
        {
            _userItemDic.Clear();
            userItemListPool.returnAllChild(userGrid.transform);
            UsersData tabList = Client.Utils.Singleton<DataManager>.Instance.usersData;
            if (tabList != null)
            {
                // Sorts the shared userList in place, so every other reader of usersData sees this
                // order too.
                tabList.userList.Sort(CompareString);
                for (int i = 0; i < tabList.userList.Count; i++)
                {
                    UserInfo userInfo = tabList.userList[i];
                    if ((userInfo.userBaseInfo.email.Equals(userInfo.userBaseInfo.coachID)) || (userInfo.userBaseInfo.userType == UserType.Coach) || (userInfo.userBaseInfo.userType == UserType.Demo))
                    {
                        continue;
                    }
                    // With no current user, the method returns at the first user that passes the
                    // type checks. The filter, header, highlight and scroll reset below are then
                    // skipped, and any rows added before that point stay.
                    if (tabList.CurrentUser == null)
                        return;
                    if (userInfo.syncVersion.state == SyncDataProcesState.DELETE)
                        continue;
                    // The dictionary was cleared at the top, so this branch runs for the first
                    // user with each email. The else branch re-initialises that row with any later
                    // user sharing the email.
                    if (!_userItemDic.ContainsKey(userInfo.userBaseInfo.email))
                    {




                        GameObject oneItem = userItemListPool.getPrefab;
                        UserItem _userItem = oneItem.GetComponent<UserItem>();
                        // SetParent keeps world scale by default, which can change localScale, so
                        // the scale is reset to 1 afterwards.
                        _userItem.gameObject.transform.SetParent(userGrid);
                        _userItem.gameObject.transform.localScale = Vector3.one;
                        UserItemObject _userObject = InitUserItem(userInfo, _userItem);
                        _userItemDic.Add(userInfo.userBaseInfo.email, _userObject);

                    }
                    else
                    {

                        UserItemObject _userObject = _userItemDic[userInfo.userBaseInfo.email];
                        string[] stype = userInfo.userBaseInfo.GetInitialsNameType();
                        // For a repeated email, isShow is forced to true only when no shown row
                        // has the same first type entry; otherwise the stored flag is kept.
                        bool isUserShow = isExistObject(stype);
                        if (isUserShow) //已经存在
                        {
                            _userObject.item.init(this.gameObject, userInfo, stype, _userItemDic[userInfo.userBaseInfo.email].isShow);
                        }
                        else
                        {
                            _userItemDic[userInfo.userBaseInfo.email].isShow = true;
                            _userObject.item.init(this.gameObject, userInfo, stype, _userItemDic[userInfo.userBaseInfo.email].isShow);
                        }

                    }
                }

            }
            // The filter and its re-sort run only when at least one row was built.
            if (_userItemDic.Count > 0)
            {
                RefeashUserItemFilter();
            }
            ShowCurrentUserHeadInfo();
            setHighLight();
            // Cancelling first leaves only one pending reset, so a burst of rebuilds scrolls once,
            // 0.2 s after the last one.
            CancelInvoke("AdjustMainSlider");
            Invoke("AdjustMainSlider", 0.2f);
        }


        public string getSoreName(UserInfo _user)
        {
            string[] mm = _user.userBaseInfo.GetInitialsNameType();
            // Needs at least four entries. Entries a, b, c, d give "a_b__0001_c_d", since 1
            // formatted as D4 is "0001".
            return mm[0] + "_" + mm[1] + "__" + string.Format("{0:D4}", 1) + "_" + mm[2] + "_" + mm[3];
        }
        /// <summary>
        /// 用于用户列表排序
        /// </summary>
        /// <param name="_userA"></param>
        /// <param name="_userB"></param>
        /// <returns></returns>
        public int CompareString(UserInfo _userA, UserInfo _userB)
        {

            string _storeNameA = getSoreName(_userA);
            string _storeNameB = getSoreName(_userB);

            // Uses the invariant culture, whereas RefreshSort orders rows with the current
            // culture.
            return string.Compare(_storeNameA, _storeNameB, System.StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Called by name through Invoke, so renaming it silently breaks the delayed call in
        /// ShowStudentUserList.
        /// </summary>
        void AdjustMainSlider()
        {
            mainScroolbar.value = 1;
        }

        public UserItemObject InitUserItem(UserInfo userInfo, UserItem _userItem)
        {
            if (userInfo != null)
            {

                string[] sType = userInfo.userBaseInfo.GetInitialsNameType();
                // A row's isShow is true only when no shown row already has the same first type
                // entry. Users whose first entries are A, A, B, built in that order, get true,
                // false, true.
                bool isShow = isExistObject(sType);
                _userItem.init(this.gameObject, userInfo, sType, !isShow);
                return new UserItemObject(sType, !isShow, _userItem);
            }
            return null;
        }

        /// <summary>
        /// Upper-cases only the argument's first entry and compares it with each stored types[0] as
        /// stored. Entries with an empty types[0], or whose isShow is false, never match.
        /// </summary>
        public bool isExistObject(string[] type)
        {
            bool isExist = false;
            foreach (KeyValuePair<string, UserItemObject> item in _userItemDic)
            {
                UserItemObject cur = item.Value;
                if (!string.IsNullOrEmpty(cur.types[0].ToUpper()))
                {
                    if (cur.types[0].Equals(type[0].ToUpper()) && cur.isShow)
                    {
                        isExist = true;
                        break;
                    }
                }
            }
            return isExist;
        }

        public void OnClickAddUserBtn()
        {
            // With no edited user, later calls to setHighLight deselect every row.
            Client.Utils.MonoSingleton<UserContext>.Instance.EidtUser = null;
            setHighLightCloseAll();
        }

        public void OnClickHeadButton()
        {
            Client.Utils.MonoSingleton<UserContext>.Instance.EidtUser = Client.Utils.Singleton<DataManager>.Instance.usersData.CurrentUser;
            // The Transform overload deselects every row, unlike the parameterless setHighLight.
            setHighLight(userGrid.transform);
        }

        void setHighLight(Transform grid)
        {
            foreach (Transform i in grid)
            {
                // Every child of grid must carry a UserItem here.
                i.gameObject.GetComponent<UserItem>().itemDeSelect();
            }
        }

        public void setHighLight()
        {
            // Rows are visited in sibling order, hidden ones included. A child without a UserItem
            // ends the loop, leaving later children as they were.
            foreach (Transform i in userGrid.transform)
            {
                if (i.gameObject.GetComponent<UserItem>() == null)
                {
                    return;
                }
                 
                if (Client.Utils.MonoSingleton<UserContext>.Instance.EidtUser == null)
                {

                    setHighLightCloseAll();
                    return;
                }



                if (i.gameObject.GetComponent<UserItem>().info.userBaseInfo.email == Client.Utils.MonoSingleton<UserContext>.Instance.EidtUser.userBaseInfo.email)
                {
                    i.gameObject.GetComponent<UserItem>().itemSelect();
                }
                else
                {
                    i.gameObject.GetComponent<UserItem>().itemDeSelect();
                }
            }
        }

        public void OnPageChange()
        {
            // Acts only when the main UI switches to the Users page. It deselects rows now, and
            // again in the merge callback, after hiding rows marked DELETE.
            if(Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Users)
            {

                PritaTix.client.BgNetManagerSimple.Instances.mergeUserData(()=> {
                    ClearDeleteItem();
                    setHighLightCloseAll();
                });

                setHighLightCloseAll();
            }
        }

        /// <summary>
        /// Rows are hidden but kept; their dictionary entries remain until the next rebuild.
        /// </summary>
        public void ClearDeleteItem()
        {
            foreach(UserItemObject item in _userItemDic.Values)
            {
                if (item.item.info.syncVersion.state == SyncDataProcesState.DELETE)
                {
                    item.item.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Like setHighLight, this stops at the first child without a UserItem.
        /// </summary>
        public void setHighLightCloseAll()
        {
            foreach (Transform i in userGrid.transform)
            {
                if (i.gameObject.GetComponent<UserItem>() == null)
                {
                    return;
                }
                i.gameObject.GetComponent<UserItem>().itemDeSelect();
            }
        }

        public void editUserChange()
        {

            setHighLight();
        }

        #endregion

        #region Search
        /// <summary>
        /// Shows the magnifier only while the field has focus and re-filters at once. The label
        /// pass is delayed by 0.2 s and restarted on each change, so it runs once per pause in
        /// typing.
        /// </summary>
        public void OnClickSearchChange()
        {
            magnifierSprite.gameObject.SetActive(searchInput.isFocused);
            RefeashUserItemFilter();
            CancelInvoke("RefreshUserItemTypeShow");
            Invoke("RefreshUserItemTypeShow",0.2f);
        }

        /// <summary>
        /// Only the first active row, in sibling order, for each distinct trimmed text1Label keeps
        /// its label visible. For rows labelled A, A, B, the first shows A, the second shows
        /// nothing and the third shows B.
        /// </summary>
        public void RefreshUserItemTypeShow()
        {
            Dictionary<string, Text> list = new Dictionary<string, Text>();
            foreach (Transform i in userGrid.transform)
            {
                if (i.gameObject.activeInHierarchy)
                {
                    Text type = i.gameObject.GetComponent<UserItem>().text1Label;
                    type.gameObject.SetActive(false);
                    string txt = type.text.Trim();
                    if (!list.ContainsKey(txt))
                    {
                        list.Add(txt, type);
                        type.gameObject.SetActive(true);
                    }
                }
            }
            mainScroolbar.value = 1;

        }


        #endregion

        #region 对UserItem进行对象池操作

        /// <summary>
        /// Takes the oldest pooled object, or instantiates a new one from Resources when the pool
        /// is empty, then activates it.
        /// </summary>
        private GameObject getStudent()
        {
            GameObject _gameObject = null;
            if (userListPool.Count > 0)//判断对象池里是否有pawn
            {

                lock (userListPool)
                {
                    _gameObject = userListPool[0];//获得对象池里的pawn
                    userListPool.RemoveAt(0);//把pawn从对象池清除
                }
            }
            else
            {
                _gameObject = Instantiate(Resources.Load("Pad/UI/Users/UserItemUI")) as GameObject;
            }
            if (_gameObject)
            {
                _gameObject.SetActive(true);//激活pawn
            }
            return _gameObject;
        }

        /// <summary>
        /// The object is deactivated but not reparented, so it stays under its current parent while
        /// pooled.
        /// </summary>
        public void returnStudent(GameObject go)
        {
            lock (userListPool)
            {
                go.gameObject.SetActive(false);// 设置pawn为不激活
                userListPool.Add(go);//把pawn这个组件放到对象池
            }

        }
        #endregion

        public void inputSelect(GameObject p1)
        {
            KeyBoardManager.instance.callKeyBoardBtn(true, p1);
        }

        public void inputDeSelect()
        {

        }

        /// <summary>
        /// Re-filters without scheduling the label pass that OnClickSearchChange runs.
        /// </summary>
        public void OnClickSearchSubmit()
        {
            RefeashUserItemFilter();
        }

        public void OnClickApplictionQuit()
        {
            Client.Utils.Singleton<Client.Utils.PromptManager>.Instance.ShowPrompt(5007, OnClickOkButtonCallback, null, null);
        }

        /// <summary>
        /// Saves before quitting so edits are written; Application.Quit has no effect in the
        /// editor.
        /// </summary>
        IEnumerator OnClickOkButtonCallback(object o)
        {
            Client.Utils.Singleton<DataManager>.Instance.SaveUserData();
            Application.Quit();
            yield break;
        }

    }
}
