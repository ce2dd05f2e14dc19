using System;
using UnityEngine;

/// <summary>
/// One night race a day: the day's race is used when it ends, and the next one opens at midnight.
/// </summary>
public class DailyEventController : MonoBehaviour
{
	public static DailyEventController Instance { get; private set; }

	void Awake()
	{
		Instance = this;
		// The overtakes that already paid gold count only for the day they were made on.
		NightRaceData nightRace = Profile.Instance.data.nightRace;
		if (nightRace.lastDay != Today())
		{
			nightRace.overtakesToday = 0;
		}
	}

	public bool IsNightRaceAvailable()
	{
		return Profile.Instance.data.nightRace.lastDay != Today();
	}

	public void RegisterNightRaceEnd(bool finished)
	{
		NightRaceData nightRace = Profile.Instance.data.nightRace;
		nightRace.nightRace = false;
		nightRace.lastDay = Today();
		Profile.Save();
		Logger.Log("Night race ended" + (finished ? ", finished" : ""));
	}

	public string GetNightRaceFormattedCountown()
	{
		TimeSpan left = DateTime.Today.AddDays(1) - DateTime.Now;
		return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}

	private static string Today()
	{
		return DateTime.Now.ToString("yyyy-MM-dd");
	}
}
