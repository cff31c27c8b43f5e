/*
 * A component that exposes a left Slider and a right Slider, with init, Clear and UpdateProgress
 * entry points for a three-axis bar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.Graph
{
	public class ThreeAxisGraphBar : MonoBehaviour 
	{
		public Slider leftSlider;
		public Slider rightSlider;
		
		public void init(float min, float max, float current)
		{
		}
		public void Clear()
		{
		}
		public void UpdateProgress(float progress)
		{
		}
	}
}
