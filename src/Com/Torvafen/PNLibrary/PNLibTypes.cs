/*
 * Defines the data shapes passed between managed code and a native motion library, plus two sensor
 * filters. A sensor-to-bone binding record, a calibration block and a per-bone kinematic state are
 * plain holders. The calibration block has the same layout as its native counterpart, so it can be
 * passed by reference. It also converts to and from a flat key/value dictionary. PNLib extends the
 * importer's class with more native entry points for calibration, directions, callbacks and bone
 * status. The two filters in the second namespace choose which sensor ids count for a reduced
 * setup and map each kept id to an index in the manager's binding arrays.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Com.Torvafen.PNLibrary {
	/// <summary>
	/// Binds one sensor id to a bone id within a skeleton type. When the caller omits the rate,
	/// dataRate is 0.
	/// </summary>
	public class PNLibSensorInfo
	{
		public int sensorId;
        public SkeletonType skeletonType;
		public int boneId;
		public float dataRate;

		public PNLibSensorInfo(int sensor, int bone, SkeletonType skeleton, float rate = 0f){
			sensorId = sensor;
			boneId = bone;
			skeletonType = skeleton;
			dataRate = rate;
		}
	}

	/// <summary>
	/// Its field order and MarshalAs sizes set the layout seen by native code: the name is an
	/// inline 64-character buffer and each of the three vector arrays is an inline block of exactly
	/// 167 entries. A default-constructed value has null arrays until they are assigned.
	/// </summary>
	public struct CalibrationData
	{
		public int AvatarIndex;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)]
		public string AvatarName;
		public PNLibCSharpImporter.BoneDimension_t BoneDim;
		public PNLibCSharpImporter.Vector3_t BodyDirection;
		public PNLibCSharpImporter.Vector3_t LeftDirection;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=167)]
		public PNLibCSharpImporter.Vector3_t[] BoneDirections;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=167)]
		public PNLibCSharpImporter.Vector3_t[] BoneLeft;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=167)]
		public PNLibCSharpImporter.Vector3_t[] AccData;

		/// <summary>
		/// Flattens every field into one dictionary, one key per scalar. Each vector is split into
		/// _X, _Y and _Z keys, and array entries add their index to the key, so BoneDirections[5].y
		/// is stored under "BoneDirections_Y5". All three arrays must be non-null, because each
		/// loop reads Length, and a null array throws there.
		/// </summary>
		public static Dictionary<string, object> CalibrationDataToJson(CalibrationData _data)
		{
			Dictionary<string, object> jsonDic = new Dictionary<string, object>();
			Client.MiniJson.Extension.JsonHelper.SetInteger(jsonDic, "AvatarIndex", _data.AvatarIndex);
			Client.MiniJson.Extension.JsonHelper.SetString(jsonDic, "AvatarName", _data.AvatarName);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "Head", _data.BoneDim.Head);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "Neck", _data.BoneDim.Neck);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "Body", _data.BoneDim.Body);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "ShoulderWidth", _data.BoneDim.ShoulderWidth);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "UpperArm", _data.BoneDim.UpperArm);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "Forearm", _data.BoneDim.Forearm);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "Palm", _data.BoneDim.Palm);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "HipWidth", _data.BoneDim.HipWidth);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "UpperLeg", _data.BoneDim.UpperLeg);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "LowerLeg", _data.BoneDim.LowerLeg);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "HeelHeight", _data.BoneDim.HeelHeight);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "FootLength", _data.BoneDim.FootLength);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "BodyDirection_X", _data.BodyDirection.x);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "BodyDirection_Y", _data.BodyDirection.y);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "BodyDirection_Z", _data.BodyDirection.z);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "LeftDirection_X", _data.LeftDirection.x);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "LeftDirection_Y", _data.LeftDirection.y);
			Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "LeftDirection_Z", _data.LeftDirection.z);
			for (int i = 0; i < _data.BoneDirections.Length; i++) {
				Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "BoneDirections_X" + i, _data.BoneDirections [i].x);
				Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "BoneDirections_Y" + i, _data.BoneDirections [i].y);
				Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "BoneDirections_Z" + i, _data.BoneDirections [i].z);
			}
			for (int i = 0; i < _data.BoneLeft.Length; i++) {
				Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "BoneLeft_X" + i, _data.BoneLeft [i].x);
				Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "BoneLeft_Y" + i, _data.BoneLeft [i].y);
				Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "BoneLeft_Z" + i, _data.BoneLeft [i].z);
			}
			for (int i = 0; i < _data.AccData.Length; i++) {
				Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "AccData_X" + i, _data.AccData [i].x);
				Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "AccData_Y" + i, _data.AccData [i].y);
				Client.MiniJson.Extension.JsonHelper.SetFloat(jsonDic, "AccData_Z" + i, _data.AccData [i].z);
			}
			return jsonDic;
		}

		/// <summary>
		/// Inverse of CalibrationDataToJson: parses the text with MiniJSON and reads back the same
		/// key names. The result is cast with 'as', so JSON that is not an object leaves jsonDic
		/// null rather than throwing at the cast.
		/// </summary>
		public static CalibrationData CalibrationDataFromJson(string str){
			CalibrationData _data = new CalibrationData ();
			Dictionary<string,object> jsonDic = MiniJSON.Json.Deserialize (str) as Dictionary<string, object>;
			_data.AvatarIndex = Client.MiniJson.Extension.JsonHelper.GetInteger(jsonDic, "AvatarIndex");
			_data.AvatarName = Client.MiniJson.Extension.JsonHelper.GetString (jsonDic, "AvatarName");
			_data.BoneDim.Head = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "Head");
			_data.BoneDim.Neck = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "Neck");
			_data.BoneDim.Body = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "Body");
			_data.BoneDim.ShoulderWidth = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "ShoulderWidth");
			_data.BoneDim.UpperArm = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "UpperArm");
			_data.BoneDim.Forearm = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "Forearm");
			_data.BoneDim.Palm = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "Palm");
			_data.BoneDim.HipWidth = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "HipWidth");
			_data.BoneDim.UpperLeg = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "UpperLeg");
			_data.BoneDim.LowerLeg = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "LowerLeg");
			_data.BoneDim.HeelHeight = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "HeelHeight");
			_data.BoneDim.FootLength = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "FootLength");
			_data.BodyDirection.x = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "BodyDirection_X");
			_data.BodyDirection.y = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "BodyDirection_Y");
			_data.BodyDirection.z = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "BodyDirection_Z");
			_data.LeftDirection.x = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "LeftDirection_X");
			_data.LeftDirection.y = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "LeftDirection_Y");
			_data.LeftDirection.z = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "LeftDirection_Z");
			// Arrays are allocated at 167 to match SizeConst, so the result can be handed straight
			// to PNSetCalibrationData.
			_data.BoneDirections = new PNLibCSharpImporter.Vector3_t[167];
			for (int i = 0; i < _data.BoneDirections.Length; i++) {
				_data.BoneDirections[i].x = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "BoneDirections_X" + i);
				_data.BoneDirections[i].y = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "BoneDirections_Y" + i);
				_data.BoneDirections[i].z = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "BoneDirections_Z" + i);
			}
			_data.BoneLeft = new PNLibCSharpImporter.Vector3_t[167];
			for (int i = 0; i < _data.BoneDirections.Length; i++) {
				_data.BoneLeft [i].x = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "BoneLeft_X" + i);
				_data.BoneLeft [i].y = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "BoneLeft_Y" + i);
				_data.BoneLeft [i].z = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "BoneLeft_Z" + i);
			}
			_data.AccData = new PNLibCSharpImporter.Vector3_t[167];
			for (int i = 0; i < _data.AccData.Length; i++) {
				_data.AccData [i].x = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "AccData_X" + i);
				_data.AccData [i].y = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "AccData_Y" + i);
				_data.AccData [i].z = Client.MiniJson.Extension.JsonHelper.GetFloat (jsonDic, "AccData_Z" + i);
			}

			return _data;
		}
	}
	/// <summary>
	/// Per-bone state for one skeleton bone: the sensor's position, velocity, orientation, linear
	/// and angular acceleration or speed, and the bone's own rotation and position. The two
	/// velocities below are derived from these values.
	/// </summary>
	public class PNBoneData
	{
		public SkeletonType  boneType;
		public int boneId;
		public float boneLength;
		public UnityEngine.Vector3 sensorPosition;
		public UnityEngine.Vector3 sensorSpeed;
		public UnityEngine.Quaternion sensorQuaternion;
		public UnityEngine.Vector3 sensorAccSpeed;
		public UnityEngine.Vector3 sensorAngSpeed;
		public UnityEngine.Vector3 boneRotation;
		public UnityEngine.Vector3 bonePosition;
		/// <summary>
		/// Sensor velocity plus Cross(bone offset from sensor, angular speed). Example: sensorSpeed
		/// zero, bonePosition - sensorPosition = (1,0,0), sensorAngSpeed = (0,0,1) gives Cross =
		/// (0,-1,0), so the start speed is (0,-1,0).
		/// </summary>
		public UnityEngine.Vector3 boneStartSpeed { get { return sensorSpeed+UnityEngine.Vector3.Cross(bonePosition-sensorPosition,sensorAngSpeed); } }
		/// <summary>
		/// Takes the unit direction from bone toward sensor, scales it to boneLength, crosses it
		/// with the angular speed and adds the result to boneStartSpeed. If sensorPosition equals
		/// bonePosition, as after ClearData, the magnitude is 0 and the division yields NaN
		/// components.
		/// </summary>
		public UnityEngine.Vector3 boneEndSpeed  { get { return boneStartSpeed+UnityEngine.Vector3.Cross(((sensorPosition - bonePosition) * boneLength) / (sensorPosition - bonePosition).magnitude,sensorAngSpeed); } }

		/// <summary>
		/// boneLength starts at 0 and every kinematic field is zeroed through ClearData. boneType
		/// and boneId are not touched by later clears.
		/// </summary>
		public PNBoneData(SkeletonType type, int boneid){
			boneType = type;
			boneId = boneid;
			boneLength = 0;
			ClearData ();
		}

		public void ClearData(){
			sensorPosition = UnityEngine.Vector3.zero;
			sensorSpeed = UnityEngine.Vector3.zero;
			// new Quaternion() has all four components zero, which is not the identity rotation
			// (0,0,0,1).
			sensorQuaternion = new UnityEngine.Quaternion();
			sensorAccSpeed = UnityEngine.Vector3.zero;
			sensorAngSpeed = UnityEngine.Vector3.zero;
			boneRotation = UnityEngine.Vector3.zero;
			bonePosition = UnityEngine.Vector3.zero;
		}
	}

	/// <summary>
	/// Adds native entry points from the "PNLib" library on top of the inherited ones. Each is
	/// declared with cdecl calling, ANSI strings and exact export names, so a symbol must exist
	/// under exactly that name or the first call throws EntryPointNotFoundException.
	/// </summary>
	public class PNLib : PNLibCSharpImporter.PNLib
    {

		[DllImport ("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
		public static extern PNLibCSharpImporter.Vector3_t PNGetInitiationDirection(int avatarIndex);

		[DllImport ("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
		public static extern void PNEnableBodyCenterMassDataBoardcast(bool enable);

		/// <summary>
		/// Native code fills the struct passed by ref, including the fixed-size name and the
		/// 167-entry arrays.
		/// </summary>
		[DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
		public static extern void PNGetCalibrationData(int avatarIndex, ref CalibrationData data);

		/// <summary>
		/// Sends a calibration block to native code for the given avatar. A value produced by
		/// CalibrationDataFromJson already has arrays of the size the layout expects.
		/// </summary>
		[DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
		public static extern void PNSetCalibrationData(int avatarIndex, ref CalibrationData data);


		[DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
		public static extern void PNIsUseNewCalibrationPose(bool isUseNew);

        [DllImport ("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
		public static extern PNLibCSharpImporter.Vector3_t PNGetCalibratedBodyDirection (int avatarIndex);

        /// <summary>
        /// customObject is handed back unchanged to the callback. The delegate passed here must
        /// stay referenced from managed code for as long as native code may call it, or the garbage
        /// collector can free it.
        /// </summary>
        [DllImport ("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
		public static extern void PNRegisterBufferedSensorDataCallbackHandle(IntPtr customObject ,PNEventBufferedSensorDataCallback handle);

		[DllImport ("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
		public static extern void PNRegisterTriggeredSensorDataCallbackHandle(IntPtr customObject ,PNEventTriggeredSensorDataCallback handle);

		[DllImport ("PNLib",CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
		public static extern void PNSetSensorAcceleratorType(int avatarIndex, int boneId ,SensorAcceleratorTypes type);

		[DllImport ("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
		public static extern float PNGetBoneLength(int avatarIndex, int boneIndex);

        /// <summary>
        /// Native code writes into the caller-allocated int array, so the caller chooses its length
        /// before the call.
        /// </summary>
        [DllImport ("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
		public static extern void PNGetBoneDataLostStatus(int avatarIndex, int[] dataLostStatus);
    }
}

namespace Com.Torvafen.PNLib {
    /// <summary>
    /// Filter for a two-sensor setup: only sensor ids 1 and 17 pass. It uses the arm-only
    /// combination mode and maps a kept id to its position in the manager's BIND_SENSOR_ID table.
    /// </summary>
    public class SpineOnlyModelSensorFilter : IPNSensorFilter
    {
        public SpineOnlyModelSensorFilter()
        {

        }

        /// <summary>
        /// Returns true when a sensor should be dropped; only ids 1 and 17 return false.
        /// </summary>
        public bool Ignore(int sensorid)
        {
            if(sensorid == 1 || sensorid == 17)
            {
                return false;
            }
            return true;
        }

        public PNLibCSharpImporter.SensorCombinationModes GetSensorMode()
        {
            return PNLibCSharpImporter.SensorCombinationModes.SC_ArmOnly;
        }

        /// <summary>
        /// Equals the number of ids that Ignore keeps.
        /// </summary>
        public int GetExceptingActiveSensorCount()
        {
            return 2;
        }

        /// <summary>
        /// Returns -1 for an ignored id. Otherwise Array.IndexOf returns the id's index in
        /// BIND_SENSOR_ID, which is also -1 if the id is not in that table.
        /// </summary>
        public int GetBindBoneIdIndex(int sensorid)
        {
            if (Ignore(sensorid))
                return -1;
            return System.Array.IndexOf(Com.Torvafen.PNLibrary.PNLibManager.BIND_SENSOR_ID, sensorid);
        }
    }

    /// <summary>
    /// Filter for a five-sensor setup: ids 1, 13, 14, 15 and 17 pass. The side flag changes how
    /// sensors 13 to 15 map to binding indices.
    /// </summary>
    public class StudentArmOnlyModelSensorFilter : IPNSensorFilter
    {
        /// <summary>
        /// Set once by the constructor; it selects the lookup table in GetBindBoneIdIndex.
        /// </summary>
        private bool IsLeft = true;
        public StudentArmOnlyModelSensorFilter(bool _isLeft)
        {
            IsLeft = _isLeft;
        }

        public bool Ignore(int sensorid)
        {
            if (sensorid == 1 || sensorid == 13 || sensorid == 14 || sensorid == 15 || sensorid == 17)
            {
                return false;
            }
            return true;
        }

        public PNLibCSharpImporter.SensorCombinationModes GetSensorMode()
        {
            return PNLibCSharpImporter.SensorCombinationModes.SC_ArmOnly;
        }

        /// <summary>
        /// Equals the five ids that Ignore keeps.
        /// </summary>
        public int GetExceptingActiveSensorCount()
        {
            return 5;
        }

        /// <summary>
        /// On the left side, every kept id is looked up directly in BIND_SENSOR_ID. On the right
        /// side, only ids 13, 14 and 15 are redirected: each is looked up by bone id in
        /// BIND_BONE_ID, at its offset plus 7. For example, sensor 14 becomes IndexOf(BIND_BONE_ID,
        /// 9). This lets the same physical sensors drive the bones listed there.
        /// </summary>
        public int GetBindBoneIdIndex(int sensorid)
        {
            if (Ignore(sensorid))
                return -1;
            if (IsLeft)
                return System.Array.IndexOf(Com.Torvafen.PNLibrary.PNLibManager.BIND_SENSOR_ID, sensorid);
            else
            {
                switch (sensorid)
                {
                    case 13:
                        return System.Array.IndexOf(Com.Torvafen.PNLibrary.PNLibManager.BIND_BONE_ID, 1 + 7);
                    case 14:
                        return System.Array.IndexOf(Com.Torvafen.PNLibrary.PNLibManager.BIND_BONE_ID, 2 + 7);
                    case 15:
                        return System.Array.IndexOf(Com.Torvafen.PNLibrary.PNLibManager.BIND_BONE_ID, 3 + 7);
                    // Ids 1 and 17 reach this branch and map the same way on either side.
                    default:
                        return System.Array.IndexOf(Com.Torvafen.PNLibrary.PNLibManager.BIND_SENSOR_ID, sensorid);
                }
            }
        }
    }
}
