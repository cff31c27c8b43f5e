/*
 * Two values: People1 is 0 and the default, and People2 is 1.
 */
namespace zalroVex.UI.Pad
{
	public enum BodyLineUIEnum
	{
		People1,
		People2
	}
}
