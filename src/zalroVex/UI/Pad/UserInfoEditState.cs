/*
 * User info edit states numbered 0 to 2; NewStudent is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum UserInfoEditState
	{
		NewStudent,
		Student,
		Coach
	}
}
