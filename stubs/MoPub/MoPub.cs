// Stand-in for the MoPub SDK (MoPub): rewarded videos that load when requested and, when shown, play through and reward.
using System.Collections.Generic;

public static class MoPub
{
	static readonly HashSet<string> loadedAdUnits = new HashSet<string>();

	/// <summary>
	/// Set by a test: the player closes the next shown video before its end, so it brings no reward.
	/// </summary>
	public static bool closeNextVideoEarly;

	public static void initializeRewardedVideo()
	{
	}

	/// <summary>
	/// The video of the ad unit loads at once.
	/// </summary>
	public static void requestRewardedVideo(string adUnitId, List<MoPubMediationSetting> mediationSettings = null)
	{
		loadedAdUnits.Add(adUnitId);
		MoPubManager.RaiseRewardedVideoLoaded(adUnitId);
	}

	/// <summary>
	/// A loaded video is shown, watched to the end (reward) unless closed early, and closed; it
	/// must be requested again before the next show. Without a loaded video it fails to play.
	/// </summary>
	public static void showRewardedVideo(string adUnitId)
	{
		if (!loadedAdUnits.Remove(adUnitId))
		{
			MoPubManager.RaiseRewardedVideoFailedToPlay(adUnitId);
			return;
		}
		MoPubManager.RaiseRewardedVideoShown(adUnitId);
		if (!closeNextVideoEarly)
			MoPubManager.RaiseRewardedVideoReceivedReward(new MoPubManager.RewardedVideoData(adUnitId, MoPubManager.REWARD_CURRENCY, MoPubManager.REWARD_AMOUNT));
		closeNextVideoEarly = false;
		MoPubManager.RaiseRewardedVideoClosed(adUnitId);
	}
}
