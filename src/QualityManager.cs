using UnityEngine;

public static class QualityManager
{
	public static int qualityLevel;

	/// <summary>
	/// Picks the level from the screen's shorter side: 0 below 480 px, 1 below 720 px, else 2.
	/// </summary>
	public static int CalculateQualityLevel()
	{
		int shorterSide = Mathf.Min(Screen.width, Screen.height);
		if (shorterSide < 480)
		{
			return 0;
		}
		if (shorterSide < 720)
		{
			return 1;
		}
		return 2;
	}

	public static void SetQuality(int level)
	{
		qualityLevel = level;
		Logger.Log("Quality level: " + level);
	}
}
