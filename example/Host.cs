// The host's part: loads the scene "dodge-play", runs frames at a fixed step and feeds typed input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Length of one simulated frame in seconds, so thirty frames make one second: `wait 2` runs 2
	/// / (1/30) = 60 frames, and `wait 0.01` rounds 0.3 frames down to none.
	/// </summary>
	public const float STEP = 1f / 30f;

	public static void Start()
	{
		EngineHost.Reset();
		// The builder is registered under the same name that LoadLevel asks for on the next line,
		// so this registration must come first.
		EngineHost.RegisterScene("dodge-play", DodgePlayScene.Build);
		Application.LoadLevel("dodge-play");
		// Five frames run before any command is read, so the first command sees the scene as it
		// stands after them.
		Frames(5);
	}

	// Runs one command and returns what it printed. `wait` runs its frames; any other command runs one frame after it.
	public static string Execute(string line)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Everything written to Console while the command runs, including by game code, goes into
		// this buffer and becomes the return value; the finally block puts the old writer back
		// even if the command throws.
		Console.SetOut(output);
		try
		{
			// A null separator splits on any whitespace and empty entries are dropped, so "  call
			// A.B  " gives ["call", "A.B"].
			string[] words = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			// Main stops its loop on "quit" itself; here it only prints nothing.
			if (words.Length == 0 || words[0] == "quit")
				return "";
			if (words[0] == "wait")
			{
				float seconds;
				// Invariant culture makes "2.5" parse the same on every locale; a missing, extra,
				// unreadable or negative value only prints the usage line and runs no frame.
				if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
					Console.WriteLine("wait needs a number of seconds, e.g. wait 2");
				else
					Frames((int)Math.Round(seconds / STEP));
				return output.ToString();
			}
			switch (words[0])
			{
				case "call":
					Call(words);
					break;
				case "swipe":
					Swipe(words);
					break;
				case "show":
					Show();
					break;
				default:
					Console.WriteLine("unknown command: " + words[0] + " (call, swipe, wait, show, quit)");
					break;
			}
			// The frame runs even after a usage or error message, so each command moves the game
			// on by one step.
			Frames(1);
			return output.ToString();
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			EngineHost.Frame(STEP);
	}

	// call Type.Method [arg]: what a button's onClick or an animation event calls.
	static void Call(string[] words)
	{
		// LastIndexOf keeps dots in namespaced types: "A.B.Run" gives type "A.B" and method "Run";
		// dot <= 0 rejects a missing dot or a leading one, and more than one argument is refused.
		int dot = words.Length >= 2 ? words[1].LastIndexOf('.') : -1;
		if (dot <= 0 || words.Length > 3)
		{
			Console.WriteLine("usage: call Type.Method [argument]");
			return;
		}
		string typeName = words[1].Substring(0, dot), methodName = words[1].Substring(dot + 1);
		// Only types from the game's assembly are found, and they must be components because the
		// method is invoked on a live instance in the scene.
		Type type = typeof(PixelDodgeManager).Assembly.GetType(typeName);
		if (type == null || !typeof(Component).IsAssignableFrom(type))
		{
			Console.WriteLine("unknown type: " + typeName);
			return;
		}
		MethodInfo method = FindMethod(type, methodName, words.Length - 2);
		if (method == null)
		{
			// No method fits the given count, so the lookup is repeated with the other count (0 or
			// 1) to tell a wrong argument count from a name that does not exist.
			bool named = FindMethod(type, methodName, words.Length == 3 ? 0 : 1) != null;
			Console.WriteLine(named ? typeName + "." + methodName + (words.Length == 3 ? " takes no argument" : " needs an argument")
				: "unknown method: " + typeName + "." + methodName);
			return;
		}
		ParameterInfo[] parameters = method.GetParameters();
		object[] args = new object[parameters.Length];
		// FindMethod allowed at most one parameter without a default, and only when one argument
		// was typed, so a null left here is overwritten by the converted argument below.
		for (int i = 0; i < parameters.Length; i++)
			args[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null;
		if (words.Length == 3)
		{
			try
			{
				// Convert throws FormatException for unsupported types and int.Parse can also
				// overflow, so every exception is reported as a bad argument.
				args[0] = Convert(words[2], parameters[0].ParameterType);
			}
			catch (Exception)
			{
				Console.WriteLine("bad argument for " + typeName + "." + methodName + ": " + words[2] + " is not a " + parameters[0].ParameterType.Name);
				return;
			}
		}
		Component target = Find(type, false) ?? Find(type, true);
		if (target == null)
		{
			Console.WriteLine("no " + typeName + " in the scene");
			return;
		}
		try
		{
			// Reflection wraps what the method throws in TargetInvocationException; the inner
			// exception is logged with its stack and printed.
			method.Invoke(target, args);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
			Console.WriteLine("error in " + typeName + "." + methodName + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
		}
	}

	static MethodInfo FindMethod(Type type, string name, int argc)
	{
		// Walks from the given type up to MonoBehaviour, one level at a time with DeclaredOnly, so
		// the most derived match wins and Unity's own base methods are never picked.
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Open generic methods cannot be invoked without type arguments, so they are
				// skipped.
				if (m.Name != name || m.ContainsGenericParameters)
					continue;
				ParameterInfo[] ps = m.GetParameters();
				int required = 0;
				foreach (ParameterInfo p in ps)
					if (!p.HasDefaultValue)
						required++;
				// A method fits when the argument count lies between its required and total
				// parameters: Move(int steps, bool fast = false) fits argc 1 but not 0.
				if (argc >= required && argc <= ps.Length)
					return m;
			}
		return null;
	}

	static object Convert(string text, Type type)
	{
		if (type == typeof(string))
			return text;
		if (type == typeof(int))
			return int.Parse(text, CultureInfo.InvariantCulture);
		if (type == typeof(float))
			return float.Parse(text, CultureInfo.InvariantCulture);
		if (type == typeof(bool))
			return bool.Parse(text);
		// Enum names match case-insensitively, so "left" finds Left; numbers and unmatched names
		// fall through to the FormatException.
		if (type.IsEnum)
			foreach (string name in Enum.GetNames(type))
				if (string.Equals(name, text, StringComparison.OrdinalIgnoreCase))
					return Enum.Parse(type, name);
		throw new FormatException();
	}

	// The live component of the type: an active one first, then an inactive one.
	static Component Find(Type type, bool includeInactive)
	{
		// FindAll is generic, so it is closed over the runtime type by reflection before the call.
		MethodInfo findAll = typeof(EngineHost).GetMethod("FindAll").MakeGenericMethod(type);
		Array found = (Array)findAll.Invoke(null, new object[] { includeInactive });
		return found.Length > 0 ? (Component)found.GetValue(0) : null;
	}

	// swipe left|right|up|down: a finger dragged 300 pixels from the middle of the screen.
	static void Swipe(string[] words)
	{
		Vector2 direction;
		switch (words.Length == 2 ? words[1] : "")
		{
			case "left": direction = new Vector2(-1f, 0f); break;
			case "right": direction = new Vector2(1f, 0f); break;
			case "up": direction = new Vector2(0f, 1f); break;
			case "down": direction = new Vector2(0f, -1f); break;
			default:
				Console.WriteLine("usage: swipe left|right|up|down");
				return;
		}
		// The drag starts at the screen centre and ends 300 pixels away; "up" is +y in screen
		// space.
		Vector2 start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		EasyTouch.Drag(start, start + direction * 300f);
	}

	// show: the active screens, every active text, and the game's own state.
	static void Show()
	{
		List<string> screens = new List<string>();
		foreach (GameObject screen in DodgePlayScene.Screens)
			if (screen != null && screen.activeInHierarchy)
				screens.Add(screen.name);
		Console.WriteLine("screens: " + string.Join(", ", screens));
		foreach (Text text in EngineHost.FindAll<Text>(false))
			if (text.enabled)
				Console.WriteLine("  " + text.name + ": " + text.text);

		Console.WriteLine("coins: " + PDSaveManager.Coins);
		EndlessDodge game = EndlessDodge.Instance;
		if (game != null && game.gameObject.activeInHierarchy)
		{
			Console.WriteLine("lives: " + game.CharacterCurrentLives + "/" + game.CharacterTotalLives + (game.isGameOver ? " (game over, " + game.CurrentlyWonStars + " stars)" : ""));
			string effects = (game.gotStar ? " shield" : "") + (game.gotMushroom ? " gold-mushroom" : "") + (game.gotCold ? " freeze" : "")
				+ (game.gotFire ? " skull" : "") + (game.gotBoost ? " boost" : "") + (game.isWarping ? " warping" : "");
			if (effects != "")
				Console.WriteLine("effects:" + effects);
			// The timer is floored before formatting, so 12.9 seconds shows as 12 rather than 13.
			Console.WriteLine("timer: " + Mathf.Floor(game.timer).ToString("0") + ", square " + game.currentSquare.x + "," + game.currentSquare.y);
			List<string> onGrid = new List<string>();
			foreach (LandObject land in EngineHost.FindAll<LandObject>(false))
				if (Mathf.Abs(land.transform.position.x) < 1000f)
					onGrid.Add(land.Type + " " + SquareOf(land.transform.position));
			foreach (GamePortal portal in EngineHost.FindAll<GamePortal>(false))
				onGrid.Add("portal " + SquareOf(portal.transform.position));
			foreach (CityWall wall in EngineHost.FindAll<CityWall>(false))
				if (wall.IsOn)
					onGrid.Add("wall " + wall.Side + " of " + wall.StaySquare.x + "," + wall.StaySquare.y);
			foreach (Spikes spikes in EngineHost.FindAll<Spikes>(false))
				onGrid.Add("spikes " + SquareOf(spikes.transform.position));
			foreach (ForestLava lava in EngineHost.FindAll<ForestLava>(false))
				if (lava.IsPitOpen)
					onGrid.Add("lava " + SquareOf(lava.transform.position));
			foreach (DeadEye eye in EngineHost.FindAll<DeadEye>(false))
				if (eye.transform.childCount > 0 && eye.transform.GetChild(0).gameObject.activeInHierarchy)
					onGrid.Add("eye laser over column " + (Mathf.RoundToInt(eye.transform.position.x / MapController.PLATFORM_STEP) + 2));
			Console.WriteLine("on the grid: " + string.Join(", ", onGrid));
		}
		MapController map = PixelDodgeManager.Instance != null ? PixelDodgeManager.Instance.MapController : null;
		if (map != null)
		{
			bool endless = PDSaveManager.IsPlayingEndless;
			Console.WriteLine("map: " + (endless ? "endless, now " : "") + map.CurrentMap + ", stars " + MapStars(map.CurrentMap, endless)
				+ ", best " + map.GetTopTime(MapController.MAP_NAME.UNDEFINED).ToString("0") + (map.IsMapLocked(map.CurrentMap, endless) ? ", locked" : ""));
		}
		if (CharacterControl.Instance != null && CharacterControl.Instance.CurrentCharacter != null)
		{
			DodgerPlayer player = CharacterControl.Instance.CurrentCharacter;
			Console.WriteLine("character: " + player.Type + (CharacterControl.Instance.IsCharacterUNLocked(player.Type) ? "" : " (locked)")
				+ ", powerups: " + string.Join(" ", PowerupsController.Instance.PowerupsForCurrentCharacter));
		}
		if (SoundController.Instance != null)
		{
			AudioSource music = SoundController.Instance.MusicSource;
			Console.WriteLine("music: " + (music != null && music.isPlaying && music.clip != null ? music.clip.name : "off"));
		}
	}

	static string SquareOf(Vector3 position)
	{
		// The world origin is square 2,2; x = +PLATFORM_STEP gives column 3, and y =
		// +PLATFORM_STEP gives row 1 because rows count downward.
		return (Mathf.RoundToInt(position.x / MapController.PLATFORM_STEP) + 2) + "," + (2 - Mathf.RoundToInt(position.y / MapController.PLATFORM_STEP));
	}

	static int MapStars(MapController.MAP_NAME map, bool endless)
	{
		if (endless)
			return PDSaveManager.mapUniversalStars;
		// Map ids 2 to 6 have their own fields; any other id, 1 included, reads map1Stars.
		switch (MapController.GetMapId(map))
		{
			case 2: return PDSaveManager.map2Stars;
			case 3: return PDSaveManager.map3Stars;
			case 4: return PDSaveManager.map4Stars;
			case 5: return PDSaveManager.map5Stars;
			case 6: return PDSaveManager.map6Stars;
			default: return PDSaveManager.map1Stars;
		}
	}
}

public static class Program
{
	public static void Main()
	{
		Host.Start();
		string line;
		// The loop ends when input runs out (ReadLine returns null) or after a quit line.
		while ((line = Console.ReadLine()) != null)
		{
			Console.Write(Host.Execute(line));
			if (line.Trim() == "quit")
				break;
		}
	}
}
