/*
 * Everything the profile saves as JSON; a new player starts with these defaults.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ProfileData
{
	// A new player owns and drives the first class's first car.
	public int selectedCarID = 11;
	public PlayerCars playerCars = new PlayerCars();
	public PlayerSetup playerSetup = new PlayerSetup();
	public NightRaceData nightRace = new NightRaceData();
	public CommonStats total = new CommonStats();
	public SurvivalStats survival = new SurvivalStats();
	public SurvivalStats survivalBest = new SurvivalStats();
	/// <summary>
	/// Starts empty; MissionContainer.Init tops it up to three missions.
	/// </summary>
	public List<Mission> missions = new List<Mission>();
	public bool PermanentBoost;
	public int currentGold;
	public int totalGold;
	/// <summary>
	/// Level 1 needs 3 + 1 = 4 completed missions; completedMissionsCount keeps only those counted
	/// toward the next level.
	/// </summary>
	public int playerLevel = 1;
	public int completedMissionsCount;
	public bool isRate;
	public bool dontAskRate;
}
