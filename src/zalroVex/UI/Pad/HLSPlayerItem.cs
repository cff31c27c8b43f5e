/*
 * Drives one player-name row in the history list. It shows the name, switches the row's highlight
 * colors, and passes clicks to the owning HistoryListControllerSwing. Initialization must run
 * first, because it stores the parent that the click handlers read and hides the delete checkbox.
 * What a click does depends on the parent's swingHistroyModel. In normal mode a checked click asks
 * the parent to select the player by name. In delete mode it only sets the row's delete checkbox,
 * whose own handler then reports the name and state back to the parent.
 */
using Client.Skin;
using Client.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;
using ALROVO;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// 历史排序里面选择某个玩家对应的处理Item脚本
    /// </summary>
    public class HLSPlayerItem : MonoBehaviour
    {
        public Text _playerNameText;                //玩家名字
        public Text capitalAlbet;                   //首字母大写
        public Image checkImage;                    //选中玩家的时候绿色的显示svg        
        public EToggle deletePattern;                 //删除模式状态下的勾选框
        public Image shadeImag;                     //ShadaBg

        /// <summary>
        /// Set by Initialization; the click handlers below read the list mode from it and report
        /// selections back through it.
        /// </summary>
        HistoryListControllerSwing parent;          //父亲控件

        #region Monobehavior Function
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="playerName"></param>
        /// <param name="parent"></param>
        public void Initialization(String playerName, HistoryListControllerSwing parent)
        {          
             _playerNameText.text = playerName;
            deletePattern.gameObject.SetActive(false);//初始化设置状态下删除的toggle正常只有删除模式才可见
            this.parent = parent;
        }

        #endregion

        #region Interface For Data

        /// <summary>
        /// 返回玩家名字
        /// </summary>
        public string NameKey()
        {
            // The displayed text doubles as the row's key, so it is exactly the name that was
            // passed to Initialization.
            return _playerNameText.text;
        }

        /// <summary>
        /// 点击玩家名字
        /// </summary>
        public void OnClickPlayerName(bool isCheck)
        {
            //点击玩家设置选中后Highlight的显示
            if (parent.swingHistroyModel == SwingHistoryModel.normal)
            {
                // An unchecking click in normal mode does nothing; only a checking click selects
                // the player.
                if (isCheck)
                {
                    parent.OnClickPlayerName(_playerNameText.text.ToString());
                }
            }
            else if (parent.swingHistroyModel == SwingHistoryModel.delete)
            {
                // In delete mode the click only mirrors its state onto the checkbox, and no
                // selection by name is sent to the parent.
                deletePattern.isOn = isCheck;
            }
        }

        /// <summary>
        /// 改变自身状态时为提供的回调,主要是显示文本对应的颜色状态变化
        /// </summary>
        /// <param name="isShow">isShow</param>
        public void onOnclickToggleChange(bool isShow)
        {
            if (isShow)
            {
                // The skin component is disabled first so it does not override the fixed white
                // highlight colors set next.
                _playerNameText.gameObject.GetComponent<UISkinColor>().enabled = false;
                _playerNameText.color = Color.white;
                capitalAlbet.color = Color.white;
                checkImage.gameObject.SetActive(true);
                shadeImag.gameObject.SetActive(false);
            }
            else
            {
                try
                {
                    // Re-enabling the skin component and restoring the configured color sit inside
                    // a try block. A missing component or a failed color lookup then only logs the
                    // current color, and the shade, letter color and check image below are still
                    // applied.
                    _playerNameText.gameObject.GetComponent<UISkinColor>().enabled = true;
                    _playerNameText.color = parent.GetColorFromExcel("HistoryListSort.thirdTitle");
                }
                catch (Exception ) {
                    Debug.Log(_playerNameText.color);
                }               
                shadeImag.gameObject.SetActive(true);
                capitalAlbet.color = ALROVOTools.DefaultHightLight;
                checkImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 操作删除模式的delete选择框
        /// </summary>
        /// <param name="isChek"></param>
        public void onOnclickDeletePartern(bool isChek)
        {
            if (parent != null)
            {
                //父亲记录改变的状态
                parent.OnclcikPlayerItemToggle(isChek, this._playerNameText.text);
            }
        }

        #endregion
    }
}
