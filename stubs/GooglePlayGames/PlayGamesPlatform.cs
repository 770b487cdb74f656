// Stand-in for Google Play Games (GooglePlayGames): signs in the local player and keeps the scores and achievements reported.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;
		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		static readonly List<string> unlockedAchievements = new List<string>();

		// Best score reported per leaderboard id, and the ids of the achievements unlocked, in order.
		public static readonly IReadOnlyDictionary<string, long> ReportedScores = new ReadOnlyDictionary<string, long>(scores);
		public static readonly IReadOnlyList<string> UnlockedAchievements = unlockedAchievements.AsReadOnly();

		public static bool DebugLogEnabled { get; set; }

		internal readonly PlayGamesLocalUser localUser = new PlayGamesLocalUser();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		/// <summary>
		/// The configuration is ignored here; Play Games applies it to the new instance.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform();
		}

		public void Authenticate(Action<bool> callback)
		{
			localUser.Authenticate(callback);
		}

		public bool IsAuthenticated()
		{
			return localUser.authenticated;
		}

		public string GetUserId()
		{
			return localUser.id;
		}

		/// <summary>
		/// Keeps only the highest score per board; Play Games takes every score and ranks by each
		/// leaderboard's own order, which may favour lower scores.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!scores.TryGetValue(board, out best) || score > best)
				scores[board] = score;
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (progress >= 100 && !unlockedAchievements.Contains(achievementID))
				unlockedAchievements.Add(achievementID);
			callback(true);
		}

		/// <summary>
		/// Prints the boards to the console where Play Games opens its leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI()
		{
			Console.WriteLine("Leaderboards of " + localUser.userName + ":");
			foreach (KeyValuePair<string, long> score in scores)
				Console.WriteLine("  " + score.Key + ": " + score.Value);
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("Achievements of " + localUser.userName + ":");
			foreach (string achievement in unlockedAchievements)
				Console.WriteLine("  " + achievement + ": unlocked");
		}
	}

	// The device's player: signing in always succeeds; the id is derived from the system user's name.
	internal class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public string userName
		{
			get { return Environment.UserName; }
		}

		public string id
		{
			get
			{
				uint hash = 2166136261;
				foreach (char c in userName)
					hash = (hash ^ c) * 16777619;
				return "g" + hash.ToString("D10");
			}
		}

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}
}
