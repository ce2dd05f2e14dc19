/*
 * Holds the ordered list of mission definitions that MissionContainer copies new missions from.
 * Awake publishes the component as Instance; without one in the scene, MissionContainer builds a
 * fresh list with CreateDefaults, so both paths see the same fourteen definitions unless the
 * prefab's serialized list differs. Order matters, because a new mission is the first definition
 * after the latest one in use that is not itself in use, wrapping to the start.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mission definitions, kept on the Missions prefab. New missions are copied from this list in
/// order.
/// </summary>
public class Missions : MonoBehaviour
{
	public static Missions Instance { get; private set; }

	/// <summary>
	/// Each component starts with its own new list; a list serialized on the prefab replaces it.
	/// </summary>
	public List<Mission> missions = CreateDefaults();

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The prefab's list, also used when no Missions object is in the scene.
	/// </summary>
	public static List<Mission> CreateDefaults()
	{
		// For example, with the first three definitions in use, Draw starts at index 3 and picks
		// the near-miss mission with target 5 in one race.
		List<Mission> list = new List<Mission>();
		list.Add(new Mission(eMissonTask.lane_switch, eMissionCondition.none, 5, true, "Mission.LaneSwitch.OneRace"));
		list.Add(new Mission(eMissonTask.distance, eMissionCondition.none, 1000, true, "Mission.Distance.OneRace"));
		list.Add(new Mission(eMissonTask.overtake, eMissionCondition.none, 10, false, "Mission.Overtake"));
		list.Add(new Mission(eMissonTask.near_miss, eMissionCondition.none, 5, true, "Mission.NearMiss.OneRace"));
		list.Add(new Mission(eMissonTask.pit_usage, eMissionCondition.none, 2, false, "Mission.PitUsage"));
		list.Add(new Mission(eMissonTask.screwdriver, eMissionCondition.none, 3, false, "Mission.Screwdriver"));
		list.Add(new Mission(eMissonTask.hit, eMissionCondition.none, 5, false, "Mission.Hit"));
		list.Add(new Mission(eMissonTask.black_car_hit, eMissionCondition.none, 1, false, "Mission.BlackCarHit"));
		list.Add(new Mission(eMissonTask.distance, eMissionCondition.on_the_red_line, 100, false, "Mission.Distance.RedLine"));
		list.Add(new Mission(eMissonTask.overtake, eMissionCondition.not_using_red_line, 20, true, "Mission.Overtake.NoRedLine.OneRace"));
		list.Add(new Mission(eMissonTask.distance, eMissionCondition.no_pit_usage, 3000, true, "Mission.Distance.NoPit.OneRace"));
		list.Add(new Mission(eMissonTask.distance, eMissionCondition.none, 10000, false, "Mission.Distance"));
		list.Add(new Mission(eMissonTask.lane_switch, eMissionCondition.none, 100, false, "Mission.LaneSwitch"));
		list.Add(new Mission(eMissonTask.near_miss, eMissionCondition.none, 30, false, "Mission.NearMiss"));
		return list;
	}
}
