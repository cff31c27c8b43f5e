/*
 * Top menu choices None, Sensors and Graph, numbered 0 to 2.
 */
namespace zalroVex.UI.Pad
{
	public enum TopSwitchMenuEnum
	{
		None,
		Sensors,
		Graph
	}
}
