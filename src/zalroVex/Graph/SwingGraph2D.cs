/*
 * A BaseGraph subclass whose only member is a constructor that calls the base constructor.
 */
using UnityEngine;

namespace zalroVex.Graph
{
	public class SwingGraph2D : BaseGraph
	{			
		public SwingGraph2D ():base()
		{
		}	
		
		
	}
}
