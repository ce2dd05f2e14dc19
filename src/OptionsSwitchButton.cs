/*
 * On press down, unless the main menu animates, plays the tap sound and toggles the SwitchAnim on
 * this object.
 */
using UnityEngine;

public class OptionsSwitchButton : MonoBehaviour
{
	private SwitchAnim switchAnim;

	private void Awake()
	{
		this.switchAnim = base.GetComponent<SwitchAnim>();
	}

	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			if (MainMenuGUI.isRunningAnimation())
			{
				return;
			}
			SoundManager.PlayButtonTapSound();
			this.switchAnim.Switch();
		}
	}
}
