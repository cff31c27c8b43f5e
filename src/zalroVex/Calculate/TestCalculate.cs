/*
 * Turns captured skeleton data (HitData) into single angle or offset readings for test gauges.
 * GetTestGauge is the entry point: it finds a public static method named like the TestGaugeType
 * value and invokes it with the same (data, userData) pair, so each gauge method must keep the
 * (object, object) to float signature. Many gauges take a bone direction from
 * HitDataCalculate.getSkeletonDirection, flatten it onto a plane, measure it against a reference
 * axis with Vector3.Angle and give it a sign from one component. Some read userData as UserInfo
 * and use grasp_ClubeStyle to pick a side or flip a sign.
 */
using System;
using zalroVex.Data;
using UnityEngine;

namespace zalroVex.Calculate
{
	public class TestCalculate
	{
		public static float GetTestGauge(TestGaugeType gaugeType, object data, object userData)
		{
			Type type = typeof(TestCalculate);
			String methodName = gaugeType.ToString();
			// GetMethod(string) finds public methods only; a name with no match goes to the error
			// branch and returns 0.
			var metInfo = type.GetMethod(methodName);
			if (null != metInfo)
			{
				// The boxed result is unboxed straight to float, so a matched method must return
				// float; for example a value named HeadTurn calls HeadTurn(data, userData).
				float res = (float) metInfo.Invoke(null, new object[]{data, userData});
				return res;
			}
			else
			{
				Debug.LogError($"GetTestGauge methodInfo is null {gaugeType.ToString()}");
			}
			return 0;
		}

		/// <summary>
		/// Keeps a Y angle in -180..180 continuous across the ±180 seam. The caller must keep
		/// lastValue and realLimValue between calls, starting realLimValue at 0, meaning not
		/// wrapped; a nonzero value holds the last unwrapped angle and picks the branch next time.
		/// </summary>
		public static float GetBoneRotationY(float value, ref float lastValue, ref float realLimValue)
		{
			var nextValue = value;
			var res = 0.0f;
			// A jump of 180 or more between samples is read as crossing the seam, not a real turn.
			// Example: last 170, next -175 differ by 345, so the result is 360 - 175 = 185.
			if (0 == realLimValue)
			{
				if (lastValue - nextValue >= 180)
				{
					realLimValue = 360 + nextValue;
					res = realLimValue;
				}
				else if (lastValue - nextValue <= -180)
				{
					// Opposite crossing: last -170, next 175 differ by -345, so the result is -360
					// + 175 = -185.
					realLimValue = -360 + nextValue;
					res = realLimValue;
				}
				else
				{
					res = nextValue;
				}
			}
			else if (realLimValue >= 180)
			{
				// A negative-to-positive change means the angle came back over the seam, so
				// wrapping ends and the raw value is returned.
				if (lastValue < 0 && nextValue > 0)
				{
					realLimValue = 0;
					res = nextValue;
				}
				// Still past the seam: keep adding 360, so next -170 gives 190.
				if (lastValue < 0 && nextValue < 0)
				{
					realLimValue = 360 + nextValue;
					res = realLimValue;
				}
			}
			else if (realLimValue <= -180)
			{
				// Mirror of the case above for angles wrapped below -180; next 170 gives -190.
				if (lastValue > 0 && nextValue < 0)
				{
					realLimValue = 0;
					res = nextValue;
				}
				if (lastValue > 0 && nextValue > 0)
				{
					realLimValue = -360 + nextValue;
					res = realLimValue;
				}
			}

			// The raw sample, not the unwrapped result, is kept for the next comparison.
			lastValue = nextValue;
			value = res;
			return value;
		}

		/// <summary>
		/// Head yaw: the head direction is flattened onto XZ and measured against forward, giving 0
		/// to 180, then made negative unless x is positive. Example: (1, 0, 1) gives 45 and (-1, 0,
		/// 1) gives -45.
		/// </summary>
		public static float HeadTurn(object data, object userData)
		{
			float value = 0;
			//测量轴为Y
			HitData hitData = (HitData) data;
			Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.Head, Vector3.forward);
			// Vector3.Angle returns 0 for a near-zero vector, so a direction pointing straight up
			// or down reads as 0.
			value = Vector3.Angle(new Vector3(initialPoint.x, 0, initialPoint.z), Vector3.forward);
			value = initialPoint.x > 0 ? value : -value;
			return value;
		}

		/// <summary>
		/// Same measurement as HeadTurn, on Spine3.
		/// </summary>
		public static float SpineTurn(object data, object userData)
		{
			float value = 0;
			//测量轴为Y
			HitData hitData = (HitData) data;
			Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.Spine3, Vector3.forward);
			value = Vector3.Angle(new Vector3(initialPoint.x, 0, initialPoint.z), Vector3.forward);
			value = initialPoint.x > 0 ? value : -value;
			return value;
		}

		/// <summary>
		/// Same measurement as HeadTurn, on Hips.
		/// </summary>
		public static float PelvisTurn(object data, object userData)
		{
			float value = 0;
			//测量轴为Y
			HitData hitData = (HitData) data;
			Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.Hips, Vector3.forward);
			value = Vector3.Angle(new Vector3(initialPoint.x, 0, initialPoint.z), Vector3.forward);
			value = initialPoint.x > 0 ? value : -value;
			return value;
		}

		/// <summary>
		/// Uses raw positions: the right foot-to-knee vector, flattened onto XZ and measured
		/// against right. Example: (0, 1, -1) flattens to (0, 0, -1), 90 from right, kept positive
		/// because z is negative.
		/// </summary>
		public static float KneesTurn(object data, object userData)
		{
			float value = 0;
			//测量轴为Y
			HitData hitData = (HitData) data;
			Vector3 middlefoot = hitData.skeletonsData[(int) SkeletonType.RightFoot].position;
			Vector3 knee = hitData.skeletonsData[(int) SkeletonType.RightLeg].position;
			Vector3 initialPoint = knee - middlefoot;
			value = Vector3.Angle(new Vector3(initialPoint.x, 0, initialPoint.z), Vector3.right);
			value = initialPoint.z < 0 ? value : -value;
			return value;
		}

		public static float PelvicTilt(object data, object userData)
		{
			//			测量轴为Y
			HitData hitData = (HitData) data;
			Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.Hips, Vector3.forward);
			// Sign and projection rules live in getProjectAngleValues; this gauge only supplies
			// the Hips direction, the Y axis and true.
			return HitDataCounterStore.getProjectAngleValues(initialPoint, AxisType.Y, true);
		}

		public static float ShoulderSideBend(object data, object userData)
		{
			//左右肩
			HitData hitData = (HitData) data;
			Vector3 left = hitData.skeletonsData[(int) SkeletonType.LeftArm].position;
			Vector3 right = hitData.skeletonsData[(int) SkeletonType.RightArm].position;
			// Vector from the right shoulder joint to the left; grasp_ClubeStyle is passed
			// negated, as in the two side-bend gauges below.
			Vector3 initialPoint = left - right;
			var inver = ((UserInfo) userData).userBaseInfo.grasp_ClubeStyle;
			return HitDataCounterStore.getProjectAngleValues(initialPoint, AxisType.Y, !inver);
		}

		public static float SpineSideBend(object data, object userData)
		{
			//左右脊椎
			HitData hitData = (HitData) data;
			Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.Spine3, Vector3.left);
			var inver = ((UserInfo) userData).userBaseInfo.grasp_ClubeStyle;
			return HitDataCounterStore.getProjectAngleValues(initialPoint, AxisType.Y, !inver);
		}

		public static float PelvisSideBend(object data, object userData)
		{
			//左右胯骨
			HitData hitData = (HitData) data;
			Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.Hips, Vector3.left);
			var inver = ((UserInfo) userData).userBaseInfo.grasp_ClubeStyle;
			return HitDataCounterStore.getProjectAngleValues(initialPoint, AxisType.Y, !inver);
		}

		/// <summary>
		/// Elevation of the right upper leg: the angle between its direction and that direction's
		/// horizontal projection, 0 to 90, positive when pointing up. Example: (0, -1, 1) gives 45,
		/// then -45 because y is negative.
		/// </summary>
		public static float RightLegVerticalAngle(object data, object userData)
		{
			//右腿和垂直平面内的along线的角度
			float value = 0;
			HitData hitData = (HitData) data;
			Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.RightUpLeg, Vector3.down);
			value = Vector3.Angle(initialPoint, new Vector3(initialPoint.x, 0, initialPoint.z));
			value = initialPoint.y > 0 ? value : -value;
			return value;
		}

		public static float LeftLegVerticalAngle(object data, object userData)
		{
			//左腿和垂直平面内的along线的角度
			float value = 0;
			HitData hitData = (HitData) data;
			Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.LeftUpLeg, Vector3.down);
			value = Vector3.Angle(initialPoint, new Vector3(initialPoint.x, 0, initialPoint.z));
			value = initialPoint.y > 0 ? value : -value;
			return value;
		}

		/// <summary>
		/// Spine3 direction flattened onto XY and measured against right, positive only when y is
		/// negative. Example: (1, 1, 0) gives 45, then -45.
		/// </summary>
		public static float SpineTilt(object data, object userData)
		{
			//脊椎的倾斜角度
			float value = 0;
			HitData hitData = (HitData) data;
			Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.Spine3, Vector3.right);
			value = Vector3.Angle(new Vector3(initialPoint.x, initialPoint.y, 0), Vector3.right);
			value = initialPoint.y < 0 ? value : -value;
			return value;
		}
        /// <summary>
        /// Forearm direction flattened onto YZ and measured against forward, positive when it
        /// points up; (0, 1, 1) gives 45. The left side passes Vector3.left as the reference.
        /// </summary>
        public static float RightShoulder9090Rotate(object data, object userData)
        {
            //右肩9090旋转角度
            float value = 0;
            HitData hitData = (HitData)data;
            Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.RightForeArm, Vector3.right);
            value = Vector3.Angle(new Vector3(0, initialPoint.y, initialPoint.z), Vector3.forward);
            value = initialPoint.y > 0 ? value : -value;
            return value;
        }
        public static float LeftShoulder9090Rotate(object data, object userData)
        {
            //左肩9090旋转角度
            float value = 0;
            HitData hitData = (HitData)data;
            Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.LeftForeArm, Vector3.left);
            value = Vector3.Angle(new Vector3(0, initialPoint.y, initialPoint.z), Vector3.forward);
            value = initialPoint.y > 0 ? value : -value;
            return value;
        }
        /// <summary>
        /// Computes the same value as RightLegVerticalAngle; LeftLegTurn likewise matches
        /// LeftLegVerticalAngle.
        /// </summary>
        public static float RightLegTurn(object data, object userData)
        {
            float value = 0;
            //右腿旋转角度
            HitData hitData = (HitData)data;
            Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.RightUpLeg, Vector3.down);
            value = Vector3.Angle(initialPoint, new Vector3(initialPoint.x, 0, initialPoint.z));
            value = initialPoint.y > 0 ? value : -value;
            return value;
        }
        public static float LeftLegTurn(object data, object userData)
        {
            float value = 0;
            //左腿旋转角度
            HitData hitData = (HitData)data;
            Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.LeftUpLeg, Vector3.down);
            value = Vector3.Angle(initialPoint, new Vector3(initialPoint.x, 0, initialPoint.z));
            value = initialPoint.y > 0 ? value : -value;
            return value;
        }
		/// <summary>
		/// Same flattening as PelvisTurn without a sign, so turns either way give the same 0 to 180
		/// value.
		/// </summary>
		public static float HipRotation(object data, object userData)
		{
			float value = 0;
			//髋关节旋转
			HitData hitData = (HitData) data;
			Vector3 initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.Hips, Vector3.forward);
			value = Vector3.Angle(new Vector3(initialPoint.x, 0, initialPoint.z), Vector3.forward);
			return value;
		}

		/// <summary>
		/// Takes the left forearm when grasp_ClubeStyle is true, else the right, turns its stored
		/// Euler rotation into a quaternion and rotates Vector3.down, then measures that vector's
		/// elevation against its horizontal projection.
		/// </summary>
		public static float ForeArmBackSwing(object data, object userData)
		{
			float value = 0;
			//测量轴为Y
			HitData hitData = (HitData) data;
			bool b = ((UserInfo) userData).userBaseInfo.grasp_ClubeStyle;
			var finalVector3 = (b ? Quaternion.Euler(hitData.skeletonsData[(int) SkeletonType.LeftForeArm].rotation) : Quaternion.Euler(
				hitData.skeletonsData[(int) SkeletonType.RightForeArm].rotation)) * Vector3.down;
			var initialPoint = new Vector3(finalVector3.x, 0, finalVector3.z);
			// Straight up or down has a zero horizontal projection, so those get fixed values;
			// Unity's == on Vector3 is approximate.
			if (finalVector3 == Vector3.down)
			{
				value = -90;
			}
			else if (finalVector3 == Vector3.up)
			{
				value = 90;
			}
			else
			{
				value = Vector3.Angle(finalVector3.normalized, initialPoint.normalized);
			}

			// Example: (0, -1, 1) gives 45 and stays 45 because y is negative.
			value = finalVector3.y > 0 ? -value : value;
			return value;
		}

		/// <summary>
		/// The reference is right when grasp_ClubeStyle is true, else left, used both for the bone
		/// lookup and the angle; the result is unsigned.
		/// </summary>
		public static float HipSpeed(object data, object userData)
		{
			float value = 0;
			//测量Y根据左右手
			HitData hitData = (HitData) data;
			UserInfo userInfo = (UserInfo) userData;
			var rotation = hitData.skeletonsData[(int) SkeletonType.Hips].rotation;
			var initialPoint = HitDataCalculate.getSkeletonDirection(hitData, SkeletonType.Hips, userInfo.userBaseInfo.grasp_ClubeStyle ? Vector3.right : Vector3.left);
			value = Vector3.Angle(new Vector3(initialPoint.x, 0, initialPoint.z), userInfo.userBaseInfo.grasp_ClubeStyle ? Vector3.right : Vector3.left);
			return value;
		}

		/// <summary>
		/// X distance between the hips and the midpoint of the feet, times 1000, negated when
		/// grasp_ClubeStyle is false. Example: feet midpoint x 0.05 and hips x 0.02 give 30, or -30
		/// when false.
		/// </summary>
		public static float PelvisSway(object data, object userData)
		{
			float value = 0;
			//测量Y根据左右手
			HitData hitData = (HitData) data;
			UserInfo userInfo = (UserInfo) userData;
			var centor = hitData.skeletonsData[(int) SkeletonType.Hips].position;
			var left = hitData.skeletonsData[(int) SkeletonType.LeftFoot].position;
			var right = hitData.skeletonsData[(int) SkeletonType.RightFoot].position;
			// Midpoint of the left and right feet.
			var middleSpine = left + (right - left) / 2;
			value = (middleSpine.x - centor.x) * 1000;
			if (!userInfo.userBaseInfo.grasp_ClubeStyle)
			{
				value = -value;
			}

			return value;
		}
	}
}
