// Stand-in for the MoPub SDK (MoPubManager): the rewarded video events.
using System;

public class MoPubManager
{
	// The reward set up for the rewarded ad units.
	public const string REWARD_CURRENCY = "Coins";
	public const float REWARD_AMOUNT = 1f;

	public class RewardedVideoData
	{
		public string adUnitId;
		public string currencyType;
		public float amount;

		public RewardedVideoData(string adUnitId, string currencyType, float amount)
		{
			this.adUnitId = adUnitId;
			this.currencyType = currencyType;
			this.amount = amount;
		}

		public override string ToString()
		{
			return string.Format("adUnitId: {0}, currencyType: {1}, amount: {2}", adUnitId, currencyType, amount);
		}
	}

	public static event Action<string> onRewardedVideoLoadedEvent;
	/// <summary>
	/// This event, onRewardedVideoExpiredEvent and onRewardedVideoLeavingApplicationEvent are never
	/// raised in this stub, while MoPub fires them on a failed load, an expired video or leaving
	/// the app.
	/// </summary>
	public static event Action<string> onRewardedVideoFailedEvent;
	public static event Action<string> onRewardedVideoExpiredEvent;
	public static event Action<string> onRewardedVideoShownEvent;
	public static event Action<string> onRewardedVideoFailedToPlayEvent;
	public static event Action<RewardedVideoData> onRewardedVideoReceivedRewardEvent;
	public static event Action<string> onRewardedVideoClosedEvent;
	public static event Action<string> onRewardedVideoLeavingApplicationEvent;

	internal static void RaiseRewardedVideoLoaded(string adUnitId)
	{
		Raise(onRewardedVideoLoadedEvent, adUnitId);
	}

	internal static void RaiseRewardedVideoShown(string adUnitId)
	{
		Raise(onRewardedVideoShownEvent, adUnitId);
	}

	internal static void RaiseRewardedVideoFailedToPlay(string adUnitId)
	{
		Raise(onRewardedVideoFailedToPlayEvent, adUnitId);
	}

	internal static void RaiseRewardedVideoReceivedReward(RewardedVideoData data)
	{
		Raise(onRewardedVideoReceivedRewardEvent, data);
	}

	internal static void RaiseRewardedVideoClosed(string adUnitId)
	{
		Raise(onRewardedVideoClosedEvent, adUnitId);
	}

	/// <summary>
	/// Handlers of destroyed objects (gone after a scene reload or EngineHost.Reset, still
	/// subscribed because nothing unsubscribes them) are skipped.
	/// </summary>
	static void Raise<T>(Action<T> handlers, T arg)
	{
		if (handlers == null)
			return;
		// MoPub calls every subscriber, but this stub skips those of destroyed objects.
		foreach (Action<T> handler in handlers.GetInvocationList())
			if (UnityEngine.Object.IsLiveHandler(handler))
				handler(arg);
	}
}
