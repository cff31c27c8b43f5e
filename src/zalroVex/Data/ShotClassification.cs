/*
 * Shot shapes start at 1 and run to Slice at 16, so the zero default names no member.
 */
namespace zalroVex.Data
{
	public enum ShotClassification
	{
		Unknown = 1,
		Hook,
		Pull_Hook,
		Pull_Draw,
		Pull,
		Pull_Fade,
		Pull_Slice,
		Draw,
		Straight,
		Fade,
		Push_Hook,
		Push_Draw,
		Push,
		Push_Fade,
		Push_Slice,
		Slice
	}
}
