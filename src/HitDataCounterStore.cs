/*
 * Turns one recorded swing into per-frame float series: position offsets, tilt, bend and turn
 * angles, angular speeds and joint angles. The swing is a list of frames, each holding skeleton
 * bone positions, Euler rotations, speeds and a mass center. Most static methods follow one path.
 * They first pull a direction or position out of the bones for each frame, then reduce it to
 * plain, signed or accumulated angles, and return an empty array when the data or its frame list
 * is missing or empty. An instance wraps a single swing, and GetCounterStore picks the bones,
 * axes, zero directions and sign for each counter type, smooths the series and caches it per type
 * until Clear is called. The realtime methods instead advance an accumulated angle one frame at a
 * time, with the caller carrying the running angle and sign flag from one call to the next.
 */
using UnityEngine;
using System;
using System.Collections;
using Com.Torvafen.Utils;
using System.Collections.Generic;

/// <summary>
/// Each instance is bound to the swing passed to its constructor, and every array it caches is
/// derived from that one swing.
/// </summary>
public class HitDataCounterStore {

	/// <summary>
	/// The data store.
	/// </summary>
	private Dictionary<HitDataCounterType, float[]> dataStore;
	
	/// <summary>
	/// The swing data.
	/// </summary>
	private zalroVex.Data.SwingClubData swingData;

	/// <summary>
	/// Initializes a new instance of the <see cref="HitDataCounterStore"/> class.
	/// </summary>
	/// <param name="data">Data.</param>
	public HitDataCounterStore (zalroVex.Data.SwingClubData data)
	{
		// Kept by reference and read only when a counter is first requested, so later changes to
		// the swing reach only counter types that are not cached yet.
		swingData = data;
		// Starts empty; each counter type is added on its first request and stays until Clear
		// empties the dictionary.
		dataStore = new Dictionary<HitDataCounterType, float[]> ();
	}

	/// <summary>
	/// Gets the bone position values.
	/// </summary>
	/// <returns>The bone position values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="bone">Bone.</param>
	/// <param name="axis">Axis.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	/// <param name="ratio">Ratio.</param>
	public static float[] getBonePositionValues (zalroVex.Data.SwingClubData data, SkeletonType bone, AxisType axis, bool reverse, float ratio)
	{
		// Null data, a null frame list or zero frames give an empty array instead of an exception;
		// most of the data-taking methods below open with this same guard.
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new float[0];
		}

		// One value per recorded frame, so the output lines up index for index with data.hitData.
		float[] positionValues = new float[data.hitData.Count];
		for (int i=0; i<positionValues.Length; i++) {
			switch (axis) {
			case AxisType.X:
				// Every value is an offset from frame 0, not an absolute coordinate, so the first
				// entry is 0 for any finite ratio.
				positionValues [i] = data.hitData [i].skeletonsData [(int)bone].position.x - data.hitData [0].skeletonsData [(int)bone].position.x;
				break;
			case AxisType.Y:
				positionValues [i] = data.hitData [i].skeletonsData [(int)bone].position.y - data.hitData [0].skeletonsData [(int)bone].position.y;
				break;
			case AxisType.Z:
			default:
				positionValues [i] = data.hitData [i].skeletonsData [(int)bone].position.z - data.hitData [0].skeletonsData [(int)bone].position.z;
				break;
			}
			// Scaling and sign are applied after the offset. Example: x is 0.10 at frame 0 and
			// 0.13 at frame i, with ratio 1000. The offset is 0.03, giving 30, or -30 when reverse
			// is true.
			positionValues [i] = positionValues [i] * ratio * (reverse ? -1 : 1);
		}

		return positionValues;
	}
	/// <summary>
	/// Gets the COM position values.
	/// </summary>
	/// <returns>The COM position values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="axis">Axis.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	/// <param name="ratio">Ratio.</param>
	public static float[] getCOMPositionValues (zalroVex.Data.SwingClubData data, AxisType axis, bool reverse, float ratio)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new float[0];
		}
		
		float[] positionValues = new float[data.hitData.Count];
		for (int i=0; i<positionValues.Length; i++) {
			switch (axis) {
			case AxisType.X:
				// Same offset-from-frame-0 scheme as the bone version, but read from the frame's
				// mass center instead of a skeleton entry.
				positionValues [i] = data.hitData [i].massCenter.x - data.hitData [0].massCenter.x;
				break;
			case AxisType.Y:
				positionValues [i] = data.hitData [i].massCenter.y - data.hitData [0].massCenter.y;
				break;
			case AxisType.Z:
			default:
				positionValues [i] = data.hitData [i].massCenter.z - data.hitData [0].massCenter.z;
				break;
			}
			positionValues [i] = positionValues [i] * ratio * (reverse ? -1 : 1);
		}
		
		return positionValues;
	}
	
	/// <summary>
	/// Gets the bone speed values.
	/// </summary>
	/// <returns>The bone speed values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="bone">Bone.</param>
	public static float[] getBoneSpeedValues(zalroVex.Data.SwingClubData data, SkeletonType bone)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new float[0];
		}
		
		float[] speedValues = new float[data.hitData.Count];
		for (int i=0; i<speedValues.Length; i++) {
			// Takes the magnitude of the stored speed vector, so values are never negative and,
			// unlike the position methods, nothing is subtracted from frame 0.
			speedValues[i] = data.hitData[i].skeletonsData[(int) bone].speed.magnitude;
		}
		return speedValues;
	}

	/// <summary>
	/// Gets the bone position line directions.
	/// </summary>
	/// <returns>The bone position line directions.</returns>
	/// <param name="data">Data.</param>
	/// <param name="bone1">Bone1.</param>
	/// <param name="bone2">Bone2.</param>
	public static Vector3[] getBonePositionLineDirections (zalroVex.Data.SwingClubData data, SkeletonType bone1, SkeletonType bone2)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new Vector3[0];
		}
		
		Vector3[] lineDirections = new Vector3[data.hitData.Count];
		for (int i=0; i<lineDirections.Length; i++) {
			// Unit vector from bone1 to bone2 in each frame; swapping the bones flips it.
			// Coincident positions give a zero vector, because Unity's normalized returns zero for
			// vectors too short to normalize.
			lineDirections[i] = (data.hitData[i].skeletonsData[(int) bone2].position - data.hitData[i].skeletonsData[(int) bone1].position).normalized;
		}
		return lineDirections;
	}
	
	/// <summary>
	/// Gets the bone directions.
	/// </summary>
	/// <returns>The bone directions.</returns>
	/// <param name="data">Data.</param>
	/// <param name="bone">Bone.</param>
	/// <param name="initDirection">Init direction.</param>
	public static Vector3[] getBoneDirections (zalroVex.Data.SwingClubData data, SkeletonType bone, Vector3 initDirection)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new Vector3[0];
		}

		Vector3[] viewDirections = new Vector3[data.hitData.Count];
		for (int i=0; i<viewDirections.Length; i++) {
			// The stored rotation is a set of Euler angles in degrees, which is what
			// Quaternion.Euler expects. Rotating initDirection by it gives that bone-local axis as
			// seen in world space for this frame.
			viewDirections [i] = (Quaternion.Euler (data.hitData [i].skeletonsData [(int)bone].rotation) * initDirection).normalized;
		}
		return viewDirections;
	}

	/// <summary>
	/// Gets the bone middle line directions.
	/// </summary>
	/// <returns>The bone middle line directions.</returns>
	/// <param name="data">Data.</param>
	/// <param name="startbone1">Startbone1.</param>
	/// <param name="endbone1">Endbone1.</param>
	/// <param name="startbone2">Startbone2.</param>
	/// <param name="endbone2">Endbone2.</param>
	public static Vector3[] getBoneMiddleLineDirections (zalroVex.Data.SwingClubData data, SkeletonType startbone1, SkeletonType endbone1, SkeletonType startbone2, SkeletonType endbone2)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new Vector3[0];
		}
		
		Vector3[] lineDirections = new Vector3[data.hitData.Count];
		for (int i=0; i<lineDirections.Length; i++) {
			// (start2 + end2) - (start1 + end1) is twice the vector from the midpoint of pair 1 to
			// the midpoint of pair 2, and normalizing removes the factor 2. Example: pair 1 at
			// (0,0,0) and (0,2,0), pair 2 at (2,0,0) and (2,2,0). The sum difference is (4,0,0),
			// which becomes (1,0,0).
			lineDirections[i] = (data.hitData[i].skeletonsData[(int) startbone2].position + 
				data.hitData[i].skeletonsData[(int) endbone2].position -
				data.hitData[i].skeletonsData[(int) startbone1].position -
				data.hitData[i].skeletonsData[(int) endbone1].position).normalized;
		}
		return lineDirections;
	}

	/// <summary>
	/// Gets the bone axis directions.
	/// </summary>
	/// <returns>The bone axis directions.</returns>
	/// <param name="data">Data.</param>
	/// <param name="bone1">Bone1.</param>
	/// <param name="bone1InitDirection">Bone1 init direction.</param>
	/// <param name="bone2">Bone2.</param>
	/// <param name="bone2InitDirection">Bone2 init direction.</param>
	/// <param name="zeroDirection">Zero direction.</param>
	public static Vector3[] getBoneAxisDirections (zalroVex.Data.SwingClubData data, SkeletonType bone1, Vector3 bone1InitDirection, SkeletonType bone2, Vector3 bone2InitDirection, Vector3 zeroDirection)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new Vector3[0];
		}

		Vector3[] axisDirections;
		// Three per-frame direction arrays of equal length. The third one turns zeroDirection by
		// bone1's rotation and serves only as the fallback axis below.
		Vector3[] bone1Directions = getBoneDirections (data, bone1, bone1InitDirection);
		Vector3[] bone2Directions = getBoneDirections (data, bone2, bone2InitDirection);
		Vector3[] handDirections = getBoneDirections (data, bone1, zeroDirection);
		float tempAngle = 0;
		axisDirections = new Vector3[data.hitData.Count];
		for (int i=0; i<axisDirections.Length; i++) {
			tempAngle = Vector3.Angle (bone1Directions [i], bone2Directions [i]);
			// Vector3.Angle returns 0 to 180 degrees, so this test catches bones that are parallel
			// or opposite within 0.0001 degrees. There the cross product is nearly zero and its
			// normalized direction would be meaningless, so bone1's turned zeroDirection is used
			// instead.
			if (tempAngle > 180 - 0.0001 || tempAngle < 0 + 0.0001) {
				axisDirections [i] = handDirections [i];
			} else { 
				// The axis is perpendicular to both bone directions. Its orientation depends on
				// argument order, so swapping bone1 and bone2 flips every axis that is not a
				// fallback.
				axisDirections[i] = Vector3.Cross (bone1Directions[i], bone2Directions[i]);
				axisDirections[i] = axisDirections[i].normalized;
			}
		}
		
		return axisDirections;
	}

	/// <summary>
	/// Gets the project angle values of the direction.
	/// </summary>
	/// <returns>The project angle values.</returns>
	/// <param name="direction">Direction.</param>
	/// <param name="axis">Axis.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float getProjectAngleValues(Vector3 direction, AxisType axis, bool reverse)
	{
		Vector3 direction1;
		Vector3 direction2;
		// The NaN start is always overwritten, because every switch path below assigns a value.
		float projectAngleValues = float.NaN;

		direction1 = direction;
		// Vector3 is a struct, so this is a copy and zeroing one of its components leaves
		// direction1 unchanged.
		direction2 = direction1;
		switch (axis) {
		case AxisType.X:
		default:
			direction2.x = 0;
			break;
		case AxisType.Y:
			direction2.y = 0;
			break;
		case AxisType.Z:
			direction2.z = 0;
			break;
		}
		// The angle between a vector and its projection onto the plane perpendicular to the chosen
		// axis is the vector's elevation out of that plane, from 0 to 90 degrees.
		projectAngleValues = Vector3.Angle (direction2, direction1);
		switch (axis) {
		case AxisType.X:
		default:
			// The sign comes from the side of the plane the original vector lies on, and reverse
			// flips it. Example: axis Y with direction (1,1,0) projects to (1,0,0), giving 45
			// degrees. y > 0, so the result is +45, or -45 with reverse. An exact 0 component
			// takes the negative branch, but then the angle itself is 0.
			projectAngleValues = (direction1.x > 0 && !reverse) || (direction1.x < 0 && reverse) ? projectAngleValues : -projectAngleValues;
			break;
		case AxisType.Y:
			projectAngleValues = (direction1.y > 0 && !reverse) || (direction1.y < 0 && reverse) ? projectAngleValues : -projectAngleValues;
			break;
		case AxisType.Z:
			projectAngleValues = (direction1.z > 0 && !reverse) || (direction1.z < 0 && reverse) ? projectAngleValues : -projectAngleValues;
			break;
		}
		return projectAngleValues;
	}
	
	/// <summary>
	/// Gets the project angle values of the array directions.
	/// </summary>
	/// <returns>The project angle values.</returns>
	/// <param name="directions">Directions.</param>
	/// <param name="axis">Axis.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float[] getProjectAngleValues(Vector3[] directions, AxisType axis, bool reverse)
	{
		// Null or empty input gives an empty array, so the single-direction overload is never
		// called with missing data.
		if (directions == null || directions.Length == 0) {
			return new float[0];
		}
		
		int count = directions.Length;
		float[] projectAngleValues = new float[count];
		for (int i = 0; i < count; i++) {
			// Each element is handled on its own. Unlike getRotationAngleValues, nothing is
			// accumulated between frames, so every value lies in -90 to 90.
			projectAngleValues[i] = getProjectAngleValues(directions[i], axis, reverse);
		}
		return projectAngleValues;
	}

	/// <summary>
	/// Gets the rotation angle values between the directions and zero direction.
	/// </summary>
	/// <returns>The rotation angle values.</returns>
	/// <param name="directions">Directions.</param>
	/// <param name="axis">Axis.</param>
	/// <param name="zeroDirection">Zero direction.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float[] getRotationAngleValues(Vector3[] directions, AxisType axis, Vector3 zeroDirection, bool reverse)
	{
		if (directions == null || directions.Length == 0) {
			return new float[0];
		}
		
		int count = directions.Length;
		float[] rotationAngleValues = new float[count];
		// The zero direction, projected into the plane perpendicular to the axis, is the reference
		// the first sample is measured from. So the first value is the signed angle from
		// zeroDirection to frame 0, not 0.
		Vector3 direction1 = zeroDirection;
		switch (axis) {
		case AxisType.X:
		default:
			direction1.x = 0;
			break;
		case AxisType.Y:
			direction1.y = 0;
			break;
		case AxisType.Z:
			direction1.z = 0;
			break;
		}
		direction1.Normalize ();
		Vector3 direction2;
		Vector3 cross;
		float tempAngle = 0;
		float tempRotationAngle = 0;
		// Kept across iterations, so a step too small to give a reliable sign reuses the previous
		// step's sign. Before any step sets it, the sign is +1.
		int tempFlag = 1;
		int i = 0;
		// last index
		int li = 0;
		int skip = count / 1000;		// if skip is larger than 1, that reduce the value count, 
										// but will improve the powerful of counter algorithm, maybe the algorithm
										// will count wrong if we didn't skip.
		skip = (skip <= 0 ? 1 : skip);
		// skip is count / 1000 and at least 1. Example: 999 frames gives skip 1, so every frame is
		// measured; 2500 frames gives skip 2, so every second frame is measured and the frames in
		// between are filled below.
		while (i < count) {
			// Each sampled direction is projected into the same plane as the reference, so only
			// rotation about the chosen axis is measured.
			direction2 = directions [i];
			switch (axis) {
			case AxisType.X:
			default:
				direction2.x = 0;
				break;
			case AxisType.Y:
				direction2.y = 0;
				break;
			case AxisType.Z:
				direction2.z = 0;
				break;
			}
			direction1 = direction1.normalized;
			direction2 = direction2.normalized;
			// Unsigned step angle (0 to 180) between the previous projected direction and this
			// one.
			tempAngle = Vector3.Angle (direction1.normalized, direction2.normalized);
			// Both vectors lie in the plane perpendicular to the axis, so their cross product
			// points along that axis, and its sign along the axis gives the turn direction.
			cross = Vector3.Cross (direction1, direction2);
			cross = cross.normalized;
			
			// The sign is updated only when the step exceeds 0.01 degrees, because below that the
			// cross product is too short to trust.
			if (tempAngle > 0.01f) {
				switch (axis) {
				case AxisType.X:
				default:
					tempFlag = ((cross.x > 0 && !reverse) || (cross.x < 0 && reverse)) ? 1 : -1;
					break;
				case AxisType.Y:
					tempFlag = ((cross.y > 0 && !reverse) || (cross.y < 0 && reverse)) ? 1 : -1;
					break;
				case AxisType.Z:
					tempFlag = ((cross.z > 0 && !reverse) || (cross.z < 0 && reverse)) ? 1 : -1;
					break;
				}
			}
			tempAngle = tempFlag * tempAngle;
			// Summing signed steps gives an unwrapped total that can exceed 180 or -180 after more
			// than half a turn. Each step must stay under 180 degrees, or its direction is
			// ambiguous.
			tempRotationAngle += tempAngle;
			rotationAngleValues [i] = tempRotationAngle;
			// The next step is measured from this sample, so each increment is a frame-to-frame
			// rotation rather than an angle from zeroDirection.
			direction1 = direction2;
			// smooth
			if (i > 0) {
				// Frames skipped between the previous sample li and this one are filled by
				// stepping from the previous entry in equal increments of the change divided by
				// skipCount. When the samples are adjacent, skipCount is 0 but the loop body never
				// runs, so no division by zero happens.
				int skipCount = (i - li) - 1;
				
				for (int j = li + 1; j < i; j++) {
					rotationAngleValues [j] = rotationAngleValues [j - 1] + (rotationAngleValues [i] - rotationAngleValues [li]) / skipCount;
				}
			}
			// check is the end if the array
			if (i == count - 1) {
				// The last frame has just been measured and any gap before it filled, so the walk
				// stops here.
				break;
			}
			// li records this sample so the next iteration knows which frames it skipped.
			li = i;
			i += skip;
			if (i >= count) {
				// A step past the end is clamped to the last frame, so the final entry is always
				// measured. Example: 2500 frames, skip 2: after frame 2498 the index 2500 becomes
				// 2499.
				i = count - 1;
			}
		}

		return rotationAngleValues;
	}
	
	/// <summary>
	/// Gets the bone line side tilt angle values.
	/// </summary>
	/// <returns>The bone line side tilt angle values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="startbone">Startbone.</param>
	/// <param name="endbone">Endbone.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float[] getBoneLineSideTiltAngleValues (zalroVex.Data.SwingClubData data, SkeletonType startbone, SkeletonType endbone, bool reverse)
	{
		// Direction from startbone to endbone in each frame. It may be a zero vector when the two
		// positions coincide.
		Vector3[] lineDirections = getBonePositionLineDirections (data, startbone, endbone);

		// Accumulated turn of that line about the Z axis, measured from straight up.
		return getRotationAngleValues (lineDirections, AxisType.Z, Vector3.up, reverse);
	}

	/// <summary>
	/// Gets the bone line front tilt angle values.
	/// </summary>
	/// <returns>The bone line front tilt angle values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="startbone">Startbone.</param>
	/// <param name="endbone">Endbone.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float[] getBoneLineForwardTiltAngleValues (zalroVex.Data.SwingClubData data, SkeletonType startbone, SkeletonType endbone, bool reverse)
	{
		Vector3[] lineDirections = getBonePositionLineDirections (data, startbone, endbone);
		
		// Same line, but turned about the X axis and still measured from straight up, so a
		// sideways lean and a forward lean end up in separate series.
		return getRotationAngleValues (lineDirections, AxisType.X, Vector3.up, reverse);
	}

	/// <summary>
	/// Gets the bone line tilt angle values.
	/// </summary>
	/// <returns>The bone line tilt angle values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="startbone">Startbone.</param>
	/// <param name="endbone">Endbone.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float[] getBoneLineTiltAngleValues (zalroVex.Data.SwingClubData data, SkeletonType startbone, SkeletonType endbone, bool reverse)
	{
		Vector3[] lineDirections = getBonePositionLineDirections (data, startbone, endbone);
		
		// Not accumulated: each frame gets the line's elevation out of the XZ plane, signed by its
		// y component, in -90 to 90.
		return getProjectAngleValues (lineDirections, AxisType.Y, reverse);
	}
	
	/// <summary>
	/// Gets the bone side bend angle values.
	/// </summary>
	/// <returns>The bone side bend angle values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="bone">Bone.</param>
	/// <param name="initdirection">Initdirection.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float[] getBoneSideBendAngleValues (zalroVex.Data.SwingClubData data, SkeletonType bone, Vector3 initdirection, bool reverse)
	{
		// Each frame's bone-local initdirection is taken into world space, then reduced to its
		// elevation out of the XY plane, signed by z.
		Vector3[] boneDirections = getBoneDirections (data, bone, initdirection);
		
		return getProjectAngleValues (boneDirections, AxisType.Z, reverse);
	}
	
	/// <summary>
	/// Gets the bone forward bend angle values.
	/// </summary>
	/// <returns>The bone forward bend angle values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="bone">Bone.</param>
	/// <param name="initdirection">Initdirection.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float[] getBoneForwardBendAngleValues (zalroVex.Data.SwingClubData data, SkeletonType bone, Vector3 initdirection, bool reverse)
	{
		Vector3[] boneDirections = getBoneDirections (data, bone, initdirection);
		
		// Elevation out of the YZ plane, signed by the x component.
		return getProjectAngleValues (boneDirections, AxisType.X, reverse);
	}
	
	/// <summary>
	/// Gets the bone bend angle values.
	/// </summary>
	/// <returns>The bone bend angle values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="bone">Bone.</param>
	/// <param name="initdirection">Initdirection.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float[] getBoneBendAngleValues (zalroVex.Data.SwingClubData data, SkeletonType bone, Vector3 initdirection, bool reverse)
	{
		Vector3[] boneDirections = getBoneDirections (data, bone, initdirection);
		
		// Elevation out of the XZ plane, signed by the y component.
		return getProjectAngleValues (boneDirections, AxisType.Y, reverse);
	}

	/// <summary>
	/// Gets the directions angle values.
	/// </summary>
	/// <returns>The directions angle values.</returns>
	/// <param name="direction1">Direction1.</param>
	/// <param name="direction2">Direction2.</param>
	public static float[] GetDirectionsAngleValues (Vector3[] direction1, Vector3[] direction2)
	{
		// Null or empty input on either side gives an empty array.
		if (direction1 == null || direction1.Length == 0 
			|| direction2 == null || direction2.Length == 0) {
			return new float[0];
		}
		
		// Arrays of different length are paired only up to the shorter one, and extra entries are
		// ignored.
		int count = System.Math.Min (direction1.Length, direction2.Length);
		float[] angleValues = new float[count];
		for (int i = 0; i < count; i++) {
			// Unsigned angle, 0 to 180 degrees, with no accumulation and no sign.
			angleValues [i] = Vector3.Angle (direction1 [i], direction2 [i]);
		}
		
		return angleValues;
	}

	/// <summary>
	/// Gets the rotation angle values of the bone initial direction.
	/// </summary>
	/// <returns>The bone rotation angle values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="type">Type.</param>
	/// <param name="initDirection">Init direction.</param>
	/// <param name="axis">Axis.</param>
	/// <param name="zeroDirection">Zero direction.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float[] getBoneDirectionRotationAngleValues (zalroVex.Data.SwingClubData data, SkeletonType type, Vector3 initDirection, AxisType axis, Vector3 zeroDirection, bool reverse)
	{
		// This guard only short-circuits; getBoneDirections and getRotationAngleValues would also
		// give empty arrays for this input.
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new float[0];
		}
		// The bone's local initDirection in world space, one per frame, then accumulated as a
		// signed turn about axis starting from zeroDirection.
		Vector3[] directions = getBoneDirections (data, type, initDirection);
		float[] values = getRotationAngleValues (directions, axis, zeroDirection, reverse);
		return values;
	}

	/// <summary>
	/// Gets the realtime bone rotation angle accumulated values.
	/// </summary>
	/// <returns>The realtime bone rotation angle accumulated values.</returns>
	/// <param name="accumulateAngle">Accumulate angle.</param>
	/// <param name="lastFlag">Last flag.</param>
	/// <param name="currentFlag">Current flag.</param>
	/// <param name="type">Type.</param>
	/// <param name="axis">Axis.</param>
	/// <param name="initDirection">Init direction.</param>
	/// <param name="zeroDirection">Zero direction.</param>
	/// <param name="lastHitData">Last hit data.</param>
	/// <param name="currentHitData">Current hit data.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float getRealtimeBoneRotationAngleAccumulatedValues (float accumulateAngle, int lastFlag, out int currentFlag, SkeletonType type, AxisType axis, Vector3 initDirection, Vector3 zeroDirection, zalroVex.Data.HitData lastHitData, zalroVex.Data.HitData currentHitData, bool reverse)
	{
		// If either frame is null the method returns 0, not accumulateAngle, and passes lastFlag
		// back unchanged as the current flag.
		if (lastHitData == null || currentHitData == null) {
			currentFlag = lastFlag;
			return 0;
		}

		Vector3 lastDirection = (lastHitData == null ? zeroDirection : (Quaternion.Euler (lastHitData.skeletonsData [(int)type].rotation) * initDirection));
		// Same Euler-to-world rotation as getBoneDirections, but for a single frame.
		Vector3 currentDirection = (Quaternion.Euler (currentHitData.skeletonsData [(int)type].rotation) * initDirection);
		int tempFlag = 1;
		// Both directions go to the direction-based overload, which projects them, signs the step
		// and adds it to accumulateAngle.
		float tempAngle = getRealtimeBoneRotationAngleAccumulatedValues (accumulateAngle, lastFlag, out tempFlag, axis, lastDirection, currentDirection, reverse);
		currentFlag = tempFlag;
		return tempAngle;
	}

	/// <summary>
	/// Gets the realtime bone line rotation angle accumulated values.
	/// </summary>
	/// <returns>The realtime bone line rotation angle accumulated values.</returns>
	/// <param name="accumulateAngle">Accumulate angle.</param>
	/// <param name="lastFlag">Last flag.</param>
	/// <param name="currentFlag">Current flag.</param>
	/// <param name="startbone">Startbone.</param>
	/// <param name="endbone">Endbone.</param>
	/// <param name="axis">Axis.</param>
	/// <param name="zeroDirection">Zero direction.</param>
	/// <param name="lastHitData">Last hit data.</param>
	/// <param name="currentHitData">Current hit data.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float getRealtimeBoneLineRotationAngleAccumulatedValues (float accumulateAngle, int lastFlag, out int currentFlag, SkeletonType startbone, SkeletonType endbone, AxisType axis, Vector3 zeroDirection, zalroVex.Data.HitData lastHitData, zalroVex.Data.HitData currentHitData, bool reverse)
	{
		if (lastHitData == null || currentHitData == null) {
			currentFlag = lastFlag;
			return 0;
		}
		
		// Normalized line from startbone to endbone in each frame, the single-frame form of
		// getBonePositionLineDirections.
		Vector3 lastDirection = (lastHitData == null ? zeroDirection : (lastHitData.skeletonsData [(int)endbone].position - lastHitData.skeletonsData [(int)startbone].position).normalized);
		Vector3 currentDirection = (currentHitData.skeletonsData [(int)endbone].position - currentHitData.skeletonsData [(int)startbone].position).normalized;
		int tempFlag = 1;
		float tempAngle = getRealtimeBoneRotationAngleAccumulatedValues (accumulateAngle, lastFlag, out tempFlag, axis, lastDirection, currentDirection, reverse);
		currentFlag = tempFlag;
		return tempAngle;
	}

	/// <summary>
	/// Gets the realtime bone rotation angle accumulated values.
	/// </summary>
	/// <returns>The realtime bone rotation angle accumulated values.</returns>
	/// <param name="accumulateAngle">Accumulate angle.</param>
	/// <param name="lastFlag">Last flag.</param>
	/// <param name="currentFlag">Current flag.</param>
	/// <param name="axis">Axis.</param>
	/// <param name="lastDirection">Last direction.</param>
	/// <param name="currentDirection">Current direction.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float getRealtimeBoneRotationAngleAccumulatedValues (float accumulateAngle, int lastFlag, out int currentFlag, AxisType axis, Vector3 lastDirection, Vector3 currentDirection, bool reverse)
	{
		// Both directions are projected into the plane perpendicular to the axis, as in
		// getRotationAngleValues, so only rotation about that axis counts.
		switch (axis) {
		case AxisType.X:
		default:
			lastDirection.x = 0;
			break;
		case AxisType.Y:
			lastDirection.y = 0;
			break;
		case AxisType.Z:
			lastDirection.z = 0;
			break;
		}
		lastDirection.Normalize ();
		Vector3 cross;
		float tempAngle = 0;
		switch (axis) {
		case AxisType.X:
		default:
			currentDirection.x = 0;
			break;
		case AxisType.Y:
			currentDirection.y = 0;
			break;
		case AxisType.Z:
			currentDirection.z = 0;
			break;
		}
		lastDirection = lastDirection.normalized;
		currentDirection = currentDirection.normalized;
		// Unsigned step between the two projected directions, 0 to 180 degrees.
		tempAngle = Vector3.Angle (lastDirection, currentDirection);
		// The cross product of two vectors in the plane points along the axis, and its sign there
		// gives the step's direction.
		cross = Vector3.Cross (lastDirection, currentDirection);
		cross = cross.normalized;
		if (tempAngle > 0.01f || tempAngle < 179.99f) {
			switch (axis) {
			case AxisType.X:
			default:
				// Positive when the cross product points along +axis; reverse flips it. This sign
				// is the one passed back, so the caller can hand it in as lastFlag on the next
				// frame.
				currentFlag = ((cross.x > 0 && !reverse) || (cross.x < 0 && reverse)) ? 1 : -1;
				break;
			case AxisType.Y:
				currentFlag = ((cross.y > 0 && !reverse) || (cross.y < 0 && reverse)) ? 1 : -1;
				break;
			case AxisType.Z:
				currentFlag = ((cross.z > 0 && !reverse) || (cross.z < 0 && reverse)) ? 1 : -1;
				break;
			}
		} else {
			currentFlag = lastFlag;
		}
		
		// One signed step added to the caller's running total. Example: accumulateAngle 30, a step
		// of 5 degrees and a flag of -1 return 25 with currentFlag -1.
		return  accumulateAngle + currentFlag * tempAngle;
	}

	/// <summary>
	/// Gets the test angle accumulated values.
	/// </summary>
	/// <returns>The test angle accumulated values.</returns>
	/// <param name="accumulateAngle">Accumulate angle.</param>
	/// <param name="lastFlag">Last flag.</param>
	/// <param name="currentFlag">Current flag.</param>
	/// <param name="counterType">Counter type.</param>
	/// <param name="zeroDirection">Zero direction.</param>
	/// <param name="lastHitData">Last hit data.</param>
	/// <param name="currentHitData">Current hit data.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float getTestAngleAccumulatedValues (float accumulateAngle, int lastFlag, out int currentFlag, HitDataCounterType counterType, Vector3 zeroDirection, zalroVex.Data.HitData lastHitData, zalroVex.Data.HitData currentHitData, bool reverse)
	{
		
		
		float tempAngle = 0;
		// Counter types not listed below return an angle of 0 and a flag of 1, whatever
		// accumulateAngle and lastFlag were.
		int currentFlag_temp = 1;
		
		switch (counterType) {
		case HitDataCounterType.HeadTurnAngle:
			
			
			// Head turn about the vertical axis uses the head's local right axis, the same setup
			// GetCounterStore uses for HeadTurnAngle.
			tempAngle = getRealtimeBoneRotationAngleAccumulatedValues (accumulateAngle, lastFlag, out currentFlag_temp, SkeletonType.Head, AxisType.Y, Vector3.right, zeroDirection, lastHitData, currentHitData, reverse);
			break;
		case HitDataCounterType.HipTurnAngle:
			
			
			// Same setup for the hips.
			tempAngle = getRealtimeBoneRotationAngleAccumulatedValues (accumulateAngle, lastFlag, out currentFlag_temp, SkeletonType.Hips, AxisType.Y, Vector3.right, zeroDirection, lastHitData, currentHitData, reverse);
			break;
		case HitDataCounterType.Spine3TurnAngle:
			
			
			// Same setup for Spine3.
			tempAngle = getRealtimeBoneRotationAngleAccumulatedValues (accumulateAngle, lastFlag, out currentFlag_temp, SkeletonType.Spine3, AxisType.Y, Vector3.right, zeroDirection, lastHitData, currentHitData, reverse);
			break;
		case HitDataCounterType.KneeLineAngle:
			
			
			// The knee line here always runs from RightLeg to LeftLeg, without the side switch
			// that GetCounterStore applies to KneeLineAngle.
			tempAngle = getRealtimeBoneLineRotationAngleAccumulatedValues (accumulateAngle, lastFlag, out currentFlag_temp, SkeletonType.RightLeg, SkeletonType.LeftLeg, AxisType.Y, zeroDirection, lastHitData, currentHitData, reverse);
			
			break;
		default:
			break;
		}

		// The out parameter is assigned on every path, including the default case.
		currentFlag = currentFlag_temp;
		return tempAngle;
	}

	/// <summary>
	/// Gets the bone direction turn angle values.
	/// </summary>
	/// <returns>The bone direction turn angle values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="type">Type.</param>
	/// <param name="initDirection">Init direction.</param>
	/// <param name="axisDirection">Axis direction.</param>
	/// <param name="zeroDirection">Zero direction.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float[] getBoneDirectionTurnAngleValues (zalroVex.Data.SwingClubData data, SkeletonType type, Vector3 initDirection, Vector3 axisDirection, Vector3 zeroDirection, bool reverse)
	{
		// Null data or no frames gives an empty array before any direction is built.
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new float[0];
		}

		float[] values = new float[data.hitData.Count];
		Vector3[] directions = getBoneDirections (data, type, initDirection);
		// The same bone's axisDirection in world space, one per frame. It is the axis the twist is
		// measured about.
		Vector3[] axisDirections = getBoneDirections (data, type, axisDirection);

		Quaternion tempQuaternion;
		Vector3 tempAxisDirection;
		Vector3 pivotDirection;
		Vector3 direction;
		Vector3 tempCross;

		for (int i=0; i<values.Length; i++) {
			tempAxisDirection = axisDirections [i];
			// The rotation that carries the rest axis onto this frame's axis. Applying it to
			// zeroDirection gives a reference that follows the axis without twisting about it.
			tempQuaternion = Quaternion.FromToRotation (axisDirection, tempAxisDirection);
			pivotDirection = tempQuaternion * zeroDirection;
			// Removing the part along the axis leaves the reference in the plane perpendicular to
			// that axis.
			pivotDirection = (pivotDirection - Vector3.Project (pivotDirection, tempAxisDirection)).normalized;
			direction = directions [i];
			// The bone's direction is projected into the same plane, so the angle between the two
			// measures only twist about the axis.
			direction = (direction - Vector3.Project (direction, tempAxisDirection)).normalized;
			// Unsigned twist, 0 to 180 degrees. No accumulation happens, so it cannot go past half
			// a turn.
			values [i] = Vector3.Angle (direction, pivotDirection);

			// Determine whether it is positive or negative
			tempCross = Vector3.Cross (pivotDirection, direction).normalized;
			// The cross product of pivot and direction lies along the axis or against it. Against
			// the axis (over 90 degrees) gives a negative value; with reverse, along the axis is
			// negative.
			if ((Vector3.Angle (tempCross, tempAxisDirection)) > 90f && (!reverse)
				|| (Vector3.Angle (tempCross, tempAxisDirection)) < 90f && reverse) {
				values [i] = -values [i];
			}
		}
		
		return values;
	}

	/// <summary>
	/// Gets the bone position line rotation angle values.
	/// </summary>
	/// <returns>The bone position line rotation angle values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="bone1">Bone1.</param>
	/// <param name="bone2">Bone2.</param>
	/// <param name="axis">Axis.</param>
	/// <param name="zeroDirection">Zero direction.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float[] getBonePositionLineRotationAngleValues (zalroVex.Data.SwingClubData data, SkeletonType bone1, SkeletonType bone2, AxisType axis, Vector3 zeroDirection, bool reverse)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new float[0];
		}
		// Bone-to-bone line directions, accumulated as a signed turn about axis from
		// zeroDirection.
		Vector3[] directions = getBonePositionLineDirections (data, bone1, bone2);
		float[] values = getRotationAngleValues (directions, axis, zeroDirection, reverse);
		return values;
	}
	
	/// <summary>
	/// Gets the bone middle line rotation angle values.
	/// </summary>
	/// <returns>The bone middle line rotation angle values.</returns>
	/// <param name="data">Data.</param>
	/// <param name="startbone1">Startbone1.</param>
	/// <param name="endbone1">Endbone1.</param>
	/// <param name="startbone2">Startbone2.</param>
	/// <param name="endbone2">Endbone2.</param>
	/// <param name="axis">Axis.</param>
	/// <param name="zeroDirection">Zero direction.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public static float[] getBoneMiddleLineRotationAngleValues (zalroVex.Data.SwingClubData data, SkeletonType startbone1, SkeletonType endbone1, SkeletonType startbone2, SkeletonType endbone2, AxisType axis, Vector3 zeroDirection, bool reverse)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new float[0];
		}
		// Midpoint-to-midpoint line directions, accumulated in the same way.
		Vector3[] directions = getBoneMiddleLineDirections (data, startbone1, endbone1, startbone2, endbone2);
		float[] values = getRotationAngleValues (directions, axis, zeroDirection, reverse);
		return values;
	}

	/// <summary>
	/// Gets the peak value points.
	/// </summary>
	/// <param name="values">Values.</param>
	/// <param name="threshold">Threshold.</param>
	/// <param name="peakPositions">Peak positions.</param>
	/// <param name="peakTypes">Peak types.</param>
	public static void getPeakValuePoints(float[] values, float threshold, List<int> peakPositions, List<PeakValueType> peakTypes)
	{
		// A null array adds nothing. Results are appended to the caller's lists, and the lists are
		// never cleared.
		if (values == null) {
			return ;
		}
		// A single value cannot form a peak. An empty array also adds nothing, because the loop
		// below does not run.
		if (values.Length == 1) {
			return ;
		}
		// The search starts looking for a maximum, so the first point reported is always a
		// PeakMax, and types then alternate max, min, max.
		bool findMax = true;
		float findedMin = float.MaxValue;
		float findedMax = float.MinValue;
		int findMaxIndex = -1;
		int findedMinIndex = -1;
		for (int i = 0; i < values.Length; i++) {
			// The running max and min are tracked in both modes; each is reset to the current
			// value when the mode switches.
			if (values[i] > findedMax) {
				findedMax = values[i];
				findMaxIndex = i;
			}
			if (values[i] < findedMin) {
				findedMin = values[i];
				findedMinIndex = i;
			}
			// find max
			if (findMax) {
				// A maximum is confirmed only once a later value falls more than threshold below
				// it. Example: values 0,3,6,4,1,2,5 with threshold 2. At value 1 (index 4) the max
				// 6 at index 2 is recorded, because 1 < 6 - 2. At value 5 (index 6) the min 1 at
				// index 4 is recorded, because 5 > 1 + 2. The trailing rise is never confirmed, so
				// it is not reported.
				if (values [i] < findedMax - threshold) {
					// find min
					findedMin = values [i];
					findedMinIndex = i;
					findMax = false;
					// add the max point
					peakPositions.Add (findMaxIndex);
					peakTypes.Add (PeakValueType.PeakMax);
				}
			} else {
				// Mirror of the max case. A minimum is confirmed when a later value rises more
				// than threshold above it, and the search switches back to maxima.
				if (values [i] > (findedMin + threshold)) {
					// find max
					findedMax = values [i];
					findMaxIndex = i;
					findMax = true;
					// add the min point
					peakPositions.Add (findedMinIndex);
					peakTypes.Add (PeakValueType.PeakMin);
				}
			}
		}
	}

	/// <summary>
	/// Looks for an index near index within the window that the code below picks, bounded by the
	/// neighbouring positions minindex and maxindex. When no index qualifies, index itself is
	/// returned.
	/// </summary>
	public static int getNearestValuePoint(float[] data, int index, int window, int minindex, int maxindex, float zeroValue)
	{
		int point = index;
		float tempValue = float.MaxValue;
		// Both ends are exclusive: the scan starts one past the larger of index-window and
		// minindex and stops before the smaller of index+window and maxindex. Int32.MinValue and
		// Int32.MaxValue bounds leave only the window as the limit.
		for (int i = Math.Max (index - window, minindex) + 1; i < Math.Min (index + window, maxindex); i++) {
			// Indices outside the array are skipped, so windows that run past either end of data
			// are harmless.
			if (i >= 0 && i < data.Length && Math.Abs(data[i] - zeroValue) < tempValue) {
				point = i;
				tempValue = data[i];
			}
		}

		return point;
	}

	/// <summary>
	/// Builds a signed angular speed series for one bone. Unsigned speeds come from each frame's
	/// angleSpeed, and the sign comes from where the frame lies between the peaks and troughs of
	/// the bone's accumulated turn angle. threshold is the peak hysteresis, and window is how far
	/// each peak may shift toward a matching speed sample.
	/// </summary>
	public static float[] GetBoneDirectionRotationSpeedValues(zalroVex.Data.SwingClubData data, SkeletonType type, Vector3 initdirection, AxisType axis, Vector3 zerodirection, float threshold, int window)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new float[0];
		}
		float[] speedValues = new float[data.hitData.Count];
		// This reverse is the opposite of the value most GetCounterStore turn counters pass, so
		// the turn angle whose peaks drive the signs is mirrored relative to theirs.
		bool reverse = !data.userInfo.userBaseInfo.grasp_ClubeStyle;
		float[] rotationValues = getBoneDirectionRotationAngleValues (data, type, initdirection, axis, zerodirection, reverse);
		List<int> peakPositions = new List<int> ();
		List<PeakValueType> peakTypes = new List<PeakValueType> ();
		// Peaks of the turn angle, found with threshold as hysteresis, so small ripples do not
		// count as turning points.
		getPeakValuePoints (rotationValues, threshold, peakPositions, peakTypes);
		Vector3 initDirection;
		Vector3 angleSpeed;
		zalroVex.Data.SkeletonData skeletonData;
		for (int i = 0; i < data.hitData.Count; i++) {
			skeletonData = data.hitData[i].skeletonsData[(int)type];
			initDirection = Quaternion.Euler(skeletonData.rotation) * initdirection;
			// Only the angular speed perpendicular to the bone's local initdirection is kept, so
			// spin about the bone's own axis is dropped.
			angleSpeed = Vector3.ProjectOnPlane(skeletonData.angleSpeed, initDirection);
			// 180/π converts radians to degrees. The magnitude is never negative; the signs are
			// applied afterwards.
			speedValues[i] = angleSpeed.magnitude * 180f / Mathf.PI;
		}

		int lastIndex;
		int nextIndex;
		int currentIndex;
		PeakValueType lastType = PeakValueType.PeakNull;
		PeakValueType nextType;
		if (peakPositions.Count > 0) {
			// Each peak index is moved to an index in the speed series chosen by
			// getNearestValuePoint, and the move is confined between its neighbouring peaks.
			for (int i = 0; i < peakPositions.Count; i++) {
				if (i == 0) {
					// The first peak has no left neighbour, so the sentinel leaves only the window
					// as its bound.
					lastIndex = Int32.MinValue;
				} else {
					// The list is updated in place, so the left bound is the previous peak's
					// already-adjusted position, while the right bound is still the next peak's
					// original position.
					lastIndex = peakPositions[i - 1];
				}
				if (i == peakPositions.Count - 1) {
					// The last peak has no right neighbour, so the sentinel bounds it by the
					// window alone.
					nextIndex = Int32.MaxValue;
				} else {
					nextIndex = peakPositions[i + 1];
				}
				currentIndex = peakPositions[i];
				peakPositions[i] = getNearestValuePoint(speedValues, currentIndex, window, lastIndex, nextIndex, 0);
			}
		}
		if (peakPositions.Count > 0) {
			lastIndex = Int32.MinValue;
			lastType = PeakValueType.PeakNull;
			// The peak lists are consumed from the front as the walk passes each peak. Both lists
			// are local, so no caller sees them emptied.
			nextIndex = peakPositions[0];
			nextType = peakTypes[0];
			peakPositions.RemoveAt(0);
			peakTypes.RemoveAt(0);

			for (int i = 0; i < speedValues.Length; i++) {
				// Reaching a peak's index makes it the last peak, so a sample exactly on a peak
				// takes that peak's type.
				if (i >= nextIndex) {
					lastIndex = nextIndex;
					lastType = nextType;
					if (peakPositions.Count > 0) {
						nextIndex = peakPositions[0];
						nextType = peakTypes[0];
						peakPositions.RemoveAt(0);
						peakTypes.RemoveAt(0);
					} else {
						nextIndex = Int32.MaxValue;
						nextType = PeakValueType.PeakNull;
					}
				}
				// Samples before the first peak (a max), between a min and the next max, and after
				// a final min are negated. Samples from a max to the next min, and after a final
				// max, stay positive. With no peaks, every speed stays positive.
				if (lastType == PeakValueType.PeakMin
					|| nextType == PeakValueType.PeakMax) {
					speedValues[i] = -speedValues[i];
				}
			}
			
		}
		return speedValues;
	}

	/// <summary>
	/// Angle between the club's local down axis and the lead forearm's axis, one per frame, from 0
	/// to 180.
	/// </summary>
	public static float[] LeadWristSetAngle(zalroVex.Data.SwingClubData data)
	{
		// A true grasp_ClubeStyle selects the left-side bones as lead in this method and the ones
		// below; false selects the right side.
		bool reverse = data.userInfo.userBaseInfo.grasp_ClubeStyle;
		
		// An empty frame list gives empty direction arrays, and GetDirectionsAngleValues then
		// returns an empty array.
		var clubDirections = getBoneDirections (data, SkeletonType.Club, Vector3.down);
		var handDirections = reverse ? getBoneDirections (data, SkeletonType.LeftForeArm, Vector3.right) : getBoneDirections (data, SkeletonType.RightForeArm, Vector3.left);
		return GetDirectionsAngleValues(clubDirections, handDirections);
	}

	/// <summary>
	/// Angle between the lead upper arm's axis and Spine3's sideways axis on the same side, from 0
	/// to 180 in each frame.
	/// </summary>
	public static float[] LeadArmAdduction(zalroVex.Data.SwingClubData data)
	{
		bool reverse = data.userInfo.userBaseInfo.grasp_ClubeStyle;
		
		var handDirections = reverse ? getBoneDirections (data, SkeletonType.LeftArm, Vector3.left) : getBoneDirections (data, SkeletonType.RightArm, Vector3.right);
		var spineDirections = reverse ? getBoneDirections (data, SkeletonType.Spine3, Vector3.right) : getBoneDirections (data, SkeletonType.Spine3, Vector3.left);
		return GetDirectionsAngleValues(handDirections, spineDirections);
	}

	/// <summary>
	/// Angle between the lead upper arm's axis and its forearm's axis. The two init directions
	/// point opposite ways, so the value depends on how the rig's local axes are laid out.
	/// </summary>
	public static float[] LeadElbowAngle(zalroVex.Data.SwingClubData data)
	{
		bool reverse = data.userInfo.userBaseInfo.grasp_ClubeStyle;
		
		var handDirections = reverse ? getBoneDirections (data, SkeletonType.LeftArm, Vector3.right) : getBoneDirections (data, SkeletonType.RightArm, Vector3.left);
		var forearmDirections = reverse ? getBoneDirections (data, SkeletonType.LeftForeArm, Vector3.left) : getBoneDirections (data, SkeletonType.RightForeArm, Vector3.right);
		return GetDirectionsAngleValues(handDirections, forearmDirections);
	}

	/// <summary>
	/// Same elbow measure as LeadElbowAngle, but for the side the flag does not choose as lead.
	/// </summary>
	public static float[] TrailElbowAngle(zalroVex.Data.SwingClubData data)
	{
		bool reverse = data.userInfo.userBaseInfo.grasp_ClubeStyle;
		
		var handDirections = reverse ? getBoneDirections (data, SkeletonType.RightArm, Vector3.left) : getBoneDirections (data, SkeletonType.LeftArm, Vector3.right);
		var forearmDirections = reverse ? getBoneDirections (data, SkeletonType.RightForeArm, Vector3.right) : getBoneDirections (data, SkeletonType.LeftForeArm, Vector3.left);
		return GetDirectionsAngleValues(handDirections, forearmDirections);
	}

	/// <summary>
	/// Angle between the thigh's local up and the lower leg's local down on the lead side, from 0
	/// to 180.
	/// </summary>
	public static float[] LeadKneeAngle(zalroVex.Data.SwingClubData data)
	{
		bool reverse = data.userInfo.userBaseInfo.grasp_ClubeStyle;
		
		var thighDirections = reverse ? getBoneDirections (data, SkeletonType.LeftUpLeg, Vector3.up) : getBoneDirections (data, SkeletonType.RightUpLeg, Vector3.up);
		var calfDirections = reverse ? getBoneDirections (data, SkeletonType.LeftLeg, Vector3.down) : getBoneDirections (data, SkeletonType.RightLeg, Vector3.down);
		return GetDirectionsAngleValues(thighDirections, calfDirections);
	}

	/// <summary>
	/// Same knee measure, for the other side.
	/// </summary>
	public static float[] TrailKneeAngle(zalroVex.Data.SwingClubData data)
	{
		bool reverse = data.userInfo.userBaseInfo.grasp_ClubeStyle;
		
		var thighDirections = reverse ? getBoneDirections (data, SkeletonType.RightUpLeg, Vector3.up) : getBoneDirections (data, SkeletonType.LeftUpLeg, Vector3.up);
		var calfDirections = reverse ? getBoneDirections (data, SkeletonType.RightLeg, Vector3.down) : getBoneDirections (data, SkeletonType.LeftLeg, Vector3.down);
		return GetDirectionsAngleValues(thighDirections, calfDirections);
	}

	/// <summary>
	/// Measures the rotation of aimBone relative to referBone about one axis, signed by fixed rules
	/// for the left and right hand.
	/// </summary>
	public static float[] HandRotation(zalroVex.Data.SwingClubData data, SkeletonType aimBone, SkeletonType referBone, Vector3 initDirection, AxisType axis)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new float[0];
		}
		
		float[] values = new float[data.hitData.Count];
		bool reverse = !data.userInfo.userBaseInfo.grasp_ClubeStyle;
		Vector3[] directions1 = getBoneDirections (data, aimBone, initDirection);
		Vector3[] directions2 = getBoneDirections (data, referBone, initDirection);
		Quaternion quaternion;
		quaternion = new Quaternion();
		Vector3[] directions = new Vector3[directions1.Length];
		for (int i = 0; i < directions1.Length; i++) {
			// The rotation from referBone's direction to aimBone's direction, applied to
			// initDirection, turns the relative orientation into a single vector that can be
			// compared with initDirection.
			quaternion = Quaternion.FromToRotation(directions2[i], directions1[i]);
			directions[i] = quaternion * initDirection;
			// The axis component is zeroed, but the vector is not renormalized. Vector3.Angle does
			// not depend on length, so the angle is unaffected.
			switch (axis) {
			case AxisType.X:
				directions[i].x = 0f;
				break;
			case AxisType.Y:
				directions[i].y = 0f;
				break;
			case AxisType.Z:
				directions[i].z = 0f;
				break;
			}
			// Unsigned angle from initDirection, 0 to 180 degrees.
			values[i] = Vector3.Angle(directions[i], initDirection);
			// The sign depends on the axis and the hand. Any aimBone other than LeftHand or
			// RightHand keeps the unsigned value.
			switch (axis) {
			case AxisType.X:
				if (aimBone == SkeletonType.LeftHand) {
					values[i] = directions[i].y > 0f ? values[i] : -values[i];
				} else if (aimBone == SkeletonType.RightHand) {
					values[i] = directions[i].y > 0f ? values[i] : -values[i];
				}
				break;
			case AxisType.Y:
				if (aimBone == SkeletonType.LeftHand) {
					values[i] = (directions[i].z < 0) ? values[i] : -values[i];
				} else if (aimBone == SkeletonType.RightHand) {
					values[i] = (directions[i].z < 0) ? -values[i] : values[i];
				}
				break;
			case AxisType.Z:
				if (aimBone == SkeletonType.LeftHand) {
					values[i] = (directions[i].y > 0) ? -values[i] : values[i];
				} else if (aimBone == SkeletonType.RightHand) {
					values[i] = (directions[i].y > 0) ? -values[i] : values[i];
				}
				break;
			}
		}
		return values;
	}

	/// <summary>
	/// Returns -Shouzhang
	/// </summary>
	/// <returns>The angle_ pronation and supination.</returns>
	/// <param name="data">Data.</param>
	/// <param name="handType">Hand type.</param>
	public static float[] WristAngle_PronationAndSupination(zalroVex.Data.SwingClubData data, SkeletonType handType)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new float[0];
		}
		float[] values = new float[data.hitData.Count];
		// The bones stay Hips and the init directions stay zero vectors for any handType other
		// than LeftHand or RightHand.
		SkeletonType armBone = SkeletonType.Hips;
		SkeletonType forearmBone = SkeletonType.Hips;
		
		SkeletonType otherarmBone = SkeletonType.Hips;
		SkeletonType otherforearmBone = SkeletonType.Hips;
		Vector3 armInitDirection;
		armInitDirection = new Vector3();
		Vector3 forearmInitDirection;
		forearmInitDirection = new Vector3();
		if (handType == SkeletonType.LeftHand) {
			armBone = SkeletonType.LeftArm;
			forearmBone = SkeletonType.LeftForeArm;
			
			otherarmBone = SkeletonType.RightArm;
			otherforearmBone = SkeletonType.RightForeArm;
			
			
			armInitDirection = Vector3.left;
			forearmInitDirection = Vector3.right;
		} else if (handType == SkeletonType.RightHand) {
			armBone = SkeletonType.RightArm;
			forearmBone = SkeletonType.RightForeArm;
			
			otherarmBone = SkeletonType.LeftArm;
			otherforearmBone = SkeletonType.LeftForeArm;
			
			armInitDirection = Vector3.left;
			forearmInitDirection = Vector3.right;
		}
		var armDirections = getBoneDirections (data, armBone, armInitDirection);
		var forearmDirections = getBoneDirections (data, forearmBone, forearmInitDirection);
		// The forearm's local up axis in world space. Its tilt in the upper arm's frame is what
		// this method measures.
		var forearmDirections2 = getBoneDirections (data, forearmBone, Vector3.up);
		
		for (int i = 0; i < values.Length; i++) {
			// Multiplying by the inverse of the upper arm's rotation expresses the forearm's up
			// axis in the upper arm's local frame, so motion of the whole arm cancels out.
			forearmDirections2 [i] = Quaternion.Inverse (Quaternion.Euler (data.hitData [i].skeletonsData [(int)armBone].rotation)) * forearmDirections2 [i].normalized; 
			forearmDirections [i] = Quaternion.Inverse (Quaternion.Euler (data.hitData [i].skeletonsData [(int)armBone].rotation)) * forearmDirections [i].normalized;
			// Unsigned twist: how far the forearm's up axis has turned from the upper arm's up, 0
			// to 180 degrees.
			values [i] =Vector3.Angle (forearmDirections2 [i], Vector3.up);
			// The sign comes from which side of the twist plane, given by up × the forearm's up,
			// the forearm's long axis falls on. 90 degrees or more keeps the value positive.
			values [i] = Vector3.Angle (forearmDirections [i], Vector3.Cross (Vector3.up, forearmDirections2 [i]))  >= 90 ? values [i] : -values [i];
			
		}
		
		
		
		return values;
	}
	/// <summary>
	/// Returns - Symeiche +Tuobian
	/// </summary>
	/// <returns>The angle_ radial and ulnar.</returns>
	/// <param name="data">Data.</param>
	/// <param name="handType">Hand type.</param>
	public static float[] WristAngle_RadialAndUlnar(zalroVex.Data.SwingClubData data,SkeletonType handType)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new float[0];
		}
		float[] values = new float[data.hitData.Count];
		SkeletonType forearmBone = SkeletonType.Hips;
		Vector3 handInitDirection;
		handInitDirection = new Vector3();
		Vector3 forearmInitDirection;
		forearmInitDirection = new Vector3();
		if (handType == SkeletonType.LeftHand) {
			forearmBone = SkeletonType.LeftForeArm;
			handInitDirection = Vector3.left;
			forearmInitDirection = Vector3.left;
		} else if (handType == SkeletonType.RightHand) {
			forearmBone = SkeletonType.RightForeArm;
			handInitDirection = Vector3.right;
			forearmInitDirection = Vector3.right;
		}
		var handDirections = getBoneDirections (data, handType, handInitDirection);
		var forearmDirections = getBoneDirections (data, forearmBone, forearmInitDirection);
		for (int i = 0; i < values.Length; i++) {
			// The hand's axis is expressed in the forearm's local frame. Bending of the hand
			// relative to the forearm stays; motion of the forearm cancels out.
			handDirections [i] = (Quaternion.Inverse (Quaternion.Euler (data.hitData [i].skeletonsData [(int)forearmBone].rotation)) * handDirections [i]).normalized;
			// Hand and forearm share the same init direction, so this turns the forearm's world
			// axis back into its own rest axis, meaning the hand is measured against the forearm's
			// rest axis.
			forearmDirections [i] = (Quaternion.Inverse (Quaternion.Euler (data.hitData [i].skeletonsData [(int)forearmBone].rotation)) * forearmDirections [i]).normalized;
			// Zeroing the local y component keeps only the hand's deviation within the forearm's
			// local XZ plane.
			handDirections [i].y = 0;
			values [i] = Vector3.Angle (handDirections [i].normalized, forearmDirections [i].normalized);
			// Unsigned deviation, made negative when the hand leans toward +z in the forearm's
			// frame.
			values [i] = handDirections [i].normalized.z > 0 ? -values [i] : values [i];
		}
		return values;
	}
	
	
	/// <summary>
	/// Returns - Shangyang  +Xiayang
	/// </summary>
	/// <returns>The angle_ flexion and extension.</returns>
	/// <param name="data">Data.</param>
	/// <param name="handType">Hand type.</param>
	public static float[] WristAngle_FlexionAndExtension(zalroVex.Data.SwingClubData data, SkeletonType handType)
	{
		if (data == null || data.hitData == null || data.hitData.Count == 0) {
			return new float[0];
		}
		float[] values = new float[data.hitData.Count];
		SkeletonType forearmBone = SkeletonType.Hips;
		Vector3 handInitDirection;
		handInitDirection = new Vector3();
		Vector3 forearmInitDirection;
		forearmInitDirection = new Vector3();
		if (handType == SkeletonType.LeftHand) {
			forearmBone = SkeletonType.LeftForeArm;
			handInitDirection = Vector3.left;
			forearmInitDirection = Vector3.left;
		} else if (handType == SkeletonType.RightHand) {
			forearmBone = SkeletonType.RightForeArm;
			handInitDirection = Vector3.right;
			forearmInitDirection = Vector3.right;
		} 
		var handDirections = getBoneDirections (data, handType, handInitDirection);
		var forearmDirections = getBoneDirections (data, forearmBone, forearmInitDirection);
		for (int i = 0; i < values.Length; i++) {
			// Same frame change as the radial/ulnar method: the hand's axis is expressed in the
			// forearm's local frame.
			handDirections [i] = (Quaternion.Inverse (Quaternion.Euler (data.hitData [i].skeletonsData [(int)forearmBone].rotation)) * handDirections [i]).normalized;
			forearmDirections[i] =  (Quaternion.Inverse(Quaternion.Euler( data.hitData[i].skeletonsData[(int)forearmBone].rotation )) * forearmDirections[i]).normalized;
			// Zeroing z keeps only the deviation in the forearm's local XY plane, the plane
			// perpendicular to the radial/ulnar one.
			handDirections [i].z = 0;
			values [i] = Vector3.Angle (handDirections [i].normalized, forearmDirections [i].normalized);
			// Negative when the hand points toward +y in the forearm's frame.
			values [i] = handDirections [i].normalized.y > 0 ? -values [i] : values [i];
		
		}
		return values;
	}
	/// <summary>
	/// Crosses the by arm and fore arm.
	/// </summary>
	/// <returns>The by arm and fore arm.</returns>
	/// <param name="data">Data.</param>
	/// <param name="armType">Arm type.</param>
	/// <param name="foreArmType">Fore arm type.</param>
	private static Quaternion CrossByArmAndForeArm (zalroVex.Data.SwingClubData data, SkeletonType armType, SkeletonType foreArmType)
	{
		// With fewer than two frames the identity rotation is returned without looking at any
		// bone.
		if (data.hitData.Count < 2) {
			return Quaternion.identity;
		}
		
		
		
		Vector3 armInitDirection;
		armInitDirection = new Vector3();
		Vector3 forearmInitDirection;
		forearmInitDirection = new Vector3();
		// find the left hand and left fore-arm closest or farest
		if (armType == SkeletonType.LeftArm && foreArmType == SkeletonType.LeftForeArm) {
			armInitDirection = Vector3.right;
			forearmInitDirection = Vector3.left;
		} else if (armType == SkeletonType.RightArm && foreArmType == SkeletonType.RightForeArm) {
			armInitDirection = Vector3.left;
			forearmInitDirection = Vector3.right;
		} 
		var leftHands = getBoneDirections (data, armType, armInitDirection);
		// Both arrays are taken from the bone types passed in; the left-hand variable names apply
		// to the right arm too.
		var leftFores = getBoneDirections (data, foreArmType, forearmInitDirection);
		
		List <Quaternion> quaternions = new List<Quaternion> ();
		Vector3 cross;
		cross = new Vector3();
		Quaternion quaternion;
		quaternion = new Quaternion();
		var leftHands2 = getBoneDirections (data, armType, Vector3.up);
		float angle2 = 0;
		float tempAngle1 = 0;
		Vector3 v3 = Vector3.zero;
		// The number of frames examined comes from entry 6 of data.peakData, so only frames before
		// that count are used.
		int count = data.peakData [6];
		for (int i=0; i<count; i++) {
			angle2 = Vector3.Angle (leftHands [i].normalized, leftFores [i].normalized);

			// Frames where the elbow is nearly straight or fully folded are skipped, because their
			// cross product is too short to give a stable bend axis.
			if (angle2 < 30 || angle2 > 150) {
				continue;
			}

			if (armType == SkeletonType.LeftArm && foreArmType == SkeletonType.LeftForeArm) {
				cross = Vector3.Cross (leftFores [i].normalized, leftHands [i].normalized);
			} else if (armType == SkeletonType.RightArm && foreArmType == SkeletonType.RightForeArm) {
				cross = Vector3.Cross (leftHands [i].normalized, leftFores [i].normalized);
			}
			// The elbow's bend axis is taken into the upper arm's local frame, so it can be
			// compared with the local up axis.
			cross = Quaternion.Inverse (Quaternion.Euler (data.hitData [i].skeletonsData [(int)armType].rotation)) * cross.normalized;
			tempAngle1 = Vector3.Angle (cross.normalized, Vector3.up);
			quaternion = Quaternion.AngleAxis (tempAngle1, leftHands [i]);
			
			
			if (tempAngle1 < 0.1) {
				v3 = (leftHands [i]);
			} else {
				v3 = Vector3.Cross (leftHands2 [i].normalized, cross.normalized);
			}
			quaternion = Quaternion.AngleAxis (tempAngle1, v3);
			
			quaternion = Quaternion.Inverse (Quaternion.Euler (data.hitData [i].skeletonsData [(int)armType].rotation)) * quaternion;
			quaternions.Add (quaternion);
		}

		if (quaternions.Count < 1) {
			return Quaternion.identity;
		}
		// The quaternions are averaged component by component and not renormalized, so the result
		// need not be a unit quaternion.
		Quaternion average = new Quaternion (0, 0, 0, 0);
		for (int i=0; i<quaternions.Count; i++) {
			average.x += quaternions [i].x;
			average.y += quaternions [i].y;
			average.z += quaternions [i].z;
			average.w += quaternions [i].w;			
		}
		average.x = average.x / quaternions.Count;
		average.y = average.y / quaternions.Count;
		average.z = average.z / quaternions.Count;
		average.w = average.w / quaternions.Count;
		return average;
	}

	/// <summary>
	/// Gets the counter store.
	/// </summary>
	/// <returns>The counter store.</returns>
	/// <param name="type">Type.</param>
	public float[] GetCounterStore (HitDataCounterType type)
	{
		// A cached type returns the stored array at once. Nothing is recomputed or smoothed again,
		// and the same array instance is handed to every caller.
		if (dataStore.ContainsKey (type)) {
			return dataStore [type];
		}
		
		float[] values;
		switch (type) {
			case HitDataCounterType.HeadSway:
				
				// Sideways (X) counters take their sign from grasp_ClubeStyle; thrust (Z) and lift
				// (Y) never flip.
				bool headSwayReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				// Head offsets from frame 0 along X, scaled by 1000, as in every position counter
				// below.
				values = getBonePositionValues (swingData, SkeletonType.Head, AxisType.X, headSwayReverse, 1000);
				
				break;
			case HitDataCounterType.HeadThrust:
				values = getBonePositionValues (swingData, SkeletonType.Head, AxisType.Z, false, 1000);
				break;
			case HitDataCounterType.HeadLift:
				values = getBonePositionValues (swingData, SkeletonType.Head, AxisType.Y, false, 1000);
				break;
			case HitDataCounterType.HipSway:
				bool hipSwayReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				values = getBonePositionValues (swingData, SkeletonType.Hips, AxisType.X, hipSwayReverse, 1000);
				
				break;
			case HitDataCounterType.HipThrust:
				values = getBonePositionValues (swingData, SkeletonType.Hips, AxisType.Z, false, 1000);
				break;
			case HitDataCounterType.HipLift:
				values = getBonePositionValues (swingData, SkeletonType.Hips, AxisType.Y, false, 1000);
				break;
			case HitDataCounterType.Spine3Sway:
				bool spineSwayReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				values = getBonePositionValues (swingData, SkeletonType.Spine3, AxisType.X, spineSwayReverse, 1000);
				
				break;
			case HitDataCounterType.Spine3Thrust:
				values = getBonePositionValues (swingData, SkeletonType.Spine3, AxisType.Z, false, 1000);
				break;
			case HitDataCounterType.Spine3Lift:
				values = getBonePositionValues (swingData, SkeletonType.Spine3, AxisType.Y, false, 1000);
				break;
			case HitDataCounterType.COMSway:
				bool comSwayReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				// Mass-center offsets instead of a bone, with the same scaling and sign rule as
				// the bone sway counters.
				values = getCOMPositionValues (swingData, AxisType.X, comSwayReverse, 1000);
				
				break;
			case HitDataCounterType.COMThrust:
				values = getCOMPositionValues (swingData, AxisType.Z, false, 1000);
				break;
			case HitDataCounterType.COMLift:
				values = getCOMPositionValues (swingData, AxisType.Y, false, 1000);
				break;
			case HitDataCounterType.Spine3TurnAngle:
				
				bool spineTurnReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				// Turn counters accumulate the bone's local right axis about the vertical axis
				// from world right, so a series can go past ±180 over a full swing.
				values = getBoneDirectionRotationAngleValues (swingData, SkeletonType.Spine3, Vector3.right, AxisType.Y, Vector3.right, spineTurnReverse);
				
				
				break;
			case HitDataCounterType.HipTurnAngle:
				bool hipTurnReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				values = getBoneDirectionRotationAngleValues (swingData, SkeletonType.Hips, Vector3.right, AxisType.Y, Vector3.right, hipTurnReverse);
				
				
				break;
			case HitDataCounterType.HeadTurnAngle:
				bool headTurnReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				values = getBoneDirectionRotationAngleValues (swingData, SkeletonType.Head, Vector3.right, AxisType.Y, Vector3.right, headTurnReverse);
				
				
				break;
			case HitDataCounterType.ClubShaftAngle:
				
				bool clubShaftReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				// The club turns about Z, with its local down axis measured from world down.
				values = getBoneDirectionRotationAngleValues (swingData, SkeletonType.Club, Vector3.down, AxisType.Z, Vector3.down, clubShaftReverse);
				
				
				break;
			case HitDataCounterType.LeftHandRotationX:
				// Hand rotation counters for a fixed side are all-zero arrays, one entry per
				// frame.
				values = new float[swingData.hitData.Count];
				break;
			case HitDataCounterType.LeftHandRotationY:
				values = new float[swingData.hitData.Count];
				break;
			case HitDataCounterType.LeftHandRotationZ:
				values = new float[swingData.hitData.Count];
				break;
			case HitDataCounterType.RightHandRotationX:
				values = new float[swingData.hitData.Count];
				break;
			case HitDataCounterType.RightHandRotationY:
				values = new float[swingData.hitData.Count];
				break;
			case HitDataCounterType.RightHandRotationZ:
				values = new float[swingData.hitData.Count];
				break;
			case HitDataCounterType.LeadHandRotationX:
				bool leadHandRotationXReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				// Lead-hand counters pick the hand by the same flag as the joint angles: true
				// selects the left hand.
				SkeletonType rehand = (leadHandRotationXReverse ? SkeletonType.LeftHand : SkeletonType.RightHand);
				values = WristAngle_PronationAndSupination (swingData, rehand);
				break;
			case HitDataCounterType.LeadHandRotationY:
				bool leadHandRotationYReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				SkeletonType rehand2 = (leadHandRotationYReverse ? SkeletonType.LeftHand : SkeletonType.RightHand);
				values = WristAngle_RadialAndUlnar (swingData, rehand2);
				break;
			case HitDataCounterType.LeadHandRotationZ:
				bool leadHandRotationZReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				SkeletonType rehand3 = leadHandRotationZReverse ? SkeletonType.LeftHand : SkeletonType.RightHand;
				values = WristAngle_FlexionAndExtension (swingData, rehand3);
				break;
			case HitDataCounterType.ShoulderLineAngle:
				
				bool shoulderLineReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				
				// The line's direction and its zero direction are swapped together: true gives
				// LeftArm→RightArm measured from right, false gives RightArm→LeftArm measured from
				// left.
				if (swingData.userInfo.userBaseInfo.grasp_ClubeStyle) {
					values = getBonePositionLineRotationAngleValues (swingData, SkeletonType.LeftArm, SkeletonType.RightArm, AxisType.Y, Vector3.right, shoulderLineReverse);
				} else {
					values = getBonePositionLineRotationAngleValues (swingData, SkeletonType.RightArm, SkeletonType.LeftArm, AxisType.Y, Vector3.left, shoulderLineReverse);
				}
				break;
			case HitDataCounterType.ThighLineAngle:
				
				bool thighLineReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				
				if (swingData.userInfo.userBaseInfo.grasp_ClubeStyle) {
					// The thigh line runs between the midpoints of each upper leg and lower leg
					// pair, with the same side swap as the shoulder line.
					values = getBoneMiddleLineRotationAngleValues (swingData, SkeletonType.LeftUpLeg, SkeletonType.LeftLeg, SkeletonType.RightUpLeg, SkeletonType.RightLeg, AxisType.Y, Vector3.right, thighLineReverse);
				} else {
					values = getBoneMiddleLineRotationAngleValues (swingData, SkeletonType.RightUpLeg, SkeletonType.RightLeg, SkeletonType.LeftUpLeg, SkeletonType.LeftLeg, AxisType.Y, Vector3.left, thighLineReverse);
				}
				break;
			case HitDataCounterType.KneeLineAngle:
				
				bool kneeLineReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				
				if (swingData.userInfo.userBaseInfo.grasp_ClubeStyle) {
					values = getBonePositionLineRotationAngleValues (swingData, SkeletonType.LeftLeg, SkeletonType.RightLeg, AxisType.Y, Vector3.right, kneeLineReverse);
				} else {
					values = getBonePositionLineRotationAngleValues (swingData, SkeletonType.RightLeg, SkeletonType.LeftLeg, AxisType.Y, Vector3.left, kneeLineReverse);
				}
				break;
			case HitDataCounterType.ArmLineAngle:
				
				bool armLineReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				
				if (swingData.userInfo.userBaseInfo.grasp_ClubeStyle) {
					values = getBonePositionLineRotationAngleValues (swingData, SkeletonType.LeftArm, SkeletonType.RightArm, AxisType.Y, Vector3.right, armLineReverse);
				} else {
					values = getBonePositionLineRotationAngleValues (swingData, SkeletonType.RightArm, SkeletonType.LeftArm, AxisType.Y, Vector3.left, armLineReverse);
				}
				break;
			case HitDataCounterType.ArmForeLineAngle:
				
				bool armForeLineReverse = swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				
				if (swingData.userInfo.userBaseInfo.grasp_ClubeStyle) {
					values = getBonePositionLineRotationAngleValues (swingData, SkeletonType.LeftForeArm, SkeletonType.RightForeArm, AxisType.Y, Vector3.right, armForeLineReverse);
				} else {
					values = getBonePositionLineRotationAngleValues (swingData, SkeletonType.RightForeArm, SkeletonType.LeftForeArm, AxisType.Y, Vector3.left, armForeLineReverse);
				}
				break;
			case HitDataCounterType.Spine3AngleSpeed:
				
				
				// Speed counters use a hysteresis of 5 for peak finding and let each peak shift up
				// to 20 frames when it is matched to the speed samples.
				values = GetBoneDirectionRotationSpeedValues (swingData, SkeletonType.Spine3, Vector3.right, AxisType.Y, Vector3.right, 5f, 20);
				
				break;
			case HitDataCounterType.ShoulderAngleSpeed:
				
				
				if (swingData.userInfo.userBaseInfo.grasp_ClubeStyle) {
					// The shoulder bone is picked by the lead side. Its own local axis on that
					// side is both the measured direction and the zero direction.
					values = GetBoneDirectionRotationSpeedValues (swingData, SkeletonType.LeftShoulder, Vector3.left, AxisType.Y, Vector3.left, 5f, 20);
				} else {
					values = GetBoneDirectionRotationSpeedValues (swingData, SkeletonType.RightShoulder, Vector3.right, AxisType.Y, Vector3.right, 5f, 20);
				}
				break;
			case HitDataCounterType.LeadarmAngleSpeed:
				
				
				if (swingData.userInfo.userBaseInfo.grasp_ClubeStyle) {
					// The lead arm's speed is measured about Z, not the vertical axis that the
					// trunk speed counters use.
					values = GetBoneDirectionRotationSpeedValues (swingData, SkeletonType.LeftArm, Vector3.left, AxisType.Z, Vector3.left, 5f, 20);
				} else {
					values = GetBoneDirectionRotationSpeedValues (swingData, SkeletonType.RightArm, Vector3.right, AxisType.Z, Vector3.right, 5f, 20);
				}
				break;
			case HitDataCounterType.HipAngleSpeed:
				
				
				values = GetBoneDirectionRotationSpeedValues (swingData, SkeletonType.Hips, Vector3.right, AxisType.Y, Vector3.right, 5f, 20);
				
				break;
			case HitDataCounterType.ClubAngleSpeed:
				
				
				values = GetBoneDirectionRotationSpeedValues (swingData, SkeletonType.Club, Vector3.down, AxisType.Z, Vector3.down, 5f, 20);
				
				break;
			case HitDataCounterType.HandTwistAngleSpeed:
				
				
				// No computation happens for hand twist speed; this counter is an all-zero array.
				values = new float[swingData.hitData.Count];
				
				break;
			case HitDataCounterType.Spine3SideBendAngle:
				
				// Side bend counters use the opposite sign from the sway and turn counters:
				// reverse is the negation of the flag.
				bool spineSideReverse = !swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				
				values = getBoneSideBendAngleValues (swingData, SkeletonType.Spine3, Vector3.right, spineSideReverse);
				
				break;
			case HitDataCounterType.Spine3ForwardBendAngle:
				
				
				// The forward bend counters call the side-bend method with the bone's forward
				// axis, so they measure elevation out of the XY plane, signed by z.
				values = getBoneSideBendAngleValues (swingData, SkeletonType.Spine3, Vector3.forward, false);
				
				break;
			case HitDataCounterType.HipSideBendAngle:
				
				bool hipSideReverse = !swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				
				
				values = getBoneSideBendAngleValues (swingData, SkeletonType.Hips, Vector3.right, hipSideReverse);
				
				break;
			case HitDataCounterType.HipForwardBendAngle:
				
				
				values = getBoneSideBendAngleValues (swingData, SkeletonType.Hips, Vector3.forward, false);
				
				break;
			case HitDataCounterType.HeadSideBendAngle:
				
				bool headSideReverse = !swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				
				
				values = getBoneSideBendAngleValues (swingData, SkeletonType.Head, Vector3.right, headSideReverse);
				
				break;
			case HitDataCounterType.HeadForwardBendAngle:
				
				
				values = getBoneSideBendAngleValues (swingData, SkeletonType.Head, Vector3.forward, false);
				
				break;
			case HitDataCounterType.HipSideTiltAngle:
				
				bool hipSideTiltReverse = !swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				
				
				
				// Tilt counters measure the bone's local left or forward axis out of the
				// horizontal XZ plane, signed by y.
				values = getBoneBendAngleValues (swingData, SkeletonType.Hips, Vector3.left, hipSideTiltReverse);
				
				break;
			case HitDataCounterType.Spine3SideTiltAngle:
				
				bool spineSideTiltReverse = !swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				
				
				
				values = getBoneBendAngleValues (swingData, SkeletonType.Spine3, Vector3.left, spineSideTiltReverse);
				
				break;
			case HitDataCounterType.HipForwardTiltAngle:
				
				
				values = getBoneBendAngleValues (swingData, SkeletonType.Hips, Vector3.forward, false);
				
				break;
			case HitDataCounterType.Spine3ForwardTiltAngle:
				
				
				values = getBoneBendAngleValues (swingData, SkeletonType.Spine3, Vector3.forward, false);
				
				break;
			case HitDataCounterType.SpineForwardTiltAngle:
				
				
				// The hips-to-Spine3 line is accumulated about X from straight up.
				values = getBoneLineForwardTiltAngleValues (swingData, SkeletonType.Hips, SkeletonType.Spine3, false);
				
				break;
			case HitDataCounterType.SpineSideTiltAngle:
				
				bool spineSideTiltAngleReverse = !swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				
				
				
				// The same line, accumulated about Z from straight up.
				values = getBoneLineSideTiltAngleValues (swingData, SkeletonType.Hips, SkeletonType.Spine3, spineSideTiltAngleReverse);
				
				break;
			case HitDataCounterType.ShoulderTiltAngle:
				
				bool shoulderTiltAngleReverse = !swingData.userInfo.userBaseInfo.grasp_ClubeStyle;
				
				
				
				
				// The arm line always runs RightArm→LeftArm, with no side swap. Only its sign
				// follows the flag.
				values = getBoneLineTiltAngleValues (swingData, SkeletonType.RightArm, SkeletonType.LeftArm, shoulderTiltAngleReverse);
				
				break;
			
			case HitDataCounterType.XFactor:
				
				// Recursive calls compute and cache both turn series first. They come back already
				// smoothed, and this XFactor result is smoothed again at the end.
				float[] spinevalues = GetCounterStore (HitDataCounterType.Spine3TurnAngle);
				float[] hipvalues = GetCounterStore (HitDataCounterType.HipTurnAngle);
				
				values = new float[spinevalues.Length];
				for (int i=0; i<values.Length; i++) {
					// Both series come from the same swing and so have the same length. The
					// difference is the trunk's turn minus the hips' turn in each frame.
					values [i] = spinevalues [i] - hipvalues [i];
				}
				break;
			case HitDataCounterType.LeadArmAdduction:
				values = LeadArmAdduction (swingData);
				break;
			case HitDataCounterType.LeadWristSetAngle:
				values = LeadWristSetAngle (swingData);
				break;
			case HitDataCounterType.LeadElbow:
				values = LeadElbowAngle (swingData);
				break;
			case HitDataCounterType.TrailElbow:
				values = TrailElbowAngle (swingData);
				break;
			case HitDataCounterType.LeadKnee:
				values = LeadKneeAngle (swingData);
				break;
			case HitDataCounterType.TrailKnee:
				values = TrailKneeAngle (swingData);
				break;
			
			case HitDataCounterType.ClubHeadSpeed:
				
				// Club speed is the magnitude of the club entry's speed in each frame, with no
				// sign.
				values = getBoneSpeedValues (swingData, SkeletonType.Club);
				
				break;
			case HitDataCounterType.TestHeadTurnAngle:
				
				bool testheadTurnReverse = false;
				
				// The test variants mirror the regular turn and knee line counters with reverse
				// fixed to false, so their sign does not depend on grasp_ClubeStyle.
				values = getBoneDirectionRotationAngleValues (swingData, SkeletonType.Head, Vector3.right, AxisType.Y, Vector3.right, testheadTurnReverse);
				
				
				break;
			case HitDataCounterType.TestSpine3TurnAngle:
				
				
				bool testspineTurnReverse = false;
				
				values = getBoneDirectionRotationAngleValues (swingData, SkeletonType.Spine3, Vector3.right, AxisType.Y, Vector3.right, testspineTurnReverse);
				
				
				break;
			case HitDataCounterType.TestHipTurnAngle:
				
				
				bool testhipTurnReverse = false;
				
				values = getBoneDirectionRotationAngleValues (swingData, SkeletonType.Hips, Vector3.right, AxisType.Y, Vector3.right, testhipTurnReverse);
				
				
				
				break;
			case HitDataCounterType.TestKneeLineAngle:
				
				
				bool testkneeLineReverse = false;
				

				// Unlike the regular KneeLineAngle, this line always runs LeftLeg→RightLeg from
				// world right.
				values = getBonePositionLineRotationAngleValues (swingData, SkeletonType.LeftLeg, SkeletonType.RightLeg, AxisType.Y, Vector3.right, testkneeLineReverse);
				
				
				break;
			default:
				// Unhandled counter types get a zero array with one entry per frame, so callers
				// still receive a series of the expected length.
				values = new float[swingData.hitData.Count];
				break;
				
		} 
		// Every newly computed series is smoothed before it is cached. The cached array is the one
		// returned, so a caller that changes its contents changes what later calls receive.
		values = FloatSmoothArray.SmoothFloatArray (values);
		dataStore.Add (type, values);
		return values;
	}
	
	/// <summary>
	/// Interpolation the specified values and interval.
	/// </summary>
	/// <param name="values">Values.</param>
	/// <param name="interval">Interval.</param>
	public static float[] Interpolation(float[] values, int interval)
	{
		// Null input or fewer than two values come back as the same reference, not a copy.
		if (values == null || values.Length < 2) {
			return values;
		}
		
		// Each gap between neighbouring values gains interval-1 points, so n values become
		// (n-1)·interval+1. A negative interval makes the List constructor throw
		// ArgumentOutOfRangeException for the capacity.
		IList<float> temp = new List<float>(values.Length * interval);
		for (int i = 0; i < values.Length; i++) {
			temp.Add(values[i]);
			
			if (i == values.Length - 1) {
				break;
			}
			
			for (int j = 0; j < interval - 1; j++) {
				// Before value i is added the list holds i·interval entries, so temp[i·interval +
				// j] is the previous point in the current gap. Example: values 0 and 10 with
				// interval 5 give 0,2,4,6,8,10. An interval of 0 or 1 adds nothing and just copies
				// the values.
				temp.Add(temp[i * interval + j] + (values[i + 1] - values[i]) / interval);
			}
		}
		
		return System.Linq.Enumerable.ToArray(temp);
	}

	public void Clear ()
	{
		// Empties the cache, so the next GetCounterStore call for each type recomputes and smooths
		// its series from the stored swing again.
		dataStore.Clear ();
	}

}
