/*
 * Wraps the Facebook SDK: it initializes it, logs the user in or out, and loads the user's
 * profile, friends and profile pictures into FacebookUser objects. Calls chain through callbacks.
 * Init or login leads to GetMyProfile, whose result is parsed into MyProfile before GetFriends and
 * a score upload run, and the friends result triggers a score fetch. Progress is broadcast through
 * EventManager events, some of which fire whether or not the request succeeded.
 */
using Facebook.Unity;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.Runtime;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.DynamoDBv2.Model;

/// <summary>
/// Plain data for one person; Scores stays null until UpdateScoreById assigns a dictionary.
/// </summary>
[System.Serializable]
public class FacebookUser
{
	public string id;
	public string name;
	public string profilePictureUrl;
	public Texture2D texturePicture;
	public Dictionary<string, int> Scores;
}

public class FacebookController : MonoBehaviour {

	public static FacebookController Instance;

	public List<FacebookUser> FacebookFriends;
	public FacebookUser MyProfile;
	
	void Awake () {
		// The first instance wins; later ones stay alive but never replace Instance.
		if(FacebookController.Instance == null)
			FacebookController.Instance = this;
	}

	void Start () {
		FB.Init(this.OnInitComplete);
	}
	
	void Update () {
	
	}

	private void OnInitComplete () {
		Debug.Log("FACEBOOK INIT");

		EventManager.TriggerEvent("FacebookInitComplete", null);

		if(FB.IsLoggedIn) {
			GetMyProfile();
		}
	}

	public void CallLogin () {
		Debug.Log("FACEBOOK CALL LOGIN");
		
		FB.LogInWithReadPermissions(new List<string>(){"public_profile", "email", "user_friends"}, this.OnLoginComplete);
	}

	public void CallLogout () {
		FB.LogOut();
		FacebookFriends = null;
		MyProfile = null;
		EventManager.TriggerEvent("FacebookLogoutComplete", null);
	}

	private void OnLoginComplete (IResult result) {
		// The login event and the achievement unlock below run even when login failed or was
		// cancelled.
		if(this.HandleResultError(result) == null) {
			this.GetMyProfile();
		}

		EventManager.TriggerEvent("FacebookLoginComplete", null);
		PlayServices.Instance.UnlockAchievement(Achievements.SocialDodger);
	}

	private void GetFriends () {
		// Requests up to 50 friends in one call; no further pages are requested.
		FB.API("me/friends?fields=id,name,picture&limit=50", HttpMethod.GET, OnGetFriendsComplete);
	}

	private void OnGetFriendsComplete (IResult result) {
		if(this.HandleResultError(result) == null) {
			// The list is replaced only on success, so a failed request keeps the previous
			// friends.
			this.FacebookFriends = new List<FacebookUser>();

			Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
	        if (dict.ContainsKey("data"))
	        {
	            List<object> users = dict["data"] as List<object>;

	            foreach (object userObj in users) {
	            	Dictionary<string, object> profile = userObj as Dictionary<string, object>;
		            FacebookUser user = this.ParseProfileData(profile);
		            this.FacebookFriends.Add(user);
	            }   

	            Debug.Log("FACEBOOK FOUND FRIENDS");         
	        }
	        AWSManager.Instance.GetFacebookScores();
		}
		// Fires after both success and error, so listeners must check FacebookFriends themselves.
		EventManager.TriggerEvent("FacebookGetProfilesComplete", null);
	}

	/// <summary>
	/// Returns null on success, and otherwise a message: a fixed text for a null result, the SDK
	/// error, or the raw result when cancelled.
	/// </summary>
	private string HandleResultError (IResult result) {
		if(result == null) {
			 Debug.Log("FACEBOOK ERROR: NULL");
			return "Invalid Facebook response";
		}

		if(!string.IsNullOrEmpty(result.Error)) {
			 Debug.Log("FACEBOOK ERROR: " + result.Error);
			return result.Error;
		} else if(result.Cancelled) { 
			Debug.Log("FACEBOOK CANCELLED: " + result.RawResult);
			return result.RawResult;
		}

		return null;
	}

	private FacebookUser ParseProfileData (Dictionary<string, object> profile) {
		FacebookUser user = new FacebookUser();

        foreach (KeyValuePair<string, object> kvp in profile)
        {
            if(kvp.Key == "name") {
            	user.name = kvp.Value.ToString();
            } else if(kvp.Key == "id") {
            	user.id = kvp.Value.ToString();
            } else if(kvp.Key == "picture") {
            	// The picture value is a nested object. Each of its values is checked for a url
            	// key, and each url found starts its own download.
            	Dictionary<string, object>queryId = kvp.Value as Dictionary<string, object>;

	            foreach (KeyValuePair<string, object> queryIdKVP in queryId)
	            {
	            	Dictionary<string, object> pictureData = queryIdKVP.Value as Dictionary<string, object>;
	            	if(pictureData.ContainsKey("url")) {
	            		user.profilePictureUrl = pictureData["url"].ToString();
	            		
	            		StartCoroutine(this.GetPictureFromProfile(user.profilePictureUrl, user));
	            	}
	            }  
            }
        }

		return user;
	}
	
	IEnumerator GetPictureFromProfile (string url, FacebookUser user) {
		yield return new WaitForEndOfFrame();
		WWW www = new WWW(url);
		yield return www;
		// LoadImageIntoTexture resizes the texture to the downloaded image, so 128x128 is only the
		// initial size.
		Texture2D texture = new Texture2D(128, 128, TextureFormat.RGB24, false);
		yield return url;

		www.LoadImageIntoTexture(texture);
		www.Dispose();
		user.texturePicture = texture;

		// MyProfile is already assigned by now, because the download waits at least one frame
		// after ParseProfileData returns; a logout meanwhile clears it and the friends.
		if(this.MyProfile != null && user.id == this.MyProfile.id) {
			this.MyProfile.texturePicture = user.texturePicture;
			Debug.Log("FACEBOOK FOUND MY PROFILE PICTURE");
		} else if(this.FacebookFriends != null) {
			foreach(FacebookUser fu in this.FacebookFriends) {
				if(fu.id == user.id) {
					fu.texturePicture = user.texturePicture;
				}
			}
		}
	}

	private void GetMyProfile () {
		FB.API("/me?fields=id,name,picture", HttpMethod.GET, OnGetMyProfileComplete);
	}

	private void OnGetMyProfileComplete (IResult result) {
		
		if(this.HandleResultError(result) == null) {
			Dictionary<string, object> profile = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
			this.MyProfile = this.ParseProfileData(profile);

			this.GetFriends();

			// Scores are uploaded as soon as the user's own profile is known, without waiting for
			// the friends list.
			AWSManager.Instance.UploadScores(false);
		}
	}

	/// <summary>
	/// Updates only the first friend with a matching id; unknown ids and a null list are ignored.
	/// </summary>
	public void UpdateScoreById (string id, Dictionary<string, int> score) {
		if(this.FacebookFriends != null) {
			foreach(FacebookUser u in this.FacebookFriends) {
				if(u.id == id) {
					u.Scores = score;
					break;
				}
			}
		}
	}
}
