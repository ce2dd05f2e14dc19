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
		string skipped = MissionContainer.currentMissions[missionNumber].missionText;
		MissionContainer.ReplaceMission(missionNumber);
		Debug.Log("Mission skipped: " + skipped + "; new mission: " + MissionContainer.currentMissions[missionNumber].missionText);
		Profile.Save();
		if (missionWidget != null && missionWidget.gameObject.activeInHierarchy)
		{
			missionWidget.UpdateMissionPanel();
		}
		gameObject.SetActive(false);
	}
}
