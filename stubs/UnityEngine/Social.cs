// Stand-in for the Unity engine's Social API (the platform's sign-in and leaderboard service): sign-in always
// succeeds, reported scores are kept in memory per leaderboard, the platform screens are printed with Debug.Log.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
	}

	public interface IScore
	{
		long value { get; }
		string userID { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public string userName { get { return "Player"; } }
			public string id { get { return "local-player"; } }

			/// <summary>
			/// A real platform may fail or answer later; this stub sets authenticated and reports
			/// success before returning.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null)
					callback(true);
			}
		}

		class Score : IScore
		{
			public long value { get; set; }
			public string userID { get; set; }
		}

		static LocalUser user = new LocalUser();
		static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

		public static ILocalUser localUser { get { return user; } }

		internal static void Reset()
		{
			user = new LocalUser();
			boards.Clear();
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Dictionary<string, long> scores;
			if (!boards.TryGetValue(board, out scores))
				boards[board] = scores = new Dictionary<string, long>();
			long best;
			if (!scores.TryGetValue(user.id, out best) || score > best)
				scores[user.id] = score;
			if (callback != null)
				callback(true);
		}

		public static void LoadScores(string board, Action<IScore[]> callback)
		{
			List<IScore> list = new List<IScore>();
			Dictionary<string, long> scores;
			if (boards.TryGetValue(board, out scores))
				foreach (KeyValuePair<string, long> s in scores)
					list.Add(new Score { value = s.Value, userID = s.Key });
			list.Sort((a, b) => b.value.CompareTo(a.value));
			if (callback != null)
				callback(list.ToArray());
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social: achievements screen (no achievements reported)");
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social: leaderboards screen");
			foreach (KeyValuePair<string, Dictionary<string, long>> b in boards)
				foreach (KeyValuePair<string, long> s in b.Value)
					Debug.Log("  " + b.Key + ": " + s.Key + " " + s.Value);
		}
	}
}
