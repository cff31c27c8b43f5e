/*
 * Radar device choices numbered 0 to 2; None is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum ConnnectRadarDevice
	{
		None,
		FlightScope,
		TrackMan
	}
}
