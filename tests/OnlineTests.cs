/*
 * Covers the online side of the game. ResetScores empties the static Scores lists and unhooks all
 * four event fields, so entries and handlers from an earlier test cannot show. RaceToResults plays
 * the example race to the results screen and calls back each frame so a test can watch the road.
 * The friend and score tests drive FriendRecordsContainer and Scores directly. Social and network
 * behaviour is seen through the console log, the message panel and Engine.InternetReachable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Example.Program;

// The online buttons, the Scores lists a race fills, friends' records on the road and the results.
public class OnlineTests
{
	static void ResetScores()
	{
		Scores.globalScoreAdded = null;
		Scores.friendScoreAdded = null;
		Scores.globalMoneyAdded = null;
		Scores.friendMoneyAdded = null;
		Scores.Clear();
	}

	// The example's race: tap control, then into the pit lane until disqualified (about 300 yards); each frame is
	// passed to onFrame.
	static void RaceToResults(Action onFrame)
	{
		// 6.5 s reach the control chooser. Tap is chosen, then one right tap at 9 s and left taps
		// at 11 s and 12 s follow.
		Engine.Run(6.5f);
		Perform("press:TapButton");
		float[] taps = { 9f, 11f, 12f };
		int next = 0;
		// Runs on unscaled time up to 25 s, one frame per step; each tap is sent once its time has
		// come, and next moves on only after it is sent.
		while (Time.unscaledTime < 25f)
		{
			if (next < taps.Length && Time.unscaledTime >= taps[next])
				Perform(next++ == 0 ? "tap-right" : "tap-left");
			Engine.Step(Engine.FrameTime);
			onFrame();
		}
	}

	[Fact]
	public void OnlineButtonsShowThePlatformViewOrMoreGamesWithSoundMutedAndRestoredOrTheConnectionError()
	{
		ResetScores();
		GameHost.Start();
		// Music volume 0 makes the saved setting muted, so once More Games closes the music must
		// stay muted while effects come back.
		Profile.Instance.data.playerSetup.music_volume = 0f;
		RaceToResults(delegate { });
		FinishedGUI results = UnityEngine.Object.FindObjectOfType<FinishedGUI>();
		Assert.True(results.activeMenu);

		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			// Console captured to catch the platform view's log line; the leaderboard press comes
			// before the more-games press.
			Perform("press:gamecenterButton");
			Perform("press:ourGamesButton");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("Social: leaderboards screen", log.ToString());
		// The more-games screen mutes both channels and turns off input on the results.
		Assert.True(SoundManager.musicMuted && SoundManager.sfxMuted && !results.activeMenu, "muted, results input off");
		Perform("press:moreGamesCloseButton");
		Engine.Run(0.6f);
		Assert.True(SoundManager.musicMuted && !SoundManager.sfxMuted && results.activeMenu, "saved volumes back, input on");

		GameObject message = MessagePanelController.Instance.panel;
		// With the connection off, each online button must open the message panel with the
		// connection-error title. The panel is hidden before each press, so every button has to
		// open it itself.
		Engine.InternetReachable = false;
		foreach (string button in new[] { "gamecenterButton", "ourGamesButton", "challengeButton" })
		{
			message.SetActive(false);
			Perform("press:" + button);
			Assert.True(message.activeSelf, button);
			Assert.Equal(Localization.Get("MessagePanel.Connection Error Title String"), MessagePanelController.Instance.title.text);
		}
	}

	[Fact]
	public void ARaceReportsToTheScoresListsAndLaysFriendsRecordsAtTheirDistancesWithTheBestOnTheResults()
	{
		ResetScores();
		List<string> events = new List<string>();
		// Handlers record each report as "kind tier value", so order and amounts can be compared
		// after the race.
		Scores.globalScoreAdded += (tier, s) => events.Add("distance " + tier + " " + s.value);
		Scores.globalMoneyAdded += (tier, s) => events.Add("money " + tier + " " + s.value);
		GameHost.Start();
		Engine.Run(0.5f);
		FriendRecordsContainer friends = Profile.Instance.social.myFriends;
		// Records go on the car's current tier; the extra record at tier + 1 must not show up on
		// this road.
		int tier = TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning);
		friends.Add("f1", "Anna", null, null);
		friends.Add("f2", "Bob", null, null);
		// Records are given out of order, 250 before 120, yet the friends are passed in distance
		// order.
		friends.AddRecordForTierByPlayerID("f2", tier, 250f);
		friends.AddRecordForTierByPlayerID("f1", tier, 120f);
		friends.AddRecordForTierByPlayerID("f1", tier + 1, 90f);

		GameMode gm = GameMode.Instance;
		Dictionary<string, float> passedAt = new Dictionary<string, float>();
		RaceToResults(delegate
		{
			foreach (GameItem_Friend item in UnityEngine.Object.FindObjectsOfType<GameItem_Friend>())
			{
				PopulationGroup group = item.GetComponent<PopulationGroup>();
				EventIcon icon = item.GetComponentInChildren<EventIcon>();
				// A friend counts as passed on the first frame its item, carrying an icon, is at
				// or behind the car's z; the race distance at that moment is turned into yards.
				if (icon != null && !passedAt.ContainsKey(group.FriendName) && item.transform.position.z <= gm.car.trans.position.z)
				{
					passedAt[group.FriendName] = gm.raceStats.distance * GameMode.YARD;
					// The icon shows the name in upper case and the point rounded to a whole
					// number.
					Assert.Equal(group.FriendName.ToUpperInvariant(), icon.nameLabel.text);
					Assert.Equal(Mathf.RoundToInt(group.Point).ToString(), icon.pointLabel.text);
					Assert.NotNull(icon.face.mainTexture);
				}
			}
		});

		Assert.Equal(new[] { "Anna", "Bob" }, new List<string>(passedAt.Keys).ToArray());
		// Each friend is passed within 5 yards of its record, and the tier + 1 record at 90 plays
		// no part.
		Assert.InRange(passedAt["Anna"], 115f, 125f);
		Assert.InRange(passedAt["Bob"], 245f, 255f);

		float distance = gm.raceStats.distance * GameMode.YARD;
		// The race beats both records. Scores hold truncated yards and coins, marked as the
		// player's own.
		Assert.True(distance > 250f);
		Assert.Equal((long)distance, Scores.globalscores[tier][0].value);
		Assert.Equal((long)gm.raceStats.coins, Scores.globalmoney[tier][0].value);
		Assert.True(Scores.globalscores[tier][0].its_my_score);
		// Exactly two events fire, distance before money, both for the current tier.
		Assert.Equal(new[] { "distance " + tier + " " + (long)distance, "money " + tier + " " + (long)gm.raceStats.coins }, events.ToArray());

		// The results show the tier's best friend record, the 250-yard one.
		Assert.Equal("BOB", GameObject.Find("friendName").GetComponent<UILabel>().text);
		Assert.Equal("250", GameObject.Find("friendDistance").GetComponent<UILabel>().text);
	}

	[Fact]
	public void FriendRecordsAreSortedReturnedOncePerRunAndKeepTheFirstOfAnId()
	{
		// No scene is loaded: a reset engine with the default face texture registered, for friends
		// added without a photo.
		Engine.Reset(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		Engine.RegisterResource("user_default", new Texture2D(2, 2));
		FriendRecordsContainer friends = new FriendRecordsContainer();
		Texture2D face = new Texture2D(4, 4);
		friends.Add("a", "A", "a.png", face);
		// A second Add with an existing ID is dropped, leaving three records that keep the first
		// name and photo.
		friends.Add("a", "Again", null, null);
		friends.Add("b", "B", null, null);
		friends.Add("c", "C", null, null);
		Assert.Equal(3, friends.records.Count);
		Assert.Equal("A", friends.records[0].name);
		Assert.Same(face, friends.records[0].photoData);
		Assert.NotNull(friends.records[1].photoData);
		// Friends without a photo share one texture.
		Assert.Same(friends.records[1].photoData, friends.records[2].photoData);

		float y = GameMode.YARD;
		// Friend a gets two records, 100 and 900, and only the first is kept. "nobody" is not a
		// friend and never comes back.
		friends.AddRecordForTierByPlayerID("c", 1, 300f * y);
		friends.AddRecordForTierByPlayerID("a", 1, 100f * y);
		friends.AddRecordForTierByPlayerID("a", 1, 900f * y);
		friends.AddRecordForTierByPlayerID("b", 1, 200f * y);
		friends.AddRecordForTierByPlayerID("nobody", 1, 500f * y);
		// InitTier prepares tier 1. The best kept record is c's 300, ahead of b's 200 and a's 100.
		// Tier 2 holds nothing and gives null.
		friends.InitTier(1);
		Assert.Equal("c", friends.GetBestByTier(1).friend.ID);
		Assert.Null(friends.GetBestByTier(2));

		List<FriendRecord> found = new List<FriendRecord>();
		// Each record is handed out once per run, and found holds only that call's records. 0–150
		// gives a, 0–250 gives b alone, 250–1000 gives c, and then the full range gives nothing.
		friends.GetRecords(0f, 150f, ref found, 1);
		Assert.Equal(new[] { "a" }, Ids(found));
		friends.GetRecords(0f, 250f, ref found, 1);
		Assert.Equal(new[] { "b" }, Ids(found));
		friends.GetRecords(250f, 1000f, ref found, 1);
		Assert.Equal(new[] { "c" }, Ids(found));
		friends.GetRecords(0f, 1000f, ref found, 1);
		Assert.Empty(found);

		// A second InitTier starts a new run: all three come back, sorted by distance.
		friends.InitTier(1);
		friends.GetRecords(0f, 1000f, ref found, 1);
		Assert.Equal(new[] { "a", "b", "c" }, Ids(found));
	}

	static string[] Ids(List<FriendRecord> records)
	{
		return records.ConvertAll(r => r.friend.ID).ToArray();
	}

	[Fact]
	public void ScoresUpdateAnExistingIdAppendANewOneAndFireTheirEvents()
	{
		ResetScores();
		List<string> fired = new List<string>();
		Scores.globalScoreAdded += (tier, s) => fired.Add("gs" + tier + s.playerID);
		Scores.friendScoreAdded += (tier, s) => fired.Add("fs" + tier + s.playerID);
		Scores.globalMoneyAdded += (tier, s) => fired.Add("gm" + tier + s.playerID);
		Scores.friendMoneyAdded += (tier, s) => fired.Add("fm" + tier + s.playerID);

		Scores.AddGlobalScore(2, "me", "Me", 2, 100f, true);
		Scores.AddGlobalScore(2, "x", "X", 1, 300f);
		// The same ID "me" again updates the entry in place with value 400, rank 1 and the new
		// alias. Nothing is appended, and the event fires again.
		Scores.AddGlobalScore(2, "me", "Me too", 1, 400f, false);
		Scores.AddFriendScore(2, "x", "X", 1, 5f);
		Scores.AddGlobalMoney(2, "x", "X", 1, 6f);
		Scores.AddFriendMoney(2, "x", "X", 1, 7f);
		// Friend money for x twice leaves one entry holding the later 8; every call still fires
		// its event.
		Scores.AddFriendMoney(2, "x", "X", 3, 8f);

		List<Score> board = Scores.globalscores[2];
		Assert.Equal(2, board.Count);
		Assert.Equal("me", board[0].playerID);
		Assert.Equal(400f, board[0].value);
		Assert.Equal(1, board[0].rank);
		Assert.Equal("Me too", board[0].alias);
		Assert.True(board[0].its_my_score);
		Assert.Equal("x", board[1].playerID);
		Assert.Single(Scores.friendmoney[2]);
		Assert.Equal(8f, Scores.friendmoney[2][0].value);
		// A tier that was never written stays null.
		Assert.Null(Scores.globalscores[3]);
		Assert.Equal(new[] { "gs2me", "gs2x", "gs2me", "fs2x", "gm2x", "fm2x", "fm2x" }, fired.ToArray());
		board.Add(new Score("y", "Y", 3, 400.5f));
		// ScoreComparer puts the higher value first: 400.5, then 400, then 300.
		board.Sort(new ScoreComparer());
		Assert.Equal(new[] { "y", "me", "x" }, board.ConvertAll(s => s.playerID).ToArray());
	}

	[Fact]
	public void ALeaderboardRowSlidesInFromTheRightToItsPlace()
	{
		Transform row = MenuHost.Start().FindChild("LeaderBoard/Row1");
		Vector3 place = row.localPosition;
		// The tween must still be over 100 units right of the row's place after 0.2 s, and exactly
		// on it a second later.
		row.GetComponent<LeaderBoardItem>().StartTween(0.1f);
		Engine.Run(0.2f);
		Assert.True(row.localPosition.x > place.x + 100f);
		Engine.Run(1f);
		Assert.Equal(place, row.localPosition);
	}
}
