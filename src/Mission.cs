using UnityEngine;

/// <summary>
/// One mission: reach target on a task, in a single race (oneRace) or summed over races, counting
/// only while its condition holds. value is the progress so far and is saved with the profile.
/// </summary>
[System.Serializable]
public class Mission
{
	public eMissonTask task;
	public eMissionCondition condition;
	public int target;
	public float value;
	public bool oneRace;
	public string textKey;
	public string missionText;

	public Mission()
	{
	}

	public Mission(eMissonTask task, eMissionCondition condition, int target, bool oneRace, string textKey)
	{
		this.task = task;
		this.condition = condition;
		this.target = target;
		this.oneRace = oneRace;
		this.textKey = textKey;
	}

	/// <summary>
	/// The localized template holds {0} where the target goes.
	/// </summary>
	public void createString()
	{
		missionText = string.Format(Localization.Get(textKey), target);
	}

	public float Progress()
	{
		return Mathf.Clamp01(value / target);
	}

	/// <summary>
	/// One-race missions are shown in yellow, cumulative ones in white.
	/// </summary>
	public Color In1Race()
	{
		return oneRace ? new Color(1f, 0.92f, 0.016f) : Color.white;
	}
}
