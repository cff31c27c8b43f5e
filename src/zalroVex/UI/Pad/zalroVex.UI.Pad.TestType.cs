/*
 * The single member ZalroVex is set to 1, so the zero default names no member.
 */
namespace zalroVex.UI.Pad
{
	public enum TestType
	{
		ZalroVex = 1,
	}
}
