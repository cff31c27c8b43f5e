/*
 * Collects app-wide enums for asset types and states, annotation shapes and sizes, skins,
 * languages, club data, chart and graph modes, and gender.
 */
namespace zalroVex
{
    public enum ASSET_TYPE
    {
        NONE = 0,
        Struc_MainUI,
        GraphItemUI,
        SimpleGraph_VerticelGraph,
        SensorUI,
        ScreenUI,
        TrainUI,
        GraphCoordinate
    }

    public enum ASSET_STATE
    {
        NONE = 0,
        LOADING,
        SHOWING,
        SHOW,
        HIDE,
        HIDING
    }

    public enum CommentType
    {
        NONE = 0,
        BALL,
        CUBE,
        PILLAR
    }

    public enum CommentObjectSize //批注物体尺寸大小
    {
        ONE = 0,
        TWO,
        THREE,
    }

    public enum EnumSkinSetting {
        None = 0,
        Normal,
        Sunshine,
        PushingBlack,
    }

    public enum EnumLanguage
    {
        /// <summary>
        /// Only English is pinned to 0; Japanese is 1 and Chinese 2.
        /// </summary>
        English = 0,
        Japanese, Chinese
    }

    public enum EnumFlex
    {
        /// <summary>
        /// No explicit values: Stiff is 0 through Japanclubs at 5.
        /// </summary>
        Stiff, ExtraStiff, Senior, Regular, Ladies, Japanclubs
    }
    public enum EnumShaft
    {
        Graphite = 0, STEEL
    }
    public enum EnumClub
    {
        /// <summary>
        /// Wood is 0, counting up to Wedge at 7.
        /// </summary>
        Wood = 0, Iron, PW, UW, SW, LW, Hybrid, Wedge
    }

    public enum CurveViewMode
    {
        None = 0, P4, P7, All
    }

    public enum ChartShowMode
    {
        None = 0, Body, Hand, Test
    }

    public enum GaugeChangeType {
        None = 0,
        TwoDirections,
        /// <summary>
        /// ThreeRange is pinned to 3, skipping 2, and ThreeRangePosi is 4; None is 0 and
        /// TwoDirections 1.
        /// </summary>
        ThreeRange = 3,
        ThreeRangePosi = 4
    }

    public enum GraphMenuType {
        None = 0,
        Curve,
        ThreeD,
        Key,
        Aixs,
        Screens3DBox
    }

    public enum AddressType
    {
        First, Second, Thirth
    }

    public enum CurveItemUIViewMode {
        SimpleVerticelGrid,
        SimpleHorizontalGrid,
        SimpleBig,
        SimpleFullScreen,
        CompareVerticelGrid,
        CompareBig,
    }

    public enum GenderEnum {
        Male,
        Female
    }
}
