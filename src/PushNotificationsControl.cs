using UnityEngine;

/// <summary>
/// Schedules the game's local notifications while the player allows them
/// (PDSaveManager.notificationEnabled is 1).
/// </summary>
public class PushNotificationsControl : MonoBehaviour
{
	public static PushNotificationsControl Instance;

	public const string FREE_GIFT_TITLE = "Free gift";
	public const string FREE_GIFT_BODY = "Your free gift is ready!";

	void Awake()
	{
		if (Instance == null) Instance = this;
	}

	/// <summary>
	/// Tells the player that many minutes from now that the next free gift can be opened.
	/// </summary>
	public void ScheduleNotifyFreeGift(int minutes)
	{
		if (PDSaveManager.notificationEnabled == 1)
		{
			LocalNotifications.Schedule(FREE_GIFT_TITLE, FREE_GIFT_BODY, UnbiasedTime.Instance.Now().AddMinutes(minutes));
		}
	}
}
