/*
 * An abstract base that sets Vectrosity's 3D line camera and layer to its own camera and its own
 * object's layer.
 */
using UnityEngine;

namespace zalroVex.Graph
{
	public abstract class VectorLinePlayer : MonoBehaviour 
	{
		public Camera Cam;		
		
		protected void SetupVectorsity()
		{			
			Vectrosity.VectorLine.SetCamera3D(Cam);
			Vectrosity.VectorLine.vectorLayer3D = gameObject.layer;
		}
	}
}
