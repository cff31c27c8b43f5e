namespace zalroVex.UI.Pad
{
	/// <summary>
	/// None is 0. AngularVelocity, Angle and MMLength take 1–3.
	/// </summary>
	public enum GraphUnitEnum
	{
		None,
		AngularVelocity,
		Angle,
		MMLength,
		// The names the graph items give the length unit (millimetres in the data).
		Length = MMLength,
		UnitType_Length = MMLength
	}
}
