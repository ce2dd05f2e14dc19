using UnityEngine;

public class ThemeSwitcher : MonoBehaviour
{
	public enum Theme
	{
		Day,
		Night
	}

	public Theme currentTheme = Theme.Day;

	public void SwitchTheme(Theme theme)
	{
		currentTheme = theme;
		Logger.Log("Theme: " + theme);
	}
}
