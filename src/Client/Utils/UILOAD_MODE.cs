/*
 * Names UI load modes: none, a whole window, or a part.
 */
namespace Client.Utils
{
	public enum UILOAD_MODE : int
	{
		NONE = 0,
		WINDOW,
		PART
	}
}
