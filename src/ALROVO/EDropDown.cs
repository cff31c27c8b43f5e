namespace ALROVO
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;

    /// <summary>
    /// The callback identifies the dropdown, the group, the item key and the new check state.
    /// </summary>
    public delegate void EDropDownChangeItemCallBack(int EDropDownID, int GropID, string key, bool IsCheck);
}
