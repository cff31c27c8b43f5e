/*
 * Screen configurations numbered 0 to 2; None is the zero default.
 */
namespace zalroVex
{
	public enum ScreenConfigType
	{
		None,
		zalroVex,
		ZendeVelDynamics
	}
}
