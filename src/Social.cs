/*
 * A lazily created single instance that wraps UnityEngine.Social. Its show methods authenticate
 * the local user first when needed and open the platform's screen only after that succeeds.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's entry to the platform's online service (UnityEngine.Social).
/// </summary>
public class Social
{
	private static Social instance;

	public static Social Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Social();
			}
			return instance;
		}
	}

	public void IsConnected(Action<bool> callback)
	{
		// Reports only whether a network is reachable, synchronously, not whether the service
		// answers.
		callback(Application.internetReachability != NetworkReachability.NotReachable);
	}

	public void ShowAchievements()
	{
		WhenAuthenticated(UnityEngine.Social.ShowAchievementsUI);
	}

	public void ShowLeaderboards()
	{
		WhenAuthenticated(UnityEngine.Social.ShowLeaderboardUI);
	}

	private void WhenAuthenticated(Action show)
	{
		if (UnityEngine.Social.localUser.authenticated)
		{
			show();
			return;
		}
		UnityEngine.Social.localUser.Authenticate(delegate(bool success)
		{
			if (success)
			{
				show();
			}
		});
	}
}
