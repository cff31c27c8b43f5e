using zalroVex.Data;

namespace zalroVex.Utls
{
    /// <summary>
    /// SwitchRadar, kept apart from the data helpers: the radar summary a swing's mapping holds.
    /// </summary>
    public partial class Utils
    {
        /// <summary>
        /// Club speed, its band of ten (e.g. 94.5 gives 9) and the shot shape, from the radar data
        /// saved with the swing; zero and empty when the swing has none.
        /// </summary>
        public static void SwitchRadar(HitConfigData data, ref float clubSpeed, ref int clubSpeedRegion, ref string trajectory)
        {
            RadarRealData radar = data.radarType == RadarType.none ? null : DataManager.Instance.ReadFlightScopeData(data);
            clubSpeed = radar == null ? 0f : radar.ClubSpeed.value;
            clubSpeedRegion = (int)(clubSpeed / 10f);
            trajectory = radar == null ? string.Empty : radar.Trajectory.unitStr;
        }
    }
}
