/*
 * Static helpers that read one swing-analysis value for a given swing phase from a SwingClubData.
 * Each method turns hitState into a frame index through data.peakData. It then picks a counter
 * series from dataStore by body part or movement type and returns that series' value at the index.
 * Null data and unmatched enum combinations give 0. Only the movement helper converts units.
 */
using System;
using System.Linq;
using UnityEngine;
using zalroVex.Data;

public class GraphKeyCalculate
{

	#region common



	/// <summary>
	/// Returns rotation at the hitState phase: Shoulder reads ShoulderLineAngle, Spine reads
	/// XFactor and Pelvis reads HipTurnAngle. The index is not bounds-checked here, so peakIndex
	/// must lie inside the series.
	/// </summary>
	public static float GetSkeletonsTurn(HitState hitState, SwingClubData data, KeyCalcuTurn turnType)
	{
		float value = 0;
		if (data != null)
		{


			bool isLeft = data.userInfo.userBaseInfo.grasp_ClubeStyle;
			switch (turnType)
			{
				case KeyCalcuTurn.Shoulder:
					{
						
						// peakData is indexed by the HitState enum's integer value, so every
						// HitState passed in must be a valid position in peakData.
						int peakIndex = data.peakData[(int)hitState];
						value = data.dataStore.GetCounterStore(HitDataCounterType.ShoulderLineAngle)[peakIndex];
					}
					break;
				case KeyCalcuTurn.Spine:
					{

						int peakIndex = data.peakData[(int)hitState];
						value = data.dataStore.GetCounterStore(HitDataCounterType.XFactor)[peakIndex];
                        
					}
					break;
				case KeyCalcuTurn.Pelvis:
					{

						int peakIndex = data.peakData[(int)hitState];
						value = data.dataStore.GetCounterStore(HitDataCounterType.HipTurnAngle)[peakIndex];
						
					}

					break;
				default:
					break;
			}
		}
		return value;
	}

	/// <summary>
	/// Returns Sway, Lift or Thrust, but only for Pelvis, from HipSway, HipLift and HipThrust.
	/// Shoulder and Spine stay 0 and still pass through unit conversion, where 0 stays 0.
	/// </summary>
	public static float GetSkeletonsMoveValue(HitState hitState,SwingClubData data, KeyCalcuTurn turnType, SkeleMoveType moveType)
	{
		float value = 0;
		if (data != null)
		{
			bool isLeft = data.userInfo.userBaseInfo.grasp_ClubeStyle;
            // This method is the only one that guards the read. It requires hitData to be
            // non-empty and peakIndex to be below hitData.Count; otherwise value stays 0.
            if (data.hitData.Count > 0)
            {
                int peakIndex = data.peakData[(int)hitState];
                if (peakIndex < data.hitData.Count)
                {
                    switch (moveType)
                    {
                        case SkeleMoveType.Sway:
                            {
                                switch (turnType)
                                {
                                    case KeyCalcuTurn.Shoulder:
                                        break;
                                    case KeyCalcuTurn.Spine:
                                        break;
                                    case KeyCalcuTurn.Pelvis:
                                        {

                                            value = data.dataStore.GetCounterStore(HitDataCounterType.HipSway)[peakIndex];
                                        }
                                        break;
                                    default:
                                        break;
                                }


                            }
                            break;
                        case SkeleMoveType.Lift:
                            {
                                switch (turnType)
                                {
                                    case KeyCalcuTurn.Shoulder:
                                        break;
                                    case KeyCalcuTurn.Spine:
                                        break;
                                    case KeyCalcuTurn.Pelvis:
                                        {

                                            value = data.dataStore.GetCounterStore(HitDataCounterType.HipLift)[peakIndex];
                                        }
                                        break;
                                    default:
                                        break;
                                }

                            }

                            break;
                        case SkeleMoveType.Thrust:
                            {
                                switch (turnType)
                                {
                                    case KeyCalcuTurn.Shoulder:
                                        break;
                                    case KeyCalcuTurn.Spine:
                                        break;
                                    case KeyCalcuTurn.Pelvis:
                                        {

                                            value = data.dataStore.GetCounterStore(HitDataCounterType.HipThrust)[peakIndex];
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                   
                }
            }

			
			// In non-metric mode the value is divided by 25.4, formatted with one decimal and
			// parsed back, which rounds it; for example, 127 becomes 5.0 and 100 becomes 3.9 (from
			// 3.937). In metric mode it is only divided by 10, so 127 becomes 12.7.
			if (!Base.It.ConfigData.isMetricUnit)
			{
				value = value / 25.4f;
				string tempF1 = string.Format("{0:F1}", value);
				float.TryParse(tempF1,out value);
			
			}
			else
				value = value / 10;


		}
		return value;

	}
	/// <param name="turnType">0 forword</param>
	public static float GetSkeletonsTilt(HitState hitState, SwingClubData data, KeyCalcuTilt turnType)
	{
		// Returns spine tilt: Spine reads SpineForwardTiltAngle and SpineSide reads
		// SpineSideTiltAngle. Like the turn helper, it has no bounds check and no unit conversion.
		float value = 0;
		if (data != null)
		{

			bool isLeft = data.userInfo.userBaseInfo.grasp_ClubeStyle;
			switch (turnType)
			{
				case KeyCalcuTilt.Spine:
					{

						int peakIndex = data.peakData[(int)hitState];
						value = data.dataStore.GetCounterStore(HitDataCounterType.SpineForwardTiltAngle)[peakIndex];

					}
					break;
				case KeyCalcuTilt.SpineSide:
					{

						int peakIndex = data.peakData[(int)hitState];
						value = data.dataStore.GetCounterStore(HitDataCounterType.SpineSideTiltAngle)[peakIndex];
					}
					break;
				default:
					break;
			}
		}
		return value;
	}
	#endregion

}
