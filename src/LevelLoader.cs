using UnityEngine;

public static class LevelLoader
{
	/// <summary>
	/// Scene 1 is the menu, scene 3 the race (a night race while the profile's flag is set). There is
	/// no loading screen, so showLoading changes nothing.
	/// </summary>
	public static void LoadLevel(int level, bool showLoading)
	{
		if (level == 1)
		{
			GameUIPanels.ActualScene = SceneType.Main_Menu;
		}
		else if (level == 3)
		{
			GameUIPanels.ActualScene = Profile.Instance.data.nightRace.nightRace ? SceneType.Game_Night : SceneType.Game;
		}
		Logger.Log("Loading level " + level);
		Application.LoadLevel(level);
	}
}
