/*
 * Displays one saved swing in the history list and builds the sort keys that the list reads
 * through getTimeStr, getPalyerNameStr and getClubStr. init must run first, because it stores the
 * data and parent, fills the labels and radar icon, and computes the keys. Clicks, toggle changes
 * and deletes are forwarded to parentObject by SendMessage with this row's GameObject. The
 * parent's HistoryListController supplies the icons and colors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Client.Skin;
using Client.TableConversion;
using Client.Utils;
using zalroVex.Data;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
	public class HitDataUIItem : MonoBehaviour
	{
		public HitConfigData data;
		public Text userNameLabel;
		public Text dateLabel;
		public Text timeLabel;
		public Text typeLabel;
		public Text titleLabel;
		public Toggle selectToggle;
		public GameObject parentObject;
		public Image radarTypeSp;
		public Image BackGroundUI;
		private string TimeStr = string.Empty;
		private string ClubStr = string.Empty;
		private string PlayerNameStr = string.Empty;

		public string getTimeStr
		{
			get
			{
				return this.TimeStr;
			}
		}
		public string getPalyerNameStr
		{
			get
			{
				return this.PlayerNameStr;
			}
		}
		public string getClubStr
		{
			get
			{
				return this.ClubStr;
			}
		}

		public void OnClickPlayButton()
		{
			if (this.parentObject != null)
			{
				this.parentObject.SendMessage("OnClickHitDataItem", base.gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>
		/// true turns off the labels' UISkinColor components and sets white text on the parent's
		/// check color; false only turns those components back on.
		/// </summary>
		public void setLastOpenedHighLight(bool isTrue)
		{
			if (isTrue)
			{
				this.userNameLabel.gameObject.GetComponent<UISkinColor>().enabled = false;
				this.dateLabel.gameObject.GetComponent<UISkinColor>().enabled = false;
				this.timeLabel.gameObject.GetComponent<UISkinColor>().enabled = false;
				this.titleLabel.gameObject.GetComponent<UISkinColor>().enabled = false;
				this.BackGroundUI.color = parentObject.GetComponent<HistoryListController>().GetColorFromExcel("HistoryListSort.SwingdataItem.CheckImage");
				this.dateLabel.color = Color.white;
				this.userNameLabel.color = Color.white;
				this.titleLabel.color = Color.white;
				this.timeLabel.color = Color.white;
			}
			else
			{
				this.userNameLabel.gameObject.GetComponent<UISkinColor>().enabled = true;
				this.dateLabel.gameObject.GetComponent<UISkinColor>().enabled = true;
				this.timeLabel.gameObject.GetComponent<UISkinColor>().enabled = true;
				this.titleLabel.gameObject.GetComponent<UISkinColor>().enabled = true;
			}
		}

		public void OnClickEditTitle(GameObject go)
		{
			// Uses the data of the passed row, not this one, as the comment target before opening
			// the comment window.
			MonoSingleton<CommentTagMag>.Instance.currentHitConfigData = go.GetComponent<HitDataUIItem>().data;
			MonoSingleton<CommentTagMag>.Instance.commentEditType = CommentEditType.HistList;
			Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SIMPLECOMMENTWINDOW, SHOW_EFFECT.ZOOM, true, true);


		}
		public void OnSelectToggleChange()
		{
			if (this.parentObject != null)
			{
				this.parentObject.SendMessage("OnClickSelectToggle", base.gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}

		public void OnClickDeleteButton()
		{
			// Shows prompt 5000 with AgreeDeleteHistoryData as its callback, which forwards the
			// delete to the parent.
			Singleton<PromptManager>.Instance.ShowPrompt(5000, this.AgreeDeleteHistoryData);
		}

		private IEnumerator AgreeDeleteHistoryData(object o)
		{
			if (this.parentObject != null)
			{
				this.parentObject.SendMessage("OnClickDeleteButton", base.gameObject, SendMessageOptions.DontRequireReceiver);
			}
			yield break;
		}

		public void init(HitConfigData value, GameObject parentObject)
		{
			this.data = value;
			this.parentObject = parentObject;
			this.dateLabel.text = this.data.time.ToString("yyyy/MM/dd");
			this.timeLabel.text = this.data.time.ToString("HH:mm:ss");
			// Formatting a string ignores the t specifier and turns null into an empty string, so
			// a null or empty title shows "No title".
			if (string.Format("{0:t}", this.data.swingDescTitle) == string.Empty)
			{
				this.titleLabel.text = "No title";
			}
			else
			{
				this.titleLabel.text = string.Format("{0:t}", this.data.swingDescTitle);
			}
			try
			{
				// A null sprite keeps the Image but makes it fully transparent; the catch ignores
				// failures such as a parent with no HistoryListController.
				this.radarTypeSp.sprite = this.getRadarNameByType(value.radarType);
				this.radarTypeSp.color = new Color(1f, 1f, 1f, 1f);
				if (this.radarTypeSp.sprite == null)
				{
					this.radarTypeSp.color = new Color(1f, 1f, 1f, 0f);
				}
			}
			catch (Exception)
			{
			}
			this.typeLabel.text = this.data.userInfo.bagInfo.GetCurrentClubName();
			this.userNameLabel.text = this.data.userInfo.userBaseInfo.getCurrentLanguageShowName();
			DateTime time = this.data.time;
			// Each part is subtracted from its upper bound, so later times give smaller numbers
			// and ascending string order lists newer swings first; for example, minute 5 gives 55
			// and minute 40 gives 20.
			TimeStr = string.Format("{0:D5}-{1:D2}-{2:D2}-{3:D2}-{3:D2}-{4:D2}-{5:D2}item",
						10000 - time.Year,
						12 - time.Month,
						31 - time.Day,
						24 - time.Hour,
						60 - time.Minute,
						60 - time.Second);

			PlayerNameStr = string.Format("{0}-{1}-{2}item",
							this.data.userInfo.userBaseInfo.getCurrentLanguageShowName(),
							time.Second,
							time.Minute);
			// An empty display name leaves a leading dash, which is stripped. Example: empty name,
			// second 7 and minute 3 give -7-3item, then 7-3item.
			if (PlayerNameStr.StartsWith("-"))
			{
				PlayerNameStr = PlayerNameStr.Substring(1, PlayerNameStr.Length - 1);
			}
			// The club name leads the key only when the bag has at least one club; otherwise the
			// key starts with the last name.
			if (data.userInfo.bagInfo != null && data.userInfo.bagInfo.clubs != null && data.userInfo.bagInfo.clubs.Count > 0)
			{
				ClubStr = string.Format("{0}-{1}-{2}-{3}item",
						this.data.userInfo.bagInfo.GetCurrentClub().ClubName,
						this.data.userInfo.userBaseInfo.lastName,
						time.Second,
						time.Minute);
			}
			else
			{
				ClubStr = string.Format("{0}-{1}-{2}item", this.data.userInfo.userBaseInfo.lastName, time.Second, time.Minute);
			}
		}

		/// <summary>
		/// FlightScope and TrackMan map to the parent's icons; every other type returns null, which
		/// init shows as transparent.
		/// </summary>
		private Sprite getRadarNameByType(RadarType radarType)
		{
			switch (radarType)
			{
			case RadarType.FilghtScope:
				return this.parentObject.GetComponent<HistoryListController>().FlightScopeIcon.sprite;
			case RadarType.TrackMan:
				return this.parentObject.GetComponent<HistoryListController>().TrackManIcon.sprite;
			case RadarType.Calculate:
				return null;
			case RadarType.none:
				return null;
			default:
				return null;
			}
		}
	}
}
