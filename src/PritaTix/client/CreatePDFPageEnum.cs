namespace PritaTix.client
{
    /// <summary>
    /// The order of pages here is the order of the members, and a value's number is its position in
    /// the list.
    /// </summary>
    public enum CreatePDFPageEnum
    {
        Swing, //挥杆视图
        Position_at_Address, //站姿
        Position_at_Top, //上杆
        Position_at_Impact, //触球
        Lead_Wrist_Set_Angle, //保留角度
        Lead_Arm_Adduction_Angle, //内收肌
        Kinematic_Sequence, //动力链
        Pelvis_Sway_Thrust_Lift, //骨盆摆动/推力/位移
        Downswing_Phase, //下杆阶段
        RadarData, //雷达数据
    }
}
