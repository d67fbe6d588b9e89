// Stand-in for the UI plug-in's localization: the language (saved under the Language key), the text
// table Resources/Localization.txt (KEY,English,Chinese) and the UILocalize component.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> table;
	static string current;
	internal static List<UILocalize> localizers = new List<UILocalize>();

	public static string language
	{
		get { return current ?? (current = PlayerPrefs.GetString("Language", "English")); }
		set
		{
			current = value;
			PlayerPrefs.SetString("Language", value);
			foreach (UILocalize l in localizers.ToArray())
				if (l && l.gameObject.activeInHierarchy) l.OnLocalize();
		}
	}

	/// <summary>Forgets the remembered language and components, for a fresh start in the same process.</summary>
	public static void Reload() { current = null; localizers.Clear(); }

	public static string Get(string key)
	{
		if (table == null) Load();
		// The column choice is fixed here: Chinese takes the second column and any other language
		// the first. NGUI instead finds each language's column from the header row, which this
		// stub keeps as an ordinary entry.
		int column = language == "Chinese" ? 1 : 0;
		return table.TryGetValue(key, out string[] row) && row.Length > column ? row[column] : key;
	}

	static void Load()
	{
		table = new Dictionary<string, string[]>();
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
		foreach (string line in File.ReadAllLines(file))
		{
			List<string> cells = new List<string>();
			string cell = "";
			bool quoted = false;
			foreach (char ch in line)
			{
				if (ch == '"') quoted = !quoted;
				else if (ch == ',' && !quoted) { cells.Add(cell); cell = ""; }
				else cell += ch;
			}
			cells.Add(cell);
			if (cells.Count > 1) table[cells[0]] = cells.GetRange(1, cells.Count - 1).ToArray();
		}
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	void Awake() { Localization.localizers.Add(this); }

	void OnEnable() { OnLocalize(); }

	void Start() { OnLocalize(); }

	public void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}
