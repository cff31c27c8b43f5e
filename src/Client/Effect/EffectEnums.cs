/*
 * Codes for the glyphs of drawn numbers and the colour classes a number can take.
 */
namespace Client.Effect
{
	public enum EnumSymbol
	{
		/// <summary>
		/// Each digit member equals its digit, so casting 0 to 9 gives that digit's glyph.
		/// </summary>
		NUM_0 = 0,
		NUM_1 = 1,
		NUM_2 = 2,
		NUM_3 = 3,
		NUM_4 = 4,
		NUM_5 = 5,
		NUM_6 = 6,
		NUM_7 = 7,
		NUM_8 = 8,
		NUM_9 = 9,
		DECIMAlPOINT = 10,
		Negativesign = 11,
		positiveSign = 12,
		Space = 13,
		/// <summary>
		/// Letters start at 20, so 14 to 19 are unused.
		/// </summary>
		UPPERLETTER_A = 20,
		UPPERLETTER_T = 21,
		UPPERLETTER_F = 22,
		UPPERLETTER_B = 23,
		UPPERLETTER_O = 24,
		UPPERLETTER_C = 25
	}

	public enum NumberColorType
	{
		TrainOutRange = 0,
		TrainInRange = 1,
		Normal = 2
	}
}
