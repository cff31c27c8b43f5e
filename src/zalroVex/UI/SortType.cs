/*
 * Sort keys Name, Time, Club and Title, numbered 0 to 3; Name is the default.
 */
namespace zalroVex.UI
{
	public enum SortType
	{
		Name,
		Time,
		Club,
		Title
	}
}
