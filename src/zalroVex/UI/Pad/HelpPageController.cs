/*
 * Builds a two-level tutorial browser: Init fills ContentPage with one image per catalog row, and
 * a catalog click replaces those with that row's tutorial entries. An entry click either fills a
 * sliding strip of detail images or opens a calibration or sensor window. Each generated item is
 * named after its table ID, which the click handlers parse back to find the row. Init runs when
 * the main UI reports the Tutorial page as entered or reselected, and from the back button. The
 * strip's count and index change together through detailNext, detailPrevious and
 * setStateNavigationBtn, and swipes in OnGUI drive the same calls.
 */
using System;
using System.Collections.Generic;
using PritaTix.client;
using Client.Language;
using Client.TableConversion;
using Client.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
	public class HelpPageController : MonoBehaviour
	{
		private MT_Table_Turorial dataTutorial;
		private MT_Table_TurorialCatalog TutorialFirstCatalog;
		public Image PageItem;
		public Image DetailPageItem;
		public Transform ContentPage;
		public GameObject BackIndexBtn;
		public GameObject previousBtn;
		public GameObject NextBtn;
        public GameObject SfUpdateTip;
		public Transform detailContentPage;
		public GameObject detailPanel;
		/// <summary>
		/// Number of detail images that OnClickSecondPage built into detailContentPage; zero while
		/// the strip is closed.
		/// </summary>
		public int tutorialItemChildListcout;
		/// <summary>
		/// Zero-based index of the detail image in view; detailNext and detailPrevious keep it
		/// between 0 and tutorialItemChildListcout - 1.
		/// </summary>
		public int tutorialItemChildListIndex;
		private int CurrentpageNum;
		private int pageCount;
		public Text softwareUdtTips;
		public Text softwareUdtRatio;
		public Button softwareUpdBtn;
		private SoftWareUpdateComment softWareUpdateComment;
		/// <summary>
		/// Tutorial IDs whose entries have no detail images and instead open a dedicated window in
		/// OnClickSecondPage.
		/// </summary>
		private static readonly int SecondPageGyroCalibrateID = 11;
		private static readonly int SecondPageCalibrateID = 12;
		private static readonly int SecondPageUpdateFirmwareID = 13;
		private static readonly int SecondPageReplaceBackupSensorID = 14;

		/// <summary>
		/// Pointer position at the last mouse-down, which is compared with mouseSecond on mouse-up
		/// to detect a horizontal swipe.
		/// </summary>
		private Vector2 mouseFirst = Vector2.zero;
		private Vector2 mouseSecond = Vector2.zero;

		public void RefreshUI()
		{
		}

		/// <summary>
		/// Rebuilds the first page from scratch: it hides the back button, closes the detail strip
		/// and recreates the catalog list, because it is reached again from OnPageChange,
		/// OnPageUnChange and OnClickBackIndex.
		/// </summary>
		private void Init()
		{
			this.generateSoftUpadateComment();
			this.dataTutorial = TableManager.Instance.TableTurorial;
			this.TutorialFirstCatalog = TableManager.Instance.TableTurorialCatalog;
			// AddButtonEvent attaches a listener only when it has to add the Button itself, so
			// repeated Init calls do not stack duplicate handlers.
			this.AddButtonEvent(this.BackIndexBtn.GetComponent<Image>(), new UnityAction(this.OnClickBackIndex));
			this.AddButtonEvent(this.NextBtn.GetComponent<Image>(), new UnityAction(this.detailNext));
			this.AddButtonEvent(this.previousBtn.GetComponent<Image>(), new UnityAction(this.detailPrevious));
			this.BackIndexBtn.gameObject.SetActive(false);
			this.closeTutorialItemChildList(0);
			// Destroy takes effect at the end of the frame, so the old items are still under
			// ContentPage while the new ones are added.
			this.clearAllChild(this.ContentPage);
            // Catalog rows are read as IDs 1 through Count, so the table must number its rows from
            // 1 without gaps.
            for (int i = 0; i < TutorialFirstCatalog.Count(); i++)
            {
                MT_Data_TurorialCatalog element = this.TutorialFirstCatalog.GetElement(i + 1);
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.PageItem.gameObject);
                gameObject.gameObject.SetActive(true);
                gameObject.transform.SetParent(this.ContentPage);
                gameObject.transform.localScale = Vector3.one;
                gameObject.GetComponent<Image>().overrideSprite = this.getSprite(element.image);
                gameObject.GetComponent<Image>().sprite = this.getSprite(element.image);
                // The name carries the catalog ID, which setShowCurrentItem parses back with
                // int.Parse.
                gameObject.name = element.ID + string.Empty;
                this.SetEvent(gameObject, new Action<BaseEventData>(this.setShowCurrentItem));
            }
			
			
			// GetInt returns 0 for a missing key, so the update tip stays hidden unless a nonzero
			// flag was stored.
			var swUD = PlayerPrefs.GetInt("isNeedUpdateSoft");
			if (Convert.ToBoolean(swUD))					// 是否需要更新
			{
				this.SfUpdateTip.SetActive(true);
			}
			else
			{
				this.SfUpdateTip.SetActive(false);
			}
		}
        /// <summary>
        /// Creates the update component only once. If no child named softWareUpdate exists, it
        /// builds one, wires the tip, ratio and button into it, then parents it under this object
        /// so that later Init calls find it and skip this work.
        /// </summary>
        private  void generateSoftUpadateComment() 
        {
            // 创建更新组件
            GameObject obj = null;
            var t = base.gameObject.transform.FindChild("softWareUpdate");
            if (t == null)
            {
                obj = new GameObject("softWareUpdate");
                obj.transform.SetParent(base.gameObject.transform.parent);
                obj.AddComponent<SoftWareUpdateComment>();
                softWareUpdateComment = obj.GetComponent<SoftWareUpdateComment>();
                softWareUpdateComment.tip = softwareUdtTips;
                softWareUpdateComment.ratio = softwareUdtRatio;
                softWareUpdateComment.OperationBtn = softwareUpdBtn;
                softWareUpdateComment.transform.SetParent(base.gameObject.transform);
            }
        }
        /// <summary>
        /// Goes through the static SoftWareUpdateComment.Instance, not the softWareUpdateComment
        /// field.
        /// </summary>
        public void CheckUpdateSoftwareDetail()
        {
            SoftWareUpdateComment.Instance.LoadUpadateSoftWareProscenium();
        }
		/// <summary>
		/// Loads the sprite from a language-specific Resources folder for English or Chinese; any
		/// other language, or a name with no matching asset, yields null.
		/// </summary>
		public Sprite getSprite(string name)
		{
            if (LocalLanguage.instance.CurrentLanguage == EnumLanguage.English)
            {
                return Resources.Load("Pad/UI/Tutorial2/" + name, typeof(Sprite)) as Sprite;
            }
            else if (LocalLanguage.instance.CurrentLanguage == EnumLanguage.Chinese)
            {
                return Resources.Load("Pad/UI/Tutorial_Chs/" + name, typeof(Sprite)) as Sprite;
            }
            else
            {
                return null;
            }
		}

		/// <summary>
		/// Click handler for first-page items; be.selectedObject must be the clicked item, whose
		/// name holds its catalog ID.
		/// </summary>
		public void setShowCurrentItem(BaseEventData be)
		{
			GameObject selectedObject = be.selectedObject;
			int num = int.Parse(selectedObject.name);
            // Catalog ID 1 opens the FAQ index.html under the config data path through
            // Application.OpenURL instead of building a second page.
            if (num == 1)
            {
                // 打开网页
                Debug.Log("打开网页(非本地)----");
                string parFilePath = String.Format("{0}/{1}/{2}/{3}", CommonVariable.ConfigDataPath, CommonVariable.ConfigDirectory, "faqhtml", "index.html");
                Application.OpenURL(parFilePath);
            }
            else
            {
                // For any other ID, the catalog row's tutorial entries replace the first page and
                // the back button becomes visible.
                MT_Data_TurorialCatalog element = TableManager.Instance.TableTurorialCatalog.GetElement(num);
                this.clearAllChild(this.ContentPage);
                this.initializationSeccondPage(element, this.ContentPage);
                this.BackIndexBtn.gameObject.SetActive(true);
                // The back button gets a localized label for IDs 2 to 4; other IDs keep whatever
                // text it already shows.
                if (num == 1)
                {
                    this.BackIndexBtn.gameObject.transform.GetComponentInChildren<Text>().text = LocalLanguage.instance.GetValue("HelpPage.Navigation.FirstPage", "Error Language!");
                }
                else if (num == 2)
                {
                    this.BackIndexBtn.gameObject.transform.GetComponentInChildren<Text>().text = LocalLanguage.instance.GetValue("HelpPage.Navigation.SecondPage", "Error Language!");
                }
                else if (num == 3)
                {
                    this.BackIndexBtn.gameObject.transform.GetComponentInChildren<Text>().text = LocalLanguage.instance.GetValue("HelpPage.Navigation.ThirdPage", "Error Language!");
                }
                else if (num == 4)
                {
                    this.BackIndexBtn.gameObject.transform.GetComponentInChildren<Text>().text = LocalLanguage.instance.GetValue("HelpPage.Navigation.ForthPage", "Error Language!");
                }
            }
		}

		/// <summary>
		/// Click handler for second-page items. An entry with detail IDs opens the detail panel and
		/// appends one image per ID, counting them. An entry with none hides the panel and, for IDs
		/// 11 to 14, opens the matching calibration, password or backup-sensor window.
		/// </summary>
		public void OnClickSecondPage(BaseEventData be)
		{
			GameObject selectedObject = be.selectedObject;
			int num = int.Parse(selectedObject.name);
			MT_Data_Turorial element = TableManager.Instance.TableTurorial.GetElement(num);
			// Resetting both to zero makes the first appended image the one in view, and
			// setStateNavigationBtn starts from the first-image state.
			this.tutorialItemChildListcout = 0;
			this.tutorialItemChildListIndex = 0;
			if (element.IDS.Count > 0)
			{
				this.detailPanel.gameObject.SetActive(true);
				for (int i = 0; i < element.IDS.Count; i++)
				{
					MT_Data_TurorialID element2 = TableManager.Instance.TableTurorialID.GetElement(element.IDS[i]);
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.DetailPageItem.gameObject);
					gameObject.transform.SetParent(this.detailContentPage.transform);
					gameObject.transform.localScale = Vector3.one;
					gameObject.SetActive(true);
					gameObject.GetComponent<Image>().overrideSprite = this.getSprite(element2.imgNum);
					gameObject.GetComponent<Image>().sprite = this.getSprite(element2.imgNum);
					this.tutorialItemChildListcout++;
				}
			}
			else
			{
				this.detailPanel.gameObject.SetActive(false);

				if (num == SecondPageGyroCalibrateID)
				{
					Singleton<ApplicationUI>.Instance.openWindowObject<SteadyCaliController>(WINDOWOBJECT_TYPE.IP_SENSOR_STTEADY_CALI, SHOW_EFFECT.ZOOM, true, false);
				}
				else if (num == SecondPageCalibrateID)
				{
					Singleton<ApplicationUI>.Instance.openWindowObject<RotationCaliController>(WINDOWOBJECT_TYPE.IP_SENSOR_ROTATION_CALI, SHOW_EFFECT.ZOOM, true, false);
				}
				else if (num == SecondPageUpdateFirmwareID)
				{
					Singleton<ApplicationUI>.Instance.openWindowObject<BackupSensorPasswdController>(WINDOWOBJECT_TYPE.IP_BACKUP_SENSOR_PASSWD, SHOW_EFFECT.ZOOM, true, false);
				}
				else if (num == SecondPageReplaceBackupSensorID)
				{
					Singleton<ApplicationUI>.Instance.openWindowObject<BackupSensorStepsController>(WINDOWOBJECT_TYPE.IP_BACKUP_SENSOR_STEPS, SHOW_EFFECT.ZOOM, true, false);
				}
			}
			// Runs on both paths; with no detail images the count is 0, so both arrows are hidden.
			this.setStateNavigationBtn();
		}

		/// <summary>
		/// Returns to the catalog list by running the full Init again.
		/// </summary>
		public void OnClickBackIndex()
		{
			this.Init();
		}

		private void Awake()
		{
			// OnDestroy removes these listeners with the same event names and methods, so the
			// Messenger keeps no callback into a destroyed object.
			Messenger.AddListener("m_ui_evt_mainui_current_page_changed", new Callback(this.OnPageChange));
			Messenger<PageType>.AddListener("m_ui_evt_mainui_current_page_unchanged", new Callback<PageType>(this.OnPageUnChange));
		}

		public void OnDestroy()
		{
			Messenger.RemoveListener("m_ui_evt_mainui_current_page_changed", new Callback(this.OnPageChange));
			Messenger<PageType>.RemoveListener("m_ui_evt_mainui_current_page_unchanged", new Callback<PageType>(this.OnPageUnChange));
		}

		/// <summary>
		/// Rebuilds only when the unchanged-page notice names the Tutorial page.
		/// </summary>
		public void OnPageUnChange(PageType pageType)
		{
			if (pageType == PageType.Tutorial)
			{
				this.Init();
			}
		}

		/// <summary>
		/// Reads the current page from MainUIContext and rebuilds only when it is the Tutorial
		/// page.
		/// </summary>
		public void OnPageChange()
		{
			if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Tutorial)
			{
				this.Init();
			}
		}

		/// <summary>
		/// Builds one PageItem per tutorial ID listed in the catalog row, names it by that ID and
		/// wires it to OnClickSecondPage; an empty IDS list leaves the parent empty.
		/// </summary>
		private void initializationSeccondPage(MT_Data_TurorialCatalog Firstdata, Transform parent)
		{
			var iDS = Firstdata.IDS;
			int count = iDS.Count;
			for (int i = 0; i < count; i++)
			{
			 MT_Data_Turorial element =
				 	TableManager.Instance.TableTurorial.GetElement(Firstdata.IDS[i]);
			 GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.PageItem.gameObject);
			 gameObject.name = element.ID + string.Empty;
			 gameObject.GetComponent<Image>().overrideSprite = this.getSprite(element.image);
			 gameObject.GetComponent<Image>().sprite = this.getSprite(element.image);
			 this.SetEvent(gameObject, new Action<BaseEventData>(this.OnClickSecondPage));
			 gameObject.transform.SetParent(parent);
			 gameObject.transform.localScale = Vector3.one;
			 gameObject.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Destroys every direct child; the objects vanish at the end of the frame, so iterating
		/// the transform while destroying is unaffected.
		/// </summary>
		private void clearAllChild(Transform parent)
		{
			foreach (Transform transform in parent)
			{
				UnityEngine.Object.Destroy(transform.gameObject);
			}
		}

		/// <summary>
		/// Turns a mouse drag into paging: mouse-down stores the start, mouse-up compares x, and a
		/// move of more than 5 pixels picks the direction. Example: down at x=300 and up at x=200
		/// gives -100, which is below -5, so detailNext runs; a 3-pixel move does nothing.
		/// </summary>
		private void OnGUI()
		{
			if (Event.current.type == EventType.MouseDown)
			{
				this.mouseFirst = Event.current.mousePosition;
			}
			if (Event.current.type == EventType.MouseUp)
			{
				this.mouseSecond = Event.current.mousePosition;
				if (this.mouseSecond.x - this.mouseFirst.x < -5f)
				{
					this.detailNext();
				}
				else if (this.mouseSecond.x - this.mouseFirst.x > 5f)
				{
					this.detailPrevious();
				}
				this.mouseFirst = this.mouseSecond;
			}
		}

		/// <summary>
		/// Slides the strip 1000 units left over 0.5 s to show the next image. It does nothing on
		/// the last image or while an earlier slide still runs, which keeps the index and the strip
		/// position in step.
		/// </summary>
		public void detailNext()
		{
			if (this.tutorialItemChildListIndex < this.tutorialItemChildListcout - 1)
			{
				if (MonoSingleton<Utils2>.Instance.isRunAnimation_move)
				{
					return;
				}
				MonoSingleton<Utils2>.Instance.AnimationMove(this.detailContentPage.gameObject, 0.5f, this.detailContentPage.transform.localPosition.x, this.detailContentPage.transform.localPosition.x - 1000f);
				this.tutorialItemChildListIndex++;
				this.setStateNavigationBtn();
			}
		}

		/// <summary>
		/// Counterpart of detailNext: slides 1000 units right and decrements the index, refusing at
		/// index 0 or during a running slide.
		/// </summary>
		public void detailPrevious()
		{
			if (this.tutorialItemChildListIndex > 0)
			{
				if (MonoSingleton<Utils2>.Instance.isRunAnimation_move)
				{
					return;
				}
				MonoSingleton<Utils2>.Instance.AnimationMove(this.detailContentPage.gameObject, 0.5f, this.detailContentPage.transform.localPosition.x, this.detailContentPage.transform.localPosition.x + 1000f);
				this.tutorialItemChildListIndex--;
				this.setStateNavigationBtn();
			}
		}

		/// <summary>
		/// Shows the arrows for the current index, and a count of one or less overrides that and
		/// hides both. Example with 3 images: index 0 shows Next only, 1 shows both, 2 shows
		/// Previous only.
		/// </summary>
		private void setStateNavigationBtn()
		{
			if (this.tutorialItemChildListIndex == 0)
			{
				this.NextBtn.gameObject.SetActive(true);
				this.previousBtn.gameObject.SetActive(false);
			}
			else if (this.tutorialItemChildListIndex == this.tutorialItemChildListcout - 1)
			{
				this.NextBtn.gameObject.SetActive(false);
				this.previousBtn.gameObject.SetActive(true);
			}
			else
			{
				this.previousBtn.gameObject.SetActive(true);
				this.NextBtn.gameObject.SetActive(true);
			}
			if (this.tutorialItemChildListcout <= 1)
			{
				this.previousBtn.gameObject.SetActive(false);
				this.NextBtn.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Empties the detail strip, moves it back to the origin, hides the panel and zeros the
		/// count and index, so the next OnClickSecondPage starts from the first image.
		/// </summary>
		public void closeTutorialItemChildList(int tutorialid)
		{
			foreach (Transform transform in this.detailContentPage)
			{
				UnityEngine.Object.Destroy(transform.gameObject);
			}
			this.detailContentPage.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			this.detailPanel.gameObject.SetActive(false);
			this.tutorialItemChildListcout = (this.tutorialItemChildListIndex = 0);
		}

		/// <summary>
		/// Makes a PointerClick on go invoke ac; the triggers list is replaced rather than appended
		/// to, so calling this again on the same object leaves one handler.
		/// </summary>
		public void SetEvent(GameObject go, Action<BaseEventData> ac)
		{
			EventTrigger eventTrigger = go.gameObject.GetComponent<EventTrigger>();
			if (eventTrigger == null)
			{
				eventTrigger = go.gameObject.AddComponent<EventTrigger>();
			}
			eventTrigger.triggers = new List<EventTrigger.Entry>();
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerClick;
			entry.callback = new EventTrigger.TriggerEvent();
			// Wraps the Action in a UnityAction because EventTrigger callbacks take UnityAction
			// listeners.
			UnityAction<BaseEventData> unityAction = new UnityAction<BaseEventData>(ac.Invoke);
			entry.callback.AddListener(unityAction);
			eventTrigger.triggers.Add(entry);
		}

		/// <summary>
		/// Only when the image has no Button does this add one and attach ac to its onClick. With
		/// an existing Button the local stays null, both calls throw, and the empty catches swallow
		/// the exceptions, so nothing is attached.
		/// </summary>
		public void AddButtonEvent(Image img, UnityAction ac)
		{
			Button button = null;
			if (img.gameObject.GetComponent<Button>() == null)
			{
				button = img.gameObject.AddComponent<Button>();
			}
			try
			{
				button.onClick.RemoveListener(ac);
			}
			catch (Exception)
			{
			}
			try
			{
				button.onClick.AddListener(ac);
			}
			catch (Exception)
			{
			}
		}
	}

}
