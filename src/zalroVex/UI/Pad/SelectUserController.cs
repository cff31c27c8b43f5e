/*
 * Lists the users who can be selected in a grid, shows the user who is currently applied, and
 * applies a new choice. When Start runs, Initialize fills the grid with clones of the item prefab.
 * It skips deleted users, coach users, demo users and users whose coachID equals their email,
 * marks the current user, and then sorts the rows by GameObject name. The prefab instance also
 * serves as the header that shows the current user. OnClickCurrentUser applies the picked email to
 * UserContext, PeopleMag, PNLibManager and the skeleton scale, then closes the window. If
 * setNeedOpenClubWnd(true) was called earlier and a match was found, the club window opens next.
 */
using System;
using System.Collections.Generic;
using Client.Language;
using Client.Utils;
using Com.Torvafen.PNLibrary;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class SelectUserController : MonoBehaviour
    {
        public const string M_UI_EVT_CURRENT_APPLAYUSER_CHANGED = "m_ui_evt_currentApplyUser_changed";

        [SerializeField]
        private GridLayoutGroup userListGrid;
        [SerializeField]
        private GameObject userListItemPreb;
        [SerializeField]
        private Data.UsersData _userData;
        /// <summary>
        /// A one-shot request: closeSelectUerUI clears it once the club window has been opened.
        /// </summary>
        private bool isNeedOpenClubWnd = false;
        public List<GameObject> listPlayers = new List<GameObject>();
        public Data.UserInfo currentSelect = null;
        /// <summary>
        /// Set to true only when a click matched a user. Only Start resets it, so it stays true for
        /// later closes on the same instance.
        /// </summary>
        private bool isSelectSuccess;

        public void setNeedOpenClubWnd(bool isNeedOpenClubWnd)
        {
            this.isNeedOpenClubWnd = isNeedOpenClubWnd;
        }

        /// <summary>
        /// Closes this window first, then opens the club window only when both flags are set.
        /// Clearing the request flag stops the club window from reopening on a later close.
        /// </summary>
        public void closeSelectUerUI()
        {
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SELECTUSER, SHOW_EFFECT.ZOOM,true);
            if (isNeedOpenClubWnd && isSelectSuccess)
            {
                Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTCLUB, SHOW_EFFECT.ZOOM, true, true);
                isNeedOpenClubWnd = false;
            }
        }
        private void Start()
        {
            this.Initialize();
            // Initialize never reads or writes isSelectSuccess, so resetting it after Initialize
            // has the same effect as resetting it before.
            isSelectSuccess = false;
        }

        void Initialize()
        {
            this.listPlayers.Clear();

            // The applied user ID is tried first. If that lookup returns null,
            // usersData.CurrentUser is used instead.
            zalroVex.Data.UserInfo CurrentuserInfo2 = Singleton<zalroVex.Data.DataManager>.Instance.usersData.GetUserInfoByID(MonoSingleton<UserContext>.Instance.CurrentApplyUserID);
            if (CurrentuserInfo2 == null)
                CurrentuserInfo2 = Singleton<zalroVex.Data.DataManager>.Instance.usersData.CurrentUser;
            if (CurrentuserInfo2 != null)
            {
                // With no list flags set, setContent hides the line and disables the button, so
                // the header shows the user but cannot be clicked.
                userListItemPreb.GetComponent<SelectUserListItem>().setContent(CurrentuserInfo2);
            }
            this._userData = Singleton<zalroVex.Data.DataManager>.Instance.usersData;
            // With no users data, both the list build and the sort are skipped. The header may
            // still have been filled above.
            if (_userData == null)
                return;
            for (int i = 0; i < _userData.userList.Count; i++)
            {
                zalroVex.Data.UserInfo userInfo = _userData.userList[i];
                // A user is left out of the list if it is marked deleted, if its coachID equals
                // its own email, or if it is a Coach or Demo user.
                if (userInfo.syncVersion.state == SyncDataProcesState.DELETE)
                {
                    continue;
                }
                if (userInfo.userBaseInfo.coachID == userInfo.userBaseInfo.email)
                {
                    continue;
                }
                if (userInfo.userBaseInfo.userType == UserType.Coach)
                {
                    continue;
                }
                if (userInfo.userBaseInfo.userType == UserType.Demo)
                {
                    continue;
                }

                GameObject newItem = (GameObject)UnityEngine.Object.Instantiate(userListItemPreb, Vector3.zero, Quaternion.identity);
                newItem.transform.SetParent(userListGrid.transform);
                // SetParent keeps world-space values by default, so the scale is reset to one to
                // fit the grid.
                newItem.transform.localScale = Vector3.one;
                newItem.gameObject.GetComponent<Button>().interactable = true;
                // With no resolved current user, no item is marked as the current one.
                if (CurrentuserInfo2 != null && CurrentuserInfo2.userBaseInfo.email == userInfo.userBaseInfo.email)
                    newItem.GetComponent<SelectUserListItem>().setContent(userInfo, true, true);
                else
                    newItem.GetComponent<SelectUserListItem>().setContent(userInfo, true, false);
                // listPlayers tracks only the generated rows, never the header prefab.
                this.listPlayers.Add(newItem);
            }
            // Called on the header after the clones exist, so the clones do not copy the
            // highlight. A row for the current user gets its highlight from setContent instead.
            userListItemPreb.GetComponent<SelectUserListItem>().SetHighLight();
            this.ReSortPlayerList();
        }

        /// <summary>
        /// Sorts by the GameObject name, which setContent in list mode sets to an initials-based
        /// key. Setting the sibling indices makes the grid lay out in that order. For example,
        /// "AB_..." comes before "ZZ_...", so users without initials tend to sort last.
        /// </summary>
        public void ReSortPlayerList()
        {
            listPlayers.Sort((t1,t2)=>{
                return (t1.gameObject).name.ToString().CompareTo((t2.gameObject).name.ToString());
            });
            
            for (int i = 0; i < listPlayers.Count; ++i)
            {
                listPlayers[i].transform.SetSiblingIndex(i);
            }
        }

        /// <summary>
        /// An empty email returns before the window closes. Otherwise every user whose email
        /// matches is applied, the last match wins, and the window closes even when nothing
        /// matched.
        /// </summary>
        public void OnClickCurrentUser(SelectUserListItem selectUser)
        {
            string email = selectUser.Email;
            if (email == string.Empty)
            {
                return;
            }
            if (_userData == null)
            {
                _userData = Singleton<zalroVex.Data.DataManager>.Instance.usersData;
            }
            for (int i = 0; i < _userData.userList.Count; i++)
            {
                    if (_userData.userList[i].userBaseInfo.email == email)
                    {
                        userListItemPreb.GetComponent<SelectUserListItem>().setContent(_userData.userList[i]);

                        // Only the first entry in PeopleMag's list receives the swing user.
                        MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingUserInfo = _userData.userList[i];



                        MonoSingleton<UserContext>.Instance.CurrentApplyUserID = _userData.userList[i].userBaseInfo.email;

                        // The user is looked up again by the ID just stored, and that record is
                        // what PNLibManager and the skeleton scale receive.
                        zalroVex.Data.UserInfo CurrentuserInfo2 = Singleton<zalroVex.Data.DataManager>.Instance.usersData.GetUserInfoByID(MonoSingleton<UserContext>.Instance.CurrentApplyUserID);
                        PNLibManager.SetCurrentPlayer(CurrentuserInfo2);

                        MonoSingleton<PeopleShowMag>.Instance.RefreshSkeletonScale(0, CurrentuserInfo2.bodyInfo);
                        currentSelect = _userData.userList[i];
                        isSelectSuccess = true;
                    }
            }
            closeSelectUerUI();
        }

        /// <summary>
        /// Applies a user without touching the UI. A null argument falls back to the applied user
        /// ID. Unlike OnClickCurrentUser, this does not update PeopleMag or currentSelect and does
        /// not close the window.
        /// </summary>
        public void ApplyCurrentUser(zalroVex.Data.UserInfo info)
        {
            if (null == info)
            {
                info = Singleton<zalroVex.Data.DataManager>.Instance.usersData.GetUserInfoByID(MonoSingleton<UserContext>.Instance.CurrentApplyUserID);
            }

            MonoSingleton<UserContext>.Instance.CurrentApplyUserID = info.userBaseInfo.email;

            zalroVex.Data.UserInfo CurrentuserInfo2 = Singleton<zalroVex.Data.DataManager>.Instance.usersData.GetUserInfoByID(MonoSingleton<UserContext>.Instance.CurrentApplyUserID);
            PNLibManager.SetCurrentPlayer(CurrentuserInfo2);

            MonoSingleton<PeopleShowMag>.Instance.RefreshSkeletonScale(0, CurrentuserInfo2.bodyInfo);
        }
    }
}
