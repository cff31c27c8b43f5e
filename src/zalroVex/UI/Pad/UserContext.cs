/*
 * Holds shared UI state for user editing as a MonoSingleton: the user being edited, the edit mode,
 * the applied user ID and three address selections. Each setter broadcasts a named Messenger event
 * with no payload when its value changes, so listeners read the new value back from the property.
 * DONT_REQUIRE_LISTENER lets each broadcast go out even when nothing is subscribed.
 * CurrentApplyUserID writes through to DataManager's usersData and clears the applied user's
 * current club ID on change. RefreshAddress broadcasts without changing any state.
 */
using UnityEngine;
using Client.Utils;
using zalroVex.Data;

namespace zalroVex.UI.Pad
{
    public class UserContext : MonoSingleton<UserContext>
    {
        /// <summary>
        /// 当前正在编辑的用户列表是发生变化  增，删
        /// </summary>
        public const string M_EVT_USER_LIST_CHANGED = "m_evt_user_list_changed";
        /// <summary>
        /// 当前选择的用户有所变化，如一个参数发生改变
        /// </summary>
        public const string M_EVT_USER_EIDT_CHANGED = "m_evt_user_edit_changed";

        /// <summary>
        /// 当前选择的用户没有发生改变
        /// </summary>
        public const string M_EVT_USER_EDIT_UNCHANGED = "m_evt_user_edit_unchanged";

        /// <summary>
        /// 用户编辑过程类型式不是发生变化
        /// </summary>
        public const string M_EVT_USER_EIDT_TYPE_CHANGED = "m_evt_user_edit_type_changed";
        /// <summary>
        /// 用户现在有没有发生改变
        /// </summary>
        public const string M_EVT_CURRENT_APPlY_USER_ID_CHANGED = "m_evt_current_apply_user_id_changed";
        
        
        public const string M_EVT_REFRESH_ADDRESS_CHANGED = "m_evt_refresh_Address_changed";
        public const string M_EVT_FIRST_ADDRESS_CHANGED = "m_evt_firstAddress_changed";
        public const string M_EVT_SECOND_ADDRESS_CHANGED = "m_evt_secondAddress_changed";
        public const string M_EVT_THIRD_ADDRESS_CHANGED = "m_evt_thirdAddress_changed";
        /// <summary>
        /// 当前正在编辑的用户
        /// </summary>
        private UserInfo editUser;

        /// <summary>
        /// 当前用户编辑方式
        /// </summary>
        private UserEditEnum currentUserEditType;

        private MT_Data_Address firstAddress;
        private MT_Data_Address secondAddress;
        private MT_Data_Address thirdAddress;

        /// <summary>
        /// This is only a cache used for change detection in the setter, since the getter reads
        /// DataManager instead. For example, if usersData already holds "A" and this field is still
        /// empty, setting "A" counts as a change: it writes again and broadcasts.
        /// </summary>
        private string currentApplyUserID = string.Empty;
        public UserInfo 
            EidtUser
        {
            get { return editUser; }
            set
            {
                // The object casts force a reference comparison that bypasses any == defined on
                // UserInfo. Assigning the same instance sends the unchanged event rather than
                // nothing, so every set produces exactly one broadcast.
                if ((object)editUser != (object)value)
                {
                    editUser = value;
                    Messenger.Broadcast(UserContext.M_EVT_USER_EIDT_CHANGED,MessengerMode.DONT_REQUIRE_LISTENER);
                }
                else
                {
                    Messenger.Broadcast(UserContext.M_EVT_USER_EDIT_UNCHANGED,MessengerMode.DONT_REQUIRE_LISTENER);
                }

            }
        }

        public UserEditEnum CurrentUserEditType
        {
            get { return currentUserEditType; }
            set
            {
                // Unlike EidtUser, assigning the current edit type again sends no event at all.
                if (currentUserEditType != value)
                {
                    currentUserEditType = value;
                    Messenger.Broadcast(UserContext.M_EVT_USER_EIDT_TYPE_CHANGED,MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
        }
        


        public string CurrentApplyUserID
    {
            get
            {
                return Singleton<DataManager>.Instance.usersData.CurrentApplyUserID;
            }
            set
            {
                if (currentApplyUserID != value)
                {
                    currentApplyUserID = value;
                    Singleton<DataManager>.Instance.usersData.CurrentApplyUserID = currentApplyUserID;

                    // This runs after the new ID is stored in usersData, so CurrentApplyUser is
                    // read with the new ID in place. Any exception here is swallowed, so the
                    // broadcast below still runs.
                    try
                    {
                        //当前id变化时候需要清除点杆数据
                        if (Singleton<DataManager>.Instance.CurrentApplyUser != null)
                        {
                            Singleton<DataManager>.Instance.CurrentApplyUser.bagInfo.currentClubId = string.Empty;
                        }
                    }
                        catch(System.Exception)
                    {

                    }
                    Messenger.Broadcast(UserContext.M_EVT_CURRENT_APPlY_USER_ID_CHANGED,MessengerMode.DONT_REQUIRE_LISTENER);

                }
            }
        }


        /// <summary>
        /// Broadcasts a separate event without touching any of the three address fields.
        /// </summary>
        public void RefreshAddress()
        {
            Messenger.Broadcast(UserContext.M_EVT_REFRESH_ADDRESS_CHANGED,MessengerMode.DONT_REQUIRE_LISTENER);
        }

        public MT_Data_Address FirstAddress {
            get
            {
                return firstAddress;
            }
            set
            {
                // This parses as (firstAddress != null && IDs differ) || firstAddress == null. The
                // first assignment is therefore always stored and broadcast, and later ones
                // compare only by ID. For example, if the current ID is 5 and the new object's ID
                // is 5, the old object is kept and no event is sent.
                if (firstAddress != null && firstAddress.ID != value.ID || firstAddress == null)
                {
                    firstAddress = value;
                    Messenger.Broadcast(UserContext.M_EVT_FIRST_ADDRESS_CHANGED,MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
           
        }

        public MT_Data_Address SecondAddress
        {
            get
            {
                return secondAddress;
            }
            set
            {
                // Uses the same store rule as FirstAddress: store on the first assignment, then
                // only when the ID differs.
                if (secondAddress != null && secondAddress.ID != value.ID || secondAddress == null)
                {
                    secondAddress = value;
                    Messenger.Broadcast(UserContext.M_EVT_SECOND_ADDRESS_CHANGED,MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }

        }
        public MT_Data_Address ThirdAddress
        {
            get
            {
                return thirdAddress;
            }
            set
            {
                // Uses the same ID-based rule as FirstAddress, with its own third-address event.
                if (thirdAddress != null && thirdAddress.ID != value.ID || thirdAddress == null)
                {
                    thirdAddress = value;
                    Messenger.Broadcast(UserContext.M_EVT_THIRD_ADDRESS_CHANGED,MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }

        }

    }
}
