/*
 * Drives whole races frame by frame through Engine.Step and checks GameMode's state, the stats,
 * the car's wear and the saved profile. A race starts either as a new player who picks tap control
 * after the 6.5 s intro, or from a profile written to PlayerPrefs before the scene starts.
 * RunUntil steps frames until a condition holds or a time limit passes. RunDodgingUntil does the
 * same while changing lane whenever slipStream is positive. Totals and bests are read back from
 * the "profile" JSON.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Example.Program;

// The race and the cars' looks and sound, run in the example's game scene.
public class RaceTests
{
	static GameMode Mode { get { return GameMode.Instance; } }
	static CarWear Wear { get { return Mode.car.GetComponent<CarWear>(); } }

	// A new player's race: the intro ends into the tap/swipe chooser, tap control is chosen.
	static void StartRaceWithTap()
	{
		GameHost.Start();
		Engine.Run(6.5f);
		FindIncludingInactive("TapButton").SendMessage("OnPress", true);
		Engine.Step(Engine.FrameTime);
	}

	// A race for a saved profile, as a run after an earlier one starts.
	static void StartRaceWithProfile(ProfileData data)
	{
		Engine.Reset(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		// The profile is in PlayerPrefs before the scene starts, so the race begins from its car
		// and settings.
		PlayerPrefs.SetString("profile", JsonUtility.ToJson(data));
		PlayerPrefs.Save();
		Example.Scene.Start();
		Engine.Run(6.5f);
	}

	static void RunUntil(Func<bool> done, float maxSeconds)
	{
		// The condition is tested before each frame, so one that already holds steps nothing. At
		// maxSeconds the loop just stops, and callers assert afterwards.
		for (float t = 0f; t < maxSeconds && !done(); t += Engine.FrameTime)
			Engine.Step(Engine.FrameTime);
	}

	// As a player would: whenever the car closes in behind a traffic car in its lane, it changes lane to pass it.
	static void RunDodgingUntil(Func<bool> done, float maxSeconds)
	{
		for (float t = 0f; t < maxSeconds && !done(); t += Engine.FrameTime)
		{
			// Only when no lane change is pending; below lane 3 it goes right, otherwise left.
			if (Mode.car.slipStream > 0f && Mode.carcontrol.desiredLane == Mode.carcontrol.currentLane)
				Perform(Mode.carcontrol.currentLane < 3 ? "tap-right" : "tap-left");
			Engine.Step(Engine.FrameTime);
		}
	}

	static ProfileData SavedProfile()
	{
		return JsonUtility.FromJson<ProfileData>(PlayerPrefs.GetString("profile"));
	}

	[Fact]
	public void ANewPlayersRaceWaitsForTheControlChoiceMeetsTrafficInItsLaneThenRunsOutOfGasAndSavesItsStatistics()
	{
		GameHost.Start();
		Engine.Run(6.5f);
		// The intro ends in pause with time stopped until a control is chosen.
		Assert.Equal(GameMode.eState.pause, Mode.state);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(FindIncludingInactive("TapButton").activeInHierarchy);
		FindIncludingInactive("TapButton").SendMessage("OnPress", true);
		Engine.Step(Engine.FrameTime);
		Assert.Equal(GameMode.eState.ingame, Mode.state);
		// Choosing tap saves swipe_control as 0.
		Assert.Equal(0, Profile.Data.playerSetup.swipe_control);

		// Keeping its lane, the car closes in behind a traffic car in that lane and hits it.
		RunUntil(() => Mode.car.slipStream > 0f, 30f);
		// The car closed in on a traffic car ahead in lane 1, its own lane, and the first hit
		// takes one of three pistons.
		Assert.Contains(Mode.spawnManager.enemies, e => e.carControl.currentLane == 1 && e.trans.position.z > Mode.CarPos.z);
		RunUntil(() => Mode.raceStats.hits > 0, 5f);
		Assert.Equal(2, Wear.pistonState);
		// Nearly out of gas, the race ends by gas before the next car in the lane.
		Wear.gasTankState = 0.1f;
		RunUntil(() => Mode.isEndGame(), 5f);

		Assert.Equal(GameMode.eGameOverReason.Gas, Mode.gameOverReason);
		Assert.Equal(GameMode.eState.outro, Mode.state);
		Assert.Equal(2, Wear.pistonState);
		ProfileData saved = SavedProfile();
		// As the first race, totals and best equal this race. Car 11 has one race and its distance
		// in whole yards.
		Assert.Equal(Mode.raceStats.distance, saved.total.distance);
		Assert.Equal(Mode.raceStats.distance, saved.survivalBest.distance);
		Assert.Equal(Mode.raceStats.overtakes, saved.total.overtakes);
		Assert.Equal(Mode.raceStats.coins, saved.total.coins);
		Assert.Equal(1, saved.total.races);
		Assert.Equal(1, saved.playerCars.GetCar(11).race_counter);
		Assert.Equal((int)(Mode.raceStats.distance * GameMode.YARD), saved.playerCars.GetCar(11).total_distance);
	}

	/// <summary>
	/// The nearest traffic car ahead in the player's lane by z, or null if there is none.
	/// </summary>
	static CarPhysics CarAheadInLane()
	{
		CarPhysics ahead = null;
		foreach (CarPhysics enemy in Mode.spawnManager.enemies)
			if (enemy.carControl.currentLane == Mode.carcontrol.currentLane && enemy.trans.position.z > Mode.CarPos.z && (ahead == null || enemy.trans.position.z < ahead.trans.position.z))
				ahead = enemy;
		return ahead;
	}

	[Fact]
	public void ALateDodgeIsANearMissWhileAPassInTheNextLaneAndAHitAreNot()
	{
		StartRaceWithTap();
		// Begun close behind the car in its lane, the lane change is still on while the cars are alongside.
		RunUntil(() => Mode.car.slipStream >= 0.6f, 30f);
		CarPhysics late = CarAheadInLane();
		float coins = Mode.raceStats.coins;
		Perform("tap-right");
		RunUntil(() => late.carControl.overtaken, 5f);
		Assert.Equal(0, Mode.raceStats.hits);
		Assert.Equal(1, Mode.raceStats.nearmisses);
		// The late dodge pays both the overtake and the near-miss loot, with no hit.
		Assert.Equal(coins + Mode.LOOT_OVERTAKE + Mode.LOOT_NEARMISS, Mode.raceStats.coins);

		// Begun as soon as it closes in, the change is over before the cars are alongside: an overtake only.
		RunUntil(() => Mode.car.slipStream > 0f, 30f);
		CarPhysics early = CarAheadInLane();
		// A change begun on the first sign of closing in gives an overtake with no near miss.
		Perform(Mode.carcontrol.currentLane < 3 ? "tap-right" : "tap-left");
		RunUntil(() => early.carControl.overtaken, 10f);
		Assert.True(early.carControl.overtaken);
		Assert.False(early.carControl.nearmissed);

		// Kept in its lane, the car hits the next one there: no near miss either.
		RunUntil(() => Mode.raceStats.hits > 0, 30f);
		// The hit adds no near miss: still 1.
		Assert.Equal(1, Mode.raceStats.hits);
		Assert.Equal(1, Mode.raceStats.nearmisses);
	}

	[Fact]
	public void TrafficIsPaintedThroughCarPaintInBothBodyLayoutsAndTheEngineSoundFollowsTheSpeed()
	{
		StartRaceWithTap();
		Engine.Run(3f);
		CarPhysics car = Mode.car;
		AudioSource engine = car.carSound.GetComponent<AudioSource>();
		// Pitch is sampled at 3 s. Two right taps a frame apart and 3 s more must raise it by over
		// 0.05 while the sound keeps playing.
		float pitchAt40 = engine.pitch;
		Perform("tap-right");
		Engine.Step(Engine.FrameTime);
		Perform("tap-right");
		Engine.Run(3f);
		Assert.True(engine.isPlaying);
		Assert.True(engine.pitch > pitchAt40 + 0.05f, pitchAt40 + " -> " + engine.pitch);

		// Class 1 traffic: two LOD bodies; until the black car comes (500-1000 yards).
		CarPhysics black = null;
		// The black car is the traffic car whose raceNumerO is inactive; the search may run up to
		// 60 s.
		RunUntil(() => (black = Mode.spawnManager.enemies.Find(e => !e.GetComponent<CarPaint>().raceNumerO.activeSelf)) != null, 60f);
		Assert.NotNull(black);
		foreach (CarPhysics enemy in Mode.spawnManager.enemies)
		{
			// Both LOD bodies get a vinyl texture. The black car has black paint and the rival
			// texture. Every other car has a colour from trafficColors and a "Racecar_A_Vinyl_"
			// texture.
			for (int lod = 0; lod < 2; lod++)
			{
				Material body = enemy.transform.FindChild("Renderer/LOD" + lod + "/Racecar_A/Body_Complete").GetComponent<MeshRenderer>().material;
				Assert.NotNull(body.GetTexture("_VinylTex"));
				if (enemy == black)
				{
					Assert.Equal(Color.black, body.GetColor("_Color"));
					Assert.Equal("Racecar_A_Paint_rival", body.GetTexture("_VinylTex").name);
				}
				else
				{
					Assert.Contains(body.GetColor("_Color"), Mode.spawnManager.trafficColors);
					Assert.StartsWith("Racecar_A_Vinyl_", body.GetTexture("_VinylTex").name);
				}
			}
			CarPaint paint = enemy.GetComponent<CarPaint>();
			// raceNumerT shows on every car but the black one.
			Assert.Equal(enemy != black, paint.raceNumerT.activeSelf);
			if (enemy != black)
				Assert.StartsWith("RaceNumber_", paint.raceNumerO.GetComponent<MeshRenderer>().material.name);
		}

		// A class 2 car meets traffic with one body and its race numbers set in the inspector.
		ProfileData data = new ProfileData { selectedCarID = 21 };
		data.playerCars.AddCar(21, "Racecar B");
		data.playerSetup.swipe_control = 0;
		// A class 2 car's race: its traffic has a single body with no Renderer child.
		StartRaceWithProfile(data);
		RunUntil(() => Mode.spawnManager.enemies.Count > 0, 10f);
		CarPhysics traffic = Mode.spawnManager.enemies[0];
		Assert.Null(traffic.transform.FindChild("Renderer"));
		Material single = traffic.transform.FindChild("Racecar_A/Body_Complete").GetComponent<MeshRenderer>().material;
		Assert.NotNull(single.GetTexture("_VinylTex"));
		// The _VinylTexInt texture is named after the vinyl texture with "_Alpha" added.
		Assert.Equal(single.GetTexture("_VinylTex").name + "_Alpha", single.GetTexture("_VinylTexInt").name);
		Assert.Contains(single.GetColor("_Color"), Mode.spawnManager.trafficColors);
		Assert.StartsWith("RaceNumber_", traffic.GetComponent<CarPaint>().raceNumerO.GetComponent<MeshRenderer>().material.name);
	}

	[Fact]
	public void TheServiceLaneRefuelsInsideAFuelSectionAndDisqualifiesThreeSecondsAfterIt()
	{
		StartRaceWithTap();
		// Fuel points at 3300, 6300 and 9900 lie 3300, 3000 and 3600 apart.
		Assert.Equal(3300f, Mode.getNextFuelPoint(0f));
		Assert.Equal(6300f, Mode.getNextFuelPoint(3300f));
		Assert.Equal(9900f, Mode.getNextFuelPoint(6300f));
		Engine.Run(2f);
		// 3240 is inside the section before the 3300 point. After a second in lane 0, a tank set
		// to 5 must hold over 5.5 and show no warning.
		Mode.raceStats.distance = 3240f;
		Wear.gasTankState = 5f;
		Assert.True(Mode.isFuelSection());
		Perform("tap-left");
		Engine.Run(1f);
		Assert.Equal(0, Mode.carcontrol.currentLane);
		Assert.True(Wear.gasTankState > 5.5f, "gas " + Wear.gasTankState);
		Assert.False(FindIncludingInactive("PitWarning").activeSelf);

		// The car stays in the pit lane past the fuel point: warning, then out after PIT_TIMEOUT.
		RunUntil(() => !Mode.isFuelSection(), 5f);
		Engine.Run(0.1f);
		// Once the section is past, the warning shows. The race is still on 0.3 s before
		// PIT_TIMEOUT has run and ends by PitLane 0.1 s after it.
		Assert.True(FindIncludingInactive("PitWarning").activeSelf);
		Engine.Run(Mode.PIT_TIMEOUT - 0.3f);
		Assert.Equal(GameMode.eState.ingame, Mode.state);
		Engine.Run(0.4f);
		Assert.Equal(GameMode.eGameOverReason.PitLane, Mode.gameOverReason);
	}

	[Fact]
	public void MilestonesCountLapsAndRaiseTheMultiplierToFiveAndDistanceStartsAtTheFirst()
	{
		GameHost.Start();
		Engine.Run(6.5f);
		// Milestones every 100, set before tap is chosen, make laps short.
		RoadGenerator.Instance.milestoneDistance = 100f;
		FindIncludingInactive("TapButton").SendMessage("OnPress", true);
		Engine.Run(0.5f);
		Assert.Equal(0, Mode.lap);
		Assert.Equal(0f, Mode.raceStats.distance);
		for (int lap = 1; lap <= 7; lap++)
		{
			RunDodgingUntil(() => Mode.lap == lap, 5f);
			Assert.Equal(lap, Mode.lap);
			// The multiplier equals the lap up to 5, so laps 6 and 7 stay at 5.
			Assert.Equal(Mathf.Min(lap, 5), Mode.currentMultiplier);
		}
		// Seven milestones 100 apart end at 700, but distance counts from the first milestone, so
		// 600 to 640.
		Assert.InRange(Mode.raceStats.distance, 600f, 640f);
		float coins = Mode.raceStats.coins;
		int overtakes = Mode.raceStats.overtakes;
		RunUntil(() => Mode.raceStats.overtakes > overtakes, 20f);
		// At multiplier 5 the next overtake adds exactly 5 coins.
		Assert.Equal(coins + 5f, Mode.raceStats.coins);
	}

	[Fact]
	public void ASecondRaceAddsToTheTotalsAndKeepsTheFirstRacesBest()
	{
		StartRaceWithTap();
		Engine.Run(10f);
		Perform("tap-left");
		RunUntil(() => Mode.isEndGame(), 5f);
		// Ten seconds in, a left tap into the pit lane outside a fuel section ends the first race
		// by PitLane.
		Assert.Equal(GameMode.eGameOverReason.PitLane, Mode.gameOverReason);
		float first = Mode.raceStats.distance;
		float firstCoins = Mode.raceStats.coins;

		// Loading scene 3 again gives a second race; with the control already saved, it is racing
		// 6.5 s later.
		Engine.LoadScene(3);
		Engine.Run(6.5f);
		Assert.Equal(GameMode.eState.ingame, Mode.state);
		Perform("tap-left");
		RunUntil(() => Mode.isEndGame(), 5f);
		float second = Mode.raceStats.distance;
		Assert.True(second < first);

		ProfileData saved = SavedProfile();
		// The best keeps the first, longer race's distance and coins. Totals add both distances
		// and count 2 races, also on car 11.
		Assert.Equal(first, saved.survivalBest.distance);
		Assert.Equal(firstCoins, saved.survivalBest.coins);
		Assert.Equal(first + second, saved.total.distance, 3);
		Assert.Equal(2, saved.total.races);
		Assert.Equal(2, saved.playerCars.GetCar(11).race_counter);
	}

	[Fact]
	public void ANightRaceUsesNoGasHasOneLifeAndPaysGoldOnlyForOvertakesBeyondTheDaysCount()
	{
		ProfileData data = new ProfileData();
		data.playerCars.AddCar(11, "Racecar A");
		data.playerSetup.swipe_control = 0;
		data.nightRace.nightRace = true;
		data.nightRace.overtakesToday = 3;
		// Today's date with 3 overtakes already counted: only overtakes beyond those 3 pay gold.
		data.nightRace.lastDay = DateTime.Now.ToString("yyyy-MM-dd");
		StartRaceWithProfile(data);
		Assert.Equal(SceneType.Game_Night, GameUIPanels.ActualScene);
		// A single piston: the first hit ends the race.
		Assert.Equal(1, Wear.pistonCapacity);
		RunDodgingUntil(() => Mode.raceStats.overtakes > 5, 60f);
		Assert.Equal(GameMode.eState.ingame, Mode.state);
		// Then the car keeps its lane: the first traffic car it hits there ends the race.
		RunUntil(() => Mode.isEndGame(), 60f);
		Assert.Equal(GameMode.eGameOverReason.Piston, Mode.gameOverReason);
		Assert.Equal(1, Mode.raceStats.hits);
		// Gas is never used: the tank is still full.
		Assert.Equal(Wear.gasTankCapacity, Wear.gasTankState);
		Assert.False(SavedProfile().nightRace.nightRace);

		int overtakes = Mode.raceStats.overtakes;
		Assert.True(overtakes > 3);
		// Reward = (overtakes − 3) × goldPerOvertakes, so 7 overtakes pay 4 × goldPerOvertakes;
		// overtakesToday becomes this race's count.
		Assert.Equal((overtakes - 3) * Mode.nightRaceConfig.goldPerOvertakes, Mode.GetNightraceReward());
		Assert.Equal(overtakes, Profile.Data.nightRace.overtakesToday);
	}

	[Fact]
	public void HitsCostLivesExceptDuringTheRepairImmunityAndTheLastLifeEndsTheRaceTotaled()
	{
		StartRaceWithTap();
		// Moves the first traffic car onto the player and steps a frame to force a hit. The hit
		// car then compares equal to null, as Unity's == does for a destroyed object.
		Func<CarPhysics> hitNextCar = () =>
		{
			RunUntil(() => Mode.spawnManager.enemies.Count > 0, 10f);
			CarPhysics enemy = Mode.spawnManager.enemies[0];
			enemy.transform.position = Mode.CarPos;
			Engine.Step(Engine.FrameTime);
			return enemy;
		};
		Assert.Equal(3, Wear.pistonState);
		Assert.True(hitNextCar() == null);
		Assert.Equal(2, Wear.pistonState);

		RunUntil(() => Mode.spawnManager.enemies.Count > 0, 10f);
		// A repair item moved onto the car restores a piston (2→3). The next hit still counts in
		// hits but costs no piston.
		SpawnManager.Instance.createRepair();
		GameItem repair = Mode.GetComponentInChildren<GameItem_Repair>();
		repair.transform.position = Mode.CarPos;
		Engine.Step(Engine.FrameTime);
		Assert.Equal(3, Wear.pistonState);
		hitNextCar();
		Assert.Equal(3, Wear.pistonState);
		Assert.Equal(2, Mode.raceStats.hits);

		// A second later that protection is over: two hits take 3→1, and the third takes the last
		// piston and ends the race by Piston.
		Engine.Run(1f);
		hitNextCar();
		hitNextCar();
		Assert.Equal(1, Wear.pistonState);
		Assert.Equal(GameMode.eState.ingame, Mode.state);
		hitNextCar();
		Assert.Equal(0, Wear.pistonState);
		Assert.Equal(GameMode.eGameOverReason.Piston, Mode.gameOverReason);
	}
}
