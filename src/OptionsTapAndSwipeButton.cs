/*
 * On press down, unless the main menu animates, sets swipe or tap control from the swipe field.
 */
using UnityEngine;

public class OptionsTapAndSwipeButton : MonoBehaviour
{
	public SwipeOrTapController control;

	public bool swipe = true;

	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			if (MainMenuGUI.isRunningAnimation())
			{
				return;
			}
			SoundManager.PlayButtonTapSound();
			this.control.ChangeSwipeControl(this.swipe);
		}
	}
}
