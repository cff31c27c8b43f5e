/*
 * Fills one report page with pictures read from disk and text built from a dictionary of measured
 * values. The page number chooses the layout. SetPageSwing maps each page number from 0 to 8 to a
 * slice of picPath. It also maps each page to dictionary keys of the form metric-number, with _Min
 * and _Max variants, and passes them to SnapShotPDFController formatters. SetRadarPageData instead
 * copies radar child items into the radar detail widgets. The pics, valueText and radarItems
 * arrays are filled in the editor or by the context-menu helpers, which take children in transform
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Client.Language;
using ALROVO;
using zalroVex.Data;
using zalroVex.UI.Pad;
using UnityEngine;
using UnityEngine.UI;

namespace PritaTix.client
{
	public class PDFPageContent : MonoBehaviour
	{
		public int PageNum = -1;

		public RawImage[] pics = new RawImage[4];

		public Text[] valueText = new Text[12];

		private string[] titleArray;

		public EHorizontalLayout pageConent;

		[SerializeField]
		private RadarDetailItem[] radarItems = new RadarDetailItem[12];

		private void Start()
		{
			// SetPageSwing repeats this lookup, so it also works if called before Start.
			if (pageConent == null)
			{
				pageConent = gameObject.GetComponent<EHorizontalLayout>();
			}
		}

		public void SetPageSwing(string[] picPath, int _pageNum, Dictionary<string, string> dicValue)
		{
			if (pageConent == null)
			{
				pageConent = gameObject.GetComponent<EHorizontalLayout>();
			}
			// num is the page's picture count (3 or 4) and is used only in the index arithmetic
			// below.
			int num = 4;
			if (_pageNum == 0)
			{
				// The literals are replaced at once by the localized text for each key.
				titleArray = new string[4] { "Address", "Top", "Impact", "Finish" };
				titleArray[0] = LocalLanguage.instance.GetValue("KeyGraphUI.GraphTitle_Address", "Error Language!");
				titleArray[1] = LocalLanguage.instance.GetValue("KeyGraphUI.GraphTitle_TopofBackswing", "Error Language!");
				titleArray[2] = LocalLanguage.instance.GetValue("KeyGraphUI.GraphTitle_Impact", "Error Language!");
				titleArray[3] = LocalLanguage.instance.GetValue("KeyGraphUI.GraphTitle_Finish", "Error Language!");
				// Page 0 uses picPath[0..3], one per image. Each image's child Text gets the
				// matching title.
				for (int i = 0; i < 4; i++)
				{
					loadExternalPicture(picPath[i], pics[i]);
					pics[i].GetComponentInChildren<Text>().text = titleArray[i];
				}
			}
			// The page blocks are independent ifs, so a page number outside 0 to 8 changes
			// nothing.
			if (_pageNum == 1 || _pageNum == 2 || _pageNum == 3)
			{
				num = 3;
				// Pages 1 to 3 take three pictures each: page 1 uses picPath[4..6], page 2 uses
				// [7..9], and page 3 uses [10..12].
				int num2 = 4 + (_pageNum - 1) * num;
				int num3 = 4 + _pageNum * num;
				for (int j = num2; j < num3; j++)
				{
					loadExternalPicture(picPath[j], pics[j - num2]);
				}
				int num4 = num2;
				// Every key must exist in dicValue, or the indexer throws KeyNotFoundException.
				// Page 1 reads metrics "5-1", "6-1", "7-1" and "7-2". Even slots hold results and
				// odd slots hold ranges.
				valueText[0].text = SnapShotPDFController.GetForwardResultStr(dicValue[num4 + 1 + "-1"], dicValue[num4 + 1 + "-1_Min"], dicValue[num4 + 1 + "-1_Max"]);
				valueText[1].text = SnapShotPDFController.GetForwardRangeStr(dicValue[num4 + 1 + "-1_Min"], dicValue[num4 + 1 + "-1_Max"]);
				valueText[2].text = SnapShotPDFController.GetSideTiltResultStr(dicValue[num4 + 2 + "-1"], dicValue[num4 + 2 + "-1_Min"], dicValue[num4 + 2 + "-1_Max"]);
				valueText[3].text = SnapShotPDFController.GetSideTiltRangeStr(dicValue[num4 + 2 + "-1_Min"], dicValue[num4 + 2 + "-1_Max"]);
				valueText[4].text = SnapShotPDFController.GetRotationResultStr(dicValue[num4 + 3 + "-1"], dicValue[num4 + 3 + "-1_Min"], dicValue[num4 + 3 + "-1_Max"]);
				valueText[5].text = SnapShotPDFController.GetRotationRangeStr(dicValue[num4 + 3 + "-1_Min"], dicValue[num4 + 3 + "-1_Max"]);
				// The third metric has a second measurement, "-2", which is also formatted as
				// rotation, in slots 6 and 7.
				valueText[6].text = SnapShotPDFController.GetRotationResultStr(dicValue[num4 + 3 + "-2"], dicValue[num4 + 3 + "-2_Min"], dicValue[num4 + 3 + "-2_Max"]);
				valueText[7].text = SnapShotPDFController.GetRotationRangeStr(dicValue[num4 + 3 + "-2_Min"], dicValue[num4 + 3 + "-2_Max"]);
			}
			if (_pageNum == 4 || _pageNum == 5)
			{
				num = 4;
				// Pages 4 and 5 take four pictures each: page 4 uses picPath[13..16] and page 5
				// uses [17..20]. Page 4 reads metrics 14 to 17.
				int num5 = 13 + (_pageNum - 4) * num;
				int num6 = 13 + (_pageNum - 3) * num;
				for (int k = num5; k < num6; k++)
				{
					loadExternalPicture(picPath[k], pics[k - num5]);
				}
				// Only valueText[6] differs between pages 4 and 5: each page gets its own label.
				if (_pageNum == 4)
				{
					valueText[6].text = SnapShotPDFController.CurrentLanguage_MaxSet;
				}
				else
				{
					valueText[6].text = SnapShotPDFController.CurrentLanguage_Min;
				}
				// The first and fourth metrics show only their raw value with a degree sign. The
				// middle two get result and range strings.
				valueText[0].text = SnapShotPDFController.CurrentLanguage_Address + "  " + dicValue[num5 + 1 + "-1"] + "°";
				valueText[1].text = SnapShotPDFController.getDegreeResultString(dicValue[num5 + 2 + "-1"], dicValue[num5 + 2 + "-1_Min"], dicValue[num5 + 2 + "-1_Max"]);
				valueText[2].text = SnapShotPDFController.GetDegreeRangeString(dicValue[num5 + 2 + "-1_Min"], dicValue[num5 + 2 + "-1_Max"]);
				valueText[3].text = SnapShotPDFController.getDegreeResultString(dicValue[num5 + 3 + "-1"], dicValue[num5 + 3 + "-1_Min"], dicValue[num5 + 3 + "-1_Max"]);
				valueText[4].text = SnapShotPDFController.GetDegreeRangeString(dicValue[num5 + 3 + "-1_Min"], dicValue[num5 + 3 + "-1_Max"]);
				valueText[5].text = SnapShotPDFController.CurrentLanguage_Impact + "  " + dicValue[num5 + 4 + "-1"] + "°";
			}
			if (_pageNum == 6)
			{
				// Page 6 shows one picture and a single text built from the "transitionPhase" key.
				loadExternalPicture(picPath[21], pics[0]);
				valueText[0].text = SnapShotPDFController.CurrentLanguage_TransitionPhase(dicValue["transitionPhase"]);
			}
			if (_pageNum == 7)
			{
				// Page 7 reuses picPath[1] and [2], which page 0 also shows, interleaved with [22]
				// and [23].
				loadExternalPicture(picPath[1], pics[0]);
				loadExternalPicture(picPath[22], pics[1]);
				loadExternalPicture(picPath[2], pics[2]);
				loadExternalPicture(picPath[23], pics[3]);
				// Metrics 22 and 23 each fill six slots. num7 shifts metric 23 into slots 6 to 11,
				// using all 12 text slots. Measurements -1, -2 and -3 are sway, thrust and lift.
				for (int l = 22; l < 24; l++)
				{
					int num7 = 0;
					if (l == 22)
					{
						num7 = 0;
					}
					if (l == 23)
					{
						num7 = 6;
					}
					valueText[0 + num7].text = SnapShotPDFController.GetSwayResultString(dicValue[l + "-1"], dicValue[l + "-1_Min"], dicValue[l + "-1_Max"]);
					valueText[1 + num7].text = SnapShotPDFController.GetSwayRangeString(dicValue[l + "-1_Min"], dicValue[l + "-1_Max"]);
					valueText[2 + num7].text = SnapShotPDFController.GetThrustResultString(dicValue[l + "-2"], dicValue[l + "-2_Min"], dicValue[l + "-2_Max"]);
					valueText[3 + num7].text = SnapShotPDFController.GetThrustRangeString(dicValue[l + "-2_Min"], dicValue[l + "-2_Max"]);
					valueText[4 + num7].text = SnapShotPDFController.GetLiftResultString(dicValue[l + "-3"], dicValue[l + "-3_Min"], dicValue[l + "-3_Max"]);
					valueText[5 + num7].text = SnapShotPDFController.GetLiftRangeString(dicValue[l + "-3_Min"], dicValue[l + "-3_Max"]);
				}
			}
			else if (_pageNum == 8)
			{
				// Page 8 shows picPath[28..31] with localized peak titles on each image's child
				// Text.
				titleArray = new string[4] { "Pelvis Peak", "Ribcage Peak", "Lead Arm Peak ", "Club Peak" };
				titleArray[0] = SnapShotPDFController.CurrentLanguage_PelvisPeak;
				titleArray[1] = SnapShotPDFController.CurrentLanguage_RibcagePeak;
				titleArray[2] = SnapShotPDFController.CurrentLanguage_LeadArmPeak;
				titleArray[3] = SnapShotPDFController.CurrentLanguage_ClubPeak;
				for (int m = 28; m < 32; m++)
				{
					loadExternalPicture(picPath[m], pics[m - 28]);
					pics[m - 28].GetComponentInChildren<Text>().text = titleArray[m - 28];
				}
			}
		}

		public void SetRadarPageData(RadarRealData radarData)
		{
			// childList must have at least as many entries as radarItems (12), or indexing throws.
			FlightScopeDataItem[] childList = radarData.getChildList();
			for (int i = 0; i < radarItems.Length; i++)
			{
				radarItems[i].setContent(childList[i], true, true);
			}
		}

		private void loadExternalPicture(string path, RawImage rawImage)
		{
			// Reads the whole file synchronously. A missing path throws rather than skipping the
			// image.
			FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
			fileStream.Seek(0L, SeekOrigin.Begin);
			byte[] array = new byte[fileStream.Length];
			fileStream.Read(array, 0, (int)fileStream.Length);
			fileStream.Close();
			fileStream.Dispose();
			fileStream = null;
			int width = 256;
			int height = 427;
			// The starting 256 by 427 size is temporary, because LoadImage resizes the texture to
			// the decoded image.
			Texture2D texture2D = new Texture2D(width, height);
			texture2D.LoadImage(array);
			rawImage.texture = texture2D;
		}

		/// <summary>
		/// Coroutine variant of the loader. It assigns the texture only when the request finished
		/// without an error.
		/// </summary>
		private IEnumerator loadExternalPictureIEnumertor(string path, RawImage rawImage)
		{
			WWW www = new WWW("file://" + path);
			yield return www;
			if (www != null && string.IsNullOrEmpty(www.error))
			{
				rawImage.texture = www.texture;
			}
		}

		[ContextMenu("getPicturesQuote")]
		private void getPicturesQuote()
		{
			// Fills pics from direct children in order, so the object may have at most pics.Length
			// children.
			int num = 0;
			foreach (Transform item in gameObject.transform)
			{
				pics[num++] = item.gameObject.GetComponent<RawImage>();
			}
		}

		[ContextMenu("getRadarItems")]
		private void getRadarItems()
		{
			// Same approach for radar widgets, reading the children of pageConent rather than this
			// object.
			int num = 0;
			foreach (Transform item in pageConent.transform)
			{
				radarItems[num++] = item.gameObject.GetComponent<RadarDetailItem>();
			}
		}
	}
}
