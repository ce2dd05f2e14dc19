/*
 * Logs the day or night theme passed to SwitchTheme.
 */
using UnityEngine;

public class ThemeSwitcher : MonoBehaviour
{
	public enum Theme
	{
		Day,
		Night
	}

	public void SwitchTheme(Theme theme)
	{
		Logger.Log("Theme: " + theme);
	}
}
