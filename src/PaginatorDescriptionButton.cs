/*
 * On press down, unless the main menu animates, plays the tap sound and selects paginator page 0,
 * 1 or 2. Any other selectPage only plays the sound.
 */
using UnityEngine;

public class PaginatorDescriptionButton : MonoBehaviour
{
	public Paginator paginator;

	public int selectPage;

	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			if (MainMenuGUI.isRunningAnimation())
			{
				return;
			}
			SoundManager.PlayButtonTapSound();
			switch (this.selectPage)
			{
			case 0:
				this.paginator.selectPage0();
				break;
			case 1:
				this.paginator.selectPage1();
				break;
			case 2:
				this.paginator.selectPage2();
				break;
			}
		}
	}
}
