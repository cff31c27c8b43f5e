/*
 * Calibration progress numbered 0 to 3: None, Ready, Calibrating, Calibrated.
 */
namespace zalroVex.UI.Pad
{
	public enum CalibrationStatus
	{
		None,
		Ready,
		Calibrating,
		Calibrated
	}
}
