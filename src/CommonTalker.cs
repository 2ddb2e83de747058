/*
 * Plays an array of dialogue lines in turn through a TextAnimatorPlayer, holding each for a time
 * based on its length. ActivateLineTrack uses isOccupy to block overlapping runs. SetText converts
 * keyword tags, shows the text and resizes the background. The typewriter-ended event sets
 * isStoryTalkDone back to true, and OnTalkAllDone fires after the last line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Febucci.UI;
using TMPro;
using System;

/// <summary>
/// 公共內文對話器 
/// </summary>
public class CommonTalker : MonoBehaviour
{

	public TextAnimatorPlayer talk;
	private TextMeshProUGUI mainTextMeshProUGUI;

	public RectTransform talkerBG;

	[HideInInspector] //沒有對話中
	public bool isStoryTalkDone;//對話是否已經完成：直接沿用感嘆號

	private bool isOccupy;//是否被占用?

	protected float currentMessageCount;//計時器

	public Action OnTalkAllDone;//對話軌道結束回呼

	public void Init()
	{
		talk.onTypeWriterEnded += LineDone;
		isStoryTalkDone = true;
		mainTextMeshProUGUI = talk.GetComponent<TextMeshProUGUI>();
	}


	public bool CheckTextBattleDone()
	{

		return isStoryTalkDone;

	}

	void Start()
	{
		Init();
	}

	void Update()
	{

	}

	void SetText(string message)
	{

		message = GameKeyWord.KeyTagCoverted(message, true);
		isStoryTalkDone = false;
		Debug.Log(message);
		talk.ShowText(message);
		RefreshBG(message);
	}
	/// <summary>
	/// 啟用台詞：軌道
	/// </summary>
	public void ActivateLineTrack(string[] lines)
	{
		if (!isOccupy)
		{
			isOccupy = true;
			StartCoroutine(LineTrack(lines));

		}
		else
		{
			Debug.LogError("有人嘗試call正在被占用的對話軌道，確認一下流程有沒有地方沒有擋好?");
		}
	}


	public IEnumerator LineTrack(string[] lines)
	{


		foreach (var item in lines) //各屏時間有所不同
		{


			// Hold time grows with length: a 20-character line gets 1 + 20 × 0.075 = 2.5.
			float costTime = 1f + (item.Length * 0.075f);


			if (item == lines[lines.Length - 1])
			{
				costTime = 0f;
			}

			currentMessageCount = 0f; //初始化
			SetText(item);
			do
			{
				yield return MyHash.waitMiniSce;
				// The counter adds 0.1 per yield instead of measuring elapsed time. The do-while
				// always yields at least once, so even the last line, with costTime 0, waits one
				// step.
				currentMessageCount += 0.1f;
			} while (currentMessageCount <= costTime);



		}

		if (talkerBG != null)
		{
			talkerBG.gameObject.SetActive(false);
		}

		isOccupy = false;
		Debug.Log("Occupy解除");

		if (OnTalkAllDone != null)
		{
			OnTalkAllDone();
		}
	}

	public void ClearTalk()
	{

		SetText("");
	}

	public void LineDone()
	{

		isStoryTalkDone = true;
	}


	public void RefreshBG(string message)
	{


		if (talkerBG == null)
		{

			return;

		}

		if (message.Length == 0)
		{
			talkerBG.gameObject.SetActive(false);
		}
		else
		{
			talkerBG.gameObject.SetActive(true);

			// Estimates rendered rows from the text height at 63 units per row, truncated, then
			// gives the background 65 per row. For example, text 130 units tall gives 2 rows and a
			// 130-unit background.
			int lineCount = (int)(mainTextMeshProUGUI.textBounds.size.y / 63);
			talkerBG.sizeDelta = new Vector2(talkerBG.sizeDelta.x, lineCount * 65);
		}



	}



}
