/*
 * Tests that drive the game through whole races to its results screen, then check the labels
 * shown, the buttons' effects and the profile saved in PlayerPrefs. The Results helper starts the
 * host, waits out the intro, taps to begin if play has not started, optionally sets coins or runs
 * a callback, and ends the race with a fuel GameOver before waiting for the screen. All tests act
 * on the game's shared singletons, GameMode.Instance and Profile.Data, so each step reads the
 * state the previous steps left in the running scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Example.Program;

// Drives the example's game scene to its results screen, as a player would.
public static class Results
{
	public static FinishedGUI Gui
	{
		// Passing true lets GetComponentInChildren find the FinishedGUI even while it is inactive.
		get { return GameUIPanels.GetPanel(PanelName.Finish_Panel).GetComponentInChildren<FinishedGUI>(true); }
	}

	// A new player's race from the start, ended by the game's own GameOver after a few seconds of driving (coins
	// set first when asked); returns when the results screen has finished coming in.
	public static FinishedGUI Race(float coins = -1f, Action beforeEnd = null)
	{
		GameHost.Start();
		return NextRace(coins, beforeEnd);
	}

	/// <summary>
	/// Continues in an already loaded scene without restarting the host, as after a menu race
	/// button or a level load. A negative coins value leaves the race's own earnings untouched.
	/// </summary>
	public static FinishedGUI NextRace(float coins = -1f, Action beforeEnd = null)
	{
		Engine.Run(6.5f);
		// The tap is sent only when the intro has not already put the game in play.
		if (GameMode.Instance.state != GameMode.eState.ingame)
			Perform("press:TapButton");
		Engine.Run(2f);
		if (coins >= 0f)
			GameMode.Instance.raceStats.coins = coins;
		if (beforeEnd != null)
			beforeEnd();
		// Ending on Gas makes the results show the fuel reason; the 9 s that follow let the outro
		// and the screen finish.
		GameMode.Instance.GameOver(GameMode.eGameOverReason.Gas);
		Engine.Run(9f);
		return Gui;
	}

	public static string Label(string name)
	{
		return FindIncludingInactive(name).GetComponent<UILabel>().text;
	}
}

public class ResultsTests
{
	[Fact]
	public void ARaceEndsOnTheResultsScreenWithItsReasonAndLabelsAndEscapeLoadsTheMenu()
	{
		GameHost.Start();
		Engine.Run(6.5f);
		Perform("press:TapButton");
		Engine.Run(2f);
		// Into the pit lane outside a fuel section: disqualified after 3 s (or an earlier crash ends it).
		for (int i = 0; i < 2; i++)
		{
			Perform("tap-left");
			Engine.Run(0.5f);
		}
		GameMode mode = GameMode.Instance;
		// Polls one second at a time for at most 60 s and stops as soon as the state leaves
		// ingame, so a race that never ends fails the next assertion instead of running on.
		for (int i = 0; i < 60 && mode.state == GameMode.eState.ingame; i++)
			Engine.Run(1f);
		Assert.Equal(GameMode.eState.outro, mode.state);
		Engine.Run(9f);

		FinishedGUI gui = Results.Gui;
		Assert.True(gui.gameObject.activeInHierarchy);
		bool disq = mode.gameOverReason == GameMode.eGameOverReason.PitLane;
		string reason = disq ? "Disq" : mode.gameOverReason == GameMode.eGameOverReason.Gas ? "Fuel" : "Crash";
		Assert.Equal(Localization.Get("EndRace.Reason." + reason), Results.Label("reasonLabel"));
		string[] hints = disq ? mode.disqualifiedHints_ : mode.gameOverReason == GameMode.eGameOverReason.Gas ? mode.outOfFuelHints_ : mode.totaledHints_;
		Assert.Contains(Results.Label("hintLabel"), Array.ConvertAll(hints, Localization.Get));
		// Distance is scaled by YARD and floored; the lap suffix appears only past the first lap,
		// e.g. "812 yards - 2 laps".
		string yards = Mathf.FloorToInt(mode.raceStats.distance * GameMode.YARD) + " yards" + (mode.lap > 1 ? " - " + mode.lap + " laps" : "");
		Assert.Equal(yards, gui.distance.text);
		Assert.Equal("$" + Mathf.FloorToInt(mode.raceStats.coins), gui.income.text);
		Assert.Equal("Best: " + Mathf.FloorToInt(Profile.Data.survivalBest.YardDistance) + " yards", gui.bestDistance.text);
		Assert.Equal("Total: $" + Mathf.FloorToInt(Profile.Data.total.coins), gui.totalIncome.text);

		Engine.PressKey(KeyCode.Escape);
		Engine.Run(3f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(SceneType.Main_Menu, GameUIPanels.ActualScene);
	}

	[Fact]
	public void TheAdvertButtonOffersTheVideoForALoadedVideoAndAHundredCoinsElseTheBoostWhichTheStoreLeavesUnpaid()
	{
		FinishedGUI gui = Results.Race(100f);
		FinishedPanelController panel = gui.GetComponentInParent<FinishedPanelController>();
		SurvivalStats stats = (SurvivalStats)GameMode.Instance.raceStats;
		Assert.Equal(AdvertButtonType.ABT_ShowAdvertButton, panel.advertButtonType);
		Assert.True(panel.advertButtonIconAd.gameObject.activeSelf);
		// An Android TV offers the boost alone.
		PlayerPrefs.SetString("Platform", "AndroidTV");
		Assert.Equal(AdvertButtonType.ABT_ShowBoostButton, panel.SetupAdvertButton());
		PlayerPrefs.SetString("Platform", "");
		panel.SetupAdvertButton();

		// 99 coins falls short of the hundred needed, and 4 races is also too few; at 5 races the
		// video has just been shown, so the boost is still offered, with the buy icon.
		stats.coins = 99f;
		Assert.Equal(AdvertButtonType.ABT_ShowBoostButton, panel.SetupAdvertButton());
		stats.coins = 100f;
		Profile.Data.total.races = 4;
		Assert.Equal(AdvertButtonType.ABT_ShowBoostButton, panel.SetupAdvertButton());
		Profile.Data.total.races = 5;
		AdvertManager.Instance.ShowRewardVideo(GameController.RevardVideoPlace, delegate { });
		Assert.Equal(AdvertButtonType.ABT_ShowBoostButton, panel.SetupAdvertButton());
		Assert.True(panel.advertButtonIconBuy.gameObject.activeSelf);

		// With no store result set, the purchase is left unpaid: no boost and coins stay at 100.
		Perform("press:advertButton");
		Engine.Run(2f);
		Assert.False(Profile.Data.PermanentBoost);
		Assert.Equal(100f, Profile.Data.total.coins);
		Assert.Equal("$100", gui.income.text);

		// A RESULT_OK store result completes the purchase, which grants the permanent boost and
		// doubles the income to 200.
		BillingStore.NextResult = "RESULT_OK";
		Perform("press:advertButton");
		Engine.Run(2f);
		Assert.True(Profile.Data.PermanentBoost);
		Assert.Equal(200f, Profile.Data.total.coins);
		Assert.Equal(AdvertButtonType.ABT_ShowOnlyBoostMessage, panel.advertButtonType);
		// The label only switches to the doubler message after several seconds, hence the 7 s
		// wait.
		Engine.Run(7f);
		Assert.Equal(Localization.Get("ResultsPanel.FinishWidget.Advert Button Permanent Doubler Active"), panel.advertButtonLabel.text);
	}

	[Fact]
	public void ARaceWithNoCarTuningSelectedStillEndsSavesItsTotalsAndShowsTheResults()
	{
		// The unknown car ID is set just before GameOver; the saved profile must still count this
		// one race.
		FinishedGUI gui = Results.Race(5f, delegate { Profile.Data.selectedCarID = 99; });
		Assert.Equal(GameMode.eState.outro, GameMode.Instance.state);
		Assert.Equal(1, JsonUtility.FromJson<ProfileData>(PlayerPrefs.GetString("profile")).total.races);
		Assert.True(gui.gameObject.activeInHierarchy);
		Assert.Equal("$5", gui.income.text);
		Assert.False(gui.friendContainer.gameObject.activeSelf);
	}

	[Fact]
	public void TheRewardVideoDoublesTheIncomeShownAndTheCoinsSaved()
	{
		// 150 coins doubled by the video gives 300, both on screen and in the saved profile, and
		// the advert container hides.
		FinishedGUI gui = Results.Race(150f);
		Assert.Equal("$150", gui.income.text);
		Perform("press:advertButton");
		Engine.Run(2f);
		Assert.Equal("$300", gui.income.text);
		Assert.False(gui.advertContainer.gameObject.activeSelf);
		Assert.Equal(300f, JsonUtility.FromJson<ProfileData>(PlayerPrefs.GetString("profile")).total.coins);
	}

	[Fact]
	public void AfterANightRaceTheRaceButtonOpensTheBuyPanelWhoseTicketStartsTheNextNightRace()
	{
		GameHost.Start();
		Engine.Run(0.1f);
		// The night flag and one ticket are saved before level 3 loads so the night scene starts
		// with them; the race then clears the flag.
		Profile.Data.nightRace.nightRace = true;
		Profile.Data.total.tickets = 1;
		Profile.Save();
		LevelLoader.LoadLevel(3, false);
		Engine.Run(0.1f);
		Assert.Equal(SceneType.Game_Night, GameUIPanels.ActualScene);
		Results.NextRace();
		Assert.False(Profile.Data.nightRace.nightRace);

		Perform("press:raceButton");
		GameObject window = FindIncludingInactive("BuyPanel").GetComponent<BuyPanelController>().window;
		Assert.True(window.activeSelf);
		Assert.Equal(Localization.Get("BuyPanel.Not Available Night Race.Description"), Results.Label("descriptionLabel"));
		// While the night race is unavailable, buy leaves the window open.
		Perform("press:buyButton");
		Assert.True(window.activeSelf);

		// Clearing lastDay makes the panel offer to start the night race, which spends the ticket.
		Profile.Data.nightRace.lastDay = "";
		Perform("press:raceButton");
		Assert.Equal(Localization.Get("BuyPanel.Start Night Race.Start"), Results.Label("buttonLabel"));
		Perform("press:buyButton");
		Engine.Run(0.1f);
		Assert.Equal(0, Profile.Data.total.tickets);
		Assert.True(Profile.Data.nightRace.nightRace);
		Assert.Equal(SceneType.Game_Night, GameUIPanels.ActualScene);
		Assert.True(GameMode.Instance.nightRaceConfig.nightRace);
	}

	[Fact]
	public void AnInterstitialIsLaunchedOnTheFifthResultsScreenAndEveryThirdAfter()
	{
		TextWriter console = Console.Out;
		List<int> launched = new List<int>();
		try
		{
			// Console output is captured separately for each screen so the interstitial message is
			// tied to the screen that logged it; the finally block restores the real console.
			for (int screen = 1; screen <= 8; screen++)
			{
				StringWriter log = new StringWriter();
				Console.SetOut(log);
				if (screen == 1)
					Results.Race();
				else
				{
					Perform("press:raceButton");
					Engine.Run(3f);
					Results.NextRace();
				}
				if (log.ToString().Contains("Fyber: interstitial shown"))
					launched.Add(screen);
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal(new[] { 5, 8 }, launched);
		// After the eighth screen the stored interstitial counter is back at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("interstitial"));
	}
}
