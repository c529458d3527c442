// Replacement for the SmartLocalization plug-in (no registry serves it): loads the game's
// `key=value` language files from Resources/ beside the program and tells listeners on a change.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;
		public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
	}

	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	public class LanguageManager
	{
		static LanguageManager instance;
		/// <summary>The manager, created with the default language (English) loaded.</summary>
		public static LanguageManager Instance { get { if (instance == null) { instance = new LanguageManager(); instance.Load("en"); } return instance; } }
		public event ChangeLanguageEventHandler OnChangeLanguage;
		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }
		Dictionary<string, string> texts = new Dictionary<string, string>();

		static string PathOf(string code) { return Path.Combine(AppContext.BaseDirectory, "Resources", "Language." + code + ".txt"); }

		/// <summary>Loads that language's texts and tells every listener; a language with no data keeps the current one.</summary>
		public void ChangeLanguage(string code)
		{
			if (File.Exists(PathOf(code))) Load(code);
			else Debug.LogError("SmartLocalization: no language data for " + code + ", keeping " + CurrentlyLoadedCulture.languageCode);
			foreach (var h in OnChangeLanguage?.GetInvocationList() ?? new Delegate[0])
			{
				try { ((ChangeLanguageEventHandler)h)(this); } catch (Exception ex) { Engine.LogException(ex); }
			}
		}

		void Load(string code)
		{
			var t = new Dictionary<string, string>();
			foreach (var line in File.ReadAllLines(PathOf(code)))
			{
				int eq = line.IndexOf('=');
				if (eq > 0 && !line.StartsWith("#")) t[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("\\n", "\n");
			}
			texts = t;
			CurrentlyLoadedCulture = new SmartCultureInfo(code);
		}
		public string GetTextValue(string key) { return texts.TryGetValue(key, out var v) ? v : null; }
	}
}
