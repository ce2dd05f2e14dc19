/*
 * On press down, plays the tap sound and passes missionNumber to skipMission.
 */
using UnityEngine;

public class MissionSkipPopupButton : MonoBehaviour
{
	public SkipMission skipMission;

	public int missionNumber;

	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			SoundManager.PlayButtonTapSound();
			skipMission.SelectMission(missionNumber);
		}
	}
}
