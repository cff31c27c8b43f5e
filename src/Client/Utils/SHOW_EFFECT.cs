/*
 * Lists the show and hide effects; COUNT equals the number of values before it, NONE included.
 */
namespace Client.Utils
{
	public enum SHOW_EFFECT : int
	{
		NONE = 0,
		LEFTMOVESHOW,
		RIGHTMOVESHOW,
		MOSTLEFTMOVESHOW,
		MOSTRIGHTMOVESHOW,
		LEFTMOVEHIDE,
		RIGHTMOVEHIDE,
		MOSTLEFTMOVEHIDE,
		MOSTRIGHTMOVEHIDE,
		FADE,
		ZOOM,
		COUNT
	}
}
