/*
 * Draws the lead-arm elbow angle for one person's skeleton: two line markers along the upper arm
 * and forearm, a curved surface sweeping the angle between them, and a numeric label near the
 * forearm. Init creates these pieces once as children of this object. Refresh then places the
 * lines and surface from the current skeleton, and after that updates the label. The lead side
 * follows the club-grip flag in the user's info: left-side bones are used when it is true, and
 * mirrored right-side bones otherwise. Drawing is suppressed during live recording on the Swing
 * page with Swing data open, and also when no hit data exists; during training playback the live
 * angle is also fed to the train model.
 */
using Client.Effect;
using Client.Utils;
using Com.Torvafen.ZalroVexPro.Model;
using zalroVex.Data;
using zalroVex.UI.Pad;
using System;
using System.Linq;
using UnityEngine;

namespace zalroVex.ThreeD
{
  /// <summary>
  /// 铅领肘关节绘制，激活状态/激活主动镜像状态
  /// </summary>
  public class LeadElbow : BaseBodyLine
  {
    /// <summary>
    /// 左小臂臂弯角度显示
    /// </summary>
    public GameObject LeadElbowAngleLabel;

    /// <summary>
    /// 左前臂显示
    /// </summary>
    public GameObject LeadForearmLineObj;


    /// <summary>
    /// 左上臂显示
    /// </summary>
    public GameObject LeadArmLineObj;

    /// <summary>
    /// 左小臂臂弯角度曲面
    /// </summary>
    public SurfaceModel leadElbowAngleModel;

    /// <summary>
    /// 左前臂角度误差数值
    /// </summary>
    public ThreeDNumberItem numberItem;

    /// <summary>
    /// 当前的角度
    /// </summary>
    private float currentAngle = 0.0f;

    /// <summary>
    /// 初始化 
    /// </summary>
    public override void Init(People _people, ShowBodyLine _showBodyLine)
    {
      // Each piece below is created only while its field is still null, so a repeated Init reuses
      // the existing objects.
      base.Init(_people, _showBodyLine);

      if (LeadElbowAngleLabel == null)
      {
        // The label is cloned under this transform, and numberItem caches its ThreeDNumberItem,
        // which RefreshLabel later uses for text and color.
        LeadElbowAngleLabel = BodyLineUtils.CloneNumber(this.transform,_people.IsMain);//克隆
        numberItem = LeadElbowAngleLabel.GetComponent<ThreeDNumberItem>();

      }
      if (LeadForearmLineObj == null)
      {
        // Forearm marker line, parented to this object.
        LeadForearmLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
        Common.AddChild(this.transform, LeadForearmLineObj.transform);

        Transform[] lineChildTrans = LeadForearmLineObj.GetComponentsInChildren<Transform>();
        foreach (Transform tran in lineChildTrans)
        {
          // Every child transform gets the layer, not only the root: 10 for the main person and 9
          // otherwise.
          tran.gameObject.layer = this.people.IsMain ? 10 : 9;
        }
      }
      if (LeadArmLineObj == null)
      {
        // The upper-arm marker uses the same prefab and the same layer rule as the forearm line.
        LeadArmLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
        Common.AddChild(this.transform, LeadArmLineObj.transform);

        Transform[] lineChildTrans = LeadArmLineObj.GetComponentsInChildren<Transform>();
        foreach (Transform tran in lineChildTrans)
        {
          tran.gameObject.layer = this.people.IsMain ? 10 : 9;
        }
      }
      if (leadElbowAngleModel == null)
      {
        GameObject go = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_SURFACE);
        Common.AddChild(this.transform, go.transform);
        leadElbowAngleModel = Common.GetComponet<SurfaceModel>(go);

        Transform[] surfaceChildTransforms = go.GetComponentsInChildren<Transform>();
        foreach (Transform tran in surfaceChildTransforms)
        {
          tran.gameObject.layer = this.people.IsMain ? 10 : 9;
        }
        // The surface is initialised once here; RenderLeadElbowAngle afterwards only calls
        // SetAngle on it.
        leadElbowAngleModel.init();
      }

    }

    public override void SetVis(bool state)
    {
      // Toggles all four display pieces together, so it relies on Init having created them first.
      BodyLineUtils.SetGameObjectVis(LeadElbowAngleLabel, state);
      BodyLineUtils.SetGameObjectVis(LeadForearmLineObj, state);
      BodyLineUtils.SetGameObjectVis(LeadArmLineObj.gameObject, state);
      BodyLineUtils.SetGameObjectVis(leadElbowAngleModel.gameObject, state);

    }

    public override void Refresh()
    {
      //铅领肘直线及曲面更新 
      RenderLeadElbowAngle(this.people.CurrentHitData);
      //铅领肘关节右上角数值更新 
      RefreashLeadElbowAngleLabel();
    }

    /// <summary>
    /// 铅领肘激活态绘制 hitData不为空时使用骨骼数据绘制，为空时隐藏
    /// </summary>
    public void RenderLeadElbowAngle(HitData hitData)
    {
      // isRefack decides whether skeleton-driven drawing happens. It is false during live
      // recording on the Swing page with Swing data open; otherwise it is true only when hitData
      // is non-null.
      bool isRefack = false;
      if ((this.people.playerState == PlayerState.Recording)
        && (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
        && ((MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing))) {
        isRefack = false;
      } else if (hitData != null) {
        isRefack = true;
      }



      if (this.showBodyLine.isShowLeadElbowAngle)
      {
        if (isRefack)   //倒放数据
        {

          // True selects left-side bones; false mirrors everything onto right-side bones, with the
          // left and right local axes swapped.
          bool isLeft = this.people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
          //铅领肘前臂/上臂线更新
          Transform tran = isLeft ? this.people.GetSkeleton(SkeletonType.LeftForeArm) : this.people.GetSkeleton(SkeletonType.RightForeArm);
          // Anchor point 0.04 units along the forearm bone's local up axis from its position; both
          // lines and the surface start here.
          Vector3 endV0 = tran.position + (tran.rotation * Vector3.up).normalized * 0.04f;
          // Forearm direction is the bone's local left axis on the left side and its local right
          // axis on the right side.
          Vector3 startDir0 = isLeft ? (this.people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.left) : (this.people.GetSkeleton(SkeletonType.RightForeArm).rotation * Vector3.right);

          Transform tran1 = isLeft ? this.people.GetSkeleton(SkeletonType.LeftArm) : this.people.GetSkeleton(SkeletonType.RightArm);
          Vector3 endV01 = tran1.position + (tran1.rotation * Vector3.up).normalized * 0.04f;
          // The upper-arm direction uses the opposite local axis of the upper-arm bone: right on
          // the left side, left on the right side.
          Vector3 startDir01 = isLeft ? (this.people.GetSkeleton(SkeletonType.LeftArm).rotation * Vector3.right) : (this.people.GetSkeleton(SkeletonType.RightArm).rotation * Vector3.left);


          if (LeadForearmLineObj != null)
          {
            if (!LeadForearmLineObj.activeSelf)
              LeadForearmLineObj.SetActive(true);

            // FromToRotation turns the prefab's up axis onto the bone direction. The line is then
            // placed at the anchor and scaled to 0.6 on its y axis.
            LeadForearmLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, startDir0.normalized);
            LeadForearmLineObj.transform.position = endV0;
            LeadForearmLineObj.transform.localScale = new Vector3(1.0f, 0.6f, 1.0f);
            BodyLineUtils.SetBodyLineColor(LeadForearmLineObj, TrainObjectState.LeadElbow);
          }
          if (LeadArmLineObj != null)
          {
            if (!LeadArmLineObj.activeSelf)
              LeadArmLineObj.SetActive(true);

            LeadArmLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, startDir01.normalized);
            // Placed at endV0, the same anchor as the forearm line, so both lines start from one
            // point.
            LeadArmLineObj.transform.position = endV0;
            LeadArmLineObj.transform.localScale = new Vector3(1.0f, 0.6f, 1.0f);
            BodyLineUtils.SetBodyLineColor(LeadArmLineObj, TrainObjectState.LeadElbow);
          }
          if (leadElbowAngleModel != null)
          {
            if (!leadElbowAngleModel.gameObject.activeSelf)
              leadElbowAngleModel.gameObject.SetActive(true);

            // The surface looks along the reversed forearm direction, with its up axis normal to
            // the plane of both directions. Vector3.Angle gives 0 to 180 degrees; for example,
            // perpendicular directions give 90.
            Quaternion q0 = Quaternion.LookRotation(-startDir0, Vector3.Cross(startDir0, startDir01));
            float angle0 = Vector3.Angle(startDir0, startDir01);
            leadElbowAngleModel.SetAngle(endV0, q0, 0.2f, angle0);
            BodyLineUtils.SetSurfaceColor(leadElbowAngleModel, TrainObjectState.LeadElbow);
          }

        }
        else
        {
          // With the toggle on but nothing to draw, the pieces are switched off through
          // SetActiveDown.
          BodyLineUtils.SetActiveDown(LeadForearmLineObj);
          BodyLineUtils.SetActiveDown(LeadArmLineObj);
          if (leadElbowAngleModel != null)
          {
            BodyLineUtils.SetActiveDown(leadElbowAngleModel.gameObject);
          }
        }
      }
      else
      {
        // With the toggle off, each piece is deactivated directly, and activeSelf is checked
        // first.
        if (LeadForearmLineObj != null && LeadForearmLineObj.activeSelf)
          LeadForearmLineObj.SetActive(false);

        if (LeadArmLineObj != null && LeadArmLineObj.activeSelf)
          LeadArmLineObj.SetActive(false);

        if (leadElbowAngleModel != null && leadElbowAngleModel.gameObject.activeSelf)
          leadElbowAngleModel.gameObject.SetActive(false);
      }
    }


    /// <summary>
    /// 铅领肘右上角label数值更新
    /// </summary>
    private void RefreashLeadElbowAngleLabel()
    {
      // The LeadEblowAngle type is what routes RefreshLabel into its elbow branch; the toggle
      // comes from the person's bodyLine.
      RefreshLabel(this.people.bodyLine.isShowLeadElbowAngle, SkeletonType.Spine, SkeletonType.Spine3, LeadElbowAngleLabel, BodyLineType.LeadEblowAngle);
    }

    /// <summary>
    /// 关节右上角label数值更新 
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="type1"></param>
    /// <param name="type2"></param>
    /// <param name="lineLabel"></param>
    /// <param name="bodyLine"></param>
    private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, BodyLineType bodyLine = BodyLineType.None)
    {
      if (isShow)
      {
        // With no hit data, or during live recording on the Swing page with Swing data open, the
        // label is hidden and the method stops, matching the cases where the lines are not drawn.
        if (people.CurrentHitData == null || (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)))
        {
          if (lineLabel != null)
            lineLabel.gameObject.SetActive(false);
          return;
        }


        bool isLeft = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
        // isShow2 marks the states that show the live skeleton angle: ReadyToRecord, or recording
        // on the Swing page with Screens or Blank data.
        bool isShow2 = people.playerState == PlayerState.ReadyToRecord || (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)) ? true : false;
        //找数值
        if (lineLabel == null)
        {
          var prefab = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
          if (prefab != null)
          {
          }
        }
        else
        {
          int hit = 1; //左右击球
          if (!isLeft)
          {
            hit = -1;
          }

          if (bodyLine == BodyLineType.LeadEblowAngle)    //左/右肘
          {
            // The live branch also covers Train data while recording on the Swing page. Swing data
            // cannot reach this point because of the early return above.
            if (isShow2 || (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && (
              MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens
              || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank
              || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train)))
            {
              if (!lineLabel.gameObject.activeSelf)
                lineLabel.gameObject.SetActive(true);

              if (isLeft)
              {

                Vector3 startV0 = this.people.GetSkeleton(SkeletonType.LeftForeArm).position;
                Vector3 startDir0 = this.people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.right;

                // Position and direction are saved in the inherited fields so that FreezeLabel can
                // re-place the label later without reading the skeleton.
                currentLabelWorldPositon = startV0;
                currentLabelDirection = startDir0;
                // The label position is computed from the forearm position along the forearm's
                // local right axis, with 0f and 0.15f as the remaining arguments.
                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(startV0, startDir0, 0f, 0.15f), lineLabel);


                Quaternion q0 = this.people.GetSkeleton(SkeletonType.LeftArm).rotation;
                Vector3 dir0 = q0 * Vector3.right;
                Quaternion q1 = this.people.GetSkeleton(SkeletonType.LeftForeArm).rotation;
                Vector3 dir1 = q1 * (Vector3.left);

                // Uses the same pair of axes as the surface in RenderLeadElbowAngle, so the number
                // matches the drawn sweep. F0 rounds to a whole number; for example, 87.6 is shown
                // as 88.
                currentAngle = Vector3.Angle(dir0, dir1);

                string angle = "";
                angle = string.Format("{0:F0}", currentAngle);
                lineLabel.GetComponent<ThreeDNumberItem>().RefreshText(angle);
              }
              else
              {
                Vector3 startV0 = this.people.GetSkeleton(SkeletonType.RightForeArm).position;
                // Right-side mirror: the forearm's left axis places the label, and the upper-arm
                // left and forearm right axes give the angle.
                Vector3 startDir0 = this.people.GetSkeleton(SkeletonType.RightForeArm).rotation * Vector3.left;

                currentLabelWorldPositon = startV0;
                currentLabelDirection = startDir0;
                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(startV0, startDir0, 0f, 0.15f), lineLabel);


                Quaternion q0 = this.people.GetSkeleton(SkeletonType.RightArm).rotation;
                Vector3 dir0 = q0 * Vector3.left;
                Quaternion q1 = this.people.GetSkeleton(SkeletonType.RightForeArm).rotation;
                Vector3 dir1 = q1 * (Vector3.right);
                currentAngle = Vector3.Angle(dir0, dir1);
                string angle = "";
                angle = string.Format("{0:F0}", currentAngle);
                lineLabel.GetComponent<ThreeDNumberItem>().RefreshText(angle);
              }

              // Only during training playback with LeadElbow among the trained items is the angle
              // checked for an out-of-range alert and passed to the train model. Otherwise the
              // number keeps its normal color.
              if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train && MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play && MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.LeadElbow))
              {
                // 挥训中告警
                BodyLineUtils.SetOutRangeAlert(currentAngle, lineLabel, TrainObjectState.LeadElbow);

                MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.LeadElbow);
              }
              else
              {
                numberItem.SetNumberNormalColor();
              }

            }
            else
            {
              // Outside the live states, the label shows a stored value instead of the current
              // skeleton angle, always in the normal color.
              if (!lineLabel.gameObject.activeSelf)
                lineLabel.gameObject.SetActive(true);
              numberItem.SetNumberNormalColor();

              // States other than recording on the Swing page read the LeadElbow value stored on
              // the person, and place the label at the lead forearm as the live branch does.
              if (!(people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing))
              {

                if (isLeft)
                {

                  Vector3 startV0 = this.people.GetSkeleton(SkeletonType.LeftForeArm).position;
                  Vector3 startDir0 = this.people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.right;

                  currentLabelWorldPositon = startV0;
                  currentLabelDirection = startDir0;
                  BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(startV0, startDir0, 0f, 0.15f), lineLabel);


                  // The stored value is not recomputed from the bones; F0 rounds it for display.
                  float value1 = people.GetStoreValue(HitDataCounterType.LeadElbow);

                  string angle = "";
                  angle = string.Format("{0:F0}", value1);
                  numberItem.RefreshText(angle);

                }
                else
                {
                  Vector3 startV0 = this.people.GetSkeleton(SkeletonType.RightForeArm).position;
                  Vector3 startDir0 = this.people.GetSkeleton(SkeletonType.RightForeArm).rotation * Vector3.left;

                  currentLabelWorldPositon = startV0;
                  currentLabelDirection = startDir0;
                  BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(startV0, startDir0, 0f, 0.15f), lineLabel);

                  float value1 = people.GetStoreValue(HitDataCounterType.LeadElbow);

                  string angle = "";
                  angle = string.Format("{0:F0}", value1);
                  numberItem.RefreshText(angle);
                }
              }
              else
              {
                if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                {
                  if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens 
                    || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                  {

                    // This branch uses left-side bones whatever the grip side.
                    Vector3 startV0 = this.people.GetSkeleton(SkeletonType.LeftForeArm).position;
                    Vector3 startDir0 = this.people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.right;

                    currentLabelWorldPositon = startV0;
                    currentLabelDirection = startDir0;
                    BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(startV0, startDir0, 0f, 0.15f), lineLabel);


                    float value1 = people.GetStoreValue(HitDataCounterType.LeadElbow);

                    string angle = "";
                    angle = string.Format("{0:F0}", value1);
                    numberItem.RefreshText(angle);
                  }
                  else
                  {
                    // Any other data type shows a literal 0 instead of an angle.
                    numberItem.RefreshText("0");
                  }

                }
                else
                {
                  numberItem.RefreshText("0");
                }                
              }
            }
          }
        }
      }
      else
      {
        // With the toggle off, the label is hidden if it is showing.
        if (lineLabel != null && lineLabel.gameObject.activeSelf)
          lineLabel.gameObject.SetActive(false);
      }
    }
    public override void FreezeLabel()
    {
      // Re-places an active label from the position and direction saved at the last refresh, using
      // the same 0.15f offset, so it stays at that spot instead of following the current skeleton.
      if (LeadElbowAngleLabel != null && LeadElbowAngleLabel.gameObject.activeSelf)
      {
        Vector3 startLabelPos = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0f, 0.15f);
        BodyLineUtils.SetLabelPoistion(startLabelPos, LeadElbowAngleLabel);
      }
    }


  }
}
