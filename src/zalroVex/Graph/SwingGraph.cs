using UnityEngine;
using Client.TableConversion;
using Client.Utils;

namespace zalroVex.Graph
{
	/// <summary>
	/// Shared layout for camera-rendered graphs; the pivot constants are fractions of the graph's
	/// width or height.
	/// </summary>
	public class SwingGraph : BaseGraph
	{	
		public Camera Cam;
		public Vector3 origin;
		public Vector3 leftTopPoint;
		public Vector3 rightBottomPoint;
		public Vector3 YAxisEndPoint;
		public Vector3 XAxisEndPoint;
		public float YAxisLenght;
		public float XAxisLenght;
		public Vector2 RenderTexSize = new Vector2(500,500);		
		public RenderTexture renderTex;
		public Texture2D texture;
		
		public const float leftPivot = 0.03f;
		public const float bottomPivot = 0.03f;
		public const float leftTopPivot = 0.96f;
		public const float rightBottomPivot = 0.98f;
		public const float leftTopEndPivot = 0.9f;
		public const float rightBottomEndPivot = 0.95f;	
		
		/// <summary>
		/// Vectrosity's 3D camera and layer are global settings, so whichever graph calls this last
		/// decides where all 3D lines render.
		/// </summary>
		/// <summary>
		/// Frees the render texture in use, before a new one replaces it or the graph goes.
		/// </summary>
		protected void ReleaseRenderTex()
		{
			if (renderTex != null)
			{
				renderTex.Release();
				UnityEngine.Object.Destroy(renderTex);
			}
		}

		protected void SetupVectorsity()
		{			
			Vectrosity.VectorLine.SetCamera3D(Cam);
			Vectrosity.VectorLine.vectorLayer3D = gameObject.layer;
		}
		
		public void OpenCamera()
		{
			if(!Cam.enabled)
			{
				Cam.enabled = true;
			}
		}
		
		public void CloseCamera()
		{
			if(Cam.enabled)
			{
				Cam.enabled = false;
			}
		}
	}
}
