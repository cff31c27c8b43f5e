namespace zalroVex.UI.Pad
{
	/// <summary>
	/// None is 0 and distinct from both Play (1) and Stop (2).
	/// </summary>
	public enum PlayerTrainState
	{
		None,
		Play,
		Stop,
		// Training is open but not started (TrainActionView resets its choices on it).
		Enable = None
	}
}
