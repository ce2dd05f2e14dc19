/*
 * Each frame, unless the static inputBlocker is set, checks whether the configured controller
 * button is active. If a visible GameInputNavigation sits on the same object, it selects that
 * navigation and clicks it.
 */
using UnityEngine;

public class SpecialInputController : MonoBehaviour {
    public static bool inputBlocker = false;

    public GameInputController.ButtunType buttonType;

    void Update() {
        if (inputBlocker) {
            return;
        }

        if (GameInputController.Instance.InputActive(buttonType)) {
            var gameInputNav = GetComponent<GameInputNavigation>();

            if (gameInputNav && gameInputNav.IsVisible()) {
                gameInputNav.SetSelectedThis();
                gameInputNav.Click();
            }
        }
    }
}
