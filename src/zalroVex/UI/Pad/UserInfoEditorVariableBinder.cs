/*
 * Holds fixed body proportions and three serializable groups of UI references for the user editor.
 * Unity fills the references from the inspector, where the groups appear as nested fields. The
 * proportions sit in mutable static fields, so any reassignment is seen by every reader. None of
 * the classes contains logic.
 */
using UnityEngine;
using UnityEngine.UI;
using zalroVex.Data;

namespace zalroVex.UI.Pad
{
    public class BodyDataRatio
    {
        /// <summary>
        /// head, Neck, Body, Thigh, shin and HeelHeight sum to exactly 1.000
        /// (0.089+0.063+0.318+0.245+0.246+0.039).
        /// </summary>
        public static float head = 0.089f;
        public static float Neck = 0.063f;
        public static float Body = 0.318f;
        public static float Thigh = 0.245f;
        public static float shin = 0.246f;
        public static float HeelHeight = 0.039f;
        public static float Shoulder = 0.175f;
        public static float UpperArm = 0.150f;
        public static float Forearm = 0.145f;
        public static float Palm = 0.105f;
        public static float Pelvis = 0.127f;
    }

    /// <summary>
    /// [Serializable] lets this plain class appear as a nested, editable field on a component in
    /// the inspector.
    /// </summary>
    [System.Serializable]
    public class BaseInfoUI
    {
        public RectTransform baseInfoUIRect;
        public RectTransform row1_lastName;
        public RectTransform row2_firstName;
        public RectTransform row3_Email;
        public Text BaseInfoTitle;
        public InputField LastNameIpt;
        public InputField FirstNameIpt;
        public InputField EmailNameIpt;
        public Text LastnameTxt;
        public Text FirstNameTxt;
        public Text EmailNameTxt;
        public GameObject UnitTog;
        public GameObject SunshineGa;
        public GameObject ModelTog;
        public Toggle MetricTog;
        public Toggle ImperialTog;
        public Toggle SunshineTog;
        public Toggle NormalColorTog;
        public Toggle FullBodyTog;
        public Toggle UpperBodyTog;
        public Toggle KinematicSequenceTog;
        public Toggle SpineOnlyTog;
        public Toggle ZendevelTog;
        public Toggle ZendevelTogNo;
        /// <summary>
        /// Each ToggleGroup links the toggles of one choice so that at most one of them is on.
        /// </summary>
        public ToggleGroup BioPelvicPivotAxisTogg;
        public ToggleGroup BioTrailActionTogg;
        public ToggleGroup BioPosturalReleaseTogg;
        public ToggleGroup BioLeverDeliveryActionTogg;
        public ToggleGroup BioDownswingPlaneTogg;
        public ToggleGroup BioHipDifferentialTogg;
        public GameObject ZendevelDynamicsCertified;

    }

    [System.Serializable]
    public class PersonalInfoUI
    {
        public Toggle genderMaleTog;
        public Toggle genderFemalTog;
        public Toggle HandRightTog;
        public Toggle HandLeftTog;
        public GameObject agelist;
        public GameObject weightList;
        public GameObject HeightList;
        public GameObject HDCPList;
    }

    [System.Serializable]
    public class ZendevelUI
    {
        public Toggle PelvicPivotAxisTog;
    }
}
