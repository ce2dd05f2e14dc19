/*
 * Opens the more-games panel on tap, but only after a connectivity check succeeds; otherwise it
 * shows a connection error message. While the panel is visible, music and effects are muted and
 * the results menu is inactive. When the panel hides, the results menu comes back and each sound
 * channel is unmuted only if its saved volume isn't zero. The show and hide handlers are
 * subscribed in Awake and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class OurGamesButton : MonoBehaviour {
	public FinishedGUI resultsGUI;
	private bool applicationQuit;

	void Awake() {
		ZalderexMoreGames.MoreGamesPanelController.Instance.showPanelEvent += MoreGamesShow;
		ZalderexMoreGames.MoreGamesPanelController.Instance.hidePanelEvent += MoreGamesHide;
	}

	/// <summary>
	/// OnApplicationQuit sets this flag so the panel's Instance isn't accessed while the
	/// application shuts down.
	/// </summary>
	void OnDestroy() {
		if (!applicationQuit) {
			ZalderexMoreGames.MoreGamesPanelController.Instance.showPanelEvent -= MoreGamesShow;
			ZalderexMoreGames.MoreGamesPanelController.Instance.hidePanelEvent -= MoreGamesHide;
		}
	}

	void OnApplicationQuit() {
		applicationQuit = true;
	}

	private void MoreGamesShow() {
		SoundManager.muteMusic(true);
		SoundManager.muteSFX(true);
		resultsGUI.activeMenu = false;
	}

	private void MoreGamesHide() {
		resultsGUI.ActiveResultsBack();
		// With effect volume 0 and music volume 0.5, effects stay muted and music plays.
		SoundManager.muteSFX(Profile.Instance.data.playerSetup.effect_volume == 0);
		SoundManager.muteMusic(Profile.Instance.data.playerSetup.music_volume == 0);
	}

	/// <summary>
	/// General script called when player click on our games button.
	/// </summary>
	private void OnPress(bool isDown) {
		if (isDown) {
			SoundManager.PlayButtonTapSound();
			Action<bool> Callback = (connected) => {
				if (connected) {
					FlurryEventManager.LogEvent("CLICKED_OUR_GAMES", null);
					
					// A download is started only if earlier data hasn't been fetched successfully,
					// and the panel is shown right after either way.
					if (ZalderexMoreGames.MoreGamesPanelController.Instance.isSuccessDataDonloaded() == false) {
						ZalderexMoreGames.MoreGamesPanelController.Instance.StartDataDownload();
					}
					
					ZalderexMoreGames.MoreGamesPanelController.Instance.Show();
				}
				else {
					MessagePanelController.Instance.ShowMessege(Localization.Get("MessagePanel.Connection Error Title String"), Localization.Get("MessagePanel.Connection Error Description String"));
				}
			};
			Social.Instance.IsConnected(Callback);
		}
	}
}
