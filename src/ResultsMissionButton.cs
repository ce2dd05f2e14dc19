/*
 * Opens the missions widget from the results panel. Presses are blocked while the missions widget
 * animates and for 1.5 seconds after each animation ends.
 */
using UnityEngine;

public class ResultsMissionButton : MonoBehaviour {
	public FinishedWidgetController finishedWidgetController;
	public FinishedGUI finishedGui;
	MissionWidgetController missionController;
	private bool inputEnable;
	private float blockTimer;

	void Start() {
		missionController = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Mission_Panel)).GetComponent<MissionWidgetController>();
		// Clearing the flag lets Update enable input; inputEnable starts false, so even the first
		// press waits 1.5 seconds.
		missionController.runningAnimation = false;
	}

	void Update() {
		if (missionController.runningAnimation && inputEnable) {
			inputEnable = false;
		}
		else if (!missionController.runningAnimation && !inputEnable) {
			// For example, an animation ending at 10 s means presses count only after 11.5 s.
			blockTimer = Time.time + 1.5f;
			inputEnable = true;
		} 
	}

	private void OnPress(bool isDown) {
		if (missionController.runningAnimation) {
			return;
		}

		if (isDown && inputEnable && blockTimer < Time.time) {
			SoundManager.PlayButtonTapSound();
			finishedGui.ClickMissions();
			finishedWidgetController.HideWidget();
			missionController.gameObject.SetActive(true);
			finishedGui.activeMenu = false;
		}
	}
}
