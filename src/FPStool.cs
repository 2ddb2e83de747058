/*
 * Tracks a smoothed frame rate every frame, flags a sustained low-FPS state, and can draw the
 * value with OnGUI. Update keeps an exponential average of unscaled frame time, and isCatch flips
 * with hysteresis between readings below 30 and above 50.
 */
using UnityEngine;

public class  FPStool : MonoBehaviour 
{
	private float m_UpdateShowDeltaTime = 0.01f;
	/// <summary>
	/// 上次更新的帧时间
	/// </summary>
	private float m_LastUpdateShowTime = 0f;
	/// <summary>
	/// 帧更新次数
	/// </summary>
	private int m_FrameUpdate = 0;
	/// <summary>
	/// 帧数
	/// </summary>
	private float m_FPS = 0;
	/// <summary>
	/// 实时间隔
	/// </summary>
	private float feqShowTime = 1f;

	private float displayFPS;
	float feqShowCount;
	int waitFrames;
	float avageFPS;
	public float deltaTime = 0.0f;

	private void Awake()
	{
	}

	[Header("顯示FPS")]
	public bool isShowFps;

	[Header("顯示滑鼠位置")]
	public bool isShowMousePos;

	[Header("顯示角度(2D)")]
	public bool isShowAngle;

	[Header("角度(2D)基準點")]
	public Vector2 angleCenter;

	bool isHide;
	bool isCatch;
	int catchTimes;

	void Start () 
	{
		if (angleCenter == Vector2.zero)
		{
			angleCenter = new Vector2((float)Screen.width, (float)Screen.height);
		}
		m_LastUpdateShowTime = Time.realtimeSinceStartup;
		// The FPS display starts off whatever the inspector value was.
		isShowFps = false;
	}

	void Update()
	{
		// Moves the average 10% toward each new unscaled frame time, so one slow frame only nudges
		// it; starting from 0, the first fps readings come out very high.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
		float fps = 1.0f / deltaTime;         // 計算并儲存fps數值

		displayFPS = fps;       // 將fps值存儲到變量displayFPS中並將其顯示在遊戲界面
		if (!isCatch)
		{
			// Six net frames under 30 set isCatch; frames over 50 count back down, but not below
			// 0. Once caught, six frames over 50 clear the flag again.
			if (fps < 30)
			{
				catchTimes++;
				if (catchTimes > 5)
				{
					catchTimes = 0;
					isCatch = true;
				}
			}
			if (fps > 50)
			{
				catchTimes--;
				if (catchTimes < 0)
				{
					catchTimes = 0;
					return;
				}
			}
		}
		else
		{
			if (fps > 50)
			{
				catchTimes++;
				if (catchTimes > 5)
				{
					catchTimes = 0;
					isCatch = false;
				}
			}
		}
	}

	void OnGUI()
	{
		if (isShowFps)
		{
			GUI.Label(new Rect(Screen.width - 200, 25, 400, 200), string.Format("<color=green><size=40>FPS:{0}</size></color> ", displayFPS));
		}
	}
}
