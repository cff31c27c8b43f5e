/*
 * Chooses between game time (GAME, 0) and real time (REAL, 1).
 */
namespace Client.Utils
{
	public enum TIME_TYPE : int
	{
		GAME = 0,
		REAL
	}
}
