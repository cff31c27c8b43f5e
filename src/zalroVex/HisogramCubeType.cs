/*
 * Cube kinds None, XAxis and YAxis, numbered 0, 1 and 2.
 */
namespace zalroVex
{
	public enum HisogramCubeType
	{
		None,
		XAxis,
		YAxis
	}
}
