/*
 * Leaves the missions widget and returns to the finish widget, on tap, on Escape, or on the
 * Android TV back input. Back starts hiding the mission widget and sets onClicked. Update waits
 * for the mission animation to end before notifying FinishedGUI, showing the finish widget and
 * reactivating its menu.
 */
using UnityEngine;

public class InGameResultsBackButton : MonoBehaviour {

	MissionWidgetController missionController;
	FinishedWidgetController finishedWidgetController;
	FinishedGUI finishedGui;

	private bool onClicked = false;

	private bool androidTV;
	private float backInputTimer;

	void Start() {
		androidTV = PlatformChecker.PlatformType == PlatformTypes.AndroidTV;
		missionController = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Mission_Panel)).GetComponent<MissionWidgetController>();
		finishedWidgetController = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Finish_Panel)).GetComponent<FinishedWidgetController>();
		finishedGui = finishedWidgetController.GetComponent<FinishedGUI>();
	}

	void OnPress(bool isDown) {
		if (isDown) {
			SoundManager.PlayButtonTapSound();
			Back();
		}
	}

	private void Back() {
		// Presses are ignored for 1.5 seconds of unscaled time, so the lockout doesn't depend on
		// Time.timeScale.
		if (backInputTimer < Time.unscaledTime) {
			backInputTimer = Time.unscaledTime + 1.5f;
			missionController.HideWidget(false);
			onClicked = true;
		}
	}

	/// <summary>
	/// This starts the same 1.5 second lockout without hiding anything, so back input is ignored
	/// for that time.
	/// </summary>
	public void StopBack() {
		backInputTimer = Time.unscaledTime + 1.5f;
	}

	public void Update() {
		if ((androidTV && GameInputController.Instance.InputActive(GameInputController.ButtunType.Back)) || (!androidTV && Input.GetKeyDown(KeyCode.Escape))) {
			Back();
		}

		// The return is deferred until runningAnimation is false, so the finish widget appears
		// only after the missions widget is done.
		if (onClicked && !missionController.runningAnimation) {
			onClicked = false;
			finishedGui.ClickMissionsBack();
			finishedWidgetController.ShowWidget();
			finishedGui.activeMenu = true;
		}
	}
}
