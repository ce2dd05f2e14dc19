/*
 * Shows the achievements screen on press down if the connection check reports connected; otherwise
 * a localized connection-error message appears.
 */
using System;
using UnityEngine;

public class AchievementsButton : MonoBehaviour
{
	private const string androidSpriteName = "achievements_white";

	private const string iosSpriteName = "menu_content_options_icon_gamecenter";

	public UISprite icon;

	private void Awake()
	{
		// The icon gets the same sprite name on every platform, because nothing here branches.
		this.icon.spriteName = androidSpriteName;
	}

	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			SoundManager.PlayButtonTapSound();
			Social.Instance.IsConnected(delegate(bool connected)
			{
				if (connected)
				{
					Social.Instance.ShowAchievements();
					FlurryEventManager.LogEvent("Show_Achievements", null);
				}
				else
				{
					MessagePanelController.Instance.ShowMessege(Localization.Get("MessagePanel.Connection Error Title String"), Localization.Get("MessagePanel.Connection Error Description String"));
				}
			});
		}
	}
}
