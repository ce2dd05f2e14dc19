/*
 * Animates eight options entries in and out and keeps the main-menu plus panel hidden while
 * options are open. OnEnable hides it at once and again after one second, and OnDisable shows it.
 * Start also hides the credits panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OptionsWidgetController : MainWidgetAnimationController
{
	public UISprite musicButtonIn;

	public UISprite musicButtonOut;

	public UISprite musicButton;

	public UISprite soundButtonIn;

	public UISprite soundButtonOut;

	public UISprite soundButton;

	public UISprite tapButtonIn;

	public UISprite tapButtonOut;

	public UISprite tapButton;

	public UISprite swipeButtonIn;

	public UISprite swipeButtonOut;

	public UISprite swipeButton;

	public UISprite backButtonIn;

	public UISprite backButtonOut;

	public UISprite backButton;

	public UISprite creditsButtonIn;

	public UISprite creditsButtonOut;

	public UISprite creditsButton;

	public UISprite restoreButtonIn;

	public UISprite restoreButtonOut;

	public UISprite restoreButton;

	public UIWidget localizationIn;

	public UIWidget localizationOut;

	public UIWidget localization;

	public MainMenuBackButton mainMenuBackButton;

	private CreditsContoller creditsController;

	private void Start()
	{
		this.deactiveSpecialButtons = true;
		this.isComeSounds = true;
		this.creditsController = GameUIPanels.GetPanel(PanelName.Credits_Panel).GetComponent<CreditsContoller>();
		// Credits start hidden here. After that, CreditsButton toggles them.
		this.creditsController.SetActive(false);
		base.Initialize();
		base.AddItem(this.musicButton, this.musicButtonIn, this.musicButtonOut);
		base.AddItem(this.soundButton, this.soundButtonIn, this.soundButtonOut);
		base.AddItem(this.tapButton, this.tapButtonIn, this.tapButtonOut);
		base.AddItem(this.swipeButton, this.swipeButtonIn, this.swipeButtonOut);
		base.AddItem(this.backButton, this.backButtonIn, this.backButtonOut);
		base.AddItem(this.creditsButton, this.creditsButtonIn, this.creditsButtonOut);
		base.AddItem(this.restoreButton, this.restoreButtonIn, this.restoreButtonOut);
		base.AddItem(this.localization, this.localizationIn, this.localizationOut);
		base.SetDimensions(false, false, 1);
	}

	protected override void OnEnable()
	{
		// mainMenuBackButton may be left unassigned here, so it is null-checked.
		if (this.mainMenuBackButton != null)
		{
			this.mainMenuBackButton.StopBack();
		}
		base.OnEnable();
		// The plus panel lookup is not null-checked here, so that panel must exist whenever
		// options are enabled.
		GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel).GetComponent<MainMenuPlusController>().HidePanel();
		base.StartCoroutine(this.HideUpgrade());
	}

	public void OnDisable()
	{
		// Deactivating the game object stops a pending HideUpgrade, so the panel shown here is not
		// hidden again.
		GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel).GetComponent<MainMenuPlusController>().ShowPanel();
	}

	private IEnumerator HideUpgrade()
	{
		yield return new WaitForSeconds(1f);
		GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel).GetComponent<MainMenuPlusController>().HidePanel();
		yield break;
	}
}
