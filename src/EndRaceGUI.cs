using UnityEngine;

/// <summary>
/// The "FinishReason Widget" of the finish panel: why the race ended and a hint.
/// </summary>
public class EndRaceGUI : MonoBehaviour
{
	public enum GameFinishReason
	{
		Fuel,
		Crash,
		Disq,
		Finished
	}

	public UILabel reasonLabel;
	public UILabel hintLabel;

	/// <summary>
	/// The reason's text comes from the key "EndRace.Reason." + reason; the hint is already
	/// localized.
	/// </summary>
	public void SetReason(GameFinishReason reason, string hint)
	{
		reasonLabel.text = Localization.Get("EndRace.Reason." + reason);
		hintLabel.text = hint;
		Debug.Log("Race ended: " + reason + " - " + hint);
	}
}
