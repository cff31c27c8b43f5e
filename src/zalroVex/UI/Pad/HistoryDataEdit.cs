/*
 * Controls the edit strip above the history list. The strip has three buttons whose texts, icons
 * and backgrounds are recolored by state, and a detail panel that scales in under the chosen
 * button. Start subscribes to skin changes, loads the colors and enters the normal state;
 * OnDestroy unsubscribes. Clicking a button moves the parent HistoryListControllerSwing into an
 * edit mode, except button 3, which applies its operation at once. Confirm applies the parent's
 * operation, with a prompt first in delete mode. Cancel scales the panel away and returns
 * everything to the normal state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Client.Skin;
using Client.Utils;
using DG.Tweening;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// 数据排序里面的编辑框相关控制
    /// </summary>
    public class HistoryDataEdit : MonoBehaviour
    {
        /// <summary>
        /// 有关于编辑框的相关控件
        /// </summary>
        [SerializeField]
        RectTransform detailEditPanel;               // 编辑模式的Panel

        /// <summary>
        /// The three arrays are indexed together. Entry i belongs to button i, and the mode numbers
        /// address that button as mode i+1.
        /// </summary>
        [SerializeField]
        Text[] editTitleList;                        // 删除.编辑.合并的文本框
        [SerializeField]
        Image[] editImageList;                       // 删除.编辑.合并的图片列表
        [SerializeField]
        Image[] editBgImageList;                     // 删除，编辑，合并的图片背景

        /// <summary>
        /// 颜色设置
        /// </summary>
        public Color highLightColor;                //点击灰色最亮的那个绿色
        public Color editTxtColor;
        public Color ColorNull;                     // 无色, 透明

        public Color EditTitleAndIconGrayColor;
                     
        [SerializeField]
        HistoryListControllerSwing parentHistorySwingController;

        #region Monobehavior

        // Use this for initialization
        void Start()
        {
            // The listener is registered before the first color load, so any later skin change
            // reloads the colors and resets the strip to normal.
            Messenger.AddListener("m_evt_skincolor_changed", OnSkinSettingChange); //添加皮肤改变的回调
            getUIColor();  //当前皮肤对应的UI颜色
            EnterNormalState(true);//进入正常状态                    
        }

        void OnDestroy()
        {
            Messenger.RemoveListener("m_evt_skincolor_changed", OnSkinSettingChange);
        }

        /// <summary>
        /// 外界改变UI颜色的时候保证记录的颜色同步
        /// </summary>
        public void OnSkinSettingChange()
        {
            getUIColor();
            EnterNormalState(true);
        }

        /// <summary>
        /// 获取当前皮肤对应的UI颜色
        /// </summary>
        private void getUIColor()
        {
            // The highlight green and the transparent color are fixed for every skin. The gray and
            // edit colors come from the skin color table, so only those follow a skin change.
            highLightColor = new Color(0.117647f, 0.7058824f, 0.6745098f);                   // #1eb4ac //排序子窗口中常驻的绿色
            ColorNull = new Color(1, 1, 1, 0);

            EditTitleAndIconGrayColor = SkinManager.instance.GetColorFromExcel("HistoryListSort.EditTexDisableColor");
            editTxtColor = SkinManager.instance.GetColorFromExcel("HistoryListSort.SwingdataItem.editIcon");
        }

        #endregion


        #region 进入对应的状态
        
        /// <summary>
        /// 进入编辑状态
        /// </summary>
        /// <param name="EditModeNum"></param>
        private void EnterEditState(int EditModeNum)
        {
            // The panel starts collapsed horizontally and tweens back to full width over 0.2
            // seconds.
            detailEditPanel.transform.localScale = new Vector3(0, 1, 1);
            for (int i = 0; i < 3; i++)
            {
                // EditModeNum is one-based: mode 2 highlights index 1 and grays indexes 0 and 2.
                editBgImageList[i].color = EditModeNum - 1 == i ? highLightColor : ColorNull;
                editImageList[i].color = EditModeNum - 1 == i ? Color.white : EditTitleAndIconGrayColor ; //selectImage
                editTitleList[i].color = EditModeNum - 1 == i ? Color.white : EditTitleAndIconGrayColor; //selectImage
            }
            detailEditPanel.transform.DOScale(new Vector3(1, 1, 1), 0.2f).OnComplete(() => { });
            // The mode number is cast straight to SwingHistoryModel, so the button numbers must
            // line up with that enum's values.
            parentHistorySwingController.EnterToEditState((SwingHistoryModel)EditModeNum);
        }
        /// <summary>
        /// 进入正常状态
        /// </summary>
        private void EnterNormalState(bool isSwingTable = true) {
            detailEditPanel.gameObject.SetActive(false);
            //删除，编辑的禁用
            for (int i = 1; i < 3; i++)
            {
                // Indexes 1 and 2 turn gray when the swing tab is not the one open, while index 0
                // keeps the edit color in both cases.
                editBgImageList[i].color = ColorNull;
                editImageList[i].color = isSwingTable ?editTxtColor:EditTitleAndIconGrayColor;
                editTitleList[i].color = isSwingTable ? editTxtColor : EditTitleAndIconGrayColor;
            }

            //确认按钮的颜色
            editBgImageList[0].color = ColorNull;
            editImageList[0].color = editTxtColor;
            editTitleList[0].color = editTxtColor;
        }
        #endregion


        #region Button Action
        /// <summary>
        /// 点击编辑模式按钮
        /// typeNum which detail add to scale,and open specil scale 0....3
        /// </summary>
        public void OnClickEditBtn(int typeNum)
        {
            // Clicks are ignored while an edit mode is already active, and outside the swing tab
            // only button 1 responds.
            if (parentHistorySwingController.swingHistroyModel != SwingHistoryModel.normal) return;

            if (!parentHistorySwingController.LastOpenSwingTab && typeNum != 1) return;

            if (typeNum == 3)   //点击的确定合并
            {
                //改变模式状态为合并模式
                parentHistorySwingController.swingHistroyModel = (SwingHistoryModel)typeNum;
                parentHistorySwingController.OnConfirmEditOperate();
                
            }
            else
            {
                detailEditPanel.gameObject.SetActive(true);
                // The panel is placed under the clicked button; for example, button 2 puts it at x
                // = -2*150-20 = -320 and y = -35.
                detailEditPanel.anchoredPosition = new Vector2(-typeNum * 150 - 20, -35);
                EnterEditState(typeNum);

            }
        }
        /// <summary>
        /// 点击编辑按钮取消键
        /// </summary>
        public void OnclickEditCancel()
        {
            detailEditPanel.transform.localScale = new Vector3(1, 1, 1);
            // The reset runs in the tween's completion callback, so the panel finishes shrinking
            // before it is hidden and the parent's toggles are reset.
            detailEditPanel.transform.DOScale(new Vector3(0, 1, 1), 0.2f).OnComplete(() =>
            {
                InitTopEdit(parentHistorySwingController.LastOpenSwingTab);
            });
           
            
           
        }

        /// <summary>
        /// 点击编辑界面中的确认编辑操作的按钮
        /// </summary>
        public void OnClickConfirmEdit()
        {
            if (parentHistorySwingController.swingHistroyModel == SwingHistoryModel.delete)
            {

                // Delete waits for the user: the prompt's confirm handler applies the deletion,
                // and its cancel handler only closes the panel.
                PromptManager.GetInstance().ShowPrompt(5000, AgreeDeleteHistoryData, NotAgreeDeleteHistoryData);
            }
            else
            {
                //通知列表控制完成数据的操作
                parentHistorySwingController.OnConfirmEditOperate();
                OnclickEditCancel();
            }
        }
        //提示用户是不是要删除指定的数据
        //点击取消
        private IEnumerator NotAgreeDeleteHistoryData(System.Object o)
        {
            OnclickEditCancel();
            yield break;
        }

        //点击确认
        private IEnumerator AgreeDeleteHistoryData(System.Object o)
        {
            // The progress window is opened and the coroutine waits 0.2 seconds before the parent
            // performs the deletion and the panel closes.
            ApplicationUI.GetInstance().openWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.ZOOM, true, false);
            yield return new WaitForSeconds(0.2f);
            parentHistorySwingController.OnConfirmEditOperate();
            OnclickEditCancel();
            yield break;
        }

        #endregion

        #region 其他接口
        /// <summary>
        /// 初始化回到普通状态
        /// </summary>
        public void InitTopEdit(bool isSwingTable)
        {
            detailEditPanel.gameObject.SetActive(false);
            EnterNormalState(isSwingTable);
            parentHistorySwingController.OnclickEditCancel();//初始化指定toggle
            

        }
        #endregion

    }
}
