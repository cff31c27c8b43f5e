namespace zalroVex
{
	/// <summary>
	/// none is 0. The trailing comma changes no value, and Calculate is 3.
	/// </summary>
	public enum RadarType
	{
		none,
		FilghtScope,
		TrackMan,
		Calculate,
		// RadarDataShow's name for none.
		None = none,
	}
}
