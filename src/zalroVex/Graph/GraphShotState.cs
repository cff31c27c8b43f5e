namespace zalroVex.Graph
{
	/// <summary>
	/// None is 0. Working, Success and Fail follow as 1, 2 and 3.
	/// </summary>
	public enum GraphShotState
	{
		None,
		Working,
		Success,
		Fail,
		// A new job is queued as None and waits for its first update.
		Wait = None
	}
}
