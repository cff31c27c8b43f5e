namespace zalroVex.UI.Pad
{
	/// <summary>
	/// None is 0. Verticel is 1 and Big is 2, by declaration order.
	/// </summary>
	public enum CompareShowType
	{
		None,
		Verticel,
		Big,
		// The unset type, as ScrollGraphItem tests it: it counts as small.
		Half = None
	}
}
