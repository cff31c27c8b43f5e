/*
 * Rebuilds a column of toggle rows from DropDownListItem data and reports each toggle change to
 * the caller. IniDropDown first destroys every existing child Toggle's object. For each item it
 * then adds a row with a Toggle, a Label text and an Icon image, and colours the label and icon by
 * whether the item is enabled. Each listener passes the drop-down id, the item's group id and
 * name, and the new checked state.
 */
namespace ALROVO
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;

    public delegate void EDropDownChangeItemCallBack(int EDropDownID, int GropID, string key, bool IsCheck);

    /// <summary>
    /// A list of check items, one toggle a row named after its item: checked while the item is shown,
    /// usable while it is enabled, and each change reported through the callback.
    /// </summary>
    public class EDropDown : MonoBehaviour
    {
        public void IniDropDown(List<DropDownListItem> items, int dropDownID, EDropDownChangeItemCallBack callBack, Color normTextColor, Color disableTextColor, Color normalColor, Color disableColor)
        {
            // Passing true also collects toggles on inactive rows, so hidden rows are cleared too.
            foreach (Toggle old in GetComponentsInChildren<Toggle>(true))
            {
                Destroy(old.gameObject);
            }
            foreach (DropDownListItem item in items)
            {
                GameObject row = new GameObject(item.name);
                row.transform.SetParent(transform, false);
                Toggle tog = row.AddComponent<Toggle>();
                GameObject label = new GameObject("Label");
                label.transform.SetParent(row.transform, false);
                Text txt = label.AddComponent<Text>();
                txt.text = item.name;
                txt.color = item.isEnable ? normTextColor : disableTextColor;
                GameObject icon = new GameObject("Icon");
                icon.transform.SetParent(row.transform, false);
                icon.AddComponent<Image>().color = item.isEnable ? normalColor : disableColor;
                icon.SetActive(item.isShowIcon);
                // isOn is set before the listener is added, so this initial state does not fire
                // the callback.
                tog.isOn = item.isShowItem;
                tog.interactable = item.isEnable;
                DropDownListItem changed = item;
                tog.onValueChanged.AddListener(isCheck => callBack(dropDownID, changed.groupID, changed.name, isCheck));
            }
        }
    }
}
