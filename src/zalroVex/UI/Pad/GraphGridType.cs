namespace zalroVex.UI.Pad
{
	/// <summary>
	/// None is 0. SimpleFull is 6. Values follow declaration order.
	/// </summary>
	public enum GraphGridType
	{
		None,
		SimpleVec,
		SimpleHorizontal,
		CompareVec,
		CompareVecBig,
		SimpleBig,
		SimpleFull,
		// The grid a controller holds before its first init.
		Default = None
	}
}
