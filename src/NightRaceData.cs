using System;

[Serializable]
public class NightRaceData
{
	public bool nightRace;
	public int overtakesToday;
	// The day ("yyyy-MM-dd") of the last night race; the race is available again on another day.
	public string lastDay = "";
}
