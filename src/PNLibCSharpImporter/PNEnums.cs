namespace PNLibCSharpImporter
{
    //
    // Combination types of sensor.
    //   SC_ArmOnly: 
    //   Only arm. Receiver supports 1 to 4 sets sensors
    //
    //   SC_UpperBody: 
    //   Upper body. Receiver supports 5 to 14 sets sensors
    //
    //   SC_FullBody: 
    //   Full body. Receiver supports 15 sets sensors
    //
    //   SC_LowerBody: 
    //   Lower body. Receiver supports 1 to 12 sets sensors
    //
    //   SC_Unknown: 
    //   Unknown combination.
    //
    public enum SensorCombinationModes
    {
        /// <summary>
        /// These numbers must match the native library's values, so do not reorder the members.
        /// </summary>
        SC_ArmOnly,//0
        SC_UpperBody,//1
        SC_FullBody,//2
        SC_LowerBody,//3
        SC_Unknown//4
    }

    //
    // Types of sensor suit.
    //
    public enum SensorSuitTypes
    {
        SS_LegacyNodes,//0
        SS_NeuronNodes,//1
    }

    //
    // The motion calibration methods in service.
    //
    public enum CalibrationTypes
    {
        Cali_TPose,//0
        Cali_APose,//1
        Cali_SPose,//2
        Cali_NPose,//3
        Cali_LNPose,//4
        Cali_LSPose,//5
        /***
             Standing still, wave your arms back and forth to complete.
             Remember to turn on the best axis function before starting the calibration,
             Otherwise, the calibration may fail.
        ***/
        //
        // 7字校准，踏步行走，时间约15秒。校准前必须保持最佳轴开启状态。
        //
        Cali_SevenPose,//6
        /// <summary>
        /// Cali_Unknown comes right after Cali_SevenPose at 6, which makes it 7.
        /// </summary>
        Cali_Unknown
    }

    //
    // Types of sensors gyro.
    //
    public enum OutputGyroType
    {
        //sensor的原始数据, 在Y轴方向偏差
        GY_SensorRawData,  //0  ==> O_RawSensorData
        /// <summary>
        /// The trailing comment names the matching output mode for each gyro type.
        /// </summary>
        GY_GlobalSensorData,  //1  ==> O_GlobalSensorData
        GY_GlobalBoneData,    //2  ==> O_GlobalBoneData
        GY_LocalBoneData,    //3  ==> O_LocalBoneData
        GY_Unknown       //4  ==> O_Unknown  
    }

    //
    // Types of sensors acceleration.
    //
    public enum OutputAccelerationTypes
    {
        //sensor的原始数据, 旋转会影响到数据的变化
        AT_SensorRawData,   //0
        AT_GlobalSensorData,  //1
        AT_GlobalBoneData,    //2
        AT_LocalBoneData,    //3
        AT_Unknown        //4
    }

    //
    // Types of bone quaternion.
    //
    public enum OutputQuaternionTypes
    {
        QT_GlobalSensorQuat = 0,
        QT_GlobalBoneQuat,
        QT_LocalBoneQuat,
        QT_Unknown
    }

    //
    // 3 levels indicator to identify the status of magnetic intensity.
    //
    public enum MagneticImmunityLevel
    {
        /// <summary>
        /// The three immunity levels, from disabled through weak to strong, take the values 0, 1
        /// and 2 in that order.
        /// </summary>
        DisableMI,
        WeakMI,
        StrongMI
    }

    //
    // Types of output service.
    //
    public enum NetDataOutputServiceTypes
    {
        TCP,
        UDP,
    }

    //
    // Types of data output service.
    //
    public enum RotateOrders
    {
        /// <summary>
        /// The numbering of these orders does not follow alphabetical order, so pass the enum value
        /// itself rather than a hand-typed number.
        /// </summary>
        XZY,
        YXZ,
        XYZ,
        YZX,
        ZXY,
        ZYX
    }

    //
    // 11个传感点定义
    //
    public enum ConstraintPoint
    {
        /// <summary>
        /// The values are non-contiguous: 0, 3, 6, 10 and 14. Treat them as identifiers and not as
        /// array indices.
        /// </summary>
        Hip = 0,
        FR = 3,
        FL = 6,
        HR = 10,
        HL = 14
    }

    //
    // *
    // * @~chinese
    // * 运行状态
    // 
    public enum RunningMode
    {
        RM_Realtime,//实时计算
        RM_RawPlaying,//bvh文件播放
        RM_Unknown
    }

    //
    // *
    // * @~chinese
    // * 道具定义
    // 
    public enum PropIdentity
    {
        //
        // 骨骼道具
        //
        PI_Prop0,//0
        PI_Prop1,//1
        PI_Prop2,//2
        PI_Prop3,//3
        PI_Prop4,//4

        //
        // 额外骨骼定义
        //
        PI_RightShoulderExtra,//5
        PI_LeftShoulderExtra,//6

        /// <summary>
        /// PI_Unknown comes after the two extra shoulder entries, which makes it 7.
        /// </summary>
        PI_Unknown
    }
}
