/*
 * FlightScope data states, numbered 0 to 5 in declared order; None is the zero default.
 */
namespace zalroVex.Data
{
	public enum FlightScopeDataStateType
	{
		None,
		Reset,
		RealTime,
		read,
		Temp,
		Calculate
	}
}
