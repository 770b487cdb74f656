using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Texts in the device language. Each language is a flat JSON table (key to text) in the Locale
/// folder beside the game, named after the language (English.json); English is used when the
/// device language has no table.
/// </summary>
public class MyboxLocaleController
{
	public const string DEFAULT_LANGUAGE = "English";

	private static MyboxLocaleController instance;

	/// <summary>
	/// Made on first use, with the table of the device language loaded.
	/// </summary>
	public static MyboxLocaleController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MyboxLocaleController();
				instance.Load(Application.systemLanguage.ToString());
			}
			return instance;
		}
	}

	private Dictionary<string, string> table;

	void Load(string language)
	{
		string path = Path.Combine(AppContext.BaseDirectory, "Locale", language + ".json");
		if (!File.Exists(path))
			path = Path.Combine(AppContext.BaseDirectory, "Locale", DEFAULT_LANGUAGE + ".json");

		table = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
	}

	/// <summary>
	/// The text for key, or the key itself when the table has none.
	/// </summary>
	public string Translate(string key)
	{
		string text;
		if (table.TryGetValue(key, out text))
			return text;
		return key;
	}
}
