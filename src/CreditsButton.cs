/*
 * Toggles the credits panel on press. Update does the toggle only after the options widget stops
 * animating, and it sets the menu's 3D alpha quad to 1 while credits show and 0 when they hide.
 */
using UnityEngine;

public class CreditsButton : MonoBehaviour
{
	public OptionsWidgetController optionsController;

	public HelpController tutorial;

	private CreditsContoller creditsController;

	private MainMenuGUI mainMenuPanel;

	private bool onCredits;

	private void Start()
	{
		this.creditsController = GameUIPanels.GetPanel(PanelName.Credits_Panel).GetComponent<CreditsContoller>();
		this.mainMenuPanel = GameUIPanels.GetPanel(PanelName.Main_Menu_Panel).GetComponentInChildren<MainMenuGUI>();
	}

	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			if (MainMenuGUI.isRunningAnimation())
			{
				return;
			}
			if (PlatformChecker.PlatformType == PlatformTypes.Jeton && HelpController.activeTutorial)
			{
				this.tutorial.DeactiveTutorial();
			}
			SoundManager.PlayButtonTapSound();
			// Only a flag is set here, so a press made during the options animation is held until
			// Update can act on it.
			this.onCredits = true;
		}
	}

	public void Update()
	{
		if (this.onCredits && !this.optionsController.runningAnimation)
		{
			this.onCredits = false;
			bool showCredits = !this.creditsController.activeSelf;
			this.creditsController.SetActive(showCredits);
			if (showCredits)
			{
				this.mainMenuPanel.menu3DCameraParams.alphaQuad.material.SetFloat("_Alpha", 1f);
			}
			else
			{
				this.mainMenuPanel.menu3DCameraParams.alphaQuad.material.SetFloat("_Alpha", 0f);
			}
		}
	}
}
