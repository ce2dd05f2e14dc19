using System;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// This class connected to challenge button widget on finish race pabel.
/// </summary>
public class FinshedPanelChallengeButton : MonoBehaviour {


	/// <summary>
	/// General script called when player click on challenge button.
	/// </summary>
	private void OnPress(bool isDown) {
		// Only the press-down edge plays the sound and checks the connection, so a tap acts once.
		if (isDown) {
			SoundManager.PlayButtonTapSound();
			Action<bool> Callback = (connected) => {
				if (connected) {
				}
				else {
					// With no connection the player gets the connection error message; a connected
					// result does nothing.
					MessagePanelController.Instance.ShowMessege(Localization.Get("MessagePanel.Connection Error Title String"), Localization.Get("MessagePanel.Connection Error Description String"));
				}
			};
			
			Social.Instance.IsConnected(Callback);
		}
	}
}
