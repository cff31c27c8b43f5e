/*
 * Calibration states 0 to 5, from None through Spos, Tpos, Lpos and LLpos to Calibrated.
 */
namespace zalroVex.UI.Pad
{
	public enum CalibrationState
	{
		None,
		Spos,
		Tpos,
		Lpos,
		LLpos,
		Calibrated
	}
}
