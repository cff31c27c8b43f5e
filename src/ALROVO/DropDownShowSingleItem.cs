/*
 * Keeps references to the toggle, text label and icon image that display one drop-down item.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ALROVO {
    /// <summary>
    /// 设定显示项目所需物件
    /// </summary>
    public class DropDownShowSingleItem : MonoBehaviour {
        public Toggle tog;
        public Text txt;
        public Image icon;

        public DropDownShowSingleItem(Toggle tog, Text txt,Image icon) {
            this.tog = tog;
            this.txt = txt;
            this.icon = icon;
        }
        /// <summary>
        /// Replaces all three references together on an existing component. Each argument
        /// overwrites the old reference, even when it is null.
        /// </summary>
        public void SetDropDownShowSingleItem(Toggle tog, Text txt, Image icon) {
            this.tog = tog;
            this.txt = txt;
            this.icon = icon;
        }
    }
}
