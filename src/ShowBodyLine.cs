/*
 * Creates body-line components for a People instance and drives them every frame from LateUpdate,
 * and also switches the People's transparent head cube and five transparent plane objects on or
 * off. The public isShow fields are display switches; init passes this component to each line it
 * creates, and SetAllLines sets most of the switches together. SetFreezeAvatar rebuilds the line
 * list from child components and tells each line to freeze. While frozen, LateUpdate only
 * refreshes labels and leaves the planes and the head cube as they were. Visibility of the cube
 * and planes also depends on the MainUIContext singleton's page and open-data type and on the
 * People's current swing club data.
 */
using System.Collections.Generic;
using zalroVex.ThreeD;
using UnityEngine;

public class ShowBodyLine : MonoBehaviour
{
    /// <summary>
    /// Display switches; all of them start false except isShowShoulderLine and
    /// isShowTestBackSwingRightHandLine below.
    /// </summary>
    public bool isShowHipLine;
    public bool isShowKneesLine;
    public bool isShowArmsLine;
    public bool isShowArmsForeLine;
    public bool isShowRibcageLine;
    public bool isShowUpLegCenterLine;
    public bool isShowForwardTiltLine;
    public bool isShowSideTitle;
    public bool isShowLeadWrist;
    public bool isShowLeadArmAdduction;
    public bool isShowHeadLine;
    public bool isShowHipSideTiltLine;
    public bool isShowRibcageSideTiltLine;
    public bool isShowShoulderTiltLine;
    public bool isShowShoulderLine = true;
    public bool isShowTestBackSwingRightHandLine = true;

    /// <summary>
    /// LeadElbowAngle
    /// </summary>
    public bool isShowLeadElbowAngle;
    /// <summary>
    /// TrailElbowAngle
    /// </summary>
    public bool isShowTrailElbowAngle;
    /// <summary>
    /// LeadKneeAnlge
    /// </summary>
    public bool isShowLeadKneeAnlge;
    /// <summary>
    /// TrailKneeAnlge
    /// </summary>
    public bool isShowTrailKneeAnlge;
    /// <summary>
    /// RibcageForwardTiltLine
    /// </summary>
    public bool isShowRibcageForwardTiltLine;
    /// <summary>
    /// HipForwardTiltLine
    /// </summary>
    public bool isShowHipForwardTiltLine;
    /// <summary>
    /// HeadTransparentCube
    /// </summary>
    public bool isShowHeadTransparentCube;
    /// <summary>
    /// TushPlane
    /// </summary>
    public bool isShowTushPlane;
    /// <summary>
    /// ShaftPlane
    /// </summary>
    public bool isShowShaftPlane;
    /// <summary>
    /// ElbowPlane
    /// </summary>
    public bool isShowElbowPlane;
    /// <summary>
    /// SquaredShoulderPlane
    /// </summary>
    public bool isShowSquaredShoulderPlane;
    /// <summary>
    /// TurnedShoulderPlane
    /// </summary>
    public bool isShowTurnedShoulderPlane;

    /// <summary>
    /// Set by init; LateUpdate and RenderBodyPlane dereference it on every unfrozen frame, so init
    /// must run before the first such frame.
    /// </summary>
    public People people;
    private bool isFreezeAvatar = false;

    /// <summary>
    /// Holds the lines in the order they are refreshed; init fills it, and SetFreezeAvatar replaces
    /// its contents wholesale.
    /// </summary>
    private List<BaseBodyLine> _lineList = new List<BaseBodyLine>();

    /// <summary>
    /// Whatever init added is discarded and replaced by the BaseBodyLine components found under
    /// this object right now. The parameterless GetComponentsInChildren skips inactive children, so
    /// lines on those children get no SetFreeze call and drop out of later refreshes. The same
    /// rebuild happens whether state is true or false.
    /// </summary>
    public void SetFreezeAvatar(bool state)
    {
        if (_lineList != null)
        {
            _lineList.Clear();
        }

        BaseBodyLine[] lines = GetComponentsInChildren<BaseBodyLine>();
        if (lines != null && lines.Length > 0)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i].SetFreeze(state);
                _lineList.Add(lines[i]);
            }
        }
        isFreezeAvatar = state;
    }

    /// <summary>
    /// 设置模型显示画线
    /// </summary>
    /// <param name="isShow"></param>
    public void SetAllLines(bool isShow)
    {
        // Covers 22 switches, including the head cube. It leaves out
        // isShowTestBackSwingRightHandLine and the five plane switches, which keep their values.
        this.isShowShoulderLine = isShow;
        this.isShowHipLine = isShow;
        this.isShowKneesLine = isShow;
        this.isShowArmsLine = isShow;
        this.isShowArmsForeLine = isShow;
        this.isShowRibcageLine = isShow;
        this.isShowUpLegCenterLine = isShow;
        this.isShowForwardTiltLine = isShow;
        this.isShowSideTitle = isShow;
        this.isShowLeadWrist = isShow;
        this.isShowLeadArmAdduction = isShow;
        this.isShowHeadLine = isShow;
        this.isShowHipSideTiltLine = isShow;
        this.isShowRibcageSideTiltLine = isShow;
        this.isShowShoulderTiltLine = isShow;
        this.isShowLeadElbowAngle = isShow;
        this.isShowTrailElbowAngle = isShow;
        this.isShowLeadKneeAnlge = isShow;
        this.isShowTrailKneeAnlge = isShow;
        this.isShowRibcageForwardTiltLine = isShow;
        this.isShowHipForwardTiltLine = isShow;
        this.isShowHeadTransparentCube = isShow;
    }

    /// <summary>
    /// Appends 22 lines without clearing the list, so a second call adds another full set and every
    /// frame would then refresh both sets.
    /// </summary>
    public void init(People _people)
    {
        people = _people;

        // Each line is built from the same People and this component; the order here is the order
        // in which Refresh and FreezeLabel visit them.
        _lineList.Add(BodyLineUtils.CreateBodyLine<KneesLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<UpLegCenterLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<HipLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<ShoulderLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<RibcageLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<HeadLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<ForwardTiltLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<HipForwardLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<RibcageForwardTiltLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<SideTiltLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<HipSideTiltLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<RibcageSideTiltLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<ShoulderTiltLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<LeadWrist>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<LeadArmAdduction>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<LeadElbow>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<TrailElbow>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<LeadKneeAngle>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<TrailKneeAngle>(_people, this));

        _lineList.Add(BodyLineUtils.CreateBodyLine<SwingHandLineRightHandLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<ArmsLine>(_people, this));
        _lineList.Add(BodyLineUtils.CreateBodyLine<ForeArmsLine>(_people, this));
    }

    /// <summary>
    /// LateUpdate runs after every Update in the frame, so the lines see any values that other
    /// components set during Update this frame.
    /// </summary>
    void LateUpdate()
    {
        if (isFreezeAvatar)
        {
            RefreshFreezeLabel();
            return;
        }

        RefreshLine();

        RenderBodyPlane();
        // This is the same UI-state test RenderBodyPlane uses, so the head cube and the planes are
        // hidden together in those states.
        if (Client.Utils.MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Swing ||
            Client.Utils.MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.CurrentOpenDataType == zalroVex.UI.Pad.OpenDataType.Screens ||
            Client.Utils.MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.CurrentOpenDataType == zalroVex.UI.Pad.OpenDataType.Blank)
        {
            people.HeadCubeTransparent.SetActive(false);
        }
        else if (people.CurrentSwingClubData != null && people.CurrentSwingClubData.modelType == Client.Utils.EnumModelType.KinematicSequence || people.CurrentSwingClubData == null)
        {
            // && binds tighter than ||, so the condition reads (data present and
            // KinematicSequence) or data null. The null test on the left keeps modelType from
            // being read on a null object.
            people.HeadCubeTransparent.SetActive(false);
        }
        else
        {
            // Reached only outside those UI states, with club data present and a model type other
            // than KinematicSequence.
            people.HeadCubeTransparent.SetActive(isShowHeadTransparentCube);
        }

    }

    private void RefreshLine()
    {
        if (_lineList == null || _lineList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < _lineList.Count; i++)
        {
            _lineList[i].Refresh();
        }
    }

    /// <summary>
    /// Used instead of RefreshLine while frozen, so the lines only update their labels.
    /// </summary>
    private void RefreshFreezeLabel()
    {
        if (_lineList == null || _lineList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < _lineList.Count; i++)
        {
            _lineList[i].FreezeLabel();
        }
    }

    /// <summary>
    /// Unlike the head cube, the planes are not hidden for KinematicSequence; once club data is
    /// present they follow their own switches.
    /// </summary>
    private void RenderBodyPlane()
    {
        if (Client.Utils.MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Swing ||
            Client.Utils.MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.CurrentOpenDataType == zalroVex.UI.Pad.OpenDataType.Screens ||
            Client.Utils.MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.CurrentOpenDataType == zalroVex.UI.Pad.OpenDataType.Blank)
        {
            people.TushPlaneTransparent.SetActive(false);
            people.ShaftPlaneTransparent.SetActive(false);
            people.ElbowPlaneTransparent.SetActive(false);
            people.SquaredShoulderPlaneTransparent.SetActive(false);
            people.TurnedShoulderPlaneTransparent.SetActive(false);
        }
        else if (people.CurrentSwingClubData == null)
        {
            people.TushPlaneTransparent.SetActive(false);
            people.ShaftPlaneTransparent.SetActive(false);
            people.ElbowPlaneTransparent.SetActive(false);
            people.SquaredShoulderPlaneTransparent.SetActive(false);
            people.TurnedShoulderPlaneTransparent.SetActive(false);
        }
        else
        {
            people.TushPlaneTransparent.SetActive(isShowTushPlane);
            people.ShaftPlaneTransparent.SetActive(isShowShaftPlane);
            people.ElbowPlaneTransparent.SetActive(isShowElbowPlane);
            people.SquaredShoulderPlaneTransparent.SetActive(isShowSquaredShoulderPlane);
            people.TurnedShoulderPlaneTransparent.SetActive(isShowTurnedShoulderPlane);
        }

    }
}
