/*
 * Animates a loading spinner. An update callback registered with UpdateComponentManager turns the
 * circle by 10 degrees per call, and a repeating Invoke steps a counter every 0.3 s.
 */
using UnityEngine;
using Client.Utils;
using UnityEngine.UI;


namespace zalroVex.UI.Pad{
	public class GraphLoadingUI : MonoBehaviour, UpdateComponent {
		[SerializeField]
		private Transform circle;
		private int rotationValue;
		private int rateCircle = 10;
		[SerializeField]
		private Image logoSprite;
		private int number = 1;
		void Start () {
			Singleton<UpdateComponentManager>.Instance.addAlwayUpdateComponet(this, UPDATE_SPACE.NONE);
			InvokeRepeating ("logoChange", 0.1f, 0.3f);
		}
		/// <summary>
		/// The counter runs from 2 to 14. Once it exceeds 13 it is reset to 1 and then incremented
		/// to 2.
		/// </summary>
		private void logoChange(){
			if(number > 13)
				number = 1;
			number++;
		}
		/// <summary>
		/// The reset happens only after the value passes 360, so 370 is drawn once before the value
		/// returns to 0.
		/// </summary>
		public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime){
			rotationValue += rateCircle;
			circle.transform.localRotation = Quaternion.Euler (new Vector3(0, 0, -rotationValue));
			if (rotationValue > 360) {
				rotationValue = 0;
			}
		}
	}	
}
