/*
 * Shows a title and text editor for the comment of the current hit record and, on close, either
 * writes the edited text back into that record or saves the hit, depending on the page. Start
 * fills the fields from CommentTagMag's current record and picks which buttons to show;
 * closeSimpeCommentUI branches on that same record and page, then clears the record and hides the
 * on-screen keyboard.
 */
namespace zalroVex.UI.Pad
{
	using System;
	using Client.Utils;
	using zalroVex.Data;
	using UnityEngine;
	using UnityEngine.UI;

	public class SimpleCommentUI : MonoBehaviour
	{
		[SerializeField]
		private InputField titleLabel;

		[SerializeField]
		private InputField contentLabel;

		[SerializeField]
		public Button SaveAndContineBtn;

		public Button SaveAndReviewBtn;

		public Button DeleteContinueBtn;

		public Button OkBtn;

		private void Start()
		{
			try
			{
				// Any exception here, including one from a null current record, leaves both fields
				// empty instead of stopping Start.
				this.titleLabel.text = MonoSingleton<CommentTagMag>.Instance.currentHitConfigData.swingDescTitle;
				this.contentLabel.text = MonoSingleton<CommentTagMag>.Instance.currentHitConfigData.swingDesc;
			}
			catch (Exception)
			{
				this.titleLabel.text = string.Empty;
				this.contentLabel.text = string.Empty;
			}
			// Review and Compare offer only OK, while Swing offers save-and-continue,
			// save-and-review and delete; on other pages the buttons keep their scene state.
			if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review || MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
			{
				this.OkBtn.gameObject.SetActive(true);
				this.SaveAndContineBtn.gameObject.SetActive(false);
				this.SaveAndReviewBtn.gameObject.SetActive(false);
				this.DeleteContinueBtn.gameObject.SetActive(false);
			}
			else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
			{
				this.OkBtn.gameObject.SetActive(false);
				this.SaveAndContineBtn.gameObject.SetActive(true);
				this.SaveAndReviewBtn.gameObject.SetActive(true);
				this.DeleteContinueBtn.gameObject.SetActive(true);
			}
			// Selecting either field goes through InputSelect to raise the on-screen keyboard.
			EventTriggerListener.Get(this.titleLabel.gameObject).onSelect = new EventTriggerListener.VoidDelegate(this.InputSelect);
			EventTriggerListener.Get(this.contentLabel.gameObject).onSelect = new EventTriggerListener.VoidDelegate(this.InputSelect);
		}

		public void OnDestroy()
		{
			KeyBoardManager.instance.SetKeyBoardGameObjectHide();
		}

		public void closeSimpeCommentUI(string name)
		{
			// The first branch edits an existing record: on Swing it needs currentHitConfigData
			// set, while Review and Compare enter it directly.
			if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review || MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare || (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<CommentTagMag>.Instance.currentHitConfigData != null))
			{
				MonoSingleton<CommentTagMag>.Instance.currentHitConfigData.swingDescTitle = this.titleLabel.text;
				// synComment is set to false once the text changes; the record is then written
				// with the swing or blank mapping to match the open data type.
				MonoSingleton<CommentTagMag>.Instance.currentHitConfigData.synComment = false;
				MonoSingleton<CommentTagMag>.Instance.currentHitConfigData.swingDesc = this.contentLabel.text;
				if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
				{
					Singleton<DataManager>.Instance.WriteSwingMapping(MonoSingleton<CommentTagMag>.Instance.currentHitConfigData);
				}
				else
				{
					Singleton<DataManager>.Instance.WriteBlankSwingMapping(MonoSingleton<CommentTagMag>.Instance.currentHitConfigData);
				}
				KeyBoardManager.instance.callKeyBoardBtn(false, null);
				Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SIMPLECOMMENTWINDOW, SHOW_EFFECT.NONE, true);
				// When editing from the history list, that list is refreshed: the open swing list
				// is reset, while for blank data the history window is closed and reopened.
				if (MonoSingleton<CommentTagMag>.Instance.commentEditType == CommentEditType.HistList)
				{
					if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
					{
						if (MonoSingleton<CommentTagMag>.Instance.currentOpenSwingListWND != null)
						{
							MonoSingleton<CommentTagMag>.Instance.currentOpenSwingListWND.ResetGlobalListAfterDelete();
						}
					}
					else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
					{
						Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.NONE, true);
						Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.NONE, true, true);
					}
				}
			}
			else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<PeopleMag>.Instance.FirstPeople.CurrentSwingClubData != null)
			{
				// Without a record, the button name picks the action by prefix: "OK" saves the
				// typed text, "Cl" saves empty text, "Review" saves with the flag true, "Delete"
				// clears the hit, and any other name only closes the window; CloseWid passes
				// "Close", which matches "Cl".
				Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SIMPLECOMMENTWINDOW, SHOW_EFFECT.NONE, true);
				if (name.StartsWith("OK"))
				{
					MonoSingleton<PeopleMag>.Instance.SaveHitData(this.titleLabel.text, this.contentLabel.text, false);
					KeyBoardManager.instance.callKeyBoardBtn(false, null);
				}
				else if (name.StartsWith("Cl"))
				{
					MonoSingleton<PeopleMag>.Instance.SaveHitData(string.Empty, string.Empty, false);
					KeyBoardManager.instance.callKeyBoardBtn(false, null);
				}
				else if (name.StartsWith("Review"))
				{
					MonoSingleton<PeopleMag>.Instance.SaveHitData(this.titleLabel.text, this.contentLabel.text, true);
					KeyBoardManager.instance.callKeyBoardBtn(false, null);
				}
				else if (name.StartsWith("Delete"))
				{
					MonoSingleton<PeopleMag>.Instance.Clear(false);
					KeyBoardManager.instance.callKeyBoardBtn(false, null);
				}
				KeyBoardManager.instance.callKeyBoardBtn(false, null);
			}
			KeyBoardManager.instance.callKeyBoardBtn(false, null);
			KeyBoardManager.instance.SetKeyBoardGameObjectHide();
			// Clearing the record makes the next opening start from fresh data, and lets a later
			// close on the Swing page reach the second branch.
			MonoSingleton<CommentTagMag>.Instance.currentHitConfigData = null;
		}

		public void InputSelect(GameObject go)
		{
			KeyBoardManager.instance.callKeyBoardBtn(true, go);
			// Moves the panel to local position (0, 58, 0) while a field is being edited.
			base.transform.localPosition = new Vector3(0f, 58f, 0f);
		}

		public void openKeyBoard()
		{
			MonoSingleton<Utils2>.Instance.CallKeyBoard();
		}

		public void CloseWid()
		{
			this.closeSimpeCommentUI("Close");
		}
	}
}
