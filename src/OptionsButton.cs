/*
 * Opens the options panel. A press activates the panel and switches the main menu; Update
 * activates the options widget once the menu animation ends. Presses are ignored while the widget
 * animates and for 1.5 s after input is re-enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OptionsButton : MonoBehaviour
{
	private MainMenuGUI mainMenuGui;

	private OptionsWidgetController optionsController;

	private bool openOptions;

	private bool inputEnable;

	private float blockTimer;

	private void Start()
	{
		this.openOptions = false;
		this.mainMenuGui = GameUIPanels.GetPanel(PanelName.Main_Menu_Panel).GetComponent<MainMenuGUI>();
		this.optionsController = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Options_Panel)).GetComponent<OptionsWidgetController>();
		base.StartCoroutine(this.ActiveInput());
		this.optionsController.runningAnimation = false;
	}

	private IEnumerator ActiveInput()
	{
		yield return new WaitForSeconds(2f);
		this.inputEnable = true;
		yield break;
	}

	private void OnPress(bool isDown)
	{
		// The first Update re-enables input and sets the block, so presses in the first 1.5 s
		// after start are also ignored.
		if (isDown && this.inputEnable && this.blockTimer < Time.time)
		{
			if (MainMenuGUI.isRunningAnimation())
			{
				return;
			}
			SoundManager.PlayButtonTapSound();
			FlurryAndroid.logEvent("TAP_OPTIONS");
			GameUIPanels.GetPanel(PanelName.Options_Panel).gameObject.SetActive(true);
			if (PlatformChecker.PlatformType == PlatformTypes.Jeton)
			{
				this.mainMenuGui.switchOtherPanel(false);
			}
			else
			{
				this.mainMenuGui.switchOtherPanel(true);
			}
			this.openOptions = true;
		}
	}

	private void Update()
	{
		if (this.optionsController.runningAnimation && this.inputEnable)
		{
			this.inputEnable = false;
		}
		else if (!this.optionsController.runningAnimation && !this.inputEnable)
		{
			// Example: an animation ending at t=20 allows presses only after t=21.5.
			this.blockTimer = Time.time + 1.5f;
			this.inputEnable = true;
		}
		if (this.openOptions && !MainMenuGUI.isRunningAnimation())
		{
			this.openOptions = false;
			// Unlike MissionsButton, the widget is activated in the same frame the menu animation
			// is seen to have ended, with no added delay.
			this.optionsController.gameObject.SetActive(true);
		}
	}
}
