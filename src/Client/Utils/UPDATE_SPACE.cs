/*
 * Names update intervals: none, TENTH, half a second, a second and a minute.
 */
namespace Client.Utils
{
	public enum UPDATE_SPACE : int
	{
		NONE = 0,
		TENTH,
		HALF_SECOND,
		SECOND,
		MINUTE
	}
}
