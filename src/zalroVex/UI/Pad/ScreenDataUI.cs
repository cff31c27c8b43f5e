using UnityEngine;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// The screening-data panel of the right-hand side (IP_SCREENDATAUI, cached by ScreenUIAsset). Like
    /// TrainDataUI it holds, under anchor_screen, the view of the current page: the simple view on the
    /// Swing page, the review view on Review and the compare view on Compare.
    /// </summary>
    public class ScreenDataUI : CacheUIObject
    {
        public RectTransform anchor_screen;

        RectTransform _screenView;
        WINDOWOBJECT_TYPE _screenViewType;

        /// <summary>
        /// Loads the current page's view, once; a page change swaps it.
        /// </summary>
        public void RefreshUI()
        {
            PageType page = MonoSingleton<MainUIContext>.Instance.currentPage;
            WINDOWOBJECT_TYPE type = page == PageType.Compare ? WINDOWOBJECT_TYPE.IP_SCREENDATAUI_COMPARE
                : page == PageType.Review ? WINDOWOBJECT_TYPE.IP_SCREENDATAUI_REVIEW : WINDOWOBJECT_TYPE.IP_SCREENDATAUI_SIMPLE;
            if (_screenView != null && _screenViewType == type)
                return;
            ClearRemainScreenData();
            _screenView = Singleton<ApplicationUI>.Instance.LoadUI<RectTransform>(type, anchor_screen);
            _screenViewType = type;
        }

        /// <summary>
        /// Drops the view with the screening data it still shows.
        /// </summary>
        public void ClearRemainScreenData()
        {
            if (_screenView != null)
                Destroy(_screenView.gameObject);
            _screenView = null;
        }
    }
}
