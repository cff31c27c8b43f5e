/*
 * User edit actions numbered 0 to 6; None and NoEdit are distinct values.
 */
namespace zalroVex.UI.Pad
{
	public enum UserEditEnum
	{
		None,
		NoEdit,
		Add,
		Del,
		Edit,
		Save,
		Apply
	}
}
