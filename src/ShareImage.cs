using UnityEngine;

/// <summary>
/// Builds a share (text and shot) for a finished run or a newly won character and hands it to the
/// device's share sheet.
/// </summary>
public class ShareImage : MonoBehaviour
{
	public const int SHOT_WIDTH = 1080;
	public const int SHOT_HEIGHT = 1080;

	/// <summary>
	/// time is the run's whole seconds as text; isNewRecord adds a line for a new best time.
	/// </summary>
	public void TakeScoreShareShot(string time, int stars, Sprite avatar, MapController.MAP_NAME map, bool isNewRecord)
	{
		string text = "I survived " + time + " seconds on the " + map.ToString().ToLower() + " map and won " + stars + (stars == 1 ? " star!" : " stars!");
		if (isNewRecord)
			text += " New best time!";

		Share(text, avatar);
	}

	public void TakeNewCharShareShot(string name, Sprite avatar)
	{
		Share("I won a new character: " + name + "!", avatar);
	}

	void Share(string text, Sprite avatar)
	{
		// The shot is a square card named after the avatar shown on it.
		Texture2D shot = new Texture2D(SHOT_WIDTH, SHOT_HEIGHT);
		if (avatar != null)
			shot.name = "share_" + avatar.name;

		DeviceShare.Share(text, shot);

		EventTracker.ShareUsed++;
		EventTracker.Save();
	}
}
