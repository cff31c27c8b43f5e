/// <summary>
/// The tunable settings of the program, read by Base from config/BaseConfig.xml through
/// FileSave.XMLToObject; a field's name is its XML element.
/// </summary>
public class ConfigData
{
    /// <summary>
    /// Every setting is a plain public field filled by name, so renaming a field also renames its
    /// element in config/BaseConfig.xml and old files lose that value.
    /// </summary>
    public int skeletonCount;
    public float clubPathAngle;
    public float clubPathPos;
    public int insertFrameCount;
    /// <summary>
    /// The only array setting; the config file holds it as a list of integers under one element.
    /// </summary>
    public int[] graphKeyPoints;
    public string fileExtension;
    public float playSpeed;
    public int graphLineSize;
    public int BaseFrameCountPerSecond;
    public bool isMetricUnit;
    public float cmRationIn;
    /// <summary>
    /// The two font settings are the ends of one size range; nothing here checks that Max is at
    /// least Min.
    /// </summary>
    public int BodyLineUI_Font_Max;
    public int BodyLineUI_Font_Min;
    public float PFDGenerateDelay;
    public bool enableSaveRawData;
    public bool enableFootLock;
    public float ParamJointStiffness;
    public float ParamStepStiffness;
    public float ParamStepConstraint;
    public float impactAngleSpeedThreshold;
    public float startAngleSpeedThreshold;
    public float startAreaAngleThreshold;
    public float testHipSpeedImpactThreshold;
    /// <summary>
    /// The CleanData_Type setting is an int, so its choices are numbered codes, not names.
    /// </summary>
    public int SwingHitDataQueue_CleanData_Type;
    public float SwingHitDataQueue_CleanData_AngleGate;
    public float SwingHitDataQueue_CleanData_ReturnAngle;
    public int SwingHitDataQueue_PrepositiveLength;
    public bool SwingClubData_EnableCleanPreposition;
    public bool enableAdjustImpactHandData;
    public int adjustImpactHandDataCount;
    public bool enableAdjustSwingData;
    public bool useNewAdjustScheme;
    public float adjustAngleCurvature;
    public bool isLogRawRadarData;
    public bool isShowTestRadarBtn;
}
