/*
 * Spins the circle image clockwise three degrees each rendered frame, wrapping its angle past 360.
 */
using UnityEngine;
using UnityEngine.UI;

public class PDFProgressUI : MonoBehaviour
{
	[SerializeField]
	private Image circle;

	private float _angle;

	private void Start()
	{
	}

	private void Update()
	{
		_angle += 3f;
		if (_angle > 360f)
		{
			_angle = 0f;
		}
		circle.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f - _angle);
	}
}
