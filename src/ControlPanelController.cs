/*
 * Shows a panel for choosing swipe or tap control. StartContolPanel opens it only when the
 * profile's swipe_control value is 2; opening pauses the game state, freezes time and hides the
 * in-game GUI. Either button sets the control mode, then closes the panel, unfreezes time and
 * restores the GUI.
 */
using UnityEngine;

public class ControlPanelController : MonoBehaviour {

	public UIWidget mainWidget;
	public SwipeOrTapController controll;
    IngameGUI ingameGui;

	void Awake(){
		mainWidget.gameObject.SetActive (false);
        // The in-game GUI may be absent, so every use checks it for null.
        ingameGui = FindObjectOfType<IngameGUI>();
	}

	void ClickButton(){
		mainWidget.gameObject.SetActive (false);
        Time.timeScale = 1;
        if (ingameGui != null)
            ingameGui.ActiveInagmeGui = true;
	}

	public void StartContolPanel(){
		if (Profile.Instance.data.playerSetup.swipe_control == 2) {
            if (ingameGui != null)
                ingameGui.ActiveInagmeGui = false;
            GameMode.Instance.state = GameMode.eState.pause;
            Time.timeScale = 0;
            mainWidget.gameObject.SetActive(true);
		} else {
            if (ingameGui != null)
			    ingameGui.ActiveInagmeGui = true;
		}
	}

	public void ClickSwipeButton(){
		controll.ChangeSwipeControl (true);
		ClickButton ();
	}

	public void ClickTapButton(){
		controll.ChangeSwipeControl (false);
		ClickButton ();
	}

}
