/*
 * Wraps Google Play Games for leaderboards, achievements and scores. Awake builds a default client
 * configuration, initializes the platform and starts sign-in. Each show, unlock or report method
 * checks authentication first. If not signed in, it authenticates and repeats the same call only
 * on success, otherwise it does nothing. Score reporting picks the leaderboard from the current
 * map and endless flag through Leaderboards.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class PlayServices : MonoBehaviour
{
	public static PlayServices Instance;

	private bool connected;

	void Awake()
	{
		if (Instance == null) Instance = this;

		// Activate the Google Play Games platform
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new 
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;

		// Sign-in starts as soon as the object wakes, but OnUserAuthenticated ignores the outcome,
		// so later calls still check authentication themselves.
		GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(OnUserAuthenticated);
	}

	void OnEnable()
	{
	}


	public string GetUserId()
	{
		return GooglePlayGames.PlayGamesPlatform.Instance.GetUserId();
	}

	void OnUserAuthenticated(bool success) {
	}

	public void ShowLeaderboard()
	{
		if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
		{
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}
		else
		{
			// Falls back to sign-in; on failure the leaderboard is not shown and nothing is
			// reported.
			Social.localUser.Authenticate((bool success) => 
			{
				if (success)
				{
					GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
				}
			});
		}
	}

	public void ShowAchievements()
	{
		if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
		{
			GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
		}
		else
		{
			Social.localUser.Authenticate((bool success) => 
			{
				if (success)
				{
					GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
				}
			});
		}
	}

	public void UnlockAchievement(string achievementID)
	{
		try
		{
			if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
			{
				// Progress 100 marks the achievement fully unlocked.
				GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementID, 100, OnAchievementUnlocked);
			}
			else
			{
				Social.localUser.Authenticate((bool success) => 
				{
					if (success)
					{
						GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementID, 100, OnAchievementUnlocked);
					}
				});
			}
		}
		catch {}
	}

	public void ReportScore(long score)
	{
		// Map and mode are read once into locals, so the delayed callbacks post to the leaderboard
		// chosen at call time, even if the map changes before sign-in completes.
		MapController.MAP_NAME map = PixelDodgeManager.Instance.MapController.CurrentMap;
		bool isPlayingUniversal = PDSaveManager.IsPlayingEndless;

		try
		{
			if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
			{
				GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, Leaderboards.GetLeaderboardIdByMapName(map,isPlayingUniversal), 
					(bool success) => 
				{
					if (success)
					{
						Debug.Log("PLAYSERVICE: Score has been reported");
					}
					else
					{
						Debug.Log("PLAYSERVICE: Failed to report score");
					}
				});
			}
			else
			{
				// Unlike the other methods, this branch signs in through
				// PlayGamesPlatform.Authenticate rather than Social.localUser.
				GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool success) => 
				{
					if (success)
					{
						GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, Leaderboards.GetLeaderboardIdByMapName(map,isPlayingUniversal), 
							(bool reportsuccess) => 
						{
							if (reportsuccess)
							{
								Debug.Log("PLAYSERVICE: Score has been reported");
							}
							else
							{
								Debug.Log("PLAYSERVICE: Failed to report score");
							}
						});
					}
				});
			}
		}
		catch {}
		
	}

	void OnAchievementUnlocked(bool success)
	{
		if (success)
		{
		}
	}

	private void GCProcessAuthentication(bool success)
	{
		if (success)
		{
		}
		else
		{
			Debug.Log("Failed to authenticate with Game Center.");
		}
	}
	

}
