/*
 * Four values numbered 0 to 3; None is the zero default.
 */
namespace zalroVex
{
	public enum POSEnum
	{
		None,
		T,
		A,
		S
	}
}
