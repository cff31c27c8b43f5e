/*
 * Drives the camera view toggles on the left panel. Awake subscribes to page, open-data-type and
 * skin-color events, and OnDestroy removes the same three handlers. On a page change the panel is
 * shown and reset to the face-on view on the Swing, Review and Compare pages, and hidden
 * elsewhere. SwitchHandModel then enables the hand toggle only on Review with Swing data. Toggle
 * callbacks move CameraMag's camera only when a toggle turns on.
 */
using UnityEngine;
using Client.Utils;
using UnityEngine.UI;
using Client.Skin;
namespace zalroVex.UI.Pad
{
	public class CameraViewController : MonoBehaviour 
	{
		public GameObject offset;
		public Toggle downLineToggle;
		public Toggle faceOnToggle;
		public Toggle overHeadToggle;
		public Toggle HandModel;

        public GameObject offsetOldVersion;
        public Toggle train_downLineToggle;
        public Toggle train_faceOnToggle;
        public Toggle train_overHeadToggle;
		private void Awake()
		{
			// Subscribed in Awake rather than OnEnable, so the handlers also run while this object
			// is disabled until OnDestroy removes them.
			Messenger.AddListener (MainUIContext.M_UI_EVT_CURRENT_PAGE_CHANGED, OnPageChange);
			Messenger.AddListener(MainUIContext.M_UI_EVT_CURRENT_OPENDATATYPE_CHANGED,OnOpenTypeChange);

            SetToggleHighlightColor();
            // This literal event name must match the broadcaster's string exactly, or no
            // skin-color update arrives.
            Messenger.AddListener("m_evt_skincolor_changed", SetToggleHighlightColor);
		}
		
		void Start () 
		{
		
		}
		
		void OnDestroy()
		{
			Messenger.RemoveListener (MainUIContext.M_UI_EVT_CURRENT_PAGE_CHANGED, OnPageChange);
			Messenger.RemoveListener(MainUIContext.M_UI_EVT_CURRENT_OPENDATATYPE_CHANGED, OnOpenTypeChange);
            Messenger.RemoveListener("m_evt_skincolor_changed", SetToggleHighlightColor);
		}

		void OnPageChange()
		{
			PageType currPage = MainUIContext.Instance.currentPage;
			PageType lastPage = MainUIContext.Instance.LastPage;
			if(currPage == PageType.Swing || currPage == PageType.Review||currPage == PageType.Compare)
			{
				offset.SetActive(true);
				ResetView();
			}
			else
			{
				offset.SetActive(false);
			}
			// This runs after the branch above. SwitchHandModel only sets the panel active again on
			// the Swing, Review and Compare pages.
			SwitchHandModel();
		}

		public void OnOpenTypeChange()
		{
			SwitchHandModel();
		}

		private void SwitchHandModel()
		{
			//切换人物手部模型还是全身模型
			if (MainUIContext.Instance.currentPage == PageType.Review && MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Swing)
			{
				HandModel.enabled = true;
				HandModel.transform.FindChild("icon").gameObject.GetComponent<UISkinColor>().enabled = true;
				HandModel.transform.FindChild("icon").gameObject.GetComponent<Image>().color = SkinManager.instance.GetColorFromExcel("LeftAction.CameraView.PersonIcon");
			}
			else if (MainUIContext.Instance.currentPage == PageType.Review
                || MainUIContext.Instance.currentPage == PageType.Swing
                || MainUIContext.Instance.currentPage == PageType.Compare
                )
			{
				// If the hand view is selected when its toggle is being disabled, face-on is
				// turned on so the selection does not stay on a disabled toggle.
				if(this.HandModel.isOn)
				{
					faceOnToggle.isOn = true;
				}
				this.HandModel.enabled = false;
				this.HandModel.transform.FindChild("icon").gameObject.GetComponent<Image>().color = Color.gray;
				this.HandModel.transform.FindChild("icon").gameObject.GetComponent<UISkinColor>().enabled = false;
			}
			// Repeats the activation so that an open-type change on these pages also shows the
			// panel, and it undoes the deactivation OnPageChange may have just done.
			if (MainUIContext.Instance.currentPage == PageType.Review
                || MainUIContext.Instance.currentPage == PageType.Swing
                || MainUIContext.Instance.currentPage == PageType.Compare)
			{
				offset.SetActive(true);
			}
            SetToggleHighlightColor();
		}

        private void SetToggleHighlightColor()
        {
            // The active color is the fixed RGB 31, 181, 171 for all four toggles; only the
            // inactive color follows the skin.
            downLineToggle.gameObject.GetComponent<UToggleSupplement>().ActiveColor = UnityExtends.RGBInt(new Color(), 31, 181, 171);
            faceOnToggle.gameObject.GetComponent<UToggleSupplement>().ActiveColor = UnityExtends.RGBInt(new Color(), 31, 181, 171);
            overHeadToggle.gameObject.GetComponent<UToggleSupplement>().ActiveColor = UnityExtends.RGBInt(new Color(), 31, 181, 171);
            HandModel.gameObject.GetComponent<UToggleSupplement>().ActiveColor = UnityExtends.RGBInt(new Color(), 31, 181, 171);


            downLineToggle.gameObject.GetComponent<UToggleSupplement>().DisactiveColor = SkinManager.instance.GetColorFromExcel("LeftAction.CameraView.Bg");
            faceOnToggle.gameObject.GetComponent<UToggleSupplement>().DisactiveColor = SkinManager.instance.GetColorFromExcel("LeftAction.CameraView.Bg");
            overHeadToggle.gameObject.GetComponent<UToggleSupplement>().DisactiveColor = SkinManager.instance.GetColorFromExcel("LeftAction.CameraView.Bg");
            HandModel.gameObject.GetComponent<UToggleSupplement>().DisactiveColor = SkinManager.instance.GetColorFromExcel("LeftAction.CameraView.Bg");
        }

        void OnEnable()
        {
            // This shows the panel on any page; it stays visible until the next page-change event
            // hides it.
            if (!offset.activeSelf)
            {
                offset.SetActive(true);
            }
            SetToggleHighlightColor();
        }

        public void OnClickOverHeadButton(bool state)
        {
            if (state)
            {
                CameraMag.Instance.TopView();
            }
        }

		public void OnClickHandModel(bool state)
		{
			if(state)
			{
				// Selecting Hand only records the body type; the AllBody branch below also
				// switches the views and the chart mode.
				SetCameraShowPartType(ShowBodyEnum.Hand);
			}
		}

        public void OnClickFaceOnButton(bool state)
        {
            if (state)
            {
                CameraMag.Instance.FronView();
            }
        }

        public void OnClickDownLineButton(bool state)
        {
            if (state)
            {
                CameraMag.Instance.DTLView();
            }
        }


		/// <summary>
		/// Values other than AllBody and Hand do nothing.
		/// </summary>
		public void SetCameraShowPartType(ShowBodyEnum type)
		{
			if(type == ShowBodyEnum.AllBody)
			{
				CameraMag.Instance.ShowBodyType = ShowBodyEnum.AllBody;
				CameraMag.Instance.BodyView();
                CameraMag.Instance.Camera1Ctrl.setCameraBodyView();
                CameraMag.Instance.Camera2Ctrl.setCameraBodyView();
				GraphContext.Instance.CurrentChartShowMode = ChartShowMode.Body;
			}
			else if(type == ShowBodyEnum.Hand)
			{
				CameraMag.Instance.ShowBodyType = ShowBodyEnum.Hand;
			}
		}

        public void SetToggleOn(Toggle _toggle)
        {
            // Only toggles that share _toggle's group are changed. Setting isOn raises each
            // Toggle's onValueChanged event, and toggles that are already in the wanted state are
            // left alone.
            foreach (Toggle toggle in this.GetComponentsInChildren<Toggle>())
            {
                if (toggle.group == _toggle.group)
                {
                    if (toggle == _toggle)
                    {
                        if (!toggle.isOn)
                        {
                            toggle.isOn = true;
                        }
                    }
                    else
                    {
                        if (toggle.isOn)
                        {
                            toggle.isOn = false;
                        }
                    }
                }
            }
        }

        public void ResetView()
        {
            // An already-on toggle raises no value change when set again, so the camera view is
            // applied directly.
            if (faceOnToggle.isOn)
            {
                CameraMag.Instance.FronView();
            }
            else
            {
                SetToggleOn(faceOnToggle);
            }
        }

        /// <summary>
        /// review界面显示下视角
        /// </summary>
        public void ResetViewDownLine()
        {
            // Same reasoning as ResetView: if the toggle is already on, the down-line view is
            // called directly.
            if (downLineToggle.isOn)
            {
                CameraMag.Instance.DTLView();
            }
            else
            {
                SetToggleOn(downLineToggle);
            }
        }

        /// <summary>
        /// review界面显示上视角
        /// </summary>
        public void ResetViewOverHeadButton()
        {
            // Unlike the two methods above, this has no direct call when the overhead toggle is
            // already on, so the camera is then left as it is.
            SetToggleOn(overHeadToggle);
        }
    }
}
