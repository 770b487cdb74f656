// Shared start of the tests: each test has its own PlayerPrefs file, and each Boot is a new start of
// the program on that saved data (the game's statics as a fresh process has them, then Host.Start).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using Xunit;

// The engine and the game keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Environment.SetEnvironmentVariable("RANDOM_SEED", "1");
		Environment.SetEnvironmentVariable("FACEBOOK_USERS_FILE", null);
	}

	public void Dispose()
	{
		Facebook.Unity.FB.LogOut();
		File.Delete(prefs);
		File.Delete(prefs + ".users");
	}

	// The game's statics (progress, singletons) as the process started with them.
	static readonly Dictionary<FieldInfo, object> initial = typeof(PDSaveManager).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));

	protected static void Boot()
	{
		foreach (KeyValuePair<FieldInfo, object> field in initial)
			field.Key.SetValue(null, field.Value);
		// What the Play Games stand-in kept from earlier tests.
		foreach (FieldInfo f in typeof(GooglePlayGames.PlayGamesPlatform).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
		{
			object kept = f.GetValue(null);
			if (kept is System.Collections.IDictionary scores)
				scores.Clear();
			else if (kept is System.Collections.IList achievements && !achievements.IsReadOnly)
				achievements.Clear();
		}
		Host.Start();
	}

	// Saved progress for the next start: a first start, the change, saved, and a new start.
	protected static void Saved(Action change)
	{
		Boot();
		change();
		PDSaveManager.SaveData();
		Boot();
	}

	protected static string Run(params string[] commands)
	{
		StringBuilder output = new StringBuilder();
		foreach (string command in commands)
		{
			string printed = Host.Execute(command);
			Assert.DoesNotMatch("^(error in|unknown|usage|bad argument|no .* in the scene)", printed);
			output.Append(printed);
		}
		return output.ToString();
	}

	// Saved progress with every tutorial already seen.
	protected static void Seen(Action change = null)
	{
		Saved(() =>
		{
			PDSaveManager.help = 1;
			PDSaveManager.showedTutorialSwipe = PDSaveManager.showedTutorialCity = PDSaveManager.showedTutorialDesert = 1;
			PDSaveManager.showedTutorialForest = PDSaveManager.showedTutorialMountain = PDSaveManager.showedTutorialSpace = 1;
			PDSaveManager.showedTutorialUniversal = PDSaveManager.showedTutorialStars = 1;
			change?.Invoke();
		});
	}

	// From the menu into play.
	protected static void StartPlaying(Action change = null)
	{
		Seen(change);
		Run("call MainMenuUI.TapToStart", "wait 0.5");
	}

	protected static EndlessDodge Game => EndlessDodge.Instance;

	protected static PixelDodgeManager Manager => PixelDodgeManager.Instance;

	// The Facebook user id and friends id0, id1, ... that the sign-in stand-in answers.
	protected void LogInAs(string id, int friends)
	{
		string file = prefs + ".users";
		StringBuilder list = new StringBuilder();
		for (int i = 0; i < friends; i++)
			list.Append((i > 0 ? ", " : "") + "{\"id\": \"" + id + i + "\", \"name\": \"Friend " + i + "\", \"picture\": \"\"}");
		File.WriteAllText(file, "{\"me\": {\"id\": \"" + id + "\", \"name\": \"Pat Doe\", \"picture\": \"\"}, \"friends\": [" + list + "]}");
		Environment.SetEnvironmentVariable("FACEBOOK_USERS_FILE", file);
	}

	// Runs until the player has lost the run, then past the game over screen.
	protected static void PlayToGameOver(int maxSeconds = 300)
	{
		for (int s = 0; s < maxSeconds && !Game.isGameOver; s++)
			Run("wait 1");
		Assert.True(Game.isGameOver);
		Run("wait 8");
	}

	// Runs frames until the condition holds, for answers of the DynamoDB server (real time).
	protected static void WaitFor(Func<bool> condition)
	{
		for (int i = 0; i < 200 && !condition(); i++)
		{
			Run("wait 0.1");
			System.Threading.Thread.Sleep(25);
		}
		Assert.True(condition());
	}

	// Plays a few seconds and ends the run, past the game over screen.
	protected static void ShortRun(float seconds = 3)
	{
		Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture), "call EndlessDodge.GameOver", "wait 8");
	}

	// A pick-up placed under the player, as if stepped on.
	protected static void StepOn(LandObject landObject)
	{
		landObject.StepAtPosition(CharacterControl.Instance.CurrentCharacter.transform.position);
		Run("wait 0.1");
	}
}

// The score items of the local DynamoDB table that AWSManager reads and writes.
static class Scores
{
	static AmazonDynamoDBClient Client()
	{
		string endpoint = Environment.GetEnvironmentVariable("DYNAMODB_ENDPOINT") ?? "http://127.0.0.1:4567";
		return new AmazonDynamoDBClient(new BasicAWSCredentials("local", "local"),
			new AmazonDynamoDBConfig { ServiceURL = endpoint, AuthenticationRegion = "us-east-1" });
	}

	public static void Put(string id, int sunset)
	{
		Client().PutItemAsync(AWSManager.TABLE_NAME, new Dictionary<string, AttributeValue> {
			{ "id", new AttributeValue { S = id } }, { "SUNSET", new AttributeValue { N = sunset.ToString() } } }).Wait();
	}

	public static double Sunset(string id)
	{
		GetItemResponse item = Client().GetItemAsync(AWSManager.TABLE_NAME,
			new Dictionary<string, AttributeValue> { { "id", new AttributeValue { S = id } } }).Result;
		AttributeValue time;
		return item.Item != null && item.Item.TryGetValue("SUNSET", out time) ? double.Parse(time.N, System.Globalization.CultureInfo.InvariantCulture) : -1;
	}
}
