/*
 * Hosts one swing-page side window at a time, chosen by WindowsPanelContext.currentPanel. The
 * controller listens for the panel-changed message from Awake until OnDestroy. On each message it
 * destroys the window held in PanelObject, instantiates the prefab for the new type from its
 * resource path, and parents it under this transform. The None type only removes the current
 * window.
 */
using Client.Utils;
using UnityEngine;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// 挥杆页面-右边所有小窗口管理
    /// </summary>
    public class WindowPanelController : MonoBehaviour
    {
        public GameObject PanelObject;
        void Awake()
        {
            // This listener is paired with the RemoveListener call in OnDestroy.
            Messenger.AddListener("m_ui_evt_current_panel_changed", OnWindowChange);
        }

        void OnDestroy()
        {
            Messenger.RemoveListener("m_ui_evt_current_panel_changed", OnWindowChange);
        }

        public void OnWindowChange()
        {
            // The new panel type is read from the shared context, since the message carries no
            // argument.
            WinPanelType type = MonoSingleton<WindowsPanelContext>.Instance.currentPanel;
            LoadWinPrefab(type);
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void LoadWinPrefab(WinPanelType type)
        {
            // Each known type maps to a prefab path; any type without a branch leaves path empty.
            string path = string.Empty;
            if (type == WinPanelType.BodySetting)
            {  //设置页面
                path = "PC/UI/Swing/Settings_Windows";
            }
            else if (type == WinPanelType.Caribration)
            { //校准页面
                path = "PC/UI/Swing/Calibration_Windows";
            }
            else if (type == WinPanelType.HistoryList)
            {//历史列表页面
                path = "PC/UI/Swing/History_Window";
            }
            else if (type == WinPanelType.ClubWindow)
            {//球杆左右手页面
                path = "PC/UI/Swing/Club_Windows";
            }
            else if (type == WinPanelType.SnapShot)
            {
                path = "PC/UI/ChartShot/ChartShot_Windows";
            }
            else if (type == WinPanelType.SimpleCommentUI)
            { //挥杆评论UI
                path = "PC/UI/Swing/SimpleCommetUI";
            }
            else if (type == WinPanelType.SelectUser_Window)
            { //右键添加用户
                path = "PC/UI/Swing/SelectUser_Window";
            }
            else if (type == WinPanelType.None)
            { //不显示窗口
                // None destroys the current window and returns without loading anything.
                if (PanelObject != null)
                    Destroy(PanelObject);
                return;
            }
            else if (type == WinPanelType.GolfRadar_Window)
            {
                path = "PC/UI/Swing/GolfRadar_Window";
            }
            else if (type == WinPanelType.FilightScopdetails_Windows)
            {
                path = "PC/UI/Swing/FilightScopdetails_Windows";
            }
            else if (type == WinPanelType.HelpTips_Windows)
            { //采集数据完整提示窗口
                path = "PC/UI/Swing/HelpTips_Windows";
            }
            else if (type == WinPanelType.TestDataList_Window)
            {//测试数据文件列表窗口
                path = "PC/UI/Test/TestHistory_Window";
            }
            else if (type == WinPanelType.TestDataSave_Window)
            {//测试数据文件保存窗口
                path = "PC/UI/Test/SaveTestData_Window";
            }
            else if (type == WinPanelType.ScreenTypeSelectUI_Window)
            {     //挥杆评论，屏幕方向选择
                path = "PC/UI/Swing/ScreenTypeSelectUI_Window";
            }

            // The old window is destroyed even when path is empty, so an unmapped type also clears
            // the panel.
            if (PanelObject != null)
                Destroy(PanelObject);

            if (string.IsNullOrEmpty(path))
                return;

            // The new instance is attached under this controller, and PanelObject tracks it so the
            // next change can destroy it.
            GameObject obj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(path);
            Common.AddChild(this.transform, obj.transform);
            PanelObject = obj;
        }
    }
}
