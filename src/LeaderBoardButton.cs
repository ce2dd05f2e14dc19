/*
 * On press-down, plays the tap sound and asks Social whether it is connected. The callback then
 * either opens the leaderboards and logs an analytics event, or shows a localized connection-error
 * message.
 */
using System;
using UnityEngine;

public class LeaderBoardButton : MonoBehaviour {

	public UISprite leaderBoardLogo;

	void Awake () {
	}

    void OnPress (bool isDown)
    {
        // Only the press-down call acts; the release call (isDown false) does nothing.
        if (isDown) {
            SoundManager.PlayButtonTapSound ();
            Social.Instance.IsConnected(connected =>
            {
                if (connected)
                {
                    Social.Instance.ShowLeaderboards();
                    FlurryEventManager.LogEvent("Show_Leaderboards");
                }
                else
                {
                    MessagePanelController.Instance.ShowMessege(Localization.Get("MessagePanel.Connection Error Title String"), Localization.Get("MessagePanel.Connection Error Description String"));
                }
            });
        }
    }
}
