namespace Client.Utils
{
	/// <summary>
	/// NONE is zero and the layers follow in number order; ApplicationUI orders windows by comparing them.
	/// </summary>
	public enum SHOW_LAYER : int
	{
		NONE = 0,
		Layer1,
		Layer2,
		Layer3,
		Layer4,
		Layer5,
		Layer6,
		Layer7,
		Layer8,
		Layer9,
		Layer10,
		Layer11,
		Layer12,
		Layer13,
		Layer14,
		Layer15,
		Layer16,
		Layer17,
		Layer18
	}
}
