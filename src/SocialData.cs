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
	/// boards, then reloads both boards into the Scores lists: every row into the global lists, the
	/// player's and friends' rows into the friend lists; a friend's distance becomes its record of the
	/// tier. The gold total has no board.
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
				FillScores(scores, tier, user, true);
			});
			UnityEngine.Social.LoadScores(moneyBoard, delegate(IScore[] scores)
			{
				FillScores(scores, tier, user, false);
			});
		});
	}

	private void FillScores(IScore[] scores, int tier, ILocalUser user, bool distance)
	{
		int friendRank = 0;
		for (int i = 0; i < scores.Length; i++)
		{
			bool mine = scores[i].userID == user.id;
			Friend friend = FindFriend(scores[i].userID);
			string alias = mine ? user.userName : (friend != null ? friend.name : scores[i].userID);
			if (distance)
			{
				Scores.AddGlobalScore(tier, scores[i].userID, alias, i + 1, scores[i].value, mine);
			}
			else
			{
				Scores.AddGlobalMoney(tier, scores[i].userID, alias, i + 1, scores[i].value, mine);
			}
			if (mine || friend != null)
			{
				friendRank++;
				if (distance)
				{
					Scores.AddFriendScore(tier, scores[i].userID, alias, friendRank, scores[i].value, mine);
				}
				else
				{
					Scores.AddFriendMoney(tier, scores[i].userID, alias, friendRank, scores[i].value, mine);
				}
			}
			if (distance && friend != null)
			{
				myFriends.AddRecordForTierByPlayerID(friend.ID, tier, scores[i].value);
			}
		}
	}

	private Friend FindFriend(string ID)
	{
		for (int i = 0; i < myFriends.records.Count; i++)
		{
			if (myFriends.records[i].ID == ID)
			{
				return myFriends.records[i];
			}
		}
		return null;
	}
}
