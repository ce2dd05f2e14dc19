using UnityEngine;

/// <summary>
/// The skip pop-up: its buttons (MissionSkipPopupButton) name a mission slot, 0 to 2, to replace
/// with a new mission.
/// </summary>
public class SkipMission : MonoBehaviour
{
	public MissionWidgetController missionWidget;

	public void SelectMission(int missionNumber)
	{
		MissionContainer.ReplaceMission(missionNumber);
		Profile.Save();
		if (missionWidget != null && missionWidget.gameObject.activeInHierarchy)
		{
			missionWidget.UpdateMissionPanel();
		}
		gameObject.SetActive(false);
	}
}
