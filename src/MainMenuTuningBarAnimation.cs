using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MainMenuTuningBarAnimation : MonoBehaviour
{
	public UILabel engineTuningLabel;

	public UILabel runningGearTuningLabel;

	public UILabel bodyTuningLabel;

	private float animationTime = 0.5f;

	/// <summary>
	/// Builds one NGUI colour-tagged string of maxCount arrows: white below minCount, orange from
	/// minCount up to current, grey after that. With maxCount 5, minCount 1 and current 3 it gives
	/// one white, two orange and two grey.
	/// </summary>
	private string CreateTuningBarString(int maxCount, int minCount, int current)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < maxCount; i++)
		{
			if (i < minCount)
			{
				stringBuilder.Append("[FFFFFF]>[-]");
			}
			else if (i < current)
			{
				stringBuilder.Append("[FFA100]>[-]");
			}
			else
			{
				stringBuilder.Append("[808080]>[-]");
			}
		}
		return stringBuilder.ToString();
	}

	private IEnumerator StartTuningbarAnimation(float startTime, int maxCount, int minCount, int current, UILabel label)
	{
		yield return null;
		float endTime = startTime + animationTime;
		while (true)
		{
			yield return null;
			// InverseLerp clamps t to 0..1, so the arrow count grows from 0 to maxCount over
			// animationTime and stops exactly at maxCount.
			float t = Mathf.InverseLerp(startTime, endTime, Time.time);
			float minScale = 0f;
			float maxScale = maxCount;
			int value = (int)Mathf.Lerp(minScale, maxScale, t);
			label.text = CreateTuningBarString(value, minCount, current);
			// The full bar is drawn once with t at 1 before the loop ends, so the final frame
			// always shows every arrow.
			if (t >= 1f)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Stops an earlier call's animation and clears all three labels first so only the bar for id
	/// is redrawn; ids 0, 2 and 1 map to engine, running gear and body, and any other id leaves all
	/// three empty.
	/// </summary>
	public void SetRange(int min, int max, int current, int id)
	{
		StopAllCoroutines();
		engineTuningLabel.text = string.Empty;
		runningGearTuningLabel.text = string.Empty;
		bodyTuningLabel.text = string.Empty;
		float time = Time.time;
		if (id == 0)
		{
			StartCoroutine(StartTuningbarAnimation(time, max, min, current, engineTuningLabel));
		}
		else if (id == 2)
		{
			StartCoroutine(StartTuningbarAnimation(time, max, min, current, runningGearTuningLabel));
		}
		else if (id == 1)
		{
			StartCoroutine(StartTuningbarAnimation(time, max, min, current, bodyTuningLabel));
		}
	}
}
