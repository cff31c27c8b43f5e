/*
 * Shows the action panel while the main UI is on the swing page and hides it on any other page.
 * The actionView property loads the panel on first use, placing it under anchor_action. RefreshUI
 * runs the toggle as a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System.Collections.Generic;
using Client.Utils;
using Client;
using zalroVex.Graph;
using Client.TableConversion;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// 这是用于挥杆数据界面的界面基类
    /// </summary>
    public class TrainDataUI : CacheUIObject
    {
        /// <summary>
        /// 数据功能的偏移游戏对象项
        /// </summary>
        public GameObject offset;

        /// <summary>
        /// 操作方式界面放置位置
        /// </summary>
        public RectTransform anchor_action;

        /// <summary>
        /// 操作方式窗口,单例
        /// </summary>
        TrainActionView _actionView;

        public TrainActionView actionView
        {
            get
            {
                // Lazy creation: the panel is loaded only on the first read. Assigning null
                // through the setter makes the next read load it again.
                if (_actionView == null)
                    _actionView = Singleton<ApplicationUI>.Instance.LoadUI<TrainActionView>(WINDOWOBJECT_TYPE.IP_TRAINDATAUI_SIMPLE, anchor_action);

                return _actionView;
            }
            set
            {
                _actionView = value;
            }

        }

        void OnPeoplePlayIndexChange(People people)
        {
        }

        /// <summary>
        /// 快速刷新界面显示
        /// </summary>
        public void RefreshUI()
        {
            StartCoroutine(RefreshUI_impl());
        }

        IEnumerator RefreshUI_impl()
        {
            // The property is read here on purpose, so entering the swing page creates the panel
            // if it does not exist yet.
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                actionView.gameObject.SetActive(true);
            }
            else
            {
                // The backing field is checked instead of the property, so leaving a non-swing
                // page never loads the panel just to hide it. A disabled panel component is left
                // as it is.
                if (_actionView != null && _actionView.enabled)
                    actionView.gameObject.SetActive(false);
            }

            // There is no real yield, so StartCoroutine runs the whole body at once, inside the
            // RefreshUI call.
            yield break;
        }
    }
}
