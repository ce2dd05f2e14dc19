/*
 * Closes the Options or Missions panel back to the main menu when the button is clicked, Escape is
 * pressed, or the Android TV back button is used. Back only starts hiding the widget and marks a
 * pending return. Update finishes that return once the widget's animation has stopped: it switches
 * panels, rebuilds the three current missions' strings and refreshes the main menu. A 1.5-second
 * cooldown in unscaled time, set by Start and StopBack, throttles back input.
 */
using UnityEngine;
using DG.Tweening;

public class MainMenuBackButton : MonoBehaviour {
	public BackButtonType buttonType;

	MainMenuGUI mainMenuGui;
	OptionsWidgetController optionsController;
	CreditsContoller creditsContoller;
	MissionWidgetController missionController;
    public HelpController tutorial;


    Menu3DCaneraParams menu3DCameraParams;

	bool onBack=false;

    bool androidTV = false;

    float backInputTimer = 0;

	void Start(){
		menu3DCameraParams = Object.FindObjectOfType<Menu3DCaneraParams>();
        androidTV = PlatformChecker.PlatformType == PlatformTypes.AndroidTV ? true : false;

        mainMenuGui = GameUIPanels.GetPanel (PanelName.Main_Menu_Panel).GetComponent<MainMenuGUI>();
        optionsController = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel (PanelName.Options_Panel)).GetComponent<OptionsWidgetController>();
        creditsContoller = GameUIPanels.GetPanel (PanelName.Credits_Panel).GetComponent<CreditsContoller>();
		missionController = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Mission_Panel)).GetComponent<MissionWidgetController>();
		StopBack();
	}

	void OnClick() {
		if (MainMenuGUI.isRunningAnimation()) {
			return;
		}
		SoundManager.PlayButtonTapSound ();
		Back ();
	}

	void Back(){
        // Cooldown example: a back at t=10.0 sets the timer to 11.5, so any back input before 11.5
        // is ignored.
        if (backInputTimer < Time.unscaledTime) {
            backInputTimer = Time.unscaledTime + 1.5f;
            if (buttonType == BackButtonType.Options) {
                if (PlatformChecker.PlatformType == PlatformTypes.AndroidTV && HelpController.activeTutorial) {
                    tutorial.DeactiveTutorial();
                    return;
                }

                // While credits are open the options widget stays shown, and Update closes the
                // credits instead on the pending back.
                if (!creditsContoller.activeSelf) {
                    optionsController.HideWidget();
                }
            } else if (buttonType == BackButtonType.Missions) {
                missionController.HideWidget();
            }

            onBack = true;
        }
	}

	void MissionUpdate(Mission mission){	
		mission.createString ();
	}
			
	/// <summary>
	/// Moves the cooldown to 1.5 s from now, so back input is ignored until then.
	/// </summary>
	public void StopBack(){
        backInputTimer = Time.unscaledTime + 1.5f;
    }

	public void Update () {
        // && binds tighter than ||, so Android TV listens only to the controller back button and
        // every other platform only to Escape.
        if (androidTV && GameInputController.Instance.InputActive(GameInputController.ButtunType.Back) ||
            !androidTV && Input.GetKeyDown(KeyCode.Escape)) {
            Back();
        }

        if (onBack) {

			if (buttonType == BackButtonType.Options && creditsContoller.activeSelf) {
				onBack = false;
                creditsContoller.SetActive(false);

                if (!androidTV) {
                    menu3DCameraParams.alphaQuad.material.SetFloat("_Alpha", 0.0f);
                }
            } else if ((buttonType == BackButtonType.Options && !optionsController.runningAnimation)
                || (buttonType == BackButtonType.Missions && !missionController.runningAnimation)) {
                onBack = false;

                mainMenuGui.switchOtherPanelToMainMenu ();

				// Indexes 0 to 2, so currentMissions must hold at least three entries.
				for (int i = 0; i < 3; i++) {
					MissionUpdate (MissionContainer.currentMissions [i]);
				}
				mainMenuGui.Refresh ();
            }
        }
	}
}
