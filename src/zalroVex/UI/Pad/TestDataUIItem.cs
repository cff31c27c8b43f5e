/*
 * Displays one test record in the history list. init stores the record and parent, then fills the
 * date, type and user labels. Play and delete are forwarded to parentObject by SendMessage with
 * this row's GameObject.
 */
using System;
using System.Collections;
using Client.Skin;
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
	public class TestDataUIItem : MonoBehaviour
	{
		public TestSortTempObject data;
		public Text userNameLabel;
		public Text dateLabel;
		public Text timeLabel;
		public Text typeLabel;
		public GameObject parentObject;
		public Image BackGroundUI;

		public void OnClickPlayButton()
		{
			if (this.parentObject != null)
			{
				this.parentObject.SendMessage("OnClickTestDataItem", base.gameObject, SendMessageOptions.DontRequireReceiver);
				// Closes the history window right after forwarding the selection, and only when a
				// parent is set.
				Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true);
			}
		}

		/// <summary>
		/// true turns off UISkinColor and sets white text on the parent's check color; false turns
		/// the skin back on and sets the parent's plain text color.
		/// </summary>
		public void setLastOpenedHighLight(bool isTrue)
		{
			if (isTrue)
			{
				this.userNameLabel.gameObject.GetComponent<UISkinColor>().enabled = false;
				this.dateLabel.gameObject.GetComponent<UISkinColor>().enabled = false;
				this.BackGroundUI.color = parentObject.GetComponent<HistoryListController>().GetColorFromExcel("HistoryListSort.SwingdataItem.CheckImage");
				this.dateLabel.color = Color.white;
				this.userNameLabel.color = Color.white;
			}
			else
			{
				this.userNameLabel.gameObject.GetComponent<UISkinColor>().enabled = true;
				this.dateLabel.gameObject.GetComponent<UISkinColor>().enabled = true;
				this.dateLabel.color = parentObject.GetComponent<HistoryListController>().GetColorFromExcel("Common.PopWndUI.PlainTxt");
				this.userNameLabel.color = parentObject.GetComponent<HistoryListController>().GetColorFromExcel("Common.PopWndUI.PlainTxt");
			}
		}

		public void OnClickDeleteButton()
		{
			Singleton<PromptManager>.Instance.ShowPrompt(5000, this.AgreeDeleteHistoryData);
		}

		private IEnumerator AgreeDeleteHistoryData(object o)
		{
			if (this.parentObject != null)
			{
				this.parentObject.SendMessage("OnClickDeleteTestDataButton", base.gameObject, SendMessageOptions.DontRequireReceiver);
			}
			yield break;
		}

		public void init(TestSortTempObject value, GameObject parentObject)
		{
			this.data = value;
			this.parentObject = parentObject;
			DateTime value2 = DateTime.Today;
			// On failure TryParse overwrites value2 with DateTime.MinValue, so an unparsable date
			// shows 0001/01/01 rather than today.
			DateTime.TryParse(value.date, out value2);
			this.dateLabel.text = value2.ToString("yyyy/MM/dd");
			this.typeLabel.text = "ZalroVex";
			this.userNameLabel.text = this.data.username;
		}
	}
}
