/*
 * Exercises the three current missions: how race stats are counted into them, how one-race and
 * cumulative missions differ, how a completed or skipped mission is replaced and saved, and how
 * the mission panel draws them. Tests build a fresh game with GameHost.Start, may overwrite the
 * profile's mission list and call MissionContainer.Init afterwards, then feed stats through
 * AddStat and apply them with UpdateMissions. UI checks look up a row's child by path and compare
 * its label, bar or sprite with the mission's own values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionTests
{
	static MissionWidgetController Widget
	{
		get { return GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Mission_Panel)).GetComponent<MissionWidgetController>(); }
	}

	/// <summary>
	/// Finds a row's descendant by a slash-separated path such as "MissionDetails/Label" and
	/// returns its component of type T; a wrong path makes FindChild return null and this call
	/// throw.
	/// </summary>
	static T Part<T>(UIWidget row, string path) where T : Component
	{
		return row.transform.FindChild(path).GetComponent<T>();
	}

	// The game scene with its profile, holding these missions as the three current ones, a new race counted.
	static void StartWith(params Mission[] missions)
	{
		GameHost.Start();
		// The list is replaced only after a short run of the scene, and Init follows the
		// replacement so currentMissions is built from the new list.
		Engine.Run(0.1f);
		Profile.Data.missions = new List<Mission>(missions);
		MissionContainer.Init();
	}

	[Fact]
	public void TheResultsMissionsButtonSlidesInThreeMissionsAndBackReturnsToTheResults()
	{
		// Results.Race leaves the results screen up; its missions button must hide it and bring in
		// the mission panel.
		FinishedGUI gui = Results.Race();
		Example.Program.Perform("press:mission_resultsButton");
		Engine.Run(1f);
		MissionWidgetController widget = Widget;
		Assert.True(widget.gameObject.activeInHierarchy);
		Assert.False(gui.gameObject.activeInHierarchy);
		// After the one-second slide each row must sit exactly where its matching "In" marker is
		// placed.
		UIWidget[] rows = { widget.mission1, widget.mission2, widget.mission3 };
		UIWidget[] ins = { widget.mission1In, widget.mission2In, widget.mission3In };
		// Icon names expected for slots 0 to 2 of a new player's missions; slot 1 is the distance
		// mission whose progress is checked after the loop.
		string[] icons = { "mission_icon_savvaltas", "mission_icon_distance", "mission_icon_overtake" };
		for (int i = 0; i < 3; i++)
		{
			Mission mission = MissionContainer.currentMissions[i];
			Assert.Equal(ins[i].transform.localPosition, rows[i].transform.localPosition);
			// The label is the localized text with "{0}" replaced by the target, and its colour
			// must equal what In1Race returns for that mission.
			Assert.Equal(Localization.Get(mission.textKey).Replace("{0}", mission.target.ToString()), Part<UILabel>(rows[i], "MissionDetails/Label").text);
			Assert.Equal(mission.In1Race(), Part<UILabel>(rows[i], "MissionDetails/Label").color);
			Assert.Equal(mission.Progress(), Part<UIProgressBar>(rows[i], "MissionDetails/Progress Bar").value);
			Assert.Equal(icons[i], Part<UISprite>(rows[i], "IconHolder/Icon").spriteName);
		}
		Assert.True(MissionContainer.currentMissions[1].Progress() > 0f, "the race's distance counts");
		// The first and third missions give different In1Race values, so their label colours must
		// differ.
		Assert.NotEqual(MissionContainer.currentMissions[0].In1Race(), MissionContainer.currentMissions[2].In1Race());
		Assert.Equal("1", Part<UILabel>(widget.levelHeader, "LevelContainer/ProgressBar/LevelNumber").text);
		// A new player is at level 1, shown over the ring background sprite named here.
		Assert.Equal("mission_ring4", Part<UISprite>(widget.levelHeader, "LevelContainer/ProgressBar/Background").spriteName);
		// A further 1.5 s later the title label must have moved on to the second description text.
		Engine.Run(1.5f);
		Assert.Equal(Localization.Get("MissionPanel.Description2"), widget.missionTitle.text);

		// Back must hide the panel within two seconds and reactivate the results screen with its
		// input flag activeMenu set.
		Example.Program.Perform("press:backButton");
		Engine.Run(2f);
		Assert.False(widget.gameObject.activeInHierarchy);
		Assert.True(gui.gameObject.activeInHierarchy);
		Assert.True(gui.activeMenu);
	}

	[Fact]
	public void EachTaskCountsItsRaceStatOnlyWhileItsConditionHolds()
	{
		// Every task value gets three missions of that task, each with target 10 and the one-race
		// flag, that differ only in their condition.
		foreach (eMissonTask task in Enum.GetValues(typeof(eMissonTask)))
		{
			StartWith(new Mission(task, eMissionCondition.none, 10, true, "Mission.Overtake"),
				new Mission(task, eMissionCondition.on_the_red_line, 10, true, "Mission.Overtake"),
				new Mission(task, eMissionCondition.no_pit_usage, 10, true, "Mission.Overtake"));
			CommonStats stats = new CommonStats();
			MissionContainer.UpdateFlag(eMissionCondition.no_pit_usage, true);
			for (int step = 1; step <= 4; step++)
			{
				// Red line for the second step only; the pit used from the third.
				MissionContainer.UpdateFlag(eMissionCondition.on_the_red_line, step == 2);
				MissionContainer.UpdateFlag(eMissionCondition.no_pit_usage, step < 3);
				// Distance is kept in units that times GameMode.YARD give yards, so step / YARD
				// makes the distance grow by one yard per step, as each counter grows by one.
				stats.distance = step / GameMode.YARD;
				stats.overtakes = stats.nearmisses = stats.hits = stats.laneswitches = step;
				stats.pit_lane_used = stats.screwdriver = stats.blackcarhits = step;
				// Each stats object holds running totals. The expected values show that a mission
				// counts only the increase since the previous AddStat, and only while its flag is
				// set. With no condition, 0→4 gives 4. The red line holds only at step 2 (1→2),
				// which gives 1. No pit usage holds at steps 1 and 2, which gives 2.
				MissionContainer.AddStat(stats);
			}
			MissionContainer.UpdateMissions(false);
			Mission[] current = MissionContainer.currentMissions;
			Assert.Equal(4f, current[0].value, 3);
			Assert.Equal(1f, current[1].value, 3);
			Assert.Equal(2f, current[2].value, 3);
			// Progress is value over target: 4 / 10 = 0.4.
			Assert.Equal(0.4f, current[0].Progress(), 3);
		}
	}

	[Fact]
	public void AOneRaceMissionKeepsItsBestRaceWhileACumulativeOneAddsTheRaces()
	{
		StartWith(new Mission(eMissonTask.overtake, eMissionCondition.none, 10, true, "Mission.Overtake"),
			new Mission(eMissonTask.overtake, eMissionCondition.none, 20, false, "Mission.Overtake"),
			new Mission(eMissonTask.hit, eMissionCondition.none, 5, false, "Mission.Hit"));
		// Two races with 6 and then 4 overtakes, with an Init call before each.
		foreach (int overtakes in new[] { 6, 4 })
		{
			MissionContainer.Init();
			MissionContainer.AddStat(new CommonStats { overtakes = overtakes });
			MissionContainer.UpdateMissions(false);
		}
		// The one-race mission keeps the better race, max(6, 4) = 6. The cumulative one adds them,
		// 6 + 4 = 10, which is half of its target of 20.
		Assert.Equal(6f, MissionContainer.currentMissions[0].value);
		Assert.Equal(10f, MissionContainer.currentMissions[1].value);
		Assert.Equal(0.5f, MissionContainer.currentMissions[1].Progress());
	}

	[Fact]
	public void ARaceThatCompletesAMissionReplacesItOnTheResultsAndRaisesTheLevel()
	{
		Mission done = null;
		// The callback given to Results.Race puts the profile three missions into the level and
		// gives the race exactly the third mission's target in overtakes, so that mission
		// completes.
		FinishedGUI gui = Results.Race(-1f, delegate
		{
			Profile.Data.completedMissionsCount = 3;
			done = MissionContainer.currentMissions[2];
			GameMode.Instance.raceStats.overtakes += done.target;
		});
		Transform container = gui.missionDoneContainer.transform;
		// The eight seconds cover the results screen's mission-done sequence; replacement, level
		// and save are all checked after it.
		Engine.Run(8f);

		Mission replacement = MissionContainer.currentMissions[2];
		Assert.NotSame(done, replacement);
		Assert.NotEqual(done.textKey, replacement.textKey);
		Assert.Equal(0f, replacement.value);
		Assert.Equal(replacement.missionText, container.FindChild("ActualMissionsForDone/Mission3/MissionDetails/Label").GetComponent<UILabel>().text);
		// With three missions already counted, this completion moves level 1 to 2 and starts the
		// count again at 0.
		Assert.Equal(2, Profile.Data.playerLevel);
		Assert.Equal(0, Profile.Data.completedMissionsCount);
		Assert.Equal("2", container.FindChild("LevelHeaderResults/LevelContainer/ProgressBar/LevelNumber").GetComponent<UILabel>().text);
		// The JSON saved under "profile" must already hold the new level and the replacement
		// mission in slot 2.
		ProfileData saved = JsonUtility.FromJson<ProfileData>(PlayerPrefs.GetString("profile"));
		Assert.Equal(2, saved.playerLevel);
		Assert.Equal(replacement.textKey, saved.missions[2].textKey);
		// Five more seconds close the mission-done container and bring the bottom buttons back.
		Engine.Run(5f);
		Assert.False(container.gameObject.activeSelf);
		Assert.True(gui.bottomButtonsContainer.gameObject.activeSelf);
	}

	[Fact]
	public void ASkippedMissionIsReplacedAndTheMissionsSurviveARestart()
	{
		string dataPath = GameHost.Start();
		Engine.Run(0.1f);
		// Clone copies only the array, so before[0] is the live first mission and setting its
		// value to 3 changes the game's mission; the restart must still show 3.
		Mission[] before = (Mission[])MissionContainer.currentMissions.Clone();
		before[0].value = 3f;
		Widget.gameObject.SetActive(true);
		Engine.Run(1f);
		// Skipping the second mission replaces it at once, rewrites its row's label and leaves the
		// skip pop-up closed.
		Example.Program.Perform("press:skipMission2");
		Assert.NotEqual(before[1].textKey, MissionContainer.currentMissions[1].textKey);
		Assert.Equal(MissionContainer.currentMissions[1].missionText, Part<UILabel>(Widget.mission2, "MissionDetails/Label").text);
		Assert.False(Example.Program.FindIncludingInactive("skipMissionPopup").activeSelf);
		Mission[] after = (Mission[])MissionContainer.currentMissions.Clone();

		// Resetting onto the same data path and starting the scene again acts as a restart; each
		// slot must return with the same key and value.
		Engine.Reset(dataPath);
		Example.Scene.Start();
		Engine.Run(0.1f);
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(after[i].textKey, MissionContainer.currentMissions[i].textKey);
			Assert.Equal(after[i].value, MissionContainer.currentMissions[i].value);
		}
		Assert.Equal(3f, MissionContainer.currentMissions[0].value);
	}
}
