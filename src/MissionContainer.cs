using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The three current missions, kept in the profile's mission list. During a race AddStat counts the
/// race's stats into them and UpdateMissions(false) writes the progress; UpdateMissions(true)
/// replaces the completed ones, counts them toward the next level and saves.
/// </summary>
public static class MissionContainer
{
	static Mission[] missions;
	static List<Mission> source;

	// Per slot: saved progress of a cumulative mission before this race, what this race counted,
	// and the race stat seen at the previous AddStat.
	static float[] baseValue = new float[3];
	static float[] raceValue = new float[3];
	static float[] lastStat = new float[3];

	static bool[] flags = new bool[4];

	/// <summary>
	/// Loaded on first use, and again when the profile's mission list is another one.
	/// </summary>
	public static Mission[] currentMissions
	{
		get
		{
			if (missions == null || source != Profile.Instance.data.missions)
			{
				Init();
			}
			return missions;
		}
	}

	/// <summary>
	/// Loads the missions from the profile, fills empty slots from the definitions and starts
	/// counting a new race.
	/// </summary>
	public static void Init()
	{
		source = Profile.Instance.data.missions;
		while (source.Count < 3)
		{
			source.Add(Draw(source));
		}
		missions = new Mission[] { source[0], source[1], source[2] };
		for (int i = 0; i < 3; i++)
		{
			baseValue[i] = missions[i].oneRace ? 0f : missions[i].value;
			raceValue[i] = 0f;
			lastStat[i] = 0f;
			missions[i].createString();
		}
		for (int i = 0; i < flags.Length; i++)
		{
			flags[i] = false;
		}
	}

	public static void UpdateFlag(eMissionCondition condition, bool value)
	{
		flags[(int)condition] = value;
	}

	/// <summary>
	/// raceStats holds the race's totals so far; only the growth since the previous call is
	/// counted, and only while the mission's condition holds.
	/// </summary>
	public static void AddStat(CommonStats raceStats)
	{
		Mission[] current = currentMissions;
		for (int i = 0; i < 3; i++)
		{
			float stat = StatOf(current[i].task, raceStats);
			float delta = stat - lastStat[i];
			lastStat[i] = stat;
			if (delta > 0f && (current[i].condition == eMissionCondition.none || flags[(int)current[i].condition]))
			{
				raceValue[i] += delta;
			}
		}
	}

	/// <summary>
	/// A one-race mission keeps its best race, a cumulative one adds this race to its saved
	/// progress. With force, completed missions are replaced and the profile is saved.
	/// </summary>
	public static void UpdateMissions(bool force)
	{
		Mission[] current = currentMissions;
		for (int i = 0; i < 3; i++)
		{
			current[i].value = current[i].oneRace ? Mathf.Max(current[i].value, raceValue[i]) : baseValue[i] + raceValue[i];
		}
		if (!force)
		{
			return;
		}
		for (int i = 0; i < 3; i++)
		{
			if (current[i].Progress() >= 1f)
			{
				Debug.Log("Mission complete: " + current[i].missionText);
				ReplaceMission(i);
				AddCompletedMissions(ref Profile.Instance.data.playerLevel, ref Profile.Instance.data.completedMissionsCount, 1);
				Debug.Log("New mission: " + current[i].missionText + "; level " + Profile.Instance.data.playerLevel + ", " + Profile.Instance.data.completedMissionsCount + " of " + Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel) + " missions");
			}
		}
		Profile.Save();
	}

	/// <summary>
	/// Counts more completed missions toward the next level; reaching its requirement raises the
	/// level and keeps the rest. The results screen's level bar counts the same way.
	/// </summary>
	public static void AddCompletedMissions(ref int level, ref int completed, int count)
	{
		completed += count;
		int requirement = Profile.getRequirementsForNextLevel(level);
		if (completed >= requirement)
		{
			completed -= requirement;
			level++;
		}
	}

	/// <summary>
	/// Puts the next definition in that slot, starting from zero progress.
	/// </summary>
	public static void ReplaceMission(int index)
	{
		Mission[] current = currentMissions;
		Mission mission = Draw(current);
		mission.createString();
		current[index] = mission;
		source[index] = mission;
		baseValue[index] = 0f;
		raceValue[index] = 0f;
	}

	/// <summary>
	/// A copy of the first definition after the latest one in use that is not in use itself.
	/// </summary>
	static Mission Draw(IList<Mission> current)
	{
		List<Mission> definitions = Missions.Instance != null ? Missions.Instance.missions : Missions.CreateDefaults();
		int start = 0;
		for (int i = 0; i < current.Count; i++)
		{
			int index = IndexOf(definitions, current[i]);
			if (index + 1 > start)
			{
				start = index + 1;
			}
		}
		Mission definition = definitions[start % definitions.Count];
		for (int k = 0; k < definitions.Count; k++)
		{
			Mission candidate = definitions[(start + k) % definitions.Count];
			if (IndexOf(current, candidate) < 0)
			{
				definition = candidate;
				break;
			}
		}
		return new Mission(definition.task, definition.condition, definition.target, definition.oneRace, definition.textKey);
	}

	static int IndexOf(IList<Mission> list, Mission mission)
	{
		for (int i = 0; i < list.Count; i++)
		{
			Mission m = list[i];
			if (m != null && m.task == mission.task && m.condition == mission.condition && m.target == mission.target && m.oneRace == mission.oneRace)
			{
				return i;
			}
		}
		return -1;
	}

	static float StatOf(eMissonTask task, CommonStats stats)
	{
		switch (task)
		{
		case eMissonTask.distance:
			return stats.distance * GameMode.YARD;
		case eMissonTask.overtake:
			return stats.overtakes;
		case eMissonTask.near_miss:
			return stats.nearmisses;
		case eMissonTask.hit:
			return stats.hits;
		case eMissonTask.lane_switch:
			return stats.laneswitches;
		case eMissonTask.pit_usage:
			return stats.pit_lane_used;
		case eMissonTask.screwdriver:
			return stats.screwdriver;
		case eMissonTask.black_car_hit:
			return stats.blackcarhits;
		}
		return 0f;
	}
}
