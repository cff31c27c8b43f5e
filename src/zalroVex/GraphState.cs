/*
 * Graph states numbered 0 to 6 in declared order; Show comes last, as 6.
 */
namespace zalroVex
{
	public enum GraphState
	{
		None,
		Init,
		Load,
		Hide,
		UnUsed,
		Destroy,
		Show
	}
}
