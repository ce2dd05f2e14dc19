using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the results screen's mission-done container, whose children are the ones FinishedGUI
/// uses: ActualMissionsForDone/Mission1..3 and LevelHeaderResults.
/// </summary>
public class MissionDoneContainerLevelUpAnimation : MonoBehaviour
{
	public static MissionDoneContainerLevelUpAnimation Instance { get; private set; }

	UIProgressBar levelBar;
	UILabel levelNumber;

	// Where the bar is heading, and the level it shows now.
	int level;
	int completed;
	int shownLevel;

	float barSpeed = 1f;
	bool animating;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Deactivating stops the bar's coroutine.
	/// </summary>
	void OnDisable()
	{
		animating = false;
	}

	/// <summary>
	/// Shows the current missions and the player's level.
	/// </summary>
	public void Init()
	{
		UIWidget[] rows = new UIWidget[3];
		for (int i = 0; i < 3; i++)
		{
			rows[i] = transform.FindChild("ActualMissionsForDone/Mission" + (i + 1)).GetComponent<UIWidget>();
		}
		UIWidget levelHeader = transform.FindChild("LevelHeaderResults").GetComponent<UIWidget>();
		MissionWidgetController.UpdateMissions(rows, levelHeader);

		levelBar = levelHeader.transform.FindChild("LevelContainer/ProgressBar").GetComponent<UIProgressBar>();
		levelNumber = levelHeader.transform.FindChild("LevelContainer/ProgressBar/LevelNumber").GetComponent<UILabel>();
		level = shownLevel = Profile.Instance.data.playerLevel;
		completed = Profile.Instance.data.completedMissionsCount;
	}

	/// <summary>
	/// Counts levels more completed missions and fills the bar toward them over duration seconds;
	/// when the bar is full the label shows the next level and the bar starts again from empty.
	/// </summary>
	public void LevelUp(float duration, int levels)
	{
		MissionContainer.AddCompletedMissions(ref level, ref completed, levels);
		Debug.Log("Level bar: level " + level + ", " + completed + " of " + Profile.getRequirementsForNextLevel(level) + " missions");
		barSpeed = 1f / duration;
		if (!animating)
		{
			StartCoroutine(AnimateBar());
		}
	}

	IEnumerator AnimateBar()
	{
		animating = true;
		while (true)
		{
			float target = shownLevel < level ? 1f : (float)completed / Profile.getRequirementsForNextLevel(level);
			levelBar.value = Mathf.Min(levelBar.value + barSpeed * Time.deltaTime, target);
			if (levelBar.value >= target)
			{
				if (shownLevel >= level)
				{
					break;
				}
				shownLevel++;
				levelNumber.text = shownLevel.ToString();
				levelBar.value = 0f;
			}
			yield return null;
		}
		animating = false;
	}
}
