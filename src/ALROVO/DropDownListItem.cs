/*
 * Holds the settings for one drop-down list entry: its label, whether it is shown, its group
 * number, whether it can be used and whether its icon appears. Being serializable, it can be
 * stored and edited in Unity's inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace ALROVO {
    /// <summary>
    /// 下拉列表中单一项目的资料
    /// </summary>
    [System.Serializable]
    public class DropDownListItem {
        public string name;                       //名字
        public bool isShowItem;                   //设定是否要显示该项目
        public int groupID;                       //群组编号
        public bool isEnable;                     //设定是否可使用
        public bool isShowIcon;                   //是否显示Icon

        //==============================
        //  建构式
        //==============================
        public DropDownListItem(string name, bool isShowItem, int groupID, bool isEnable = true, bool isShowIcon = false) {
            // Only name, visibility and group are required. For example, new DropDownListItem("A",
            // true, 0) leaves the item enabled and without an icon.
            this.name = name;
            this.isShowItem = isShowItem;
            this.groupID = groupID;
            this.isEnable = isEnable;
            this.isShowIcon = isShowIcon;
        }

    }

}
