/*
 * Test progress Start, Testing and End as 0 to 2; Start is the default.
 */
namespace zalroVex
{
	public enum TestState
	{
		Start,
		Testing,
		End
	}
}
