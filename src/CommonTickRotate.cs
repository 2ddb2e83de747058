/*
 * Steps the Z rotation like a ticking hand: each step twitches briefly the opposite way, turns by
 * perAngle, then rests. The cycle is a callback chain: Action's tween completes into EndAction,
 * which schedules PreAction after coldTime, and PreAction's tween completes back into Action.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 公共指針旋轉 
/// </summary>
public class CommonTickRotate : MonoBehaviour //每次鐘型左右迴圈轉動到特定角度，停一會(停止時Debug扭動)
{

	bool hasInit;





	[Header("逆時針")]
	private bool isReverse;

	float originAngle;

	[Header("每次旋轉角度")]
	public float perAngle;//每次平常旋轉角度

	[Header("移動耗時")]
	public float costTime;//耗時


	[Header("轉完後的休息時間")]
	public float coldTime;//休息時間



	[Header("每次Tip旋轉角度")]
	public float perTipAngle; //每次Debug時旋轉角度


	[Header("Tip耗時")]
	public float tipCostTime; //Tip耗時




	public Ease easeMode = Ease.Linear;

	public Ease easeModeForTip = Ease.Linear;

	float currentAngle;



	void OnEnable()
	{
		// The starting angle is captured only on the first enable, so each later enable snaps back
		// to that pose instead of resuming.
		if (!hasInit)
		{
			originAngle = transform.localEulerAngles.z;
			hasInit = true;
		}

		transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, originAngle));
		currentAngle = originAngle; //一開始
		Action();

	}
	private void OnDisable()
	{

		CancelInvoke();
		transform.DOKill();
	}
	void PreAction()
	{
		float tipAngle = 0f;
		if (isReverse)

		{
			tipAngle = currentAngle + perTipAngle;
			currentAngle = (currentAngle - perAngle) % 360;

		}
		else
		{
			// Going forward from 0 with perAngle 30 and perTipAngle 5, the tip tween goes to -5,
			// then Action turns to 30.
			tipAngle = currentAngle - perTipAngle;
			currentAngle = (currentAngle + perAngle) % 360;
		}

		transform.DOLocalRotateQuaternion(Quaternion.Euler(new Vector3(0f, 0f, tipAngle)), tipCostTime).SetEase(easeModeForTip).onComplete += Action;

	}

	void Action()
	{

		transform.DOLocalRotateQuaternion(Quaternion.Euler(new Vector3(0f, 0f, currentAngle)), costTime).SetEase(easeMode).onComplete += EndAction;
	}



	void EndAction()
	{


		Invoke("PreAction", coldTime);
	}



}
