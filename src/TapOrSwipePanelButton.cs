/*
 * Sends a press to the control panel as a swipe or tap choice, and ignores it while the main menu
 * is animating.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class TapOrSwipePanelButton : MonoBehaviour {
	public ControlPanelController control;
	public bool swipe = true;

	private void OnPress(bool isDown) {
		if (isDown) {
			if (MainMenuGUI.isRunningAnimation())
				return;

			SoundManager.PlayButtonTapSound();
			if (swipe)
				control.ClickSwipeButton();
			else
				control.ClickTapButton();
		}
	}
}
