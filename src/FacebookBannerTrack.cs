/*
 * Shows the Facebook bottom track. When the SDK is initialized but not logged in, it shows a
 * connect prompt; when logged in, it shows a five-slot leaderboard of the player and friends
 * ranked by score. UpdateTrack rebuilds it on enable, whenever AWSScoresRetrieved fires, and on a
 * Connect tap that finds the player logged in or the SDK uninitialized.
 * FacebookGetProfilesComplete switches to the taller layout and shows the loader until the next
 * UpdateTrack hides it. Scores are read for the current map, or the "JUMPER" key in endless mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class FacebookBannerTrack : MonoBehaviour
{
	public Transform ConnectContainer;
	public Transform FriendsContainer;
	/// <summary>
	/// Needs at least five entries; UpdateTrack fills boxes 0–4. Each box needs children in this
	/// order: avatar Image, name Text, score Text.
	/// </summary>
	public Transform[] FriendBoxes;

	public Sprite DefaultAvatar;
	public Transform Loader;

	void OnEnable()
	{
		UpdateTrack();

		EventManager.StartListening("FacebookGetProfilesComplete", FacebookGetProfilesComplete);
		EventManager.StartListening("FacebookLoginComplete", FacebookLoginComplete);
		EventManager.StartListening("AWSScoresRetrieved", AWSScoresRetrieved);
	}

	void OnDisable()
	{
		EventManager.StopListening("FacebookGetProfilesComplete", FacebookGetProfilesComplete);
		EventManager.StopListening("FacebookLoginComplete", FacebookLoginComplete);
		EventManager.StopListening("AWSScoresRetrieved", AWSScoresRetrieved);
	}

	public bool CanShow()
	{
		// BannerSystem offers this track only when this returns true.
		return Facebook.Unity.FB.IsInitialized;
	}

	/// <summary>
	/// Keeps only the first two words. Example: "Abcdefghijk Lmnopqrstu" gives "Abcdefghijk " (12
	/// characters), a limit of 18−12=6, and 5 letters kept: "Abcdefghijk Lmnop". With a first word
	/// of up to 8 letters, a second word over 9 is cut to 8. A single word over 17 characters keeps
	/// its first 16.
	/// </summary>
	string ParseFbName(string original)
	{
		string[] cutProfileName = original.Split(" ".ToCharArray());
		string shortName = string.Empty;

		if(cutProfileName.Length > 1)
		{
			shortName = cutProfileName[0] + " ";

			if(shortName.Length > 9)
			{
				int remaining = 9 - shortName.Length;
				if(cutProfileName[1].Length > (remaining + 9))
				{
					shortName += cutProfileName[1].Substring(0, Math.Max(0, (remaining + 9) - 1));
				}
				else
				{
					shortName += cutProfileName[1];
				}
			}
			else
			{
				if(cutProfileName[1].Length > 9)
				{
					shortName += cutProfileName[1].Substring(0, 8);
				}
				else
				{
					shortName += cutProfileName[1];
				}
			}
		}
		else if(original.Length > 17)
		{
			shortName = original.Substring(0, 16);
		}
		else
		{
			shortName = original;
		}
		return shortName;
	}

	void UpdateTrack()
	{
		// Hidden on every refresh. When the SDK is not initialized, nothing else changes.
		Loader.gameObject.SetActive(false);

		if(Facebook.Unity.FB.IsInitialized == true)
		{
			RectTransform bg = transform.GetComponent<TrackAnimator>().background.GetComponent<RectTransform>();

			if(Facebook.Unity.FB.IsLoggedIn == true)
			{
				ConnectContainer.gameObject.SetActive(false);
				// Logged-in layout: lowered 50 with a 300-high background, matching
				// FacebookGetProfilesComplete.
				transform.localPosition = new Vector3(0f, -50f, 0f);

				bg.sizeDelta = new Vector2(1500f, 300f);

				List<FacebookUser> users = new List<FacebookUser>();
				List<int> scores = new List<int>();

				int myScore = 0;

			#region my score
				// The player goes in first, so a friend with an equal score is inserted ahead of
				// the player.
				if(FacebookController.Instance.MyProfile != null)
				{
					if(PDSaveManager.IsPlayingEndless == true)
					{
						myScore = Mathf.RoundToInt(PixelDodgeManager.Instance.MapController.GetTopTime(MapController.MAP_NAME.UNDEFINED, true));
					}
					else
					{
						myScore = Mathf.RoundToInt(
							PixelDodgeManager.Instance.MapController.GetTopTime(PixelDodgeManager.Instance.MapController.CurrentMap));
					}
					users.Add(FacebookController.Instance.MyProfile);
					scores.Add(myScore);
				}
			#endregion

			#region friends

			if(FacebookController.Instance.FacebookFriends != null)
			{
			#region orderby

				// Insertion sort keeping users and scores parallel in ascending score order; an
				// equal score goes before the existing entry, and a friend without Scores counts
				// as 0. Example: scores [10, 30] and a friend with 20 gives insertion at index 1.
				foreach(FacebookUser friend in FacebookController.Instance.FacebookFriends)
				{
					int friendScore = 0;
					if(friend.Scores != null)
					{
						if(PDSaveManager.IsPlayingEndless == true)
						{
							friendScore = friend.Scores["JUMPER"];
						}
						else
						{
							friendScore = friend.Scores[PixelDodgeManager.Instance.MapController.CurrentMap.ToString()];
						}
					}

					if(users.Count == 0)
					{
						users.Add(friend);
						scores.Add(friendScore);
					}
					else
					{
						for(int j = 0; j < users.Count; j++)
						{
							if(friendScore <= scores[j])
							{
								scores.Insert(j, friendScore);
								users.Insert(j, friend);
								break;
							}
							else if (j == (users.Count - 1))
							{
								scores.Add(friendScore);
								users.Add(friend);
								break;
							}
						}
					}
				}

			#endregion
			}

			#region get close relationship
				// More than five entries are cut to five around the player, two either side, with
				// the window shifted at the ends. With 10 entries: index 0 keeps 0–4, index 5
				// keeps 3–7, index 9 keeps 5–9. Without a profile, only the last four (highest
				// scores) remain.
				if(users.Count > 5)
				{
					int myIndex = 0;
					if(FacebookController.Instance.MyProfile != null)
					{
						for(int j = 0; j < users.Count; j++)
						{
							if(users[j].id == FacebookController.Instance.MyProfile.id)
							{
								myIndex = j;
								break;
							}
						}

						int toADD = 2;
						int toSUB = 2;
						if(myIndex < 2)
						{
							toADD -= (2 - myIndex);
							toSUB += (2 - myIndex);
						}
						else if(myIndex > (users.Count - 3))
						{
							toADD += ((users.Count - myIndex - 3) * -1);
							toSUB -= ((users.Count - myIndex - 3) * -1);
						}

						if((myIndex - toADD) > 0)
						{
							users.RemoveRange(0, myIndex - toADD);
						}

						// The player's index is found again because removing the leading entries
						// shifted it.
						for(int j = 0; j < users.Count; j++)
						{
							if(users[j].id == FacebookController.Instance.MyProfile.id)
							{
								myIndex = j;
								break;
							}
						}

						// Drops everything more than toSUB places after the player.
						int totalRemain = (users.Count - toSUB - myIndex - 1);
						if(totalRemain > 0)
						{
							users.RemoveRange(myIndex + 1 + toSUB, (users.Count - toSUB - myIndex - 1));
						}
					}
					else
					{
						users.RemoveRange(0, users.Count - 4);
					}
				}
			#endregion

			#region update boxes

				// The lowest score goes in the first box because the list is ascending; boxes
				// beyond the list are hidden.
				for(int i = 0; i < 5; i++)
				{
					Transform box = FriendBoxes[i];
					if(users.Count > i)
					{
						if((FacebookController.Instance.MyProfile != null) && 
							(users[i].id == FacebookController.Instance.MyProfile.id))
						{
							Texture2D pic = FacebookController.Instance.MyProfile.texturePicture;
							string valme;
							if(PDSaveManager.IsPlayingEndless == true)
							{
								valme = PixelDodgeManager.Instance.MapController.GetTopTime(MapController.MAP_NAME.UNDEFINED, true).ToString("0");
							}
							else
							{
								valme = PixelDodgeManager.Instance.MapController.GetTopTime(PixelDodgeManager.Instance.MapController.CurrentMap).ToString("0");
							}
							// The player's score is formatted from the top time with "0", not
							// taken from the sorted list. Sprite.Create wraps the whole picture
							// with a centre pivot at 1 pixel per unit; without a picture,
							// DefaultAvatar is used.
							SetProfileBoxData(box, 
								(pic != null) ? Sprite.Create(pic, new Rect(0, 0, pic.width, pic.height), new Vector2(0.5f, 0.5f), 1f) : DefaultAvatar, 
								ParseFbName(FacebookController.Instance.MyProfile.name),
								valme);
						}
						else
						{
							Texture2D picfriend = null;
							if(users[i].texturePicture != null)
							{
								picfriend = users[i].texturePicture;
							}
							// A friend without Scores shows "0".
							string valuser = "0";
							if(users[i].Scores != null)
							{
								if(PDSaveManager.IsPlayingEndless == true)
								{
									valuser = users[i].Scores["JUMPER"].ToString();
								}
								else
								{
									valuser = users[i].Scores[PixelDodgeManager.Instance.MapController.CurrentMap.ToString()].ToString();
								}
							}
							SetProfileBoxData(box, 
								(picfriend != null) ? Sprite.Create(picfriend, new Rect(0, 0, picfriend.width, picfriend.height), new Vector2(0.5f, 0.5f), 1f) : DefaultAvatar, 
								ParseFbName(users[i].name),
								valuser);
						}
						box.gameObject.SetActive(true);
					}
					else
					{
						box.gameObject.SetActive(false);
					}
				}

				FriendsContainer.gameObject.SetActive(true);
				#endregion

			#endregion
			}
			else
			{
				transform.localPosition = Vector3.zero;
				bg.sizeDelta = new Vector2(1500f, 200f);

				Loader.gameObject.SetActive(false);

				FriendsContainer.gameObject.SetActive(false);
				ConnectContainer.gameObject.SetActive(true);
			}
		}
	}

	void SetProfileBoxData(Transform box, Sprite avatar, string name, string top)
	{
		// A null avatar leaves the box's previous sprite in place.
		if(avatar != null)
		{
			box.GetChild(0).GetComponent<Image>().sprite = avatar;
		}
		box.GetChild(1).GetComponent<Text>().text = name;
		box.GetChild(2).GetComponent<Text>().text = top;
	}

	public void Connect()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
		// ConnectDelayed runs after BUTTON_TOGGLE_ANIM_TIME; unlike BannerSystem's buttons, no
		// lock stops repeat taps.
		Invoke("ConnectDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
	}

	void ConnectDelayed()
	{
		// Only the initialized, logged-out case starts a login; the other two cases just refresh
		// the track.
		if(Facebook.Unity.FB.IsInitialized == true)
		{
			if(Facebook.Unity.FB.IsLoggedIn == true)
			{
				UpdateTrack();
			}
			else
			{
				FacebookController.Instance.CallLogin();
			}
		}
		else
		{
			UpdateTrack();
		}
	}

	void FacebookLoginComplete(GameEventArg evt)
	{
	}

	void AWSScoresRetrieved(GameEventArg evt)
	{
		// Rebuilds the leaderboard once scores arrive, which also hides the loader.
		UpdateTrack();
	}


	void FacebookGetProfilesComplete(GameEventArg evt)
	{
		// Switches to the logged-in layout early and shows the loader until the next UpdateTrack
		// hides it.
		ConnectContainer.gameObject.SetActive(false);
		transform.localPosition = new Vector3(0f, -50f, 0f);

		RectTransform bg = transform.GetComponent<TrackAnimator>().background.GetComponent<RectTransform>();
		bg.sizeDelta = new Vector2(1500f, 300f);

		Loader.gameObject.SetActive(true);
	}
}
