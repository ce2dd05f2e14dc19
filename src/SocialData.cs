using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The player's online data: friends' records and the leaderboards a finished race reports to.
/// </summary>
public class SocialData
{
	public FriendRecordsContainer myFriends = new FriendRecordsContainer();

	private bool loggedOut;

	public void LogIn()
	{
		UnityEngine.Social.localUser.Authenticate(delegate(bool success)
		{
			loggedOut = !success;
			Logger.Log("Social: log in " + (success ? "succeeded" : "failed"));
		});
	}

	public void LogOut()
	{
		loggedOut = true;
		myFriends.Clear();
		Scores.Clear();
		Logger.Log("Social: logged out");
	}

	/// <summary>
	/// Unless the player logged out, reports the race's distance (yards) and coins to the tier's
	/// boards, then reloads both boards into the Scores lists. The gold total has no board.
	/// </summary>
	public void UpdateSocialData(float distance, float coins, int gold, int tier)
	{
		if (loggedOut)
		{
			return;
		}
		string distanceBoard = "distance_tier" + tier;
		string moneyBoard = "money_tier" + tier;
		ILocalUser user = UnityEngine.Social.localUser;
		user.Authenticate(delegate(bool success)
		{
			if (!success)
			{
				return;
			}
			UnityEngine.Social.ReportScore((long)distance, distanceBoard, null);
			UnityEngine.Social.ReportScore((long)coins, moneyBoard, null);
			UnityEngine.Social.LoadScores(distanceBoard, delegate(IScore[] scores)
			{
				for (int i = 0; i < scores.Length; i++)
				{
					bool mine = scores[i].userID == user.id;
					Scores.AddGlobalScore(tier, scores[i].userID, mine ? user.userName : scores[i].userID, i + 1, scores[i].value, mine);
				}
			});
			UnityEngine.Social.LoadScores(moneyBoard, delegate(IScore[] scores)
			{
				for (int i = 0; i < scores.Length; i++)
				{
					bool mine = scores[i].userID == user.id;
					Scores.AddGlobalMoney(tier, scores[i].userID, mine ? user.userName : scores[i].userID, i + 1, scores[i].value, mine);
				}
			});
		});
	}
}
