using System;
using UnityEngine;

public static class PlatformChecker
{
	/// <summary>
	/// The platform named by the "Platform" setting (PlayerPrefs) when there is one; otherwise TABLET
	/// when the screen's shorter side is at least 1200 px, else null.
	/// </summary>
	public static PlatformTypes? PlatformType
	{
		get
		{
			string setting = PlayerPrefs.GetString("Platform", "");
			if (Enum.IsDefined(typeof(PlatformTypes), setting))
			{
				return (PlatformTypes)Enum.Parse(typeof(PlatformTypes), setting);
			}
			if (Mathf.Min(Screen.width, Screen.height) >= 1200)
			{
				return PlatformTypes.TABLET;
			}
			return null;
		}
	}
}
