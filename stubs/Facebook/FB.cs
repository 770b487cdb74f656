// Stand-in for the Facebook SDK (Facebook.Unity.FB): sign-in of the user in the JSON file named by FACEBOOK_USERS_FILE, and Graph API answers from it.
using System;
using System.Collections.Generic;
using System.IO;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public static class FB
	{
		// Users file: {"me": {"id", "name", "picture"}, "friends": [{"id", "name", "picture"}, ...]}.
		static Dictionary<string, object> me;
		static List<object> friends;
		static string usersFolder;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return me != null; }
		}

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		/// <summary>
		/// Signs in the "me" user of the users file; without the file the user cancels the login.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			string file = Environment.GetEnvironmentVariable("FACEBOOK_USERS_FILE");
			Dictionary<string, object> users = null;
			if (!string.IsNullOrEmpty(file) && File.Exists(file))
				users = Json.Deserialize(File.ReadAllText(file)) as Dictionary<string, object>;

			Result result;
			if (users == null || !(users.ContainsKey("me")))
			{
				result = Result.Cancel();
			}
			else
			{
				me = users["me"] as Dictionary<string, object>;
				friends = users.ContainsKey("friends") ? users["friends"] as List<object> : new List<object>();
				usersFolder = Path.GetDirectoryName(Path.GetFullPath(file));
				result = Result.Success(new Dictionary<string, object> {
					{ "user_id", me["id"].ToString() },
					{ "granted_permissions", new List<object>(permissions ?? new string[0]) }
				});
			}
			if (callback != null)
				callback(result);
		}

		public static void LogOut()
		{
			me = null;
			friends = null;
		}

		/// <summary>
		/// Answers GET "me" and "me/friends" with the Graph API's JSON shape, holding only the
		/// fields asked for (id and name when none are); anything else answers an error.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			Result result = Answer(query, method);
			if (callback != null)
				callback(result);
		}

		static Result Answer(string query, HttpMethod method)
		{
			string path = query;
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			int mark = query.IndexOf('?');
			if (mark >= 0)
			{
				path = query.Substring(0, mark);
				foreach (string pair in query.Substring(mark + 1).Split('&'))
				{
					int eq = pair.IndexOf('=');
					if (eq > 0)
						parameters[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
				}
			}
			path = path.Trim('/');

			if (!IsLoggedIn)
				return Result.Fail("An active access token must be used to query information about the current user.");
			if (method != HttpMethod.GET)
				return Result.Fail("(#3) Application does not have the capability to make this API call.");

			List<string> fields = new List<string>();
			string fieldList;
			if (!parameters.TryGetValue("fields", out fieldList))
				fieldList = "id,name";
			foreach (string field in fieldList.Split(','))
			{
				string name = field.Split('.', '{')[0].Trim();
				if (name != "id" && name != "name" && name != "picture")
					return Result.Fail("(#100) Tried accessing nonexisting field (" + name + ") on node type (User)");
				fields.Add(name);
			}

			if (path == "me")
				return Result.Success(Profile(me, fields));
			if (path == "me/friends")
			{
				int limit = 25;
				string limitText;
				if (parameters.TryGetValue("limit", out limitText))
					limit = int.Parse(limitText);
				List<object> data = new List<object>();
				foreach (object friend in friends)
				{
					if (data.Count == limit)
						break;
					data.Add(Profile(friend as Dictionary<string, object>, fields));
				}
				return Result.Success(new Dictionary<string, object> { { "data", data } });
			}
			return Result.Fail("Unknown path components: /" + path);
		}

		/// <summary>
		/// The asked fields of a user. As on Facebook every user has a picture: one without a
		/// picture in the file gets the Graph API's picture address of their id.
		/// </summary>
		static Dictionary<string, object> Profile(Dictionary<string, object> user, List<string> fields)
		{
			Dictionary<string, object> profile = new Dictionary<string, object>();
			foreach (string field in fields)
			{
				if (field == "picture")
				{
					string picture = user.ContainsKey("picture") ? user["picture"] as string : null;
					string url = string.IsNullOrEmpty(picture) ? "https://graph.facebook.com/" + user["id"] + "/picture" : PictureUrl(picture);
					Dictionary<string, object> data = new Dictionary<string, object> { { "url", url } };
					profile["picture"] = new Dictionary<string, object> { { "data", data } };
				}
				else if (user.ContainsKey(field))
				{
					profile[field] = user[field].ToString();
				}
			}
			return profile;
		}

		/// <summary>
		/// A URL is kept; a file path (relative to the users file) becomes a file:// URL.
		/// </summary>
		static string PictureUrl(string picture)
		{
			if (picture.Contains("://"))
				return picture;
			return new Uri(Path.GetFullPath(Path.Combine(usersFolder, picture))).AbsoluteUri;
		}
	}
}
