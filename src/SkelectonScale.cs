/*
 * Fits a character skeleton to body measurements by giving each bone a uniform local scale equal
 * to its measured length divided by a configured reference length. SetScale first clears bone
 * scales, then works out every ratio, writes each one to the bones looked up by type, and finally
 * raises the hips to leg height and moves the mass-centre object onto them. Unity multiplies local
 * scales down the transform hierarchy, so each ratio is divided by the scales already applied to
 * its ancestors. Reset returns the root to the origin and every bone to unit scale.
 */
using System;
using zalroVex.Data;
using Client;
using Client.Utils;
using Vectrosity;
using UnityEngine;

public class SkelectonScale
{
    public static void SetScale(People _people, BodyInfo _bodyInfo)
    {
        // Returns without changing anything when either argument is null.
        if (_people == null)
        {
            return;
        }
        if (_bodyInfo == null)
        {
            return;
        }

        // Every listed bone goes back to unit scale first, so bones not set below end up unscaled,
        // while transforms named "Iron" or "Wood" keep whatever scale they already had.
        foreach (Transform t in _people.SkeletonList)
        {
            if (t.name.Equals("Iron") || t.name.Equals("Wood"))
            {
                continue;
            }
            t.localScale = Vector3.one;
        }
        // These are the reference lengths from the config, and each measurement below is divided
        // by its counterpart here, so a zero reference gives an infinite ratio.
        float headLength = SkeletonLenghtConfig.HeadLength;
        float neckLength = SkeletonLenghtConfig.NeckLength;
        float bodyLength = SkeletonLenghtConfig.BodyLength;
        float shoulderWidth = SkeletonLenghtConfig.ShoulderWidth;
        float upperArmLength = SkeletonLenghtConfig.UpperAramLength;
        float forAarmLength = SkeletonLenghtConfig.ForAarmLength;
        float plamLength = SkeletonLenghtConfig.PlamLength;
        float hipWidth = SkeletonLenghtConfig.HipWidth;
        float upperlegLength = SkeletonLenghtConfig.UpperlegLength;
        float lowerLegLength = SkeletonLenghtConfig.LowerLegLength;
        float hellHeight = SkeletonLenghtConfig.HellHeight;
        float footLength = SkeletonLenghtConfig.FootLength;

        float head = _bodyInfo.head;
        float neck = _bodyInfo.neck;
        float body = _bodyInfo.body;
        float shoulder = _bodyInfo.shoulderWidth;
        float upperArm = _bodyInfo.upperArm;
        float foreArm = _bodyInfo.foreArm;
        float palm = _bodyInfo.palm;
        float hip = _bodyInfo.hipWidth;
        float upperLeg = _bodyInfo.upperLeg;
        float lowerLeg = _bodyInfo.lowerLeg;
        float heelHeight = _bodyInfo.heelHeight;
        float footLen = _bodyInfo.footLength;
        // Each ratio divides out its ancestors' ratios. For example, hip 30 over reference 25
        // gives hipScale 1.2, and upper leg 48 over reference 40 is 1.2, which divided by 1.2
        // gives 1.0, so the thigh's combined scale of 1.2 × 1.0 still equals 48/40. A zero
        // measurement makes its own ratio zero and every ratio that divides by it infinite.
        float hipScale = hip / hipWidth;
        float upperLegScale = upperLeg / upperlegLength / hipScale;
        float lowerLegScale = lowerLeg / lowerLegLength / upperLegScale / hipScale;
        float hellHeightScale = heelHeight / hellHeight / lowerLegScale / upperLegScale / hipScale;
        // Foot length and heel height divide by the same three ancestor ratios, because both apply
        // to the same foot bone.
        float footLenScale = footLen / footLength / lowerLegScale / upperLegScale / hipScale;

        float bodyScale = body / bodyLength / hipScale;
        // The three upper spine bones stay at unit scale and add nothing to the chain, so the
        // shoulder, neck and head ratios divide only by bodyScale and hipScale.
        float Spine1Scale = 1.0f;
        float Spine2Scale = 1.0f;
        float Spine3Scale = 1.0f;
        float shoulderWithScale = shoulder / shoulderWidth / bodyScale / hipScale;
        float upperArmScale = upperArm / upperArmLength / shoulderWithScale / bodyScale / hipScale;
        float foreArmScale = foreArm / forAarmLength / upperArmScale / shoulderWithScale / bodyScale / hipScale;
        float palmScale = palm / plamLength / foreArmScale / upperArmScale / shoulderWithScale / bodyScale / hipScale;

        float neckScale = neck / neckLength / bodyScale / hipScale;
        float headScale = head / headLength / neckScale / bodyScale / hipScale;

        Transform t_hip = _people.GetSkeletonListByType(SkeletonType.Hips);
        if (t_hip != null)
            t_hip.localScale = Vector3.one * hipScale;

        // This lookup uses the same Hips type as the one above, so it returns the same bone and
        // sets the same scale again, and the mass-centre step at the end reads its position from
        // this variable.
        Transform t_leftlhip = _people.GetSkeletonListByType(SkeletonType.Hips);
        if (t_leftlhip != null)
            t_leftlhip.localScale = Vector3.one * hipScale;

        Transform t_leftUpLeg = _people.GetSkeletonListByType(SkeletonType.LeftUpLeg);
        if (t_leftUpLeg != null)
            t_leftUpLeg.localScale = Vector3.one * upperLegScale;

        Transform t_rightUpLeg = _people.GetSkeletonListByType(SkeletonType.RightUpLeg);
        if (t_rightUpLeg != null)
            t_rightUpLeg.localScale = Vector3.one * upperLegScale;

        Transform t_lowerLeftUpLeg = _people.GetSkeletonListByType(SkeletonType.LeftLeg);
        if (t_lowerLeftUpLeg != null)
            t_lowerLeftUpLeg.localScale = Vector3.one * lowerLegScale;

        Transform t_lowerRightUpLeg = _people.GetSkeletonListByType(SkeletonType.RightLeg);
        if (t_lowerRightUpLeg != null)
            t_lowerRightUpLeg.localScale = Vector3.one * lowerLegScale;

        // Feet scale unevenly, with x and z following foot length and y following heel height.
        Transform t_leftFootScale = _people.GetSkeletonListByType(SkeletonType.LeftFoot);
        if (t_leftFootScale != null)
            t_leftFootScale.localScale = new Vector3(footLenScale, hellHeightScale, footLenScale);

        Transform t_rightFootScale = _people.GetSkeletonListByType(SkeletonType.RightFoot);
        if (t_rightFootScale != null)
            t_rightFootScale.localScale = new Vector3(footLenScale, hellHeightScale, footLenScale);

        Transform t_leftShoulderScale = _people.GetSkeletonListByType(SkeletonType.LeftShoulder);
        if (t_leftShoulderScale != null)
            t_leftShoulderScale.localScale = Vector3.one * shoulderWithScale;

        Transform t_rightShoulderScale = _people.GetSkeletonListByType(SkeletonType.RightShoulder);
        if (t_rightShoulderScale != null)
            t_rightShoulderScale.localScale = Vector3.one * shoulderWithScale;

        Transform t_leftArmScale = _people.GetSkeletonListByType(SkeletonType.LeftArm);
        if (t_leftArmScale != null)
            t_leftArmScale.localScale = Vector3.one * upperArmScale;

        Transform t_rightArmScale = _people.GetSkeletonListByType(SkeletonType.RightArm);
        if (t_rightArmScale != null)
            t_rightArmScale.localScale = Vector3.one * upperArmScale;

        Transform t_leftForeArmScale = _people.GetSkeletonListByType(SkeletonType.LeftForeArm);
        if (t_leftForeArmScale != null)
            t_leftForeArmScale.localScale = Vector3.one * foreArmScale;

        Transform t_rightForeArmScale = _people.GetSkeletonListByType(SkeletonType.RightForeArm);
        if (t_rightForeArmScale != null)
            t_rightForeArmScale.localScale = Vector3.one * foreArmScale;

        Transform t_leftHandScale = _people.GetSkeletonListByType(SkeletonType.LeftHand);
        if (t_leftHandScale != null)
            t_leftHandScale.localScale = Vector3.one * palmScale;

        Transform t_rightHandScale = _people.GetSkeletonListByType(SkeletonType.RightHand);
        if (t_rightHandScale != null)
            t_rightHandScale.localScale = Vector3.one * palmScale;

        Transform t_headScale = _people.GetSkeletonListByType(SkeletonType.Head);
        if (t_headScale != null)
            t_headScale.localScale = Vector3.one * headScale;

        Transform t_neckScale = _people.GetSkeletonListByType(SkeletonType.Neck);
        if (t_neckScale != null)
            t_neckScale.localScale = Vector3.one * neckScale;

        Transform t_spine3Scale = _people.GetSkeletonListByType(SkeletonType.Spine3);
        if (t_spine3Scale != null)
            t_spine3Scale.localScale = Vector3.one * Spine3Scale;

        Transform t_spine2Scale = _people.GetSkeletonListByType(SkeletonType.Spine2);
        if (t_spine2Scale != null)
            t_spine2Scale.localScale = Vector3.one * Spine2Scale;

        Transform t_spine1Scale = _people.GetSkeletonListByType(SkeletonType.Spine1);
        if (t_spine1Scale != null)
            t_spine1Scale.localScale = Vector3.one * Spine1Scale;

        // The base spine bone carries the whole torso ratio, which the unit-scaled upper spine
        // bones pass on unchanged to the shoulders and neck.
        Transform t_spineScale = _people.GetSkeletonListByType(SkeletonType.Spine);
        if (t_spineScale != null)
            t_spineScale.localScale = Vector3.one * bodyScale;
        // Hip height is the upper leg, lower leg and heel measurements added together and divided
        // by 100, so 48 + 45 + 5 = 98 places the hips 0.98 above their parent.
        float upperAransformPos = _bodyInfo.upperLeg + _bodyInfo.lowerLeg + _bodyInfo.heelHeight;
        Transform t_HipScale = _people.GetSkeletonListByType(SkeletonType.Hips);
        t_HipScale.localPosition = new Vector3(0, upperAransformPos / 100.0f, 0f);
        // This runs after the hips are repositioned, so the mass-centre object lands on the hips'
        // new world position and not their old one.
        _people.MassCenterObj.transform.position = t_leftlhip.transform.position;
    }

    public static void Reset(People _people)
    {
        if (_people == null)
        {
            return;
        }
        // Unlike SetScale, this resets every bone, including those named "Iron" and "Wood", and
        // also moves the root back to the origin.
        _people.Parents.position = Vector3.zero;
        foreach (Transform t in _people.SkeletonList)
        {
            t.localScale = Vector3.one;
        }
    }
}
