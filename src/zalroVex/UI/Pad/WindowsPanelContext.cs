/*
 * Singleton holding which window panel is shown, plus sensor axis mode selections that default to
 * nine-axis. Only currentPanel broadcasts a change event. The other fields are plain state that
 * callers read and write directly.
 */
using UnityEngine;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    public class WindowsPanelContext : MonoSingleton<WindowsPanelContext>
    {
        /// <summary>
        /// 当前界面变化
        /// </summary>
        public const string M_UI_EVT_CURRENT_PANEL_CHANGED = "m_ui_evt_current_panel_changed";
        private WinPanelType _currentPanel;

        private EnmSenserAxisMode _tempSenserAxisMode = EnmSenserAxisMode.Nine;//默认显示九轴

        public bool isNewCalibrateMode = false;

        public bool isNeedAxisMode = true;//是否需要切换轴模式

        public EnmSenserAxisMode currentToggleSenserAxisMode = EnmSenserAxisMode.Nine;//当前选中的轴模式
        /// <summary>
        /// 当前显示的界面
        /// </summary>
        public WinPanelType currentPanel
        {
            get
            {
                return _currentPanel;
            }
            set
            {
                // Setting the same panel again is silent, so listeners hear only real switches and
                // must read currentPanel themselves, since the broadcast carries no payload.
                if (_currentPanel != value)
                {
                    _currentPanel = value;
                    //分发消息
                    Messenger.Broadcast(WindowsPanelContext.M_UI_EVT_CURRENT_PANEL_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
        }

        public EnmSenserAxisMode tempSenserAxisMode
        {
            get
            {
                return _tempSenserAxisMode;
            }
            set
            {
                // Only skips a same-value write; unlike currentPanel, no event is sent here.
                if (_tempSenserAxisMode != value)
                {
                    _tempSenserAxisMode = value;
                }
            }
        }
    }
}
