/*
 * A 2D three-axis graph that stores the table row in SetParam and hides itself on Clear; its other
 * overrides have empty bodies.
 */
using UnityEngine;
using zalroVex.Data;

namespace zalroVex.Graph
{
	public class ThreeAxisGraph2D : SwingGraph2D
	{		
		
		public ThreeAxisGraph2D ():base()
		{
		}
		void Awake()
		{			
		}
		void Start()
		{			
		}
		
		void Update()
		{
		}
		void OnDestroy()
		{
			Destroy();
		}
		public override void Clear ()
		{
			SetState (GraphState.Hide);			
		}
		public override void Destroy()
		{
		}
		public override void Initialize ()
		{		
		}

		public override void SetParam (float axisLineSize,Vector2 size,MT_Data_Graph _graph)
		{
			graphData = _graph;
			
		}
		public override void UpdateProgress (int index)
		{			
		}
	}
}
