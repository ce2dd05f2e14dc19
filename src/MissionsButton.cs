/*
 * Opens the mission panel in deferred steps. A click activates the panel and switches the main
 * menu. Update then waits for the menu animation to end, plus a quarter of animationSpeed, before
 * activating the mission widget.
 */
using UnityEngine;

public class MissionsButton : MonoBehaviour
{
	private MainMenuGUI mainMenuGui;

	private MissionWidgetController missionController;

	private bool openMissions;

	private bool activeTimer;

	private float timer;

	private bool inputEnable;

	private float blockTimer;

	private void Start()
	{
		this.openMissions = false;
		this.missionController = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Mission_Panel)).GetComponent<MissionWidgetController>();
		this.mainMenuGui = GameUIPanels.GetPanel(PanelName.Main_Menu_Panel).GetComponent<MainMenuGUI>();
		this.missionController.runningAnimation = false;
	}

	private void OnClick()
	{
		// inputEnable starts false. The first Update re-enables it and sets a 1.5 s block, so
		// clicks in the first 1.5 s and while the widget animates are ignored.
		if (this.inputEnable && this.blockTimer < Time.time)
		{
			if (MainMenuGUI.isRunningAnimation() || this.missionController.runningAnimation)
			{
				return;
			}
			SoundManager.PlayButtonTapSound();
			FlurryAndroid.logEvent("TAP_MISSIONS");
			GameUIPanels.GetPanel(PanelName.Mission_Panel).gameObject.SetActive(true);
			this.mainMenuGui.switchOtherPanel(false);
			this.openMissions = true;
		}
	}

	private void Update()
	{
		if (this.missionController.runningAnimation && this.inputEnable)
		{
			this.inputEnable = false;
		}
		else if (!this.missionController.runningAnimation && !this.inputEnable)
		{
			this.blockTimer = Time.time + 1.5f;
			this.inputEnable = true;
		}
		if (this.openMissions && !MainMenuGUI.isRunningAnimation())
		{
			this.openMissions = false;
			// Example: an animationSpeed of 2 gives a 0.5 s delay.
			this.timer = Time.time + this.missionController.animationSpeed / 4f;
			this.activeTimer = true;
		}
		if (this.activeTimer && Time.time > this.timer)
		{
			this.activeTimer = false;
			this.missionController.gameObject.SetActive(true);
		}
	}
}
