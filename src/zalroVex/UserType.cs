/*
 * User kinds numbered 0 to 3; None is the zero default.
 */
namespace zalroVex
{
	public enum UserType
	{
		None,
		Coach,
		Student,
		Demo
	}
}
