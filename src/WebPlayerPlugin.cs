/*
 * Loads one or two recorded swings from a web service and shows them in review or compare view.
 * Review or Compare first switches the view through SetChangeView, then SetPlayInfo clears the
 * people, opens the progress window and starts DownLoadPlayerData, which runs
 * SwingDataDownLoad_impl once for each swing id. That routine posts the id, reads a swing data
 * link and a radar link from the JSON reply, downloads and decodes both, and ends by calling the
 * DownLoadCallBack, here OnDownLoadFinished, which retimes the frames and hands them to PeopleMag
 * as player 1 or 2. Results come back as CoroutineParam codes, and isInitOver blocks view changes
 * until WebPlayerInitOver runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Client.Utils;
using Client.MiniJson.Extension;
using zalroVex.Utls;
using System;
using Client.MiniJson;
using System.Collections.Generic;
using zalroVex.Data;
using zalroVex.UI.Pad;

/// <summary>
/// The download coroutines run on this component, so they stop if its GameObject is deactivated or
/// destroyed.
/// </summary>
public class WebPlayerPlugin : MonoSingleton<WebPlayerPlugin>
{

	/// <summary>
	/// Stays false until WebPlayerInitOver runs; until then SetChangeView returns at once, so
	/// Review and Compare skip the view switch but still start their downloads.
	/// </summary>
	public bool isInitOver = false;
	/// <summary>
	/// Endpoint that receives the swing_id post; SetUrl replaces it, and each download reads it
	/// when it starts.
	/// </summary>
	public string DOWNURL = "http://192.168.2.220:8080/myswservice/client/loadSwingData";
	/// <summary>
	/// Filled by the first SetChangeView call that finds the settings window; while that window
	/// object is missing it stays null and the lookup repeats on the next call.
	/// </summary>
	ShowBodySettingController settingController;

	/// <summary>
	/// Called once at the end of each download with the player slot; the data arguments can be null
	/// after a failure.
	/// </summary>
	public delegate void DownLoadCallBack (int playerId, HitConfigData _hitConfigData, SwingClubData _swingClubData, RadarRealData _radarDataInfo);

	public void SetChangeView (string type)
	{
		if (!isInitOver) {
			return;
		}
		int wvtype = 0;
		// An unparsable string leaves wvtype at 0, so it maps to WebViewType value 0.
		Int32.TryParse (type, out wvtype);

		ClientConfig.webViewType = (WebViewType)wvtype;

		// People are cleared only when the page actually changes; asking for the page already
		// shown keeps them.
		if (ClientConfig.webViewType == WebViewType.SwingReview) {
			if (MainUIContext.Instance.currentPage != PageType.Review) {
				PeopleMag.Instance.Clear (false);
				MainUIContext.Instance.currentPage = PageType.Review;
			}
		} else if (ClientConfig.webViewType == WebViewType.SwingCompare) {
			if (MainUIContext.Instance.currentPage != PageType.Compare) {
				PeopleMag.Instance.Clear (false);
				MainUIContext.Instance.currentPage = PageType.Compare;
			}
		}

		if (MainUIContext.Instance.CurrentOpenDataType != OpenDataType.Swing) {
			MainUIContext.Instance.CurrentOpenDataType = OpenDataType.Swing;
		}

		if (settingController == null) {
			GameObject ipSettingObject = ApplicationUI.Instance.getWindowObject (WINDOWOBJECT_TYPE.IP_SETTINGSWINDOW);
			if (ipSettingObject != null) {
				settingController = ipSettingObject.GetComponent<ShowBodySettingController> ();
			}
		}

		// The panel is closed only if it is active.
		if (settingController != null) {
			if (settingController.gameObject.activeSelf) {
				settingController.Close ();
			}
		}

		// This closes any progress window left open before SetPlayInfo opens a new one in Review
		// and Compare.
		ApplicationUI.Instance.closeWindowObject (WINDOWOBJECT_TYPE.PROGRESSWINDOW_START, SHOW_EFFECT.ZOOM, true);
	}

	public void SetUrl (string url)
	{
		DOWNURL = url;
	}

	public void Review (string swingID)
	{
		// The view switches first because DownLoadPlayerData branches on ClientConfig.webViewType.
		SetChangeView ("1");
		SetPlayInfo (swingID);
	}

	public void Compare (string swingID)
	{
		// Here swingID carries two ids joined by '&'; see DownLoadPlayerData.
		SetChangeView ("2");
		SetPlayInfo (swingID);
	}


	public void SetPlayInfo (string swingid)
	{
		PeopleMag.Instance.Clear (false);
		ApplicationUI.Instance.openWindowObject<ProgressBarUI> (WINDOWOBJECT_TYPE.PROGRESSWINDOW_START, SHOW_EFFECT.ZOOM, true, false);
		StartCoroutine (DownLoadPlayerData (swingid));
	}

	/// <summary>
	/// For any view type other than review or compare, nothing is downloaded.
	/// </summary>
	public IEnumerator DownLoadPlayerData (string swingid)
	{
		if (ClientConfig.webViewType == WebViewType.SwingReview) {
			CoroutineParam param = new CoroutineParam ();
			// Waits for the started coroutine; afterwards param.param holds 1, -1, -2 or -3, as
			// set in SwingDataDownLoad_impl.
			yield return SwingDataDownLoad (1, DOWNURL, swingid, OnDownLoadFinished, param);

			// Only -1 and -2 bring up a prompt; -3 (radar download failed) and swing data that
			// downloaded but failed to decode (code stays 1) bring up none.
			if ((int)param.param == -1 || (int)param.param == -2) {
				Debug.LogError ("下载失败. " + (int)param.param);
				Client.Utils.Singleton<Client.Utils.PromptManager>.Instance.ShowPrompt (5051, null, null, null);
			}
			ApplicationUI.Instance.closeWindowObject (WINDOWOBJECT_TYPE.PROGRESSWINDOW_START, SHOW_EFFECT.ZOOM, true);
		} else if (ClientConfig.webViewType == WebViewType.SwingCompare) {
			// Compare expects "first&second": "a&b" loads a into player 1 and b into player 2,
			// while "a" alone loads only player 1.
			string[] ids = swingid.Split ('&');
			if (ids != null && ids.Length > 0) {
				CoroutineParam param = new CoroutineParam ();
				yield return SwingDataDownLoad (1, DOWNURL, ids [0], OnDownLoadFinished, param);

				// If the first swing fails, the routine ends before the second is tried.
				if ((int)param.param == -1 || (int)param.param == -2) {
					Debug.LogError ("下载失败. " + (int)param.param);
					Client.Utils.Singleton<Client.Utils.PromptManager>.Instance.ShowPrompt (5052, null, null, null);
					ApplicationUI.Instance.closeWindowObject (WINDOWOBJECT_TYPE.PROGRESSWINDOW_START, SHOW_EFFECT.ZOOM, true);
					yield break;
				}

				if (ids.Length < 2) {
					ApplicationUI.Instance.closeWindowObject (WINDOWOBJECT_TYPE.PROGRESSWINDOW_START, SHOW_EFFECT.ZOOM, true);
					yield break;
				}
				CoroutineParam param1 = new CoroutineParam ();
				// Yielding the iterator itself runs it nested inside this coroutine, so this too
				// waits for it to finish before param1 is read.
				yield return SwingDataDownLoad_impl (2, DOWNURL, ids [1], OnDownLoadFinished, param1);

				if ((int)param1.param == -1 || (int)param1.param == -2) {
					Debug.LogError ("下载失败. " + (int)param1.param);
					Client.Utils.Singleton<Client.Utils.PromptManager>.Instance.ShowPrompt (5053, null, null, null);

					ApplicationUI.Instance.closeWindowObject (WINDOWOBJECT_TYPE.PROGRESSWINDOW_START, SHOW_EFFECT.ZOOM, true);
					yield break;
				}
			}
			ApplicationUI.Instance.closeWindowObject (WINDOWOBJECT_TYPE.PROGRESSWINDOW_START, SHOW_EFFECT.ZOOM, true);
		}


		yield break;
	}

	public void OnDownLoadFinished (int playerId, HitConfigData _hitConfigData, SwingClubData _swingClubData, RadarRealData _radarDataInfo)
	{
		// Failed or undecodable downloads arrive here with null swing data and return, so no
		// player changes.
		if (_swingClubData == null) {
			return;
		}
		// Any exception from the impact adjustment is caught and ignored, and processing goes on
		// with the data as it then stands.
		if (Base.It.ConfigData.enableAdjustImpactHandData) {
			try {
				_swingClubData.AdjustImpactHandData ();
			} catch (Exception) {
			}
		}
		
		// Each frame gets its index and a time from the playback rate: with 60 base frames per
		// second and insertFrameCount 2, frame 30 gets 30 / 120 = 0.25 s. The 1f keeps the
		// division in floating point.
		for (int i = 0; i < _swingClubData.hitData.Count; i++) {
			_swingClubData.hitData [i].totalIndex = i;
			_swingClubData.hitData [i].time = i *1f/ (Base.It.ConfigData.BaseFrameCountPerSecond * Base.It.ConfigData.insertFrameCount);
			// Kinematic-sequence models skip the IK adjustment, which takes the club joint's
			// position (SkeletonType.Club, index 21) from the same frame.
			if (Base.It.ConfigData.enableAdjustSwingData && _swingClubData.modelType != EnumModelType.KinematicSequence) {

				SwingHitDataQueue.adjustIKSwingDataByClubPosition (
					_swingClubData.hitData [i], _swingClubData.userInfo, _swingClubData.hitData [i].skeletonsData [(int)SkeletonType.Club].position);
			}
		}
		// SetPeople1 or SetPeople2 runs first, so the writes below go to whichever CurrentPeolpe
		// that call leaves selected; any other playerId changes no player.
		if (playerId == 1) {
			PeopleMag.Instance.SetPeople1 ();
			if (_hitConfigData != null && _swingClubData != null) {
				PeopleMag.CurrentPeolpe.CurrentHitConfigData = _hitConfigData;
				PeopleMag.CurrentPeolpe.CurrentRadarData = _radarDataInfo;
				PeopleMag.Instance.PlaySwingClubData (_swingClubData);

			}
		} else if (playerId == 2) {
			PeopleMag.Instance.SetPeople2 ();
			if (_hitConfigData != null && _swingClubData != null) {
				PeopleMag.CurrentPeolpe.CurrentHitConfigData = _hitConfigData;
				PeopleMag.CurrentPeolpe.CurrentRadarData = _radarDataInfo;
				PeopleMag.Instance.PlaySwingClubData (_swingClubData);
			}
		}
		// Runs for every non-null swing, whatever the playerId; the hit config's userInfo was
		// copied from the swing data in SwingDataDownLoad_impl.
		SettingControlProcess.Instance.RefreshSettingOptionByHistoryData (_hitConfigData.userInfo);
	}

	/// <summary>
	/// Starts the download as its own coroutine and returns it so a caller can yield on it, then
	/// read the outcome from param.
	/// </summary>
	public Coroutine SwingDataDownLoad (int playerid, string url, string swingid, DownLoadCallBack callback, CoroutineParam param)
	{
		return StartCoroutine (SwingDataDownLoad_impl (playerid, url, swingid, callback, param));
	}

	public IEnumerator SwingDataDownLoad_impl (int playerid, string url, string swingid, DownLoadCallBack callback, CoroutineParam resultparam)
	{
		// Starts at 1; failures overwrite it with -1 (lookup failed or no swing data link), -2
		// (swing data failed, null, or 100 bytes or fewer) or -3 (radar download failed).
		resultparam.param = 1;
		CoroutineParam param = new CoroutineParam ();
		Dictionary<string, string> dic = new Dictionary<string, string> ();
		// The service receives an empty token together with the swing id.
		dic.Add ("token", string.Empty);
		dic.Add ("swing_id", swingid);


		yield return WebAccessManager.Instance.Post (url, dic, null, null, param);

		HitConfigData _hitConfigData = null;
		SwingClubData _swingClubData = null;
		RadarRealData _radarRealData = null;

		// WebAccessManager marks failure with -1, compared here through ToString so that a string
		// or a number -1 both count.
		if (!param.param.ToString ().Equals ("-1")) {
			string resultText = (string)param.param;
			Dictionary<string,object> resultOjbect = MiniJSON.Json.Deserialize (resultText) as Dictionary<string,object>;
		
			string swingdata_url = resultOjbect.GetString ("swingdata_url");
			string radar_url = resultOjbect.GetString ("radar_url");
			long create_time = resultOjbect.GetLong ("create_time");
			string title = resultOjbect.GetString ("title");
			string description = resultOjbect.GetString ("description");
			int radar_type = resultOjbect.GetInteger ("radar_type");
			// Without a swing data link the lookup counts as failed (-1), and no HitConfigData is
			// built.
			if (!string.IsNullOrEmpty (swingdata_url)) {
				Debug.LogError (string.Format ("swingdata_url: " + swingdata_url + "\nradar_url: " + radar_url + ""));

				param.param = 1;

				_hitConfigData = new HitConfigData ();
				_hitConfigData.time = Utils.ConvertIntDateTime (create_time);
				_hitConfigData.userInfo = null;
				_hitConfigData.swingDescTitle = title;
				_hitConfigData.swingDesc = description;
				_hitConfigData.radarType = (zalroVex.RadarType)radar_type;
				
				CoroutineParam loadSwingDataParam = new CoroutineParam ();
				// The second request fetches the swing data as raw bytes.
				yield return WebAccessManager.Instance.Post (swingdata_url, null, null, null, ReturnDataType.Bytes, loadSwingDataParam);
				if (!loadSwingDataParam.param.ToString ().Equals ("-1")) {
					if (null != loadSwingDataParam.param) {
						byte[] swingDataResultText = (byte[])loadSwingDataParam.param;
						// A body of 100 bytes or fewer counts as a failure (-2).
						if (swingDataResultText.Length > 100) {
							Dictionary<string, object> swingDataResultOjbect = null;
							byte[] bytes = swingDataResultText;
							Debug.LogError ("swingdata bytes lenght : " + bytes.Length);

							// FileManager turns the bytes into a JSON dictionary, and its
							// DataVersionCode goes to the SwingClubData constructor along with it.
							swingDataResultOjbect = Client.Utils.MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObjectBytes (bytes);
							if (null != swingDataResultOjbect) {
								int vercode = swingDataResultOjbect.GetInteger ("DataVersionCode");
								
								
								if (null != swingDataResultOjbect) {
									_swingClubData = new SwingClubData (swingDataResultOjbect, vercode);
									
									if (null != _swingClubData) {
										// userInfo was set to null above and is filled from the
										// swing data here.
										_hitConfigData.userInfo = _swingClubData.userInfo;
									} else {
										Debug.LogError ("swingClubData is null ");
									}
								}
							} else {
								Debug.LogError ("swingDataResultOjbect is null ");
							}

							// Radar data is fetched only after swing data longer than 100 bytes
							// and only when radar_url is set; if the radar data fails to decode,
							// _radarRealData stays null and the code stays as it was.
							if (!string.IsNullOrEmpty (radar_url)) {
								CoroutineParam loadRadarDataParam = new CoroutineParam ();
								yield return WebAccessManager.Instance.Post (radar_url, null, null, null, ReturnDataType.Bytes, loadRadarDataParam);
								if (!loadRadarDataParam.param.ToString ().Equals ("-1")) {
									byte[] radarDataResultText = (byte[])loadRadarDataParam.param;
									Debug.LogError ("radar bytes lenght : " + radarDataResultText.Length);
									Dictionary<string, object> radarDataResultOjbect = null;
									radarDataResultOjbect = Client.Utils.MonoSingleton<FileManager>.Instance.ReadEncryptZipJsonObjectBytes (radarDataResultText);
									if (null != radarDataResultOjbect) {
										int vercode = radarDataResultOjbect.GetInteger ("DataVersionCode");
										if (null != radarDataResultOjbect) {
											_radarRealData = new RadarRealData (radarDataResultOjbect, vercode);
										}
									}
								} else {
									resultparam.param = -3;	
								}
							}
						} else {
							resultparam.param = -2;
						}
					} else {
						resultparam.param = -2;	
					}
				} else {
					resultparam.param = -2;
				}
			} else {
				resultparam.param = -1;	
			}
		} else {
			resultparam.param = -1;	
		}
		// Every path ends here, on success or failure, passing whatever objects were built.
		callback (playerid, _hitConfigData, _swingClubData, _radarRealData);
	}

	

	public void WebPlayerInitOver ()
	{
		// Set first so the SetChangeView call below is not skipped.
		isInitOver = true;

		SetChangeView ("1");

		// Application.ExternalCall calls the named JavaScript function in the hosting page.
		Application.ExternalCall ("WebPlayerInitOver");
		MainUIContext.Instance.CurrentOpenDataType = OpenDataType.Swing;
		// Hides the club on the first two people in the list.
		PeopleMag.Instance.G_PeopleList [0].ShowClub (false);
		PeopleMag.Instance.G_PeopleList [1].ShowClub (false);
		CameraMag.Instance.ShowBodyType = ShowBodyEnum.AllBody;
	}

}
