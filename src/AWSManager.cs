using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;

/// <summary>
/// Keeps the best times of Facebook players in DynamoDB: one item per Facebook id, with a number
/// per map (SUNSET ... SPACE) and JUMPER for the universal time, in seconds. Requests run as
/// tasks that a coroutine waits for, so results and events are handled on the main thread.
/// The first instance to wake becomes Instance; later ones leave it unchanged.
/// </summary>
public class AWSManager : MonoBehaviour {

	public static AWSManager Instance;

	public const string TABLE_NAME = "DodgeScores";
	public static readonly string[] SCORE_KEYS = { "SUNSET", "CITY", "DESERT", "FOREST", "MOUNTAIN", "SPACE", "JUMPER" };

	public string IdentityPoolId = "YOUR_IDENTITY_POOL_ID";

	private AmazonDynamoDBClient client;

	void Awake () {
		if(AWSManager.Instance == null)
			AWSManager.Instance = this;
	}

	/// <summary>
	/// Created on first use. The endpoint comes from DYNAMODB_ENDPOINT (default the local server).
	/// </summary>
	private AmazonDynamoDBClient Client {
		get {
			if(client == null) {
				string endpoint = Environment.GetEnvironmentVariable("DYNAMODB_ENDPOINT");
				if(string.IsNullOrEmpty(endpoint))
					endpoint = "http://127.0.0.1:4567";

				AmazonDynamoDBConfig config = new AmazonDynamoDBConfig();
				config.ServiceURL = endpoint;
				config.AuthenticationRegion = "us-east-1";

				client = new AmazonDynamoDBClient(new CognitoAWSCredentials(IdentityPoolId, RegionEndpoint.USEast1), config);
			}
			return client;
		}
	}

	/// <summary>
	/// Writes the player's best times under the Facebook profile id; does nothing while no profile
	/// is loaded. With getFriendsScores the friends' scores are read again once the write is done.
	/// </summary>
	public void UploadScores (bool getFriendsScores) {
		if(FacebookController.Instance == null || FacebookController.Instance.MyProfile == null
			|| string.IsNullOrEmpty(FacebookController.Instance.MyProfile.id))
			return;

		StartCoroutine(UploadScoresRoutine(FacebookController.Instance.MyProfile.id, getFriendsScores));
	}

	IEnumerator UploadScoresRoutine (string id, bool getFriendsScores) {
		Dictionary<string, AttributeValue> item = new Dictionary<string, AttributeValue>();
		item["id"] = new AttributeValue { S = id };
		item["SUNSET"] = TimeValue(PDSaveManager.topTimeMapSunset);
		item["CITY"] = TimeValue(PDSaveManager.topTimeMapCity);
		item["DESERT"] = TimeValue(PDSaveManager.topTimeMapDesert);
		item["FOREST"] = TimeValue(PDSaveManager.topTimeMapForest);
		item["MOUNTAIN"] = TimeValue(PDSaveManager.topTimeMapMountain);
		item["SPACE"] = TimeValue(PDSaveManager.topTimeMapSpace);
		item["JUMPER"] = TimeValue(PDSaveManager.topTimeMapUniversal);

		Task<PutItemResponse> task = null;
		try {
			task = Client.PutItemAsync(new PutItemRequest { TableName = TABLE_NAME, Item = item });
		} catch(Exception e) {
			Debug.LogWarning("AWS UPLOAD SCORES FAILED: " + e.Message);
		}

		if(task != null) {
			while(!task.IsCompleted)
				yield return null;

			if(task.IsFaulted || task.IsCanceled)
				Debug.LogWarning("AWS UPLOAD SCORES FAILED: " + ErrorText(task));
			else
				Debug.Log("AWS SCORES UPLOADED " + id);
		}

		if(getFriendsScores)
			GetFacebookScores();
	}

	/// <summary>
	/// Reads the items of every loaded friend and gives each friend all seven scores, rounded to
	/// whole seconds; a friend with no item, or a map with no time, gets 0. Listeners get
	/// "AWSScoresRetrieved" afterwards, also when the read failed (scores then stay as they were).
	/// </summary>
	public void GetFacebookScores () {
		if(FacebookController.Instance == null || FacebookController.Instance.FacebookFriends == null)
			return;

		List<string> ids = new List<string>();
		foreach(FacebookUser friend in FacebookController.Instance.FacebookFriends) {
			if(!string.IsNullOrEmpty(friend.id) && !ids.Contains(friend.id))
				ids.Add(friend.id);
		}

		StartCoroutine(GetFacebookScoresRoutine(ids));
	}

	IEnumerator GetFacebookScoresRoutine (List<string> ids) {
		if(ids.Count > 0) {
			List<Dictionary<string, AttributeValue>> keys = new List<Dictionary<string, AttributeValue>>();
			foreach(string id in ids) {
				Dictionary<string, AttributeValue> key = new Dictionary<string, AttributeValue>();
				key["id"] = new AttributeValue { S = id };
				keys.Add(key);
			}

			BatchGetItemRequest request = new BatchGetItemRequest();
			request.RequestItems = new Dictionary<string, KeysAndAttributes>();
			request.RequestItems[TABLE_NAME] = new KeysAndAttributes { Keys = keys };

			Task<BatchGetItemResponse> task = null;
			try {
				task = Client.BatchGetItemAsync(request);
			} catch(Exception e) {
				Debug.LogWarning("AWS GET SCORES FAILED: " + e.Message);
			}

			if(task != null) {
				while(!task.IsCompleted)
					yield return null;

				if(task.IsFaulted || task.IsCanceled) {
					Debug.LogWarning("AWS GET SCORES FAILED: " + ErrorText(task));
				} else {
					Dictionary<string, Dictionary<string, AttributeValue>> items = new Dictionary<string, Dictionary<string, AttributeValue>>();
					List<Dictionary<string, AttributeValue>> found;
					if(task.Result.Responses != null && task.Result.Responses.TryGetValue(TABLE_NAME, out found)) {
						foreach(Dictionary<string, AttributeValue> item in found) {
							if(item.ContainsKey("id"))
								items[item["id"].S] = item;
						}
					}

					foreach(string id in ids) {
						Dictionary<string, AttributeValue> item;
						items.TryGetValue(id, out item);
						FacebookController.Instance.UpdateScoreById(id, ParseScores(item));
					}
					Debug.Log("AWS SCORES RETRIEVED " + items.Count + "/" + ids.Count);
				}
			}
		}

		EventManager.TriggerEvent("AWSScoresRetrieved", null);
	}

	/// <summary>
	/// All seven keys; a missing item or attribute reads as 0, a time as its rounded seconds.
	/// </summary>
	private Dictionary<string, int> ParseScores (Dictionary<string, AttributeValue> item) {
		Dictionary<string, int> scores = new Dictionary<string, int>();
		foreach(string key in SCORE_KEYS) {
			int value = 0;
			AttributeValue attr;
			float time;
			if(item != null && item.TryGetValue(key, out attr) && attr.N != null
				&& float.TryParse(attr.N, NumberStyles.Float, CultureInfo.InvariantCulture, out time)) {
				value = Mathf.RoundToInt(time);
			}
			scores[key] = value;
		}
		return scores;
	}

	private AttributeValue TimeValue (float seconds) {
		return new AttributeValue { N = seconds.ToString(CultureInfo.InvariantCulture) };
	}

	private string ErrorText (Task task) {
		if(task.Exception != null)
			return task.Exception.GetBaseException().Message;
		return "cancelled";
	}
}
