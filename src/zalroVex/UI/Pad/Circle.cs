/*
 * Draws a ring of 360 per-degree segment objects around a pivot and uses it to show one training
 * angle: a skin-dependent background, min and max boundary lines, a shaded target range, the arc
 * traced from a start angle to the latest angle, and 3D number labels for zero and the two limits.
 * Message events subscribed in Start drive the setup paths for page, data type, training state,
 * user and handedness. Callers push live angles into SetVisibleCircleElements, and Update
 * refreshes labels, voice and the camera alert every frame. The limits come from
 * TrainActionView.strMinData and strMaxData, parsed as floats wherever they are used. For a user
 * whose grasp_ClubeStyle is false, the pivot is mirrored on x and angles are mirrored numerically,
 * so every path that places something reads that flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Client;
using Client.Utils;
using Client.Effect;
using zalroVex.Data;
using Skin = Client.Skin;

namespace zalroVex.UI.Pad
{
	/// <summary>
	/// Segment index i in circleList is the segment at i degrees; the methods map a signed angle a
	/// to index a when a is zero or more and to a + 360 when it is negative.
	/// </summary>
	public class Circle : MonoSingleton<Circle>
	{
		/// <summary>
		/// Number of ring segments, one per whole degree; also the modulus applied to incoming
		/// angles.
		/// </summary>
		private const int Count = 360;
		/// <summary>
		/// Radius for the number labels, larger than the segment radius below, so labels sit
		/// outside the ring.
		/// </summary>
		private const float Radius = 1.2f;
		
		public GameObject circleModel;
		public GameObject darkBackground;
		public GameObject lightBackground;
		public GameObject darkMinLine;
		public GameObject darkMaxLine;
		public GameObject lightMinLine;
		public GameObject lightMaxLine;
		public Transform cubePos;
		public GameObject zeroLineDark;
		public GameObject zeroLineLight;
		
		public AudioSource voice;
		public List<GameObject> circleList = new List<GameObject>();
		/// <summary>
		/// Radius for segments and boundary lines; together with the LookAt calls, each object
		/// faces the world origin from this distance.
		/// </summary>
		public float radius = 0.956f;
		
		public ThreeDNumberItem TrainCircleZeroLabel;
		public ThreeDNumberItem TrainCircleMinLabel;
		public ThreeDNumberItem TrainCircleMaxLabel;
		
		/// <summary>
		/// Traced arc as signed whole degrees. Element 0 is the anchor angle and the last element
		/// is the newest angle; after each rebuild the list holds every degree of the arc, so its
		/// Count is the arc length plus one.
		/// </summary>
		private List<int> listAngle = new List<int>();
		/// <summary>
		/// The alarm colour replaces the normal colour on traced segments while
		/// TrainActionView.isOutRange is set; the two range colours shade the target section in the
		/// dark (Normal) and light skins.
		/// </summary>
		private Color alarmColor = new Color(214 / 255.0f, 7 / 255.0f, 7 / 255.0f);
		private Color normalColor = new Color(31 / 255.0f, 181 / 255.0f, 172 / 255.0f);
		private Color darkRangeColor = new Color(46 / 255.0f, 64 / 255.0f, 74 / 255.0f);
		private Color lightRangeColor = new Color(94 / 255.0f, 105 / 255.0f, 107 / 255.0f);
		
		#region 
        /// <summary>
        /// Builds the ring once, then subscribes to the events that drive it; the segments must
        /// exist before any handler runs, since the handlers index circleList.
        /// </summary>
        private void Start()
        {
			InitListAngle();
			float angle = 0;
			for (int i = 0; i < Count; i++)
			{
				GameObject insGo = Object.Instantiate(circleModel) as GameObject;
				// Degrees to radians: segment 90 gets π/2 and lands at (0, 0, 0.956).
				float angleHude = (angle / 180) * Mathf.PI;
				float x = radius * Mathf.Cos(angleHude);
				float z = radius * Mathf.Sin(angleHude);
				insGo.transform.position = new Vector3(x,0,z);
				// Unity's parent setter keeps the world position, so each segment stays where it
				// was placed and from then on follows cubePos, including its mirroring on x.
				insGo.transform.parent = cubePos;
				insGo.transform.localScale = circleModel.transform.localScale;
				insGo.transform.LookAt(Vector3.zero);
				circleList.Add(insGo);
				angle++;
			}
			Messenger.AddListener(MainUIContext.M_UI_EVT_CURRENT_OPENDATATYPE_CHANGED, OnOpenDataChange);
			Messenger.AddListener(MainUIContext.M_UI_EVT_CURRENT_PAGE_CHANGED, OnPageChange);
			Messenger.AddListener(MainUIContext.M_EVT_PEOPLE_CURRENT_PLAYERTRAINSTATE_CHANGED, OnTrainStateChange);
			Messenger.AddListener(UserContext.M_EVT_CURRENT_APPlY_USER_ID_CHANGED, OnCurrentApplyUserChange);
			Messenger<bool>.AddListener(MainUIContext.M_UI_EVT_STUDENTMODLE_CURRENThANDEDNESS_CHANGED, OnCurrentHandednessChange);
        }

        /// <summary>
        /// Removes the four parameterless subscriptions made in Start.
        /// </summary>
        private void Destroy()
        {
			Messenger.RemoveListener(MainUIContext.M_UI_EVT_CURRENT_OPENDATATYPE_CHANGED, OnOpenDataChange);
			Messenger.RemoveListener(MainUIContext.M_UI_EVT_CURRENT_PAGE_CHANGED, OnPageChange);
			Messenger.RemoveListener(MainUIContext.M_EVT_PEOPLE_CURRENT_PLAYERTRAINSTATE_CHANGED, OnTrainStateChange);
			Messenger.RemoveListener(UserContext.M_EVT_CURRENT_APPlY_USER_ID_CHANGED, OnCurrentApplyUserChange);
        }
		
		/// <summary>
		/// Resets the traced arc so the next tracked angle is measured from an anchor of 0 degrees.
		/// </summary>
		private void InitListAngle()
		{
			listAngle.Clear();
			listAngle.Add(0);
		}
		
		public void OnOpenDataChange()
		{
			SetAnnulusVis();
		}
		
		/// <summary>
		/// Shows the background for the current skin only when Train data is open, no train group
		/// is active, and the train object is None or one of the five listed body parts; any other
		/// combination hides the backgrounds and all segments. This method never re-shows segments.
		/// </summary>
		private void SetAnnulusVis()
		{
			if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Train)
			{
				if (TrainActionView.CurrentTrainGroupState == Com.Torvafen.ZalroVexPro.Model.TrainGroupState.None)
				{
					if (TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.None || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Thighs || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Pelvis || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Shoulders || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Ribcage || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Head)
					{
						// The Normal skin uses the dark assets; every other skin uses the light
						// ones.
						if (Skin.SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
						{
							if (darkBackground != null)
							{
								darkBackground.SetActive(true);
							}
							if (lightBackground != null)
							{
								lightBackground.SetActive(false);
							}
						}
						else
						{
							if (darkBackground != null)
							{
								darkBackground.SetActive(false);
							}
							if (lightBackground != null)
							{
								lightBackground.SetActive(true);
							}
						}
					}
					else
					{
						HideCircle();
					}
				}
				else
				{
					HideCircle();
				}
			}
			else
			{
				HideCircle();
			}
		}

		/// <summary>
		/// Places and shows the min and max boundary lines for the current skin while in Play with
		/// a listed train object, and hides them otherwise; it also applies handedness to the zero
		/// line and the pivot scale.
		/// </summary>
		private void ShowBoundaryLine()
		{
			if (MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play)
			{
				if (TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.None || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Thighs || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Pelvis || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Shoulders || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Ribcage || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Head)
				{
					string sAngle = string.Empty;
					if (Skin.SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
					{
						sAngle = TrainActionView.strMinData;
						// float.Parse throws on text that is not a number, so strMinData must hold
						// a numeric angle whenever this runs.
						float angle = float.Parse(sAngle);
						if (!DataManager.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle)
						{
							// Mirrors the angle across the z axis for the other grip: 30 becomes
							// 150, whose point has the same z and a negated x. The max line uses
							// -180 - angle instead, which names the same direction (30 gives -210,
							// equal to 150 modulo 360).
							angle = 180 - angle;
							zeroLineDark.transform.localPosition = new Vector3(-4.345f, 0, 0);
							cubePos.localScale = new Vector3(-1, 1, 1);
						}
						else
						{
							zeroLineDark.transform.localPosition = new Vector3(4.345f, 0, 0);
							cubePos.localScale = Vector3.one;
						}

						// A line whose resulting angle is exactly 0 is neither moved nor
						// activated, so it keeps its earlier position and state; with the mirrored
						// grip a raw 0 becomes 180 and is still shown.
						if (angle != 0)
						{
							float angleHude = (angle / 180) * Mathf.PI;
							float x = radius * Mathf.Cos(angleHude);
							float z = radius * Mathf.Sin(angleHude);
							darkMinLine.transform.position = new Vector3(x,0,z);
							darkMinLine.transform.LookAt(Vector3.zero);
							darkMinLine.SetActive(true);
						}
						
						sAngle = TrainActionView.strMaxData;
						angle = float.Parse(sAngle);
						if (!DataManager.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle)
						{
							angle = -180 - angle;
						}
						if (angle != 0)
						{
							float angleHude = (angle / 180) * Mathf.PI;
							float x = radius * Mathf.Cos(angleHude);
							float z = radius * Mathf.Sin(angleHude);
							darkMaxLine.transform.position = new Vector3(x,0,z);
							darkMaxLine.transform.LookAt(Vector3.zero);
							darkMaxLine.SetActive(true);
						}
					}
					else
					{
						// Same steps as the dark branch, applied to the light-skin lines and zero
						// line.
						sAngle = TrainActionView.strMinData;
						float angle = float.Parse(sAngle);
						if (!DataManager.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle)
						{
							angle = 180 - angle;
							zeroLineLight.transform.localPosition = new Vector3(-4.345f, 0, 0);
							cubePos.localScale = new Vector3(-1, 1, 1);
						}
						else
						{
							zeroLineLight.transform.localPosition = new Vector3(4.345f, 0, 0);
							cubePos.localScale = Vector3.one;
						}

						if (angle != 0)
						{
							float angleHude = (angle / 180) * Mathf.PI;
							float x = radius * Mathf.Cos(angleHude);
							float z = radius * Mathf.Sin(angleHude);
							lightMinLine.transform.position = new Vector3(x,0,z);
							lightMinLine.transform.LookAt(Vector3.zero);
							lightMinLine.SetActive(true);
						}

						sAngle = TrainActionView.strMaxData;
						angle = float.Parse(sAngle);
						if (!DataManager.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle)
						{
							angle = -180 - angle;
						}
						
						if (angle != 0)
						{
							float angleHude = (angle / 180) * Mathf.PI;
							float x = radius * Mathf.Cos(angleHude);
							float z = radius * Mathf.Sin(angleHude);
							lightMaxLine.transform.position = new Vector3(x,0,z);
							lightMaxLine.transform.LookAt(Vector3.zero);
							lightMaxLine.SetActive(true);
						}
					}
				}
				else
				{
					// Only the current skin's lines are hidden here; the other skin's lines are
					// left as they are.
					if (Skin.SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
					{
						if (darkMinLine.activeInHierarchy)
						{
							darkMinLine.SetActive(false);
						}
						if (darkMaxLine.activeInHierarchy)
						{
							darkMaxLine.SetActive(false);
						}
					}
					else
					{
						if (lightMinLine.activeInHierarchy)
						{
							lightMinLine.SetActive(false);
						}
						if (lightMaxLine.activeInHierarchy)
						{
							lightMaxLine.SetActive(false);
						}
					}
				}
			}
			else
			{
				if (Skin.SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
				{
					if (darkMinLine.activeInHierarchy)
					{
						darkMinLine.SetActive(false);
					}
					if (darkMaxLine.activeInHierarchy)
					{
						darkMaxLine.SetActive(false);
					}
				}
				else
				{
					if (lightMinLine.activeInHierarchy)
					{
						lightMinLine.SetActive(false);
					}
					if (lightMaxLine.activeInHierarchy)
					{
						lightMaxLine.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// Hides the ring on every page change. Leaving the Swing page also clears the train group
		/// and object states to None, hides the zero label and re-runs SetAnnulusVis, which with
		/// both states None can show the background again when Train data is open. Entering Swing
		/// reapplies handedness.
		/// </summary>
		private void OnPageChange()
		{
			HideCircle();
			if (MainUIContext.Instance.currentPage != PageType.Swing)
			{
				// These statics are shared with SetAnnulusVis, ShowBoundaryLine and
				// SetSectionColor, which all branch on them.
				TrainActionView.CurrentTrainGroupState = Com.Torvafen.ZalroVexPro.Model.TrainGroupState.None;
				TrainActionView.CurrentTrainObjectState = Com.Torvafen.ZalroVexPro.Model.TrainObjectState.None;
				RefreshCircleZeroLabel(false);
				if (circleList != null)
				{
					for (int i = 0; i < circleList.Count; i++)
					{
						circleList[i].SetActive(false);
					}
				}
				SetAnnulusVis();
			}
			if (MainUIContext.Instance.currentPage == PageType.Swing)
			{
				OnCurrentApplyUserChange();
			}
		}

		/// <summary>
		/// The flag argument is ignored; handedness is re-read from the current user's data.
		/// </summary>
		private void OnCurrentHandednessChange(bool isflag)
		{
			OnCurrentApplyUserChange();
		}

		private void OnCurrentApplyUserChange()
		{
			// This sets the zero line and the ring scale for handedness without waiting for a
			// training state change. The scale here is the same as the scale ShowBoundaryLine
			// sets for the same hand.
			if (!DataManager.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle)
			{
				zeroLineLight.transform.localPosition = new Vector3(-4.345f, 0, 0);
				zeroLineDark.transform.localPosition = new Vector3(-4.345f, 0, 0);
				cubePos.localScale = new Vector3(-1, 1, 1);
			}
			else
			{
				zeroLineDark.transform.localPosition = new Vector3(4.345f, 0, 0);
				zeroLineLight.transform.localPosition = new Vector3(4.345f, 0, 0);
				cubePos.localScale = Vector3.one;
			}
		}

		/// <summary>
		/// Variant for a single known angle. Outside Train data or outside Play the voice object is
		/// deactivated. Otherwise, when voice is enabled and the angle is in range, the clip plays
		/// at a volume based on the angle's distance from the range middle; in every other case it
		/// stops.
		/// </summary>
		public void SetVoiceAudible(float angle, bool isOutRange)
		{
			if (MainUIContext.Instance.CurrentOpenDataType != OpenDataType.Train || MainUIContext.Instance.PlayerTrainState != PlayerTrainState.Play)
			{
				if (voice.gameObject.activeInHierarchy)
				{
					voice.gameObject.SetActive(false);
				}
				return;
			}

			if (!voice.gameObject.activeInHierarchy)
			{
				voice.gameObject.SetActive(true);
			}

			if (TrainActionView.bShowVoice && !isOutRange)
			{
				voice.pitch = 1f;
				voice.volume = GetVoiceVolume(angle);
				// Play is only called when the source is idle, so repeated calls adjust the volume
				// without restarting the clip.
				if (!voice.isPlaying)
				{
					voice.Play();
				}
			}
			else
			{
				if (voice.isPlaying)
				{
					voice.Stop();
				}
			}
		}

		/// <summary>
		/// Per-frame variant called from Update. It uses the same gating as the overload above, but
		/// the range status comes from the train model, and the volume is the mean over every
		/// range-combine entry that has a current value.
		/// </summary>
		public void SetVoiceAudible()
		{
			if (MainUIContext.Instance.CurrentOpenDataType != OpenDataType.Train || MainUIContext.Instance.PlayerTrainState != PlayerTrainState.Play)
			{
				if (voice.gameObject.activeInHierarchy)
				{
					voice.gameObject.SetActive(false);
				}
				return;
			}

			if (!voice.gameObject.activeInHierarchy)
			{
				voice.gameObject.SetActive(true);
			}

			var isOutRange = MainUIContext.Instance.TrainActionModel.IsOutRange();
			if (TrainActionView.bShowVoice && !isOutRange)
			{
				voice.pitch = 1f;
				var totalVolume = 0f;
				var num = 0;
				foreach (var item in MainUIContext.Instance.TrainActionModel.trainRangeCombines)
				{
					if (item.Value != null && item.Value.currValue != null)
					{
						totalVolume += GetVoiceVolume(item.Value.currValue.Value, item.Value.minValue, item.Value.maxValue);
						num++;
					}
				}
				// With no entry holding a current value the volume is 0 rather than a division by
				// zero; two entries at 1 and 0.5 give 0.75.
				totalVolume = num > 0 ? totalVolume / num : 0f;
				voice.volume = totalVolume;
				if (!voice.isPlaying)
				{
					voice.Play();
				}
			}
			else
			{
				if (voice.isPlaying)
				{
					voice.Stop();
				}
			}
		}
		
		/// <summary>
		/// Maps an angle to 1 at the middle of the min-max range, falling linearly to 0 at either
		/// limit and below 0 beyond them. Example: limits -20 and 40 give a middle of 10 and a
		/// width of 60, so angle 25 gives 1 - 15/60*2 = 0.5.
		/// </summary>
		private float GetVoiceVolume(float angle)
		{
			float minAngle = float.Parse(TrainActionView.strMinData);
			float maxAngle = float.Parse(TrainActionView.strMaxData);
			float middleAngle = (minAngle + maxAngle) / 2;

			// This holds the full width of the range, which is why the distance is doubled below;
			// equal limits return full volume instead of dividing by zero.
			float halfRange = Mathf.Abs(maxAngle - minAngle);
			if (halfRange == 0)
			{
				return 1f;
			}
			float volume = 1f - Mathf.Abs(middleAngle - angle) / halfRange * 2;
			return volume;
		}
		
		/// <summary>
		/// Same mapping as the overload above, with the limits passed in instead of parsed from the
		/// view's strings.
		/// </summary>
		private float GetVoiceVolume(float angle, float lowerLimit, float upperLimit)
		{
			float middleAngle = (lowerLimit + upperLimit) / 2;

			float halfRange = Mathf.Abs(upperLimit - lowerLimit);
			if (halfRange == 0)
			{
				return 1f;
			}
			float volume = 1f - Mathf.Abs(middleAngle - angle) / halfRange * 2;
			return volume;
		}

		/// <summary>
		/// Extends the traced arc from the anchor listAngle[0] to a new angle and redraws the ring.
		/// The arc either runs directly between the two angles or wraps through the ±180 seam,
		/// where 180 is followed by -179; the choice depends on the arc's length and on where
		/// earlier samples lay.
		/// </summary>
		public void SetVisibleCircleElements(float angle)
		{
			// Truncates toward zero and keeps the sign, so 370.4 gives 10 and -45.7 gives -45; the
			// counting loops below assume results between -179 and 180.
			int iAngle = (int)angle % Count;
			// A repeat of the newest angle changes nothing and skips the redraw.
			if (listAngle.Contains(iAngle) && listAngle[listAngle.Count - 1] == iAngle)
			{
				return;
			}
			
			listAngle.Add(iAngle);
			// Coming back to the anchor collapses the arc to that single angle and returns before
			// any redraw, so the segments shown earlier stay visible until the next new angle.
			if (iAngle == listAngle[0])
			{
				listAngle.Clear();
				listAngle.Add(iAngle);
				return;
			}

			// tempAngle is the anchor; every rebuild below starts from it, so it carries over from
			// call to call.
			int tempAngle = listAngle[0];
			bool bSmallArc = false;
			
			// Count here is the old arc length plus two. Arcs up to 88 degrees are always drawn
			// directly. Arcs of 268 degrees or more switch to direct when the last step crossed
			// the anchor: with anchor 0 and an arc wrapped from 0 through 180 to -5, a new angle
			// of 3 has the previous end on the other side, so the arc restarts as 0..3.
			if (listAngle.Count <= 90)
			{
				bSmallArc = true;
			}
			else if (listAngle.Count >= 270 && ((iAngle > tempAngle && listAngle[listAngle.Count - 2] < tempAngle) || (iAngle < tempAngle && listAngle[listAngle.Count - 2] > tempAngle)))
			{
				bSmallArc = true;
			}
			else
			{
				// Otherwise recorded angles are counted on each side: bigArcCount counts those
				// strictly between the new angle and the anchor, and smallArcCount counts those on
				// the way round through the seam. A tie or a majority on the direct side selects
				// the direct arc.
				int bigArcCount = 0;
				int smallArcCount = 0;
				
				if (tempAngle > iAngle)
				{
					for (int i = iAngle + 1; i < tempAngle; i++)
					{
						if (listAngle.Contains(i))
						{
							bigArcCount++;
						}
					}
					// These two loops walk from the new angle down to -179 and from 180 down to
					// just above the anchor, which together form the wrapped side.
					for (int j = iAngle - 1; j >= -179; j--)
					{
						if (listAngle.Contains(j))
						{
							smallArcCount++;
						}
					}
					for (int k = 180; k > tempAngle; k--)
					{
						if (listAngle.Contains(k))
						{
							smallArcCount++;
						}
					}
					if (bigArcCount >= smallArcCount)
					{
						bSmallArc = true;
					}
				}
				else
				{
					for (int i = iAngle - 1; i > tempAngle; i--)
					{
						if (listAngle.Contains(i))
						{
							bigArcCount++;
						}
					}
					for (int j = iAngle + 1; j <= 180; j++)
					{
						if (listAngle.Contains(j))
						{
							smallArcCount++;
						}
					}
					for (int k = -179; k < tempAngle; k++)
					{
						if (listAngle.Contains(k))
						{
							smallArcCount++;
						}
					}
					if (bigArcCount >= smallArcCount)
					{
						bSmallArc = true;
					}
				}
			}
			
			// The list is rebuilt as every whole degree from the anchor to the new angle, in the
			// order of travel.
			listAngle.Clear();
			if (bSmallArc)
			{
				if (iAngle >= tempAngle)
				{
					for (int i = tempAngle; i <= iAngle; i++)
					{
						listAngle.Add(i);
					}
				}
				else
				{
					for (int i = tempAngle; i >= iAngle; i--)
					{
						listAngle.Add(i);
					}
				}
			}
			else
			{
				// Wrapped arcs run from the anchor to the seam and continue from the other side:
				// anchor 170 and new angle -170 give 170..180 followed by -179..-170, 21 entries.
				if (iAngle >= tempAngle)
				{
					for (int i = tempAngle; i >= -179; i--)
					{
						listAngle.Add(i);
					}
					for (int i = 180; i >= iAngle; i--)
					{
						listAngle.Add(i);
					}
				}
				else
				{
					for (int i = tempAngle; i <= 180; i++)
					{
						listAngle.Add(i);
					}
					for (int i = -179; i <= iAngle; i++)
					{
						listAngle.Add(i);
					}
				}
			}
			// The ring is redrawn only after a rebuild.
			SetVisibleCircleElementColor(angle);
		}

		/// <summary>
		/// Redraws the whole ring: every segment is reset to the normal colour and hidden, the
		/// target range is shaded, and then the traced segments are shown. This order lets the
		/// trace colour override the range shading where the two overlap.
		/// </summary>
		private void SetVisibleCircleElementColor(float angle)
		{
			for (int i = 0; i < circleList.Count; i++)
			{
				circleList[i].GetComponent<Renderer>().material.color = normalColor;
				circleList[i].SetActive(false);				
			}
			SetSectionColor();
			for (int i = 0; i < circleList.Count; i++)
			{
				// Index i matches angle i for non-negative angles and i - 360 for negative ones,
				// so -10 lights segment 350.
				if (listAngle.Contains(i) || listAngle.Contains(i - Count))
				{
					circleList[i].GetComponent<Renderer>().material.color = normalColor;
					// The out-of-range flag recolours the whole trace at once, not individual
					// segments.
					if (TrainActionView.isOutRange)
					{
						circleList[i].GetComponent<Renderer>().material.color = alarmColor;
					}
					circleList[i].SetActive(true);
				}
			}
		}

		/// <summary>
		/// Shades and shows the target-range segments in the skin's range colour. It does nothing
		/// outside Play, or for train objects other than None and the five listed parts. The limits
		/// are truncated to whole degrees and ordered, so min and max may come in either order.
		/// </summary>
		private void SetSectionColor()
		{
			if (MainUIContext.Instance.PlayerTrainState != PlayerTrainState.Play)
			{
				return;
			}
			if (TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.None || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Thighs || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Pelvis || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Shoulders || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Ribcage || TrainActionView.CurrentTrainObjectState == Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Head)
			{
				int iMinAngle = (int)float.Parse(TrainActionView.strMinData);
				int iMaxAngle = (int)float.Parse(TrainActionView.strMaxData);
				int lowerLimitAngle = iMinAngle <= iMaxAngle ? iMinAngle : iMaxAngle;
				int upperLimitAngle = iMinAngle >= iMaxAngle ? iMinAngle : iMaxAngle;
				// Both limits non-negative: indices strictly between them are shaded, so 10 and 40
				// shade 11..39.
				if (lowerLimitAngle >= 0)
				{
					for (int i = lowerLimitAngle + 1; i < upperLimitAngle; i++)
					{
						if (Skin.SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
						{
							// The bounds checks keep an upper limit above 359 from indexing past
							// the list.
							if (i < circleList.Count)
							{
								circleList[i].GetComponent<Renderer>().material.color = darkRangeColor;
							}	
						}
						else
						{
							if (i < circleList.Count)
							{
								circleList[i].GetComponent<Renderer>().material.color = lightRangeColor;
							}	
						}
						if (i < circleList.Count)
						{
							circleList[i].SetActive(true);
						}
					}
				}
				else
				{
					// Both limits negative: indices lower + 359 through upper + 359 inclusive, so
					// -40 and -10 shade 319..349.
					if (upperLimitAngle < 0)
					{
						for (int i = lowerLimitAngle + 359; i <= upperLimitAngle + 359; i++)
						{
							if (Skin.SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
							{
								if (i < circleList.Count)
								{
									circleList[i].GetComponent<Renderer>().material.color = darkRangeColor;
								}	
							}
							else
							{
								if (i < circleList.Count)
								{
									circleList[i].GetComponent<Renderer>().material.color = lightRangeColor;
								}	
							}
							if (i < circleList.Count)
							{
								circleList[i].SetActive(true);
							}
						}
					}
					else
					{
						// Range straddling 0: indices 0 up to upper - 1, then lower + 361 up to
						// 359, so -20 and 30 shade 0..29 and 341..359.
						for (int i = 0; i < upperLimitAngle; i++)
						{
							if (Skin.SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
							{
								if (i < circleList.Count)
								{
									circleList[i].GetComponent<Renderer>().material.color = darkRangeColor;
								}	
							}
							else
							{
								if (i < circleList.Count)
								{
									circleList[i].GetComponent<Renderer>().material.color = lightRangeColor;
								}	
							}
							if (i < circleList.Count)
							{
								circleList[i].SetActive(true);
							}
						}

						for (int i = lowerLimitAngle + 361; i < Count; i++)
						{
							if (Skin.SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
							{
								if (i < circleList.Count)
								{
									circleList[i].GetComponent<Renderer>().material.color = darkRangeColor;
								}	
							}
							else
							{
								if (i < circleList.Count)
								{
									circleList[i].GetComponent<Renderer>().material.color = lightRangeColor;
								}	
							}
							if (i < circleList.Count)
							{
								circleList[i].SetActive(true);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Public entry point for re-evaluating background visibility after the train object
		/// changes.
		/// </summary>
		public void OnTrainObjectChange()
		{
			SetAnnulusVis();
		}

		/// <summary>
		/// Resets the ring for a new training state: all segments go back to normal and hidden,
		/// boundary lines and range shading are re-evaluated, the trace is re-anchored at 0, and
		/// the voice object is hidden when not in Play.
		/// </summary>
		private void OnTrainStateChange()
		{
			for (int i = 0; i < circleList.Count; i++)
			{
				circleList[i].GetComponent<Renderer>().material.color = normalColor;
				if (circleList[i].gameObject.activeInHierarchy)
				{
					circleList[i].SetActive(false);
				}
			}
			// Segments are cleared before SetSectionColor so the shaded range is drawn onto an
			// empty ring.
			ShowBoundaryLine();
			SetSectionColor();
			InitListAngle();
			if (MainUIContext.Instance.PlayerTrainState != PlayerTrainState.Play)
			{
				if (voice.gameObject.activeInHierarchy)
				{
					voice.gameObject.SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// Hides both backgrounds and every segment; boundary lines and labels are left untouched.
		/// </summary>
		private void HideCircle()
		{
			if (darkBackground != null)
			{
				darkBackground.SetActive(false);
			}
			if (lightBackground != null)
			{
				lightBackground.SetActive(false);
			}
			for (int i = 0; i < circleList.Count; i++)
			{
				circleList[i].SetActive(false);
			}
		}
		
		/// <summary>
		/// Runs every frame. It decides label visibility from the data type, the train group state
		/// and which objects the train model contains, then updates the voice and the camera's
		/// out-of-range alert.
		/// </summary>
		private void Update()
		{
			if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Train && TrainActionView.CurrentTrainGroupState == Com.Torvafen.ZalroVexPro.Model.TrainGroupState.None)
			{
				// The zero label shows whenever one of the listed objects is in the model; the
				// boundary labels also need Play.
				if (MainUIContext.Instance.TrainActionModel.Contains(Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Knees) 
					|| MainUIContext.Instance.TrainActionModel.Contains(Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Thighs)
					|| MainUIContext.Instance.TrainActionModel.Contains(Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Pelvis)
					|| MainUIContext.Instance.TrainActionModel.Contains(Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Shoulders)
					|| MainUIContext.Instance.TrainActionModel.Contains(Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Ribcage)
					|| MainUIContext.Instance.TrainActionModel.Contains(Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Head))
				{
					RefreshCircleZeroLabel(true);
					if (MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play)
					{
						RefreshCircleBoundaryLabel(true);
					}
					else
					{
						RefreshCircleBoundaryLabel(false);
					}
				}
				else
				{
					RefreshCircleZeroLabel(false);
					RefreshCircleBoundaryLabel(false);
				}
			}
			else
			{
				RefreshCircleZeroLabel(false);
				RefreshCircleBoundaryLabel(false);
			}
			Circle.Instance.SetVoiceAudible();
			CameraMag.Instance.SetCameraOutRangeAlert();
		}
		
		/// <summary>
		/// Creates, places and labels the min and max limit numbers, or hides existing labels when
		/// bShow is false.
		/// </summary>
		private void RefreshCircleBoundaryLabel(bool bShow)
		{
			if (bShow)
			{
				// 最小界限数字
				if (TrainCircleMinLabel == null)
				{
					// On first use the label is only created and parked at (1000, 1000, 1000); it
					// gets its position and text on the next call, which Update makes on the next
					// frame.
					GameObject go = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_NUMBER);
					go.transform.position = new Vector3(1000, 1000, 1000);
					TrainCircleMinLabel = go.GetComponent<ThreeDNumberItem>();
				}
				else
				{
					if (!TrainCircleMinLabel.gameObject.activeSelf)
					{
						TrainCircleMinLabel.gameObject.SetActive(true);
					}
					float angle = float.Parse(TrainActionView.strMinData);
					float hudu = 0;
					// The mirrored grip uses -180 - angle, the same direction as the 180 - angle
					// used for the min line; the label is placed at Radius and just above the ring
					// plane.
					if (!DataManager.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle)
					{
						hudu = (-180 - angle) / 180 * Mathf.PI;
					}
					else
					{
						hudu = angle / 180 * Mathf.PI;
					}
					float x = Radius * Mathf.Cos(hudu);
					float z = Radius * Mathf.Sin(hudu);
					Vector3 point = new Vector3(x, 0.01f, z);
					BodyLineUtils.SetLabelPoistion(point, TrainCircleMinLabel.gameObject);
					// Text is the magnitude with a C suffix for negative angles and an O suffix
					// for positive ones: -15 gives "15 C" and 0 gives empty text.
					if (angle < 0)
					{
						string str = Mathf.Abs(angle) + " C";
						TrainCircleMinLabel.RefreshText(str);
					}
					else if (angle > 0)
					{
						string str = angle + " O";
						TrainCircleMinLabel.RefreshText(str);
					}
					else
					{
						TrainCircleMinLabel.RefreshText(string.Empty);
					}
				}
				
				// 最大界限数字
				if (TrainCircleMaxLabel == null)
				{
					GameObject go = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_NUMBER);
					go.transform.position = new Vector3(1000, 1000, 1000);
					TrainCircleMaxLabel = go.GetComponent<ThreeDNumberItem>();
				}
				else
				{
					if (!TrainCircleMaxLabel.gameObject.activeSelf)
					{
						TrainCircleMaxLabel.gameObject.SetActive(true);
					}
					// Same placement and text rules as the min label, applied to the max limit.
					float angle = float.Parse(TrainActionView.strMaxData);
					float hudu = 0;
					if (!DataManager.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle)
					{
						hudu = (-180 - angle) / 180 * Mathf.PI;
					}
					else
					{
						hudu = angle / 180 * Mathf.PI;
					}
					float x = Radius * Mathf.Cos(hudu);
					float z = Radius * Mathf.Sin(hudu);
					Vector3 point = new Vector3(x, 0.01f, z);
					BodyLineUtils.SetLabelPoistion(point, TrainCircleMaxLabel.gameObject);
					string str = string.Empty;
					if (angle < 0)
					{
						str = Mathf.Abs(angle) + " C";
					}
					else if (angle > 0)
					{
						str = angle + " O";
					}
					else
					{
						str = string.Empty;
					}
					TrainCircleMaxLabel.RefreshText(str);
				}
			}
			else
			{
				if (TrainCircleMinLabel != null && TrainCircleMinLabel.gameObject.activeSelf)
				{
					TrainCircleMinLabel.gameObject.SetActive(false);
				}
				if (TrainCircleMaxLabel != null && TrainCircleMaxLabel.gameObject.activeSelf)
				{
					TrainCircleMaxLabel.gameObject.SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// Shows a "0" label at the zero direction, or hides it when bShow is false; creation
		/// follows the same deferred pattern as the boundary labels.
		/// </summary>
		private void RefreshCircleZeroLabel(bool bShow)
		{
			if (bShow)
			{
				if (TrainCircleZeroLabel == null)
				{
					GameObject go = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_NUMBER);
					go.transform.position = new Vector3(1000, 1000, 1000);
					TrainCircleZeroLabel = go.GetComponent<ThreeDNumberItem>();
				}
				else
				{
					if (!TrainCircleZeroLabel.gameObject.activeSelf)
					{
						TrainCircleZeroLabel.gameObject.SetActive(true);
					}
					// The label sits on +x for one grip and on -x for the other, on the same side
					// as the zero line placed in OnCurrentApplyUserChange.
					if (DataManager.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle)
					{
						BodyLineUtils.SetLabelPoistion(new Vector3(Radius, 0.01f, 0f), TrainCircleZeroLabel.gameObject);
					}
					else
					{
						BodyLineUtils.SetLabelPoistion(new Vector3(-Radius, 0.01f, 0f), TrainCircleZeroLabel.gameObject);
					}
					TrainCircleZeroLabel.RefreshText("0");
				}
			}
			else
			{
				if (TrainCircleZeroLabel != null && TrainCircleZeroLabel.gameObject.activeSelf)
				{
					TrainCircleZeroLabel.gameObject.SetActive(false);
				}
			}
		}
		#endregion
	}
}
