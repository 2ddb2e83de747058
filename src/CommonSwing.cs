using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 公共搖擺
/// </summary>
public class CommonSwing : MonoBehaviour
{

	public bool isUGUI;

	public float rotateRangeMin;
	public float rotateRangeMax;
	private bool isReverse;
	private RectTransform rectTransform;

	[Header("自轉速度(越大越快)")]
	public float rotationSpeed;
	public enum RotateAxis
	{
		Down = 0,
		Right = 1,
	}

	public RotateAxis rotateAxis;
	//0 down ,1 right
	Vector3 axis;
	// Start is called before the first frame update
	float currentAngle;
	void Start()
	{

		if (isUGUI)
		{
			rectTransform = GetComponent<RectTransform>();
		}

		// currentAngle starts at 0, not at rotateRangeMin. If rotateRangeMin is above 0, the clamp below
		// snaps it there on the first frame.
		transform.localEulerAngles = new Vector3(0f, 0f, rotateRangeMin);
		switch (rotateAxis)
		{
			case RotateAxis.Down:
				axis = Vector3.down;
				break;


			case RotateAxis.Right:
				axis = Vector3.forward;
				break;


		}




	}

	// Update is called once per frame
	void Update()
	{
		if (isUGUI)
		{
			// In UGUI mode the object spins endlessly around a world axis. The range limits are
			// ignored.
			rectTransform.Rotate(axis * rotationSpeed * Time.deltaTime, Space.World);
		}
		else
		{


			if (isReverse)
			{
				currentAngle -= Time.deltaTime * rotationSpeed;

			}

			else
			{
				currentAngle += Time.deltaTime * rotationSpeed;
			}

			// Clamping to a bound flips direction, so the swing bounces between rotateRangeMin and
			// rotateRangeMax.
			if (currentAngle < rotateRangeMin)
			{
				isReverse = false;
				currentAngle = rotateRangeMin;
			}
			else if (currentAngle > rotateRangeMax)
			{
				isReverse = true;
				currentAngle = rotateRangeMax;
			}
			transform.localEulerAngles = new Vector3(0f, 0f, currentAngle);
		}
	}
}
