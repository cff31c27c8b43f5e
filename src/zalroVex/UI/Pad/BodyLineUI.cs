/*
 * Places angle labels for one tracked person on a UI canvas and anchors each one to that person's
 * skeleton in the 3D scene. The labels cover the shoulder, hip, knee, arm, head, ribcage and thigh
 * lines, the spine tilts, and the elbow, knee, wrist and arm-adduction joint angles. Start and
 * Update bind the component to the first or second person, with the matching camera pair and this
 * object's Canvas. Each refresh method passes a show flag, two bones and a line kind to
 * RefreshLabel, which creates the label prefab on first use, picks a world anchor with
 * CalculateLabelPosition, projects it with SetLabelPoistion and writes the text. In the ready or
 * recording-in-Screens/Blank states the angles are measured from the live skeleton, and during an
 * active training play they also go to the training model. In every other state the per-swing
 * values from GetStoreValue are shown, and the font size follows the ratio of two wowCamera
 * distances, clamped between two configured bounds.
 */
using zalroVex.Data;
using Client.Utils;
using UnityEngine;
using Com.Torvafen.ZalroVexPro.Model;
using UnityEngine.UI;
using System;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// 人员身体线条角度UI
    /// </summary>
    public class BodyLineUI : MonoBehaviour
    {
        #region VARIABLE DECLARE
        /// <summary>
        /// Radius of the training circle in world units. A mark at angle a is placed at (Radius·cos
        /// a, y, Radius·sin a) on the XZ plane, so 0° lands at x = ±1.2 depending on handedness.
        /// </summary>
        private const float Radius = 1.2f; //表示圆圈上的纵坐标点数值
        /// <summary>
        /// Person whose skeleton, hit data and stored values feed every label. Start and Update
        /// always overwrite it through init, so a value assigned in the inspector does not survive.
        /// </summary>
        public People people;
        /// <summary>
        /// Camera that SetLabelPoistion uses to turn world anchors into screen points. init sets it
        /// to Camera1 or Camera2 to match type.
        /// </summary>
        public Camera PeopleCamera;
        /// <summary>
        /// Picks the person and camera pair that init binds. People1 takes list entry 0 with
        /// Camera1 and Camera1Ctrl; any other value takes entry 1 with Camera2 and Camera2Ctrl.
        /// </summary>
        public BodyLineUIEnum type;
        /// <summary>
        /// Supplies the distance and CurrentDistance values that scale every label's font. While it
        /// is null, the font sizes are left as they are.
        /// </summary>
        public WowCamera wowCamera;

        /// <summary>
        /// Canvas on this same GameObject, read by init. Anchored positions are computed in its
        /// RectTransform space, and labels are parented to this transform, so both refer to the
        /// same rectangle.
        /// </summary>
        public Canvas _canvas;
        #endregion



        #region Test temp veriable
        /// <summary>
        /// Scratch angle shared by the live branches of RefreshLabel and RefreashUpLegCenterLabel.
        /// Every branch that reads it writes it first in the same call, so no value carries over
        /// from one label to another. It is the value handed to SetOutRangeAlert and to the
        /// training model.
        /// </summary>
        private float currentAngle;
        #endregion

        #region UI DECLARE
        /// <summary>
        /// Each label below starts null unless assigned in the inspector. The first time its
        /// refresh runs with the line enabled, it is instantiated from the IP_BODYLINEUI resource
        /// and kept for reuse; hiding only deactivates it.
        /// </summary>
        public Text TrainCircleMinLabel;//wow指定的最小值
        public Text TrainCircleMaxLabel;//wow指定的最大值
        public Text TrainCircleZeroLabel;//0度
        /// <summary>
        /// The arm this label measures depends on handedness. With grasp_ClubeStyle true the left
        /// forearm and upper arm are used; otherwise the right ones.
        /// </summary>
        public Text LeadElbowAngleLabel;//引导手的肘部角度
        /// <summary>
        /// Mirrors LeadElbowAngleLabel: the right arm when grasp_ClubeStyle is true, the left arm
        /// otherwise.
        /// </summary>
        public Text TrailElbowAngleLabel;//跟随手肘部角度
        /// <summary>
        /// Measures LeftUpLeg against LeftLeg when grasp_ClubeStyle is true, and the right leg
        /// otherwise.
        /// </summary>
        public Text LeadKneeAngleLabel;//引导手的膝盖角度 kenee is【ni:】
        /// <summary>
        /// Uses the leg opposite to LeadKneeAngleLabel's for the same handedness.
        /// </summary>
        public Text TrailKneeAngleLabel;//跟随手膝盖角度 kenee is【ni:】
        /// <summary>
        /// Has no live form: it is hidden whenever RefreshLabel is in the live (isTwist) state.
        /// </summary>
        public Text LeadWristLabel;//超手角度
        /// <summary>
        /// The live value compares the lead upper arm's axis with Spine3's axis; other states show
        /// the stored LeadArmAdduction value.
        /// </summary>
        public Text LeadArmAdductionLabel;//后展开角度
        public Text SideTiltLabel;//侧屈角度
        public Text shoulderLineLabel;//肩膀是的角度(旋转)
        public Text ribcageLabel;//躯干
        public Text hipLineLabel;//臀部
        public Text spineLineLabel;//脊柱线
        public Text kneesLineLabel;//膝盖线
        public Text armsLineLabel;//手臂线
        public Text armsForeLineLabel;//前臂
        public Text headLabel;//头
        public Text shoulderTiltLabel;//肩膀倾斜
        public Text hipSideTiltLabel;//臀部X上下旋转
        public Text hipForwardTiltLabel;//臀部Z轴前后旋转
        public Text ribcageSideTiltLabel;//躯干X上下关节旋转
        public Text ribcageForwardTiltLabel;//躯干Z轴前后倾斜
        /// <summary>
        /// Managed by RefreashUpLegCenterLabel rather than RefreshLabel, so its show, hide and
        /// creation rules differ from the other labels.
        /// </summary>
        public Text upLegCenterLabel;//大腿线
        #endregion
        #region Unity Methods

        void Awake()
        {
           
        }

        // Use this for initialization
        void Start()
        {
            // Binds the person, cameras and canvas. If that leaves people null, Update calls init
            // again on every frame until a person is found.
            init();
        }

        /// <summary>
        /// Chooses the list entry and camera pair from type, then caches the Canvas. The list is
        /// indexed directly, so it must already have an entry at index 0 or 1 when this runs. A
        /// null entry just leaves people null, and on every retry the cameras and canvas are
        /// reassigned as well.
        /// </summary>
        private void init()
        {

            if (type == BodyLineUIEnum.People1)
            {
                this.people = Client.Utils.MonoSingleton<PeopleMag>.Instance.G_PeopleList[0];

                this.PeopleCamera = Client.Utils.MonoSingleton<CameraMag>.Instance.Camera1;
                this.wowCamera = Client.Utils.MonoSingleton<CameraMag>.Instance.Camera1Ctrl;

            }
            else
            {
                this.people = Client.Utils.MonoSingleton<PeopleMag>.Instance.G_PeopleList[1];

                this.PeopleCamera = Client.Utils.MonoSingleton<CameraMag>.Instance.Camera2;
                this.wowCamera = Client.Utils.MonoSingleton<CameraMag>.Instance.Camera2Ctrl;
            }
            // Must run before any SetLabelPoistion call, because that method reads
            // _canvas.transform and _canvas.worldCamera.
            _canvas = GetComponent<Canvas>();


        }

        // Update is called once per frame
        void Update()
        {
            // This only rebinds; Update refreshes no label.
            if (people == null)
            {
                init();
            }
        }

        #endregion
        #region Private Methods
        /// <summary>
        /// 刷新Circle边界标记
        /// </summary>
        /// <param name="bShow"></param>
        private void RefreshCircleBoundaryLabel(bool bShow)
        {
            // Shows the training minimum and maximum marks on the circle when bShow is true, and
            // hides them otherwise. Creation and placement sit in separate branches, so a label
            // created on this call is only positioned and given text on the next call with bShow
            // true.
            if (bShow)
            {
                if (TrainCircleMinLabel == null)
                {
                    // When InstantiateGameObjectFromResource returns null, the label stays null
                    // and creation is tried again on the next call. The Text is then fetched from
                    // the instance with Common.GetComponet.
                    GameObject prefab = Client.Utils.MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                    if (prefab != null)
                    {
                        TrainCircleMinLabel = Common.GetComponet<Text>(prefab);
                    }
                }
                else
                {
                    if (!TrainCircleMinLabel.gameObject.activeSelf)
                    {
                        TrainCircleMinLabel.gameObject.SetActive(true);
                    }
                    // float.Parse uses the current culture and throws if
                    // TrainActionView.strMinData is null or not a number. That string must
                    // therefore hold a valid number before the marks are shown.
                    float value = float.Parse(TrainActionView.strMinData);
                    float rad_=0;
                    // Mirrors the mark for the other handedness: -180 - v keeps the sine and flips
                    // the cosine, so only x changes sign. With v = 30, true gives 30° → (1.04,
                    // 0.01, 0.6) and false gives -210° → (-1.04, 0.01, 0.6). Handedness here is
                    // read from DataManager's CurrentApplyUser, not from the person's swing user.
                    if (!Client.Utils.Singleton<DataManager>.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle)
                    {
                        rad_ = -180 -value;
                    }
                    else {
                        rad_ = value;
                    }
                    float radians = (rad_ / 180) * Mathf.PI;

                    float targetXPos = Radius * Mathf.Cos(radians);
                    float targetZPos = Radius * Mathf.Sin(radians);
                    // The y of 0.01 raises the anchor just above the circle's plane, whereas the
                    // zero mark uses y = 0.
                    Vector3 position = new Vector3(targetXPos, 0.01f, targetZPos);
                    SetLabelPoistion(position, ref TrainCircleMinLabel);

                    // A negative limit shows its magnitude with a green C, a positive one shows a
                    // yellow O, and zero shows no text. The number is concatenated without
                    // rounding, so -15 gives "15 C" and 12.5 gives "12.5 O".
                    if (value < 0)
                    {
                        TrainCircleMinLabel.text = Mathf.Abs(value) + "<color=#00cc00> C</color>";
                    }
                    else if (value > 0)
                    {
                        TrainCircleMinLabel.text = value + "<color=#ffff00> O</color>";
                    }
                    else {
                        TrainCircleMinLabel.text = string.Empty;
                    }
                }

                // Same create-or-place steps as the minimum mark, driven by
                // TrainActionView.strMaxData with the same parsing precondition.
                if (TrainCircleMaxLabel == null)
                {
                    GameObject prefab = Client.Utils.MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                    if (prefab != null)
                    {
                        TrainCircleMaxLabel = Common.GetComponet<Text>(prefab);
                    }
                }
                else
                {
                    if (!TrainCircleMaxLabel.gameObject.activeSelf)
                    {
                        TrainCircleMaxLabel.gameObject.SetActive(true);
                    }
                    // Same mirror rule as the minimum: for false, a value v becomes -180 - v, so
                    // 45 is drawn at -225°, which is (-0.85, 0.01, 0.85).
                    float value = float.Parse(TrainActionView.strMaxData);
                    float angle = 0;
                    if (!Client.Utils.Singleton<DataManager>.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle)
                    {
                       angle = -180 - value;
                    }
                    else
                    {
                      angle=value;
                    }
                    float radians = (angle / 180) * Mathf.PI;
                    float targetXPos = Radius * Mathf.Cos(radians);
                    float targetZPos = Radius * Mathf.Sin(radians);
                    Vector3 position = new Vector3(targetXPos, 0.01f, targetZPos);
                    SetLabelPoistion(position, ref TrainCircleMaxLabel);
                    if (value < 0)
                    {
                        TrainCircleMaxLabel.text = Mathf.Abs(value) + "<color=#00cc00> C</color>";
                    }
                    else if (value > 0)
                    {
                        TrainCircleMaxLabel.text = value + "<color=#ffff00> O</color>";
                    }
                    else
                    {
                        TrainCircleMaxLabel.text = string.Empty;
                    }
                }

            }
            else
            {
                // Hiding only deactivates the marks, so the same instances are reused when they
                // are shown again.
                if (TrainCircleMinLabel != null)
                {
                    if (TrainCircleMinLabel.gameObject.activeSelf)
                    {
                        TrainCircleMinLabel.gameObject.SetActive(false);
                    }
                }
                if (TrainCircleMaxLabel != null)
                {
                    if (TrainCircleMaxLabel.gameObject.activeSelf)
                    {
                        TrainCircleMaxLabel.gameObject.SetActive(false);
                    }
                }

            }

            // Font size is FontMax · distance / CurrentDistance, truncated to int and clamped to
            // [FontMin, FontMax]. For example, FontMax 30, distance 2 and CurrentDistance 4 give
            // 15, which is raised to FontMin if FontMin is larger. A CurrentDistance below
            // distance gives more than FontMax and is clamped down. This also runs while the marks
            // are hidden, so they reappear at the right size.
            if (TrainCircleMinLabel != null && wowCamera != null)
            {
                TrainCircleMinLabel.fontSize = (int)(Base.It.ConfigData.BodyLineUI_Font_Max * wowCamera.distance / wowCamera.CurrentDistance);
                TrainCircleMinLabel.fontSize = Mathf.Clamp(TrainCircleMinLabel.fontSize, Base.It.ConfigData.BodyLineUI_Font_Min, Base.It.ConfigData.BodyLineUI_Font_Max);
            }
            if (TrainCircleMaxLabel != null && wowCamera != null)
            {
                TrainCircleMaxLabel.fontSize = (int)(Base.It.ConfigData.BodyLineUI_Font_Max * wowCamera.distance / wowCamera.CurrentDistance);
                TrainCircleMaxLabel.fontSize = Mathf.Clamp(TrainCircleMaxLabel.fontSize, Base.It.ConfigData.BodyLineUI_Font_Min, Base.It.ConfigData.BodyLineUI_Font_Max);
            }
        }
        /// <summary>
        /// 刷新Circle零度标记
        /// </summary>
        /// <param name="bShow"></param>
        private void RefreshCircleZeroLabel(bool bShow)
        {
            // Same lazy create, show and hide pattern as the boundary marks, applied to a single
            // 0° mark.
            if (bShow)
            {
                if (TrainCircleZeroLabel == null)
                {
                    GameObject prefab = Client.Utils.MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                    if (prefab != null)
                    {
                        TrainCircleZeroLabel = Common.GetComponet<Text>(prefab);
                    }
                }
                else
                {
                    if (!TrainCircleZeroLabel.gameObject.activeSelf)
                    {
                        TrainCircleZeroLabel.gameObject.SetActive(true);
                    }
                    // The zero mark sits at +Radius on x when grasp_ClubeStyle is true and at
                    // -Radius otherwise. This matches the boundary marks, where a value of 0 maps
                    // to 0° or -180°, giving x = 1.2 or -1.2.
                    if (Client.Utils.Singleton<DataManager>.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle)
                    {
                        SetLabelPoistion(new Vector3(Radius, 0, 0), ref TrainCircleZeroLabel);
                    }
                    else
                    {
                        SetLabelPoistion(new Vector3(-Radius, 0, 0), ref TrainCircleZeroLabel);
                    }
                    string theme = "°";
                    // The text is always 0 followed by a degree sign; unlike the boundary marks,
                    // it does not depend on the training values.
                    TrainCircleZeroLabel.text = "0" + theme;
                }
            }
            else
            {
                if (TrainCircleZeroLabel != null)
                {
                    if (TrainCircleZeroLabel.gameObject.activeSelf)
                    {
                        TrainCircleZeroLabel.gameObject.SetActive(false);
                    }
                }
            }

            // Font scaling follows the same ratio and clamp as the boundary marks.
            if (TrainCircleZeroLabel != null && wowCamera != null)
            {
                TrainCircleZeroLabel.fontSize = (int)(Base.It.ConfigData.BodyLineUI_Font_Max * wowCamera.distance / wowCamera.CurrentDistance);
                TrainCircleZeroLabel.fontSize = Mathf.Clamp(TrainCircleZeroLabel.fontSize, Base.It.ConfigData.BodyLineUI_Font_Min, Base.It.ConfigData.BodyLineUI_Font_Max);
            }
        }
        /// <summary>
        /// 引导手肘部角度
        /// </summary>
        private void RefreashLeadElbowAngleLabel()
        {
            // Passing the field by ref lets RefreshLabel store a newly created label back into
            // LeadElbowAngleLabel; without ref, each call would create another prefab instance.
            // The LeadEblowAngle branch does not read Spine or Spine3, because it picks the arm
            // bones from handedness.
            RefreshLabel(people.bodyLine.isShowLeadElbowAngle, SkeletonType.Spine, SkeletonType.Spine3, ref LeadElbowAngleLabel, BodyLineType.LeadEblowAngle);
        }
        /// <summary>
        /// 跟随手肘部角度
        /// </summary>
        private void RefreashTrailElbowAngleLabel()
        {
            // As with the lead elbow, the TrailElbowAngle branch ignores these two skeleton types
            // and chooses the forearm from handedness.
            RefreshLabel(people.bodyLine.isShowTrailElbowAngle, SkeletonType.Spine, SkeletonType.Spine3, ref TrailElbowAngleLabel, BodyLineType.TrailElbowAngle);
        }
        /// <summary>
        /// 引导手膝盖角度
        /// </summary>
        private void RefreashLeadKneeAngleLabel()
        {
            // The LeadKneeAngle branch takes its bones (LeftUpLeg and LeftLeg, or the right pair)
            // from handedness, not from these arguments.
            RefreshLabel(people.bodyLine.isShowLeadKneeAnlge, SkeletonType.Spine, SkeletonType.Spine3, ref LeadKneeAngleLabel, BodyLineType.LeadKneeAngle);
        }
        /// <summary>
        /// 跟随手膝盖角度
        /// </summary>
        private void RefreashTrailKneeAngleLabel()
        {
            // The TrailKneeAngle branch ignores these types and uses the leg opposite to the lead
            // knee.
            RefreshLabel(people.bodyLine.isShowTrailKneeAnlge, SkeletonType.Spine, SkeletonType.Spine3, ref TrailKneeAngleLabel, BodyLineType.TrailKneeAngle);
        }
        /// <summary>
        /// 超手角度
        /// </summary>
        private void RefreashLeadWristLabel()
        {
            // LeadWrist reads the hand and club bones directly, so the skeleton types passed here
            // are not read.
            RefreshLabel(people.bodyLine.isShowLeadWrist, SkeletonType.Spine, SkeletonType.Spine3, ref LeadWristLabel, BodyLineType.LeadWrist);
        }
        /// <summary>
        /// 后展开角度
        /// </summary>
        private void RefreashLeadArmAdductionLabel()
        {
            // LeadArmAdduction reads the upper-arm and Spine3 bones directly, so the types passed
            // here are not read.
            RefreshLabel(people.bodyLine.isShowLeadArmAdduction, SkeletonType.Spine, SkeletonType.Spine3, ref LeadArmAdductionLabel, BodyLineType.LeadArmAdduction);
        }
        /// <summary>
        /// 侧屈角度
        /// </summary>
        private void RefreashSideTiltLabel()
        {
            // The side-tilt line runs from Hips to Spine3. The live branch measures its lean
            // within the XY plane, and the stored branch shows SpineSideTiltAngle.
            RefreshLabel(people.bodyLine.isShowSideTitle, SkeletonType.Hips, SkeletonType.Spine3, ref SideTiltLabel, BodyLineType.SideTilt);
        }
        /// <summary>
        /// 肩膀角度
        /// </summary>
        private void RefreashShoulderLabel()
        {
        }
        /// <summary>
        /// 躯干角度
        /// </summary>
        public void RefreashRibcageLabel()
        {
            // Ribcage lines read only type1, so Spine3 appears twice. Their direction comes from
            // the bone's own rotation instead of a second point.
            RefreshLabel(people.bodyLine.isShowRibcageLine, SkeletonType.Spine3, SkeletonType.Spine3, ref ribcageLabel, BodyLineType.Ribcage);
        }
        /// <summary>
        /// 臀部角度
        /// </summary>
        private void RefreashHipLabel()
        {
            // The hip line joins the two upper-leg joints, LeftUpLeg and RightUpLeg, and is
            // anchored 0.3 units from their midpoint.
            RefreshLabel(people.bodyLine.isShowHipLine, SkeletonType.LeftUpLeg, SkeletonType.RightUpLeg, ref hipLineLabel, BodyLineType.Pelvis);
        }
        /// <summary>
        /// 脊柱线角度
        /// </summary>
        private void RefreashSpineLabel()
        {
            // The forward-tilt line runs from Hips to Spine3. Live, its lean is measured within
            // the YZ plane against straight up.
            RefreshLabel(people.bodyLine.isShowForwardTiltLine, SkeletonType.Hips, SkeletonType.Spine3, ref spineLineLabel, BodyLineType.ForwardTilt);
        }
        /// <summary>
        /// 膝盖线角度
        /// </summary>
        private void RefreashKneesLabel()
        {
            // The knee line joins the two lower-leg joints. Live, it is measured as a horizontal
            // turn and sent to training only while the current train object is Knees.
            RefreshLabel(people.bodyLine.isShowKneesLine, SkeletonType.LeftLeg, SkeletonType.RightLeg, ref kneesLineLabel, BodyLineType.Knee);
        }
        /// <summary>
        /// 手臂线角度
        /// </summary>
        private void RefreashArmsLabel()
        {
            // The arms line joins the two upper-arm joints. It shows a horizontal turn and is
            // never sent to the training model.
            RefreshLabel(people.bodyLine.isShowArmsLine, SkeletonType.LeftArm, SkeletonType.RightArm, ref armsLineLabel, BodyLineType.Arms);
        }
        /// <summary>
        /// 前臂
        /// </summary>
        private void RefreashArmsForeLabel()
        {
            // The forearm line joins the two forearm joints, with the same turn measure as the
            // arms line and no training update.
            RefreshLabel(people.bodyLine.isShowArmsForeLine, SkeletonType.LeftForeArm, SkeletonType.RightForeArm, ref armsForeLineLabel, BodyLineType.ArmsFore);
        }
        /// <summary>
        /// 头
        /// </summary>
        public void RefreashHeadLabel()
        {
            // The head line reads only type1; its direction is the head bone's local right axis.
            RefreshLabel(people.bodyLine.isShowHeadLine, SkeletonType.Head, SkeletonType.Head, ref headLabel, BodyLineType.Head);
        }
        /// <summary>
        /// 肩膀倾斜线角度
        /// </summary>
        public void RefreshShoulderTiltLine()
        {
            // Shoulder tilt uses the same arm joints as the arms line but measures the line's
            // vertical lean instead of its horizontal turn.
            RefreshLabel(people.bodyLine.isShowShoulderTiltLine, SkeletonType.LeftArm, SkeletonType.RightArm, ref shoulderTiltLabel, BodyLineType.ShouldersTilt);
        }

        /// <summary>
        /// 臀部X轴左右旋转
        /// </summary>
        public void RefreshHipSideTiltLine()
        {//X轴左右旋转
            // The hip side tilt is the lean of the upper-leg line out of the horizontal plane,
            // shown as a signed number without a suffix.
            RefreshLabel(people.bodyLine.isShowHipSideTiltLine, SkeletonType.LeftUpLeg, SkeletonType.RightUpLeg, ref hipSideTiltLabel, BodyLineType.HipSideTilt);
        }
        /// <summary>
        /// 臀部Z轴前后旋转
        /// </summary>
        public void RefreshHipForwardTiltLabel()
        {//Z轴前后旋转
            // The hip forward tilt is measured on the Hips bone's forward axis, not on the line
            // between the leg joints.
            RefreshLabel(people.bodyLine.isShowHipForwardTiltLine, SkeletonType.LeftUpLeg, SkeletonType.RightUpLeg, ref hipForwardTiltLabel, BodyLineType.HipForwardTilt);
        }
        /// <summary>
        /// 躯干X轴左右对称旋转
        /// </summary>
        public void RefreshRibcageSideTiltLabel()
        {
            // The ribcage side tilt is the lean of Spine3's right axis out of the horizontal
            // plane, flipped for left-handed users.
            RefreshLabel(people.bodyLine.isShowRibcageSideTiltLine, SkeletonType.Spine3, SkeletonType.Spine3, ref ribcageSideTiltLabel, BodyLineType.RibcageSideTilt);
        }
        /// <summary>
        /// 躯干Z轴左右对称旋转
        /// </summary>
        public void RefreshRibcageForwardTiltLabel()
        {
            // The ribcage forward tilt is the lean of Spine3's forward axis out of the horizontal
            // plane, with no handedness flip.
            RefreshLabel(people.bodyLine.isShowRibcageForwardTiltLine, SkeletonType.Spine3, SkeletonType.Spine3, ref ribcageForwardTiltLabel, BodyLineType.RibcageForwardTilt);
        }

        /// <summary>
        /// Returns a label's world anchor: the point that lies length units from center along
        /// direction, which is normalised first. That point is then nudged sideways by offset when
        /// it lies to one side of Camera1. A length of 0 anchors at center itself, an offset of 0
        /// disables the nudge, and a negative offset reverses it. With center (0,1,0), direction
        /// (2,0,0) and length 0.65, the point is (0.65,1,0) before any nudge.
        /// </summary>
        private Vector3 CalculateLabelPosition(Vector3 center, Vector3 direction, float length = 0.65f, float offset = 0.2f)
        {
            // Default length: 0.65f
            // Default axis offset: 0.2f
            var handPosition = center + (direction.normalized * length);
            // Uses Camera1 whichever person this component is bound to, whereas SetLabelPoistion
            // projects with PeopleCamera.
            var fromCameraToHand = handPosition - Client.Utils.MonoSingleton<CameraMag>.Instance.Camera1.transform.position;
            // Despite its name, this is the camera's local left axis, rotation · Vector3.left.
            var cameraRightVector = (Client.Utils.MonoSingleton<CameraMag>.Instance.Camera1.transform.rotation * Vector3.left).normalized;
            // Projecting onto that axis and normalising leaves the axis itself or its opposite. A
            // ray square to the axis gives a zero vector. So dot is about 1, -1 or 0, and the 0.8
            // thresholds only test its sign.
            var mostNearVector3 = Vector3.Project(fromCameraToHand, cameraRightVector).normalized;
            float dot = Vector3.Dot(mostNearVector3, cameraRightVector);
            // A point on the camera's left is pushed offset units further left, and a point on the
            // right is pushed further right. This moves it away from the camera's vertical
            // mid-plane; with offset 0.2 the shift is 0.2 world units along that axis.
            if (dot > 0.8) handPosition = (Client.Utils.MonoSingleton<CameraMag>.Instance.Camera1.transform.rotation * Vector3.left) * offset + handPosition;
            if (dot < -0.8) handPosition = (Client.Utils.MonoSingleton<CameraMag>.Instance.Camera1.transform.rotation * Vector3.right) * offset + handPosition;
            return handPosition;
        }

        /// <summary>
        /// 设置标签
        /// </summary>
        /// <param name="isShow">标签是否显示</param>
        /// <param name="type1">开始骨骼类型</param>
        /// <param name="type2">结束骨骼类型</param>
        /// <param name="lineLabel">标签对象</param>
        /// <param name="bodyLine">骨骼类型</param>
        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2,
                                  ref Text lineLabel, BodyLineType bodyLine = BodyLineType.None)
        {

            // Shown only when the line's flag is set and CameraMag shows the whole body. In any
            // other case control goes to the final else, which deactivates an existing label and
            // creates nothing.
            if (isShow && Client.Utils.MonoSingleton<CameraMag>.Instance.ShowBodyType == ShowBodyEnum.AllBody)
            {
                // With no hit data, or while recording on the Swing page with the Swing view open,
                // the label is hidden. The method then returns before font scaling, so the size is
                // not updated in these states.
                if (people.CurrentHitData == null || ((people.playerState == PlayerState.Recording) && Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing))
                {
                    if (lineLabel != null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                    return;
                }
                //获取数据
                bool isRight = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;//左右习惯
                // isTwist chooses live measurement: ReadyToRecord, or Recording on the Swing page
                // with the Screens or Blank view. Every other state that reaches this point shows
                // per-swing values from GetStoreValue, marked "// Swing" below. Recording with the
                // Swing page and Swing view never gets here, because of the return above.
                bool isTwist = ((people.playerState == PlayerState.ReadyToRecord) || (people.playerState == PlayerState.Recording && Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && ((Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens) || (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)))) ? true : false;//扭转

                // The first call only creates the label; position, activation and text are set
                // from the next call on. Until then the label keeps whatever state the prefab had.
                // If the prefab is null, lineLabel stays null and creation is retried next time.
                if (lineLabel == null)
                {
                    GameObject prefab = Client.Utils.MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                    if (prefab != null)
                    {
                        lineLabel = Common.GetComponet<Text>(prefab);
                        lineLabel.color = Color.white;
                    }
                }
                else
                {
                    // side is +1 when grasp_ClubeStyle is true and -1 otherwise. Multiplying a
                    // direction by it flips which end of the line the label is pushed toward,
                    // mirroring the layout for left-handed users.
                    int side = 1;
                    if (!isRight)
                    {
                        side = -1;
                    }
                    // The colour is reset to white on every refresh, so a red out-of-range tint
                    // lasts only while SetOutRangeAlert keeps setting it.
                    lineLabel.color = Color.white;
                    // BodyLineType.None, the default, labels any two bones. It anchors from their
                    // midpoint and shows the horizontal turn of the line between them, reading
                    // positions from CurrentHitData rather than the live skeleton.
                    if (bodyLine == BodyLineType.None)
                    {
                        if (!lineLabel.gameObject.activeSelf)
                        {
                            lineLabel.gameObject.SetActive(true);
                        }
                        // The SkeletonType value is cast to an index into skeletonsData, so the
                        // enum order must match that array's layout.
                        Vector3 pos1 = people.CurrentHitData.skeletonsData[(int)type1].position;
                        Vector3 pos2 = people.CurrentHitData.skeletonsData[(int)type2].position;
                        // pos1 + (pos2 - pos1)/2 is the midpoint; for example, (0,1,0) and (1,1,0)
                        // give (0.5,1,0).
                        Vector3 target = pos1 + (pos2 - pos1) / 2;
                        Vector3 dir3 = pos2 - pos1;
                        SetLabelPoistion(CalculateLabelPosition(target, side * dir3), ref lineLabel);

                        // The line is flattened onto XZ before GetAngleYTwist compares it with
                        // world right, so any vertical lean does not enter this value. Results for
                        // right-handed users (isRight true) are negated.
                        float angle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir3.x, 0f, dir3.z));
                        angle = isRight ? -angle : angle;
                        // Text rule shared by the horizontal-turn labels: if the angle rounds to
                        // 0, show "0"; otherwise show its magnitude with no decimals, plus a green
                        // C when negative or a yellow O when positive. For example, -12.6 gives
                        // "13 C", 7.2 gives "7 O" and 0.4 gives "0".
                        lineLabel.text = Mathf.RoundToInt(angle) != 0 ? string.Format("{0:F0}", Mathf.Abs(angle)) + ((angle < 0f) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                    }
                    else if (bodyLine == BodyLineType.Shoulders || bodyLine == BodyLineType.ShouldersTilt)
                    {
                        // Shoulders and ShouldersTilt share this block. Live, their end points
                        // come from CurrentHitData.skeletonsData, while most other live blocks
                        // read the live skeleton through GetSkeleton.
                        if (isTwist)  // Twist
                        {

                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.CurrentHitData.skeletonsData[(int)type1].position;
                            Vector3 pos2 = people.CurrentHitData.skeletonsData[(int)type2].position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = pos2 - pos1;
                            if (bodyLine == BodyLineType.Shoulders)
                            {
                                SetLabelPoistion(CalculateLabelPosition(target, side * dir), ref lineLabel);
                                currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                                currentAngle = isRight ? -currentAngle : currentAngle;
                                // This zero test truncates with (int) instead of rounding, so 0.9
                                // shows "0" here, where the other turn labels would show "1 O".
                                lineLabel.text = (int)currentAngle != 0 ? string.Format("{0:F0}", Mathf.Abs(currentAngle)) + ((currentAngle < 0f) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                                //train action
                                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                      Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                                {
                                    // SetOutRangeAlert runs before SetCurrentValue, so IsOutRange,
                                    // which takes no angle, is asked before the model receives
                                    // this frame's value. The shoulder lines skip the Contains
                                    // check that most other lines make.
                                    SetOutRangeAlert(currentAngle, ref lineLabel, TrainObjectState.Shoulders);
                                    Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.Shoulders);
                                }

                            }
                            else if (bodyLine == BodyLineType.ShouldersTilt)
                            {
                                // Tilt labels are anchored toward the opposite end from the turn
                                // labels, using -side instead of side.
                                SetLabelPoistion(CalculateLabelPosition(target, -side * dir), ref lineLabel);
                                Vector3 plannarFaceVector = new Vector3(dir.x, 0, dir.z);
                                // Vector3.Angle between the line and its flattening onto XZ is the
                                // unsigned elevation, from 0 to 90. A downward line (dir.y < 0)
                                // keeps it positive and an upward one makes it negative;
                                // left-handed results are then negated. For example, dir (1,-1,0)
                                // gives 45, which stays 45 for right-handed users and becomes -45
                                // for left-handed ones; the text is the signed value with no
                                // suffix.
                                float Angle = Vector3.Angle(plannarFaceVector, dir);
                                Angle = dir.y < 0 ? Angle : -Angle;
                                Angle = isRight ? Angle : -Angle;
                                currentAngle = Angle;
                                lineLabel.text = string.Format("{0:F0}", Angle);
                                //train action
                                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                      Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                                {
                                    SetOutRangeAlert(currentAngle, ref lineLabel, TrainObjectState.ShoulderTilt);
                                    Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.ShoulderTilt);
                                }

                            }
                        }
                        else // Swing
                        {
                            // Per-swing display: the anchor still follows the live skeleton
                            // through GetSkeleton, but the number is the stored ShoulderLineAngle
                            // or ShoulderTiltAngle.
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = pos2 - pos1;
                            if (bodyLine == BodyLineType.Shoulders)
                            {
                                SetLabelPoistion(CalculateLabelPosition(target, side * dir), ref lineLabel);
                                // The stored turn value follows the same C/O rule as the live
                                // label, using RoundToInt rather than the truncation seen above.
                                float value = people.GetStoreValue(HitDataCounterType.ShoulderLineAngle);
                                lineLabel.text = Mathf.RoundToInt(value) != 0 ? string.Format("{0:F0}", Mathf.Abs(value)) + ((value < 0) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                            }
                            else
                            {
                                SetLabelPoistion(CalculateLabelPosition(target, -side * dir), ref lineLabel);
                                // The stored tilt is shown as a signed whole number with no
                                // suffix, like the live tilt.
                                float value = people.GetStoreValue(HitDataCounterType.ShoulderTiltAngle);
                                lineLabel.text = string.Format("{0:F0}", value);
                            }
                        }
                    }
                    else if (bodyLine == BodyLineType.Head)
                    {
                        // Head direction is the head bone's local right axis in world space. The
                        // live turn goes to training only while the model contains Head.
                        if (isTwist)  // Twist
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos = people.GetSkeleton(type1).position;
                            Vector3 target = pos;
                            // Rotating Vector3.right by the bone's rotation gives that bone's
                            // right axis in world space, which stands in for a second end point.
                            Vector3 dir = people.GetSkeleton(type1).rotation * Vector3.right;
                            SetLabelPoistion(CalculateLabelPosition(target, side * dir), ref lineLabel);
                            currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                            currentAngle = isRight ? -currentAngle : currentAngle;
                            lineLabel.text = Mathf.RoundToInt(currentAngle) != 0 ? string.Format("{0:F0}", Mathf.Abs(currentAngle)) + ((currentAngle < 0f) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                            if ((Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train) && (Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play) && (Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Head)))
                            {
                                SetOutRangeAlert(currentAngle, ref lineLabel, TrainObjectState.Head);
                                Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.Head);
                            }
                        }
                        else // Swing
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos = people.GetSkeleton(type1).position;
                            Vector3 target = pos;
                            Vector3 dir = people.GetSkeleton(type1).rotation * Vector3.right;
                            SetLabelPoistion(CalculateLabelPosition(target, side * dir), ref lineLabel);
                            // The stored HeadTurnAngle uses the same C/O rule; the anchor is still
                            // taken from the live head bone.
                            float value = people.GetStoreValue(HitDataCounterType.HeadTurnAngle);
                            lineLabel.text = Mathf.RoundToInt(value) != 0 ? string.Format("{0:F0}", Mathf.Abs(value)) + ((value < 0) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                        }
                    }
                    else if (bodyLine == BodyLineType.Pelvis || bodyLine == BodyLineType.HipSideTilt || bodyLine == BodyLineType.HipForwardTilt)
                    {
                        // The three hip lines share end points at the upper-leg joints. state
                        // records which training item the computed angle belongs to.
                        if (isTwist)  // Twist
                        {

                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = (pos2 - pos1);
                            // Starts as Pelvis and is reassigned by whichever sub-branch runs, so
                            // the training call below always reports the matching item.
                            TrainObjectState state = TrainObjectState.Pelvis;
                            if (bodyLine == BodyLineType.Pelvis)
                            {
                                // A 0.3 arm places the pelvis label closer to the hip midpoint
                                // than the default 0.65.
                                SetLabelPoistion(CalculateLabelPosition(target, side * dir, 0.3f), ref lineLabel);
                                currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                                currentAngle = isRight ? -currentAngle : currentAngle;
                                lineLabel.text = Mathf.RoundToInt(currentAngle) != 0 ? string.Format("{0:F0}", Mathf.Abs(currentAngle)) + ((currentAngle < 0f) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                                state = TrainObjectState.Pelvis;
                            }
                            else if (bodyLine == BodyLineType.HipSideTilt)
                            {
                                // Same elevation rule as the shoulder tilt. For example, a hip
                                // line dir of (0.3,-0.1,0) gives about 18, which right-handed
                                // users see as 18 and left-handed ones as -18.
                                SetLabelPoistion(CalculateLabelPosition(target, -side * dir), ref lineLabel);
                                Vector3 plannarDPirection = new Vector3(dir.x, 0, dir.z);
                                float Angle = Vector3.Angle(plannarDPirection, dir);
                                Angle = dir.y < 0 ? Angle : -Angle;
                                Angle = isRight ? Angle : -Angle;
                                currentAngle = Angle;
                                lineLabel.text = string.Format("{0:F0}", Angle);
                                state = TrainObjectState.SidePelvis;
                            }
                            else if (bodyLine == BodyLineType.HipForwardTilt)
                            {
                                // Forward tilt uses the Hips bone's own forward axis. Its
                                // elevation is positive when that axis points up or level and
                                // negative when it points down, with no handedness flip. For
                                // example, forward (0,0.5,0.866) gives 30.
                                Vector3 rightDir = people.GetSkeleton(SkeletonType.Hips).rotation * Vector3.forward;
                                SetLabelPoistion(CalculateLabelPosition(target, rightDir), ref lineLabel);
                                Vector3 plannarDPirection = new Vector3(rightDir.x, 0, rightDir.z);
                                float Angle = Vector3.Angle(plannarDPirection, rightDir);
                                Angle = rightDir.y < 0 ? -Angle : Angle;
                                currentAngle = Angle;
                                lineLabel.text = string.Format("{0:F0}", Angle);
                                state = TrainObjectState.ForwardPelvis;
                            }
                            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                              Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                            {
                                // The training update runs if the model contains any of the three
                                // hip items, not necessarily the one in state. The result is then
                                // reported under state.
                                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Pelvis) || Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.SidePelvis) || Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.ForwardPelvis))
                                {
                                    SetOutRangeAlert(currentAngle, ref lineLabel, state);
                                    Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, state);
                                }
                            }
                        }
                        else // Swing
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = pos2 - pos1;

                            // Stored values: HipTurnAngle uses the C/O rule, while the side and
                            // forward tilt values are shown signed without a suffix.
                            if (bodyLine == BodyLineType.Pelvis)
                            {
                                SetLabelPoistion(CalculateLabelPosition(target, side * dir, 0.3f), ref lineLabel);
                                float value = people.GetStoreValue(HitDataCounterType.HipTurnAngle);
                                lineLabel.text = Mathf.RoundToInt(value) != 0 ? string.Format("{0:F0}", Mathf.Abs(value)) + ((value < 0) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                            }
                            else if (bodyLine == BodyLineType.HipSideTilt)
                            {
                                SetLabelPoistion(CalculateLabelPosition(target, -side * dir), ref lineLabel);
                                float value = people.GetStoreValue(HitDataCounterType.HipSideTiltAngle);
                                lineLabel.text = string.Format("{0:F0}", value);
                            }
                            else if (bodyLine == BodyLineType.HipForwardTilt)
                            {
                                Vector3 rightDir = people.GetSkeleton(SkeletonType.Hips).rotation * Vector3.forward;
                                SetLabelPoistion(CalculateLabelPosition(target, rightDir), ref lineLabel);
                                float value = people.GetStoreValue(HitDataCounterType.HipForwardTiltAngle);
                                lineLabel.text = string.Format("{0:F0}", value);
                            }
                        }
                    }
                    else if (bodyLine == BodyLineType.Knee)
                    {
                        // The knee line is the horizontal turn of the line between the two
                        // lower-leg joints, with the same sign flip and C/O text as the shoulders.
                        if (isTwist)// Twist
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = pos2 - pos1;
                            SetLabelPoistion(CalculateLabelPosition(target, side * dir), ref lineLabel);
                            currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                            currentAngle = isRight ? -currentAngle : currentAngle;
                            lineLabel.text = Mathf.RoundToInt(currentAngle) != 0 ? string.Format("{0:F0}", Mathf.Abs(currentAngle)) + ((currentAngle < 0f) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                            // Knee training is gated on TrainActionView.CurrentTrainObjectState
                            // being Knees, instead of on the model's Contains.
                            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                       Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play && (TrainActionView.CurrentTrainObjectState == TrainObjectState.Knees))
                            {
                                SetOutRangeAlert(currentAngle, ref lineLabel, TrainObjectState.Knees);
                                Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.Knees);
                            }
                        }
                        else // Swing
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = pos2 - pos1;
                            SetLabelPoistion(CalculateLabelPosition(target, side * dir), ref lineLabel);
                            float value = people.GetStoreValue(HitDataCounterType.KneeLineAngle);
                            lineLabel.text = Mathf.RoundToInt(value) != 0 ? string.Format("{0:F0}", Mathf.Abs(value)) + ((value < 0) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                        }
                    }
                    else if (bodyLine == BodyLineType.Arms)
                    {
                        // Arms and forearms show the same turn measure as the shoulders, but their
                        // blocks contain no training update.
                        if (isTwist)// Twist
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = pos2 - pos1;
                            SetLabelPoistion(CalculateLabelPosition(target, side * dir), ref lineLabel);
                            currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                            currentAngle = isRight ? -currentAngle : currentAngle;
                            lineLabel.text = Mathf.RoundToInt(currentAngle) != 0 ? string.Format("{0:F0}", Mathf.Abs(currentAngle)) + ((currentAngle < 0f) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                        }
                        else // Swing
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = pos2 - pos1;
                            SetLabelPoistion(CalculateLabelPosition(target, side * dir), ref lineLabel);
                            // The stored ArmLineAngle follows the C/O rule; the anchor follows the
                            // live arm joints.
                            float value = people.GetStoreValue(HitDataCounterType.ArmLineAngle);
                            lineLabel.text = Mathf.RoundToInt(value) != 0 ? string.Format("{0:F0}", Mathf.Abs(value)) + ((value < 0) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                        }
                    }
                    else if (bodyLine == BodyLineType.ArmsFore)
                    {
                        // The forearm line mirrors the arms block with the forearm joints and the
                        // stored ArmForeLineAngle.
                        if (isTwist)// Twist
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = pos2 - pos1;
                            SetLabelPoistion(CalculateLabelPosition(target, side * dir), ref lineLabel);
                            currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                            currentAngle = isRight ? -currentAngle : currentAngle;
                            lineLabel.text = Mathf.RoundToInt(currentAngle) != 0 ? string.Format("{0:F0}", Mathf.Abs(currentAngle)) + ((currentAngle < 0f) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                        }
                        else // Swing
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = pos2 - pos1;
                            SetLabelPoistion(CalculateLabelPosition(target, side * dir), ref lineLabel);
                            float value = people.GetStoreValue(HitDataCounterType.ArmForeLineAngle);
                            lineLabel.text = Mathf.RoundToInt(value) != 0 ? string.Format("{0:F0}", Mathf.Abs(value)) + ((value < 0) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                        }
                    }
                    else if (bodyLine == BodyLineType.Ribcage || bodyLine == BodyLineType.RibcageSideTilt || bodyLine == BodyLineType.RibcageForwardTilt)
                    {
                        // Ribcage lines are anchored at the Spine3 position and use that bone's
                        // right axis as the line direction, so no second joint is read.
                        if (isTwist)  // Twist
                        {

                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos = people.GetSkeleton(type1).position;
                            Vector3 target = pos;
                            // In live mode the direction comes from the live bone rotation; the
                            // per-swing branch below takes it from the stored Euler rotation
                            // instead.
                            Vector3 dir = people.GetSkeleton(type1).rotation * Vector3.right;
                            TrainObjectState state = TrainObjectState.Ribcage;
                            if (bodyLine == BodyLineType.Ribcage)
                            {
                                // A 0.4 arm places the ribcage turn label nearer to Spine3 than
                                // the default 0.65.
                                SetLabelPoistion(CalculateLabelPosition(target, side * dir, 0.4f), ref lineLabel);
                                currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                                currentAngle = isRight ? -currentAngle : currentAngle;
                                lineLabel.text = Mathf.RoundToInt(currentAngle) != 0 ? string.Format("{0:F0}", Mathf.Abs(currentAngle)) + ((currentAngle < 0f) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                                state = TrainObjectState.Ribcage;
                            }
                            else if (bodyLine == BodyLineType.RibcageSideTilt)
                            {
                                // Same elevation-and-handedness rule as the shoulder tilt, applied
                                // to Spine3's right axis.
                                SetLabelPoistion(CalculateLabelPosition(target, -side * dir), ref lineLabel);
                                Vector3 plannarDPirection = new Vector3(dir.x, 0, dir.z);
                                float Angle = Vector3.Angle(plannarDPirection, dir);
                                Angle = dir.y < 0 ? Angle : -Angle;
                                Angle = isRight ? Angle : -Angle;
                                currentAngle = Angle;
                                lineLabel.text = string.Format("{0:F0}", Angle);
                                state = TrainObjectState.SideRibcage;

                            }
                            else if (bodyLine == BodyLineType.RibcageForwardTilt)
                            {
                                // Same rule as the hip forward tilt, applied to Spine3's forward
                                // axis: positive when it points up or level, with no handedness
                                // flip.
                                Vector3 rightDir = people.GetSkeleton(SkeletonType.Spine3).rotation * Vector3.forward;
                                SetLabelPoistion(CalculateLabelPosition(target, rightDir), ref lineLabel);
                                Vector3 plannarDPirection = new Vector3(rightDir.x, 0, rightDir.z);
                                float Angle = Vector3.Angle(plannarDPirection, rightDir);
                                Angle = rightDir.y < 0 ? -Angle : Angle;
                                currentAngle = Angle;
                                lineLabel.text = string.Format("{0:F0}", Angle);
                                state = TrainObjectState.ForwardRibcage;
                            }
                            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                                Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                            {
                                // The update runs if the model contains any ribcage item and
                                // reports under state, as in the hip block.
                                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Ribcage) || Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.ForwardRibcage) || Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.SideRibcage))
                                {
                                    SetOutRangeAlert(currentAngle, ref lineLabel, state);
                                    Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, state);
                                }
                            }
                        }
                        else // Swing
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }

                            Vector3 pos = people.GetSkeleton(type1).position;
                            Vector3 target = pos;
                            // skeletonsData stores rotations as Euler angles, which
                            // Quaternion.Euler converts before the right axis is taken. The anchor
                            // point still comes from the live skeleton.
                            Vector3 dir = Quaternion.Euler(people.CurrentHitData.skeletonsData[(int)type1].rotation) * Vector3.right;

                            if (bodyLine == BodyLineType.Ribcage)
                            {
                                SetLabelPoistion(CalculateLabelPosition(target, side * dir, 0.4f), ref lineLabel);
                                // The stored Spine3TurnAngle uses the C/O rule; the two tilt
                                // branches below show Spine3SideTiltAngle and
                                // Spine3ForwardTiltAngle signed.
                                float value = people.GetStoreValue(HitDataCounterType.Spine3TurnAngle);
                                lineLabel.text = Mathf.RoundToInt(value) != 0 ? string.Format("{0:F0}", Mathf.Abs(value)) + ((value < 0) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";

                            }
                            else if (bodyLine == BodyLineType.RibcageSideTilt)
                            {
                                SetLabelPoistion(CalculateLabelPosition(target, -side * dir), ref lineLabel);
                                float value = people.GetStoreValue(HitDataCounterType.Spine3SideTiltAngle);
                                lineLabel.text = string.Format("{0:F0}", value);

                            }
                            else if (bodyLine == BodyLineType.RibcageForwardTilt)
                            {
                                Vector3 rightDir = people.GetSkeleton(SkeletonType.Spine3).rotation * Vector3.forward;
                                SetLabelPoistion(CalculateLabelPosition(target, rightDir), ref lineLabel);
                                float value = people.GetStoreValue(HitDataCounterType.Spine3ForwardTiltAngle);
                                lineLabel.text = string.Format("{0:F0}", value);
                            }
                        }
                    }
                    else if (bodyLine == BodyLineType.ForwardTilt)
                    {
                        // Forward tilt anchors along the Hips-to-Spine3 line itself, without side,
                        // so it does not flip with handedness.
                        if (isTwist)  // Twist
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = (pos2 - pos1);
                            SetLabelPoistion(CalculateLabelPosition(target, dir), ref lineLabel);
                            // Lean of the line within the YZ plane, measured from straight up; x
                            // plays no part. It is positive when dir.z > 0 and shown with a green
                            // F, and negative shows a yellow B. For example, dir (0,1,1) gives 45,
                            // shown as "45 F".
                            currentAngle = Vector3.Angle(new Vector3(0f, dir.y, dir.z), Vector3.up);
                            currentAngle = dir.z > 0f ? currentAngle : -currentAngle;
                            lineLabel.text = Mathf.RoundToInt(currentAngle) != 0 ? string.Format("{0:F0}", Mathf.Abs(currentAngle)) + ((currentAngle > 0f) ? "<color=#00cc00> F</color>" : "<color=#ffff00> B</color>") : "0";
                            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                         Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play && (Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.ForwardTilt)))
                            {
                                SetOutRangeAlert(currentAngle, ref lineLabel, TrainObjectState.ForwardTilt);
                                Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.ForwardTilt);
                            }
                        }
                        else // Swing
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = (pos2 - pos1);
                            SetLabelPoistion(CalculateLabelPosition(target, dir), ref lineLabel);
                            float value = people.GetStoreValue(HitDataCounterType.SpineForwardTiltAngle);
                            // The stored SpineForwardTiltAngle uses the same F/B rule, where
                            // positive means F.
                            lineLabel.text = Mathf.RoundToInt(value) != 0 ? string.Format("{0:F0}", Mathf.Abs(value)) + ((value > 0) ? "<color=#00cc00> F</color>" : "<color=#ffff00> B</color>") : "0";
                        }
                    }
                    else if (bodyLine == BodyLineType.SideTilt)
                    {
                        // Side tilt anchors along the Hips-to-Spine3 line without side; the
                        // handedness flip is applied only to the angle.
                        if (isTwist)// Twist
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = (pos2 - pos1).normalized;//右手坐标系
                            SetLabelPoistion(CalculateLabelPosition(target, dir), ref lineLabel);
                            // Lean within the XY plane, measured from straight up. Leaning toward
                            // +x makes it negative, and left-handed results are then negated.
                            // Negative shows a green A and positive a yellow T. For example, dir
                            // (0.5,0.866,0) gives 30, then -30, shown as "30 A" for right-handed
                            // users and "30 T" for left-handed ones.
                            currentAngle = Vector3.Angle(new Vector3(dir.x, dir.y, 0f), Vector3.up);
                            currentAngle = dir.x > 0f ? -currentAngle : currentAngle;
                            currentAngle = isRight ? currentAngle : -currentAngle;
                            lineLabel.text = Mathf.RoundToInt(currentAngle) != 0 ? string.Format("{0:F0}", Mathf.Abs(currentAngle)) + ((currentAngle < 0f) ? "<color=#00cc00> A</color>" : "<color=#ffff00> T</color>") : "0";
                            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train
                                && Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play && (Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.SideTilt)))
                            {
                                SetOutRangeAlert(currentAngle, ref lineLabel, TrainObjectState.SideTilt);
                                Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.SideTilt);
                            }
                        }
                        else // Swing
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;
                            Vector3 target = pos1 + (pos2 - pos1) / 2;
                            Vector3 dir = pos2 - pos1;
                            // An offset of -0.2 reverses the sideways nudge, so this label moves
                            // toward the camera's mid-plane instead of away from it.
                            SetLabelPoistion(CalculateLabelPosition(target, dir, 0.65f, -0.2f), ref lineLabel);
                            float value = people.GetStoreValue(HitDataCounterType.SpineSideTiltAngle);
                            lineLabel.text = Mathf.RoundToInt(value) != 0 ? string.Format("{0:F0}", Mathf.Abs(value)) + ((value < 0) ? "<color=#00cc00> A</color>" : "<color=#ffff00> T</color>") : "0";
                        }
                    }
                    else if (bodyLine == BodyLineType.LeadWrist)
                    {
                        // Lead wrist has no live measurement. It is hidden while isTwist holds and
                        // otherwise shows the stored LeadWristSetAngle.
                        if (!isTwist)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            // Outside a recording on the Swing page, the label is anchored 0.45
                            // along the club's local down axis from the lead hand. During such a
                            // recording it only reads "0" and keeps its previous position.
                            if (!((people.playerState == PlayerState.Recording) && Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing))
                            {
                                if (isRight)
                                {
                                    Vector3 pos = people.GetSkeleton(SkeletonType.LeftHand).position;
                                    Vector3 target = pos;
                                    // The lead hand is LeftHand when grasp_ClubeStyle is true and
                                    // RightHand otherwise; the club direction is the same in both
                                    // cases.
                                    Vector3 dirClub = people.GetSkeleton(SkeletonType.Club).rotation * Vector3.down;
                                    SetLabelPoistion(CalculateLabelPosition(target, dirClub, 0.45f), ref lineLabel);
                                    float angle = people.GetStoreValue(HitDataCounterType.LeadWristSetAngle);
                                    lineLabel.text = string.Format("{0:F0}", angle);
                                }
                                else
                                {
                                    Vector3 pos = people.GetSkeleton(SkeletonType.RightHand).position;
                                    Vector3 target = pos;
                                    Vector3 dirClub = people.GetSkeleton(SkeletonType.Club).rotation * Vector3.down;
                                    SetLabelPoistion(CalculateLabelPosition(target, dirClub, 0.45f), ref lineLabel);
                                    float angle = people.GetStoreValue(HitDataCounterType.LeadWristSetAngle);
                                    lineLabel.text = string.Format("{0:F0}", angle);
                                }
                            }
                            else
                            {
                                lineLabel.text = "0";
                            }
                        }
                        else
                        {
                            if (lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(false);
                            }
                        }
                    }
                    else if (bodyLine == BodyLineType.LeadArmAdduction)
                    {
                        // Arm adduction uses the lead upper arm: LeftArm when grasp_ClubeStyle is
                        // true, RightArm otherwise.
                        if (isTwist)// Twist
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            if (isRight)
                            {
                                Vector3 pos = people.GetSkeleton(SkeletonType.LeftArm).position;
                                Vector3 target = pos;
                                Vector3 dir = people.GetSkeleton(SkeletonType.LeftArm).rotation * Vector3.right;
                                // An offset of 0 turns off the sideways nudge, so the label sits
                                // 0.15 along the upper arm's axis from the LeftArm bone.
                                SetLabelPoistion(CalculateLabelPosition(target, dir, 0.15f, 0), ref lineLabel);

                                Quaternion rot1 = people.GetSkeleton(SkeletonType.LeftArm).rotation;
                                Vector3 pos1 = rot1 * Vector3.left;
                                Quaternion rot2 = people.GetSkeleton(SkeletonType.Spine3).rotation;
                                Vector3 pos2 = rot2 * Vector3.right;
                                // Angle between the upper arm's local left axis and Spine3's local
                                // right axis, from 0 to 180. When both bones share a rotation,
                                // these axes point in opposite directions and the result is 180.
                                currentAngle = Vector3.Angle(pos1, pos2);

                                lineLabel.text = string.Format("{0:F0}", currentAngle);
                            }
                            else
                            {
                                Vector3 pos = people.GetSkeleton(SkeletonType.RightArm).position;
                                Vector3 target = pos;
                                // The left-handed case swaps both axes (right for left), so equal
                                // rotations still give 180.
                                Vector3 dir = people.GetSkeleton(SkeletonType.RightArm).rotation * Vector3.left;
                                SetLabelPoistion(CalculateLabelPosition(target, dir, 0.15f, 0), ref lineLabel);

                                Quaternion rot1 = people.GetSkeleton(SkeletonType.RightArm).rotation;
                                Vector3 pos1 = rot1 * Vector3.right;
                                Quaternion rot2 = people.GetSkeleton(SkeletonType.Spine3).rotation;
                                Vector3 pos2 = rot2 * Vector3.left;
                                currentAngle = Vector3.Angle(pos1, pos2);
                                lineLabel.text = string.Format("{0:F0}", currentAngle);
                            }
                            // Sent to training only while the model contains LeadArmAdduction,
                            // after the red/white tint is applied.
                            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                        Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play && (Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.LeadArmAdduction)))
                            {
                                SetOutRangeAlert(currentAngle, ref lineLabel, TrainObjectState.LeadArmAdduction);
                                Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.LeadArmAdduction);
                            }
                        }
                        else // Swing
                        {

                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            // Outside a recording on the Swing page, the stored LeadArmAdduction
                            // value is shown. Otherwise the text is set to "0" without moving the
                            // label.
                            if (!((people.playerState == PlayerState.Recording) && Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing))
                            {

                                if (isRight)
                                {
                                    Vector3 pos = people.GetSkeleton(SkeletonType.LeftArm).position;
                                    Vector3 target = pos;
                                    Vector3 dir = people.GetSkeleton(SkeletonType.LeftArm).rotation * Vector3.right;
                                    SetLabelPoistion(CalculateLabelPosition(target, dir, 0.15f, 0), ref lineLabel);
                                    // The stored value is read the same way for both hands; only
                                    // the anchor bone and axis differ.
                                    float value = people.GetStoreValue(HitDataCounterType.LeadArmAdduction);
                                    lineLabel.text = string.Format("{0:F0}", value);
                                }
                                else
                                {
                                    Vector3 pos = people.GetSkeleton(SkeletonType.RightArm).position;
                                    Vector3 target = pos;
                                    Vector3 dir = people.GetSkeleton(SkeletonType.RightArm).rotation * Vector3.left;
                                    SetLabelPoistion(CalculateLabelPosition(target, dir, 0.15f, 0), ref lineLabel);
                                    float value = people.GetStoreValue(HitDataCounterType.LeadArmAdduction);
                                    lineLabel.text = string.Format("{0:F0}", value);
                                }
                            }
                            else
                            {
                                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                                {
                                    if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens || Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                                    {
                                        Vector3 pos = people.GetSkeleton(SkeletonType.LeftArm).position;
                                        Vector3 target = pos;
                                        Vector3 dir = people.GetSkeleton(SkeletonType.LeftArm).rotation * Vector3.right;
                                        SetLabelPoistion(CalculateLabelPosition(target, dir, 0.15f, 0), ref lineLabel);
                                        float value = people.GetStoreValue(HitDataCounterType.LeadArmAdduction);
                                        lineLabel.text = string.Format("{0:F0}", value);
                                    }
                                    else
                                    {
                                        lineLabel.text = "0";
                                    }
                                }
                                else
                                {
                                    lineLabel.text = "0";
                                }
                            }
                        }
                    }
                    else if (bodyLine == BodyLineType.LeadEblowAngle)
                    {
                        // The lead elbow is also measured live while recording on the Swing page
                        // with the Train view, so training receives a live value there. Every
                        // other line takes the stored-value branch in that state.
                        if (isTwist || (people.playerState == PlayerState.Recording && Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train))// Twist
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            if (isRight)
                            {
                                Vector3 pos = people.GetSkeleton(SkeletonType.LeftForeArm).position;
                                Vector3 target = pos;
                                Vector3 dir = people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.right;
                                // A length of 0 anchors at the forearm bone itself, so only the
                                // 0.15 sideways nudge moves it.
                                SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);

                                Quaternion rot1 = people.GetSkeleton(SkeletonType.LeftArm).rotation;
                                Vector3 pos1 = rot1 * Vector3.right;
                                Quaternion rot2 = people.GetSkeleton(SkeletonType.LeftForeArm).rotation;
                                Vector3 pos2 = rot2 * Vector3.left;
                                // Angle between the upper arm's local right axis and the forearm's
                                // local left axis, from 0 to 180. Equal rotations give 180.
                                currentAngle = Vector3.Angle(pos1, pos2);
                                lineLabel.text = string.Format("{0:F0}", currentAngle);
                            }
                            else
                            {
                                Vector3 pos = people.GetSkeleton(SkeletonType.RightForeArm).position;
                                Vector3 target = pos;
                                Vector3 dir = people.GetSkeleton(SkeletonType.RightForeArm).rotation * Vector3.left;
                                SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);

                                Quaternion rot1 = people.GetSkeleton(SkeletonType.RightArm).rotation;
                                Vector3 pos1 = rot1 * Vector3.left;
                                Quaternion rot2 = people.GetSkeleton(SkeletonType.RightForeArm).rotation;
                                Vector3 pos2 = rot2 * Vector3.right;
                                currentAngle = Vector3.Angle(pos1, pos2);
                                lineLabel.text = string.Format("{0:F0}", currentAngle);
                            }
                            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                    Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play && (Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.LeadElbow)))
                            {
                                SetOutRangeAlert(currentAngle, ref lineLabel, TrainObjectState.LeadElbow);
                                Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.LeadElbow);
                            }
                        }
                        else // Swing
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            // Outside a recording on the Swing page, the stored LeadElbow value is
                            // shown; otherwise the text reads "0".
                            if (!(people.playerState==PlayerState.Recording&&Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage== PageType.Swing))
                            {
                                if (isRight)
                                {
                                    Vector3 pos = people.GetSkeleton(SkeletonType.LeftForeArm).position;
                                    Vector3 target = pos;
                                    Vector3 dir = people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.right;
                                    SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);
                                    // The anchor is on the lead forearm, LeftForeArm for
                                    // right-handed users, and the number comes from the stored
                                    // values.
                                    float value = people.GetStoreValue(HitDataCounterType.LeadElbow);
                                    lineLabel.text = string.Format("{0:F0}", value);
                                }
                                else
                                {
                                    Vector3 pos = people.GetSkeleton(SkeletonType.RightForeArm).position;
                                    Vector3 target = pos;
                                    Vector3 dir = people.GetSkeleton(SkeletonType.RightForeArm).rotation * Vector3.left;
                                    SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);
                                    float value = people.GetStoreValue(HitDataCounterType.LeadElbow);
                                    lineLabel.text = string.Format("{0:F0}", value);
                                }
                            }
                            else
                            {

                                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                                {
                                    if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens || Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                                    {
                                        Vector3 pos = people.GetSkeleton(SkeletonType.LeftForeArm).position;
                                        Vector3 target = pos;
                                        Vector3 dir = people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.right;
                                        SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);
                                        float value = people.GetStoreValue(HitDataCounterType.LeadElbow);
                                        lineLabel.text = string.Format("{0:F0}", value);
                                    }
                                    else
                                    {
                                        lineLabel.text = "0";
                                    }
                                }
                                else
                                {
                                    lineLabel.text = "0";
                                }

                            }
                        }
                    }
                    else if (bodyLine == BodyLineType.TrailElbowAngle)
                    {
                        // The trail elbow uses the arm opposite to the lead elbow and is sent to
                        // training only while the model contains TrailElbow.
                        if (isTwist)// Twist
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            // The trail forearm is RightForeArm when grasp_ClubeStyle is true and
                            // LeftForeArm otherwise.
                            if (isRight)
                            {
                                Vector3 pos = people.GetSkeleton(SkeletonType.RightForeArm).position;
                                Vector3 target = pos;
                                Vector3 dir = people.GetSkeleton(SkeletonType.RightForeArm).rotation * Vector3.left;
                                SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);

                                Quaternion rot1 = people.GetSkeleton(SkeletonType.RightArm).rotation;
                                Vector3 pos1 = rot1 * Vector3.left;
                                Quaternion rot2 = people.GetSkeleton(SkeletonType.RightForeArm).rotation;
                                Vector3 pos2 = rot2 * Vector3.right;
                                // Upper-arm left axis against forearm right axis; equal rotations
                                // give 180, the same scale as the lead elbow.
                                currentAngle = Vector3.Angle(pos1, pos2);
                                lineLabel.text = string.Format("{0:F0}", currentAngle);
                            }
                            else
                            {
                                Vector3 pos = people.GetSkeleton(SkeletonType.LeftForeArm).position;
                                Vector3 target = pos;
                                Vector3 dir = people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.left;
                                SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);

                                Quaternion rot1 = people.GetSkeleton(SkeletonType.LeftArm).rotation;
                                Vector3 pos1 = rot1 * Vector3.right;
                                Quaternion rot2 = people.GetSkeleton(SkeletonType.LeftForeArm).rotation;
                                Vector3 pos2 = rot2 * Vector3.left;
                                currentAngle = Vector3.Angle(pos1, pos2);
                                lineLabel.text = string.Format("{0:F0}", currentAngle);
                            }
                            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play && (Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.TrailElbow)))
                            {
                                SetOutRangeAlert(currentAngle, ref lineLabel, TrainObjectState.TrailElbow);
                                Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.TrailElbow);
                            }
                        }
                        else // Swing
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            // Outside a recording on the Swing page, the stored TrailElbow value
                            // is shown; otherwise the text reads "0".
                            if (!(people.playerState == PlayerState.Recording && Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing))
                            {
                                if (isRight)
                                {
                                    Vector3 pos = people.GetSkeleton(SkeletonType.RightForeArm).position;
                                    Vector3 target = pos;
                                    Vector3 dir = people.GetSkeleton(SkeletonType.RightForeArm).rotation * Vector3.left;
                                    SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);
                                    float value = people.GetStoreValue(HitDataCounterType.TrailElbow);
                                    lineLabel.text = string.Format("{0:F0}", value);
                                }
                                else
                                {
                                    Vector3 pos = people.GetSkeleton(SkeletonType.LeftForeArm).position;
                                    Vector3 target = pos;
                                    Vector3 dir = people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.right;
                                    SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);
                                    float value = people.GetStoreValue(HitDataCounterType.TrailElbow);
                                    lineLabel.text = string.Format("{0:F0}", value);
                                }
                            }
                            else
                            {
                                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                                {
                                    if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens || Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                                    {
                                        Vector3 pos = people.GetSkeleton(SkeletonType.LeftForeArm).position;
                                        Vector3 target = pos;
                                        Vector3 dir = people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.right;
                                        SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);
                                        float value = people.GetStoreValue(HitDataCounterType.TrailElbow);
                                        lineLabel.text = string.Format("{0:F0}", value);
                                    }
                                    else
                                    {
                                        lineLabel.text = "0";
                                    }
                                }
                                else
                                {
                                    lineLabel.text = "0";
                                }
                            }
                        }
                    }
                    else if (bodyLine == BodyLineType.LeadKneeAngle)
                    {
                        // The lead knee uses LeftUpLeg and LeftLeg when grasp_ClubeStyle is true
                        // and the right pair otherwise.
                        if (isTwist)// Twist
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            if (isRight)
                            {
                                Vector3 pos = people.GetSkeleton(SkeletonType.LeftLeg).position;
                                Vector3 target = pos;
                                // The label sits on the lower-leg bone with a 0.15 sideways nudge;
                                // dir is used only for that anchor.
                                Vector3 dir = people.GetSkeleton(SkeletonType.LeftLeg).rotation * Vector3.up;
                                SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);

                                Quaternion rot1 = people.GetSkeleton(SkeletonType.LeftUpLeg).rotation;
                                Vector3 pos1 = rot1 * Vector3.up;
                                Quaternion rot2 = people.GetSkeleton(SkeletonType.LeftLeg).rotation;
                                Vector3 pos2 = rot2 * Vector3.down;
                                // Angle between the thigh's local up axis and the shin's local
                                // down axis, from 0 to 180. Equal rotations give 180.
                                currentAngle = Vector3.Angle(pos1, pos2);
                                lineLabel.text = string.Format("{0:F0}", currentAngle);
                            }
                            else
                            {
                                Vector3 pos = people.GetSkeleton(SkeletonType.RightLeg).position;
                                Vector3 target = pos;
                                Vector3 dir = people.GetSkeleton(SkeletonType.RightLeg).rotation * Vector3.up;
                                SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);

                                Quaternion rot1 = people.GetSkeleton(SkeletonType.RightUpLeg).rotation;
                                Vector3 pos1 = rot1 * Vector3.up;
                                Quaternion rot2 = people.GetSkeleton(SkeletonType.RightLeg).rotation;
                                Vector3 pos2 = rot2 * Vector3.down;
                                currentAngle = Vector3.Angle(pos1, pos2);
                                lineLabel.text = string.Format("{0:F0}", currentAngle);
                            }

                            // Sent to training only while the model contains LeadKnee.
                            if ((Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train) && (Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play) && (Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.LeadKnee)))
                            {
                                SetOutRangeAlert(currentAngle, ref lineLabel, TrainObjectState.LeadKnee);
                                Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.LeadKnee);
                            }
                        }
                        else // Swing
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            // Outside a recording on the Swing page, the stored LeadKnee value is
                            // shown; otherwise the text reads "0".
                            if (!(people.playerState == PlayerState.Recording && Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing))
                            {
                                if (isRight)
                                {
                                    Vector3 pos = people.GetSkeleton(SkeletonType.LeftLeg).position;
                                    Vector3 target = pos;
                                    Vector3 dir = people.GetSkeleton(SkeletonType.LeftLeg).rotation * Vector3.up;
                                    SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);
                                    float value = people.GetStoreValue(HitDataCounterType.LeadKnee);
                                    lineLabel.text = string.Format("{0:F0}", value);
                                }
                                else
                                {
                                    Vector3 pos = people.GetSkeleton(SkeletonType.RightLeg).position;
                                    Vector3 target = pos;
                                    Vector3 dir = people.GetSkeleton(SkeletonType.RightLeg).rotation * Vector3.up;
                                    SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);
                                    float value = people.GetStoreValue(HitDataCounterType.LeadKnee);
                                    lineLabel.text = string.Format("{0:F0}", value);
                                }
                            }
                            else
                            {
                                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                                {
                                    if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens || Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                                    {
                                        Vector3 pos = people.GetSkeleton(SkeletonType.RightLeg).position;
                                        Vector3 target = pos;
                                        Vector3 dir = people.GetSkeleton(SkeletonType.RightLeg).rotation * Vector3.up;
                                        SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);
                                        float value = people.GetStoreValue(HitDataCounterType.LeadKnee);
                                        lineLabel.text = string.Format("{0:F0}", value);
                                    }
                                    else
                                    {
                                        lineLabel.text = "0";
                                    }
                                }
                                else
                                {
                                    lineLabel.text = "0";
                                }
                            }
                        }
                    }
                    else if (bodyLine == BodyLineType.TrailKneeAngle)
                    {
                        // The trail knee uses the leg opposite to the lead knee and is sent to
                        // training only while the model contains TrailKnee.
                        if (isTwist)// Twist
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            // RightUpLeg and RightLeg are used when grasp_ClubeStyle is true, and
                            // the left pair otherwise.
                            if (isRight)
                            {
                                Vector3 pos = people.GetSkeleton(SkeletonType.RightLeg).position;
                                Vector3 target = pos;
                                Vector3 dir = people.GetSkeleton(SkeletonType.RightLeg).rotation * Vector3.up;
                                SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);

                                Quaternion rot1 = people.GetSkeleton(SkeletonType.RightUpLeg).rotation;
                                Vector3 pos1 = rot1 * Vector3.up;
                                Quaternion rot2 = people.GetSkeleton(SkeletonType.RightLeg).rotation;
                                Vector3 pos2 = rot2 * Vector3.down;
                                // Same thigh-up versus shin-down measure as the lead knee, so both
                                // knees share the 180-when-aligned scale.
                                currentAngle = Vector3.Angle(pos1, pos2);
                                lineLabel.text = string.Format("{0:F0}", currentAngle);
                            }
                            else
                            {
                                Vector3 pos = people.GetSkeleton(SkeletonType.LeftLeg).position;
                                Vector3 target = pos;
                                Vector3 dir = people.GetSkeleton(SkeletonType.LeftLeg).rotation * Vector3.up;
                                SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);

                                Quaternion rot1 = people.GetSkeleton(SkeletonType.LeftUpLeg).rotation;
                                Vector3 pos1 = rot1 * Vector3.up;
                                Quaternion rot2 = people.GetSkeleton(SkeletonType.LeftLeg).rotation;
                                Vector3 pos2 = rot2 * Vector3.down;
                                currentAngle = Vector3.Angle(pos1, pos2);
                                lineLabel.text = string.Format("{0:F0}", currentAngle);
                            }
                            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                    Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play && (Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.TrailKnee)))
                            {
                                SetOutRangeAlert(currentAngle, ref lineLabel, TrainObjectState.TrailKnee);
                                Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.TrailKnee);
                            }
                        }
                        else // Swing
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            // Outside a recording on the Swing page, the stored TrailKnee value is
                            // shown; otherwise the text reads "0".
                            if (!(people.playerState == PlayerState.Recording && Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing))
                            {
                                if (isRight)
                                {
                                    Vector3 pos = people.GetSkeleton(SkeletonType.RightLeg).position;
                                    Vector3 target = pos;
                                    Vector3 dir = people.GetSkeleton(SkeletonType.RightLeg).rotation * Vector3.up;
                                    SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);
                                    float value = people.GetStoreValue(HitDataCounterType.TrailKnee);
                                    lineLabel.text = string.Format("{0:F0}", value);
                                }
                                else
                                {
                                    Vector3 pos = people.GetSkeleton(SkeletonType.LeftLeg).position;
                                    Vector3 target = pos;
                                    Vector3 dir = people.GetSkeleton(SkeletonType.LeftLeg).rotation * Vector3.up;
                                    SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);
                                    float value = people.GetStoreValue(HitDataCounterType.TrailKnee);
                                    lineLabel.text = string.Format("{0:F0}", value);
                                }
                            }
                            else
                            {
                                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                                {
                                    if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens || Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                                    {
                                        Vector3 pos = people.GetSkeleton(SkeletonType.LeftLeg).position;
                                        Vector3 target = pos;
                                        Vector3 dir = people.GetSkeleton(SkeletonType.LeftLeg).rotation * Vector3.up;
                                        SetLabelPoistion(CalculateLabelPosition(target, dir, 0, 0.15f), ref lineLabel);
                                        float value = people.GetStoreValue(HitDataCounterType.TrailKnee);
                                        lineLabel.text = string.Format("{0:F0}", value);
                                    }
                                    else
                                    {
                                        lineLabel.text = "0";
                                    }
                                }
                                else
                                {
                                    lineLabel.text = "0";
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                // The flag is off or the body is not fully shown, so an existing label is only
                // deactivated and is kept for reuse.
                if (lineLabel != null)
                {
                    if (lineLabel.gameObject.activeSelf)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                }
            }

            // Font scaling uses the same ratio and clamp as the circle marks and runs for hidden
            // labels too, except after the early return above.
            if (lineLabel != null && wowCamera != null)
            {
                lineLabel.fontSize = (int)(Base.It.ConfigData.BodyLineUI_Font_Max * wowCamera.distance / wowCamera.CurrentDistance);
                lineLabel.fontSize = Mathf.Clamp(lineLabel.fontSize, Base.It.ConfigData.BodyLineUI_Font_Min, Base.It.ConfigData.BodyLineUI_Font_Max);
            }

        }

        /// <summary>
        /// Tints the label red or white from the training model and publishes the model-wide
        /// out-of-range state to TrainActionView.isOutRange. In free training it also feeds the
        /// angle to the Circle singleton. The Train and Play checks repeat the callers' gates, so a
        /// call outside an active training play changes nothing.
        /// </summary>
        private void SetOutRangeAlert(float angle, ref Text lineLabel, TrainObjectState state)
        {
            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Train)
                return;
            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState != PlayerTrainState.Play)
                return;
            bool isOutRange = false;
            // IsOutRange(state) takes no angle, so the verdict comes from the model's own data for
            // that state, not from the angle parameter.
            isOutRange = Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.IsOutRange(state);
            if (isOutRange)
            {
                lineLabel.color = Color.red;
            }
            else
            {
                lineLabel.color = Color.white;
            }

            // The parameterless IsOutRange gives the result for the whole model, and it is written
            // on every call whichever state was checked.
            TrainActionView.isOutRange = Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.IsOutRange();
            if (TrainActionView.CurrentTrainGroupState == TrainGroupState.FreeTrain)
            {
                // In free training the angle is forwarded whenever the model contains any of these
                // six items, whatever state this call was for. For example, a SideTilt angle still
                // reaches the circle if the model contains Knees.
                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Knees) ||
                          Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Thighs) ||
                          Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Pelvis) ||
                          Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Shoulders) ||
                          Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Ribcage) ||
                          Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Head)
                          )
                {
                    // The circle receives only the angle; it is not told which body line produced
                    // it.
                    Client.Utils.MonoSingleton<Circle>.Instance.SetVisibleCircleElements(angle);
                }
            }
        }
        /// <summary>
        /// Thigh-centre label, handled outside RefreshLabel. Only its stored-value branch consults
        /// ShowBodyType, and it checks for hit data before creating the label.
        /// </summary>
        private void RefreashUpLegCenterLabel()
        {
            bool isRight = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;//左右习惯
            // isRight and isTwist are computed before the show flag is checked, so
            // people.CurrentSwingUserInfo must be set even while this line is switched off.
            bool isTwist = ((people.playerState == PlayerState.ReadyToRecord) || (people.playerState == PlayerState.Recording && Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && ((Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens) || (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)))) ? true : false;//扭转

            // When the flag is off, the else at the end only deactivates an existing label.
            if (people.bodyLine.isShowUpLegCenterLine)
            {
                if (upLegCenterLabel==null)
                {
                    // The label is created only when hit data exists and the recording, Swing page
                    // and Swing view combination is not active. Otherwise the method returns
                    // without creating it and skips font scaling.
                    if (people.CurrentHitData == null || ((people.playerState == PlayerState.Recording) && Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing))
                    {
                        return;
                    }

                    GameObject prefab = Client.Utils.MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                    if (prefab != null)
                    {
                        this.upLegCenterLabel = Common.GetComponet<Text>(prefab);
                        this.upLegCenterLabel.color = Color.white;
                    }
                }
                else
                {
                  this.upLegCenterLabel.color = Color.white;
                     if (isTwist)// Twist
                    {
                        // Hides and returns in the same states where RefreshLabel hides its
                        // labels, before any skeleton is read.
                        if (people.CurrentHitData == null || ((people.playerState == PlayerState.Recording) && Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing))
                        {
                            if (this.upLegCenterLabel.gameObject!=null)
                            {
                                this.upLegCenterLabel.gameObject.SetActive(false);
                                return;
                            }
                            
                        }
                        if (!this.upLegCenterLabel.gameObject.activeSelf)
                        {
                            this.upLegCenterLabel.gameObject.SetActive(true);
                        }
                        Vector3 pos1 = people.GetSkeleton(SkeletonType.LeftUpLeg).position;
                        Vector3 pos2 = people.GetSkeleton(SkeletonType.LeftLeg).position;
                        Vector3 pos3 = people.GetSkeleton(SkeletonType.RightUpLeg).position;
                        Vector3 pos4 = people.GetSkeleton(SkeletonType.RightLeg).position;
                        // Takes the midpoint of each thigh (UpLeg to Leg), then the point halfway
                        // between those two. target is the centre of the thighs, and dir runs from
                        // it to the right thigh's midpoint, half their separation. For example,
                        // midpoints (0,0.7,0) and (0.2,0.7,0) give target (0.1,0.7,0) and dir
                        // (0.1,0,0).
                        Vector3 target2 = pos4 + (pos3 - pos4) / 2;
                        Vector3 target = pos2 + (pos1 - pos2) / 2;
                        target = target + (target2 - target) / 2;
                        Vector3 dir = target2 - target;
                        // Right-handed users get the label pushed toward the right thigh,
                        // left-handed users toward the left thigh.
                        if (isRight)
                        {
                            SetLabelPoistion(CalculateLabelPosition(target, dir), ref this.upLegCenterLabel);
                        }
                        else {
                            SetLabelPoistion(CalculateLabelPosition(target, -dir), ref this.upLegCenterLabel);
                        }
                        // Same flattened turn, handedness flip and C/O text as the other
                        // horizontal-turn labels.
                        currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                        currentAngle = isRight ? -currentAngle : currentAngle;
                        this.upLegCenterLabel.text = Mathf.RoundToInt(currentAngle) != 0 ? string.Format("{0:F0}", Mathf.Abs(currentAngle)) + ((currentAngle < 0f) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                        // Thighs are always sent to training while it plays, with no Contains
                        // check; outside an active training play the colour is reset to white.
                        if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                           Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play) {
                            SetOutRangeAlert(currentAngle, ref this.upLegCenterLabel, TrainObjectState.Thighs);
                            Client.Utils.MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.Thighs);
                        }
                        else {
                            this.upLegCenterLabel.color = Color.white;
                        }
                    }
                    else
                    {
                        // Same hide-and-return guard as the live branch, placed before the
                        // skeleton is read.
                        if (people.CurrentHitData == null || ((people.playerState == PlayerState.Recording) && Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing))
                        {
                            if (this.upLegCenterLabel.gameObject != null)
                            {
                                this.upLegCenterLabel.gameObject.SetActive(false);
                                return;
                            }
                        }
                        if (!this.upLegCenterLabel.gameObject.activeSelf)
                        {
                            this.upLegCenterLabel.gameObject.SetActive(true);
                        }
                        Vector3 pos1 = people.GetSkeleton(SkeletonType.LeftUpLeg).position;
                        Vector3 pos2 = people.GetSkeleton(SkeletonType.LeftLeg).position;
                        Vector3 pos3 = people.GetSkeleton(SkeletonType.RightUpLeg).position;
                        Vector3 pos4 = people.GetSkeleton(SkeletonType.RightLeg).position;
                        Vector3 target2 = pos4 + (pos3 - pos4) / 2;
                        Vector3 target = pos2 + (pos1 - pos2) / 2;
                        target = target + (target2 - target) / 2;
                        Vector3 dir = target2 - target;
                        if (isRight)
                        {
                            SetLabelPoistion(CalculateLabelPosition(target, dir), ref this.upLegCenterLabel);
                        }
                        else
                        {
                            SetLabelPoistion(CalculateLabelPosition(target, -dir), ref this.upLegCenterLabel);
                        }

                        // The stored ThighLineAngle uses the C/O rule; the anchor is still built
                        // from the live thigh joints.
                        float value = people.GetStoreValue(HitDataCounterType.ThighLineAngle);
                        this.upLegCenterLabel.text = Mathf.RoundToInt(value) != 0 ? string.Format("{0:F0}", Mathf.Abs(value)) + ((value < 0) ? "<color=#00cc00> C</color>" : "<color=#ffff00> O</color>") : "0";
                        // Only this branch follows CameraMag's ShowBodyType: the label stays
                        // visible only for AllBody, after its text has been written.
                        upLegCenterLabel.gameObject.SetActive(Client.Utils.MonoSingleton<CameraMag>.Instance.ShowBodyType == ShowBodyEnum.AllBody);
                    }
                }
            }
            else
            {
                // Switching the flag off only deactivates the label; font scaling below still runs
                // for it.
                if (this.upLegCenterLabel!=null)
                {
                    if (this.upLegCenterLabel.gameObject.activeSelf)
                    {
                        this.upLegCenterLabel.gameObject.SetActive(false);
                    }
                }
            }

            // Font scaling uses the same ratio and clamp as the other labels.
            if (this.upLegCenterLabel != null && wowCamera != null)
            {
                this.upLegCenterLabel.fontSize = (int)(Base.It.ConfigData.BodyLineUI_Font_Max * wowCamera.distance / wowCamera.CurrentDistance);
                this.upLegCenterLabel.fontSize = Mathf.Clamp(this.upLegCenterLabel.fontSize, Base.It.ConfigData.BodyLineUI_Font_Min, Base.It.ConfigData.BodyLineUI_Font_Max);

            }

        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Unsigned angle between the pos1→pos2 line and that line with x removed, which is how far
        /// it leaves the YZ plane, from 0 to 90. For example, a line (1,1,0) gives 45. A line
        /// purely along x projects to zero, for which Vector3.Angle returns 0.
        /// </summary>
        public float getAngleSideTilt(Vector3 pos1, Vector3 pos2)
        {
            Vector3 pos3 = (pos2 - pos1);
            Vector3 pos4 = new Vector3(0f, pos3.y, pos3.z);
            // Only the length ratio matters here, so scaling pos1 and pos2 apart does not change
            // the result.
            float Angle = Vector3.Angle(pos3, pos4);
            return Angle;
        }
       
        /// <summary>
        /// Signed angle of the pos1→pos2 line in the horizontal plane, measured from world right,
        /// from -180 to 180.
        /// </summary>
        public float getAngle(Vector3 pos1, Vector3 pos2)
        {
            Vector3 v = pos2 - pos1;
            // Removing the up component flattens the line onto XZ, so the height difference
            // between the points has no effect.
            v -= Vector3.Project(v, Vector3.up);
            Vector3 proj = Vector3.Project(v, Vector3.up);
            v -= proj;
            float angle = Vector3.Angle(v, Vector3.right);
            // The sign comes from up·(v × right): v (0,0,1) gives a cross product of (0,1,0), so
            // +90, while (0,0,-1) gives (0,-1,0), so -90.
            float sign = (Vector3.Dot(Vector3.up, Vector3.Cross(v, Vector3.right)) < 0) ? -1 : 1;
            angle *= sign;
            return angle;
        }
        /// <summary>
        /// Same signed horizontal measure for a direction given directly. Vector3 is a struct, so
        /// the caller's vector is not modified by the subtraction.
        /// </summary>
        public float getAngle(Vector3 dir)
        {
            dir -= Vector3.Project(dir, Vector3.up);
            Vector3 proj = Vector3.Project(dir, Vector3.up);
            dir -= proj;
            float angle = Vector3.Angle(dir, Vector3.right);
            float sign = (Vector3.Dot(Vector3.up, Vector3.Cross(dir, Vector3.right)) < 0) ? -1 : 1;
            angle *= sign;
            return angle;
        }
        /// <summary>
        /// Projects a world point through PeopleCamera and places the label at that spot on this
        /// object's canvas. It relies on init having set PeopleCamera and _canvas.
        /// </summary>
        public void SetLabelPoistion(Vector3 worldPosition, ref Text valeuLabel)
        {
            Camera targetCamera = PeopleCamera;//targetCamera
            Vector2 v2;
            Vector3 v3 = targetCamera.WorldToScreenPoint(worldPosition);
            // The screen point is converted into the canvas rectangle's local space using the
            // canvas's own worldCamera, not PeopleCamera. The Vector2 cast drops the depth value
            // from WorldToScreenPoint.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_canvas.transform as RectTransform, (Vector2)v3, _canvas.worldCamera, out v2);
            if (valeuLabel != null)
            {
                // Reparenting under this transform on every call keeps the label inside the canvas
                // whose space v2 is expressed in, since _canvas is this object's Canvas. A null
                // label is skipped, so a prefab that failed to load causes no error here.
                valeuLabel.transform.SetParent(transform);
                valeuLabel.rectTransform.anchoredPosition = v2;
            }
        }
        #region  swing
        /// <summary>
        /// 获取当前值(loading页面效果一样，都是从数据中取值)
        /// </summary>
        /// <param name="type">当前标签的类型</param>
        /// <param name="hitData">数据</param>
        /// <param name="isRight">左右习惯</param>
        /// <returns></returns>
        public float getLastAngle(BodyLineType type, HitData hitData, bool isRight)
        {
            // Recomputes a line's angle from a single HitData snapshot rather than the live
            // skeleton. Bones are indexed by SkeletonType, and any type not handled below returns
            // 0.
            Vector3 pos1 = Vector3.zero;
            Vector3 pos2 = Vector3.zero;
            Vector3 dir = Vector3.zero;
            float angle = 0;
            if (type == BodyLineType.Shoulders)
            {
                pos1 = hitData.skeletonsData[(int)SkeletonType.LeftArm].position;
                pos2 = hitData.skeletonsData[(int)SkeletonType.RightArm].position;
                dir = pos2 - pos1;
                // Same flattened turn and handedness flip as the live shoulder label, read from
                // stored positions.
                angle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                angle = isRight ? -angle : angle;
            }
            else if (type == BodyLineType.Pelvis)
            {
                pos1 = hitData.skeletonsData[(int)SkeletonType.LeftUpLeg].position;
                pos2 = hitData.skeletonsData[(int)SkeletonType.RightUpLeg].position;
                dir = pos2 - pos1;
                angle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                angle = isRight ? -angle : angle;
            }
            else if (type == BodyLineType.Knee)
            {
                pos1 = hitData.skeletonsData[(int)SkeletonType.LeftLeg].position;
                pos2 = hitData.skeletonsData[(int)SkeletonType.RightLeg].position;
                dir = pos2 - pos1;
                angle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                angle = isRight ? -angle : angle;
            }
            else if (type == BodyLineType.Arms)
            {
                pos1 = hitData.skeletonsData[(int)SkeletonType.LeftArm].position;
                pos2 = hitData.skeletonsData[(int)SkeletonType.RightArm].position;
                dir = pos2 - pos1;
                angle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                angle = isRight ? -angle : angle;
            }
            else if (type == BodyLineType.ArmsFore)
            {
                pos1 = hitData.skeletonsData[(int)SkeletonType.LeftForeArm].position;
                pos2 = hitData.skeletonsData[(int)SkeletonType.RightForeArm].position;
                dir = pos2 - pos1;
                angle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                angle = isRight ? -angle : angle;
            }
            else if (type == BodyLineType.Ribcage)
            {
                // skeletonsData keeps rotations as Euler angles, which Quaternion.Euler converts
                // before Spine3's right axis is taken.
                SkeletonData spine3Data = hitData.skeletonsData[(int)SkeletonType.Spine3];
                pos1 = spine3Data.position;
                dir = Quaternion.Euler(spine3Data.rotation) * Vector3.right;
                angle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                angle = isRight ? -angle : angle;
            }
            else if (type == BodyLineType.ForwardTilt)
            {
                pos1 = hitData.skeletonsData[(int)SkeletonType.Hips].position;
                pos2 = hitData.skeletonsData[(int)SkeletonType.Spine3].position;
                Quaternion rot2 = Quaternion.Euler(hitData.skeletonsData[(int)SkeletonType.Spine3].rotation);
                // Forward tilt here uses Spine3's local up axis rather than the Hips-to-Spine3
                // line used by the live label. It is positive when that axis leans toward +z, with
                // no handedness flip.
                Vector3 rightDir = rot2 * Vector3.up;
                angle = Vector3.Angle(new Vector3(0f, rightDir.y, rightDir.z), Vector3.up);
                angle = rightDir.z > 0f ? angle : -angle;
            }
            else if (type == BodyLineType.SideTilt)
            {
                pos1 = hitData.skeletonsData[(int)SkeletonType.Hips].position;
                pos2 = hitData.skeletonsData[(int)SkeletonType.Spine3].position;
                Quaternion rot2 = Quaternion.Euler(hitData.skeletonsData[(int)SkeletonType.Spine3].rotation);
                Vector3 rightDir = rot2 * Vector3.up;
                // Side tilt here is positive when Spine3's up axis leans toward +x and does not
                // apply isRight, unlike the live SideTilt label, which negates +x and flips for
                // handedness.
                angle = Vector3.Angle(new Vector3(rightDir.x, rightDir.y, 0f), Vector3.up);
                angle = rightDir.x > 0f ? angle : -angle;
            }
            else if (type == BodyLineType.LeadArmAdduction)
            {
                // Always measured on the left arm, because isRight is not consulted in this
                // branch. It is the angle between LeftArm's left axis and Spine3's right axis, and
                // equal rotations give 180.
                Quaternion rot1 = Quaternion.Euler(hitData.skeletonsData[(int)SkeletonType.LeftArm].rotation);
                pos1 = rot1 * Vector3.left;
                Quaternion rot2 = Quaternion.Euler(hitData.skeletonsData[(int)SkeletonType.Spine3].rotation);
                pos2 = rot2 * Vector3.right;
                angle = Vector3.Angle(pos1, pos2);
            }
            else if (type == BodyLineType.Thighs)
            {
                Vector3 leftpos = hitData.skeletonsData[(int)SkeletonType.LeftUpLeg].position;
                Vector3 leftposlow = hitData.skeletonsData[(int)SkeletonType.LeftLeg].position;
                Vector3 rightpos = hitData.skeletonsData[(int)SkeletonType.RightUpLeg].position;
                Vector3 rightposlow = hitData.skeletonsData[(int)SkeletonType.RightLeg].position;
                // dir spans the full distance between the two thigh midpoints, which is twice the
                // live label's vector and points the same way.
                pos2 = rightposlow + (rightpos - rightposlow) / 2;
                pos1 = leftposlow + (leftpos - leftposlow) / 2;

                dir = pos2 - pos1;
                angle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f, dir.z));
                angle = isRight ? -angle : angle;
            }


            // Types without a branch fall through to the initial 0.
            return angle;
        }
        #endregion
        #endregion
    }
}
