// Starts the built example as a fresh process, as a player launches the game, and feeds it typed commands.
using System;
using System.Diagnostics;
using System.IO;

public class GameRun
{
	/// <summary>A first launch up to the first game over: the menu, one scoring shot, a miss.</summary>
	public const string FirstGameOver = "wait 10; tap playbutton; wait 7; hold 0.5; contact Dog scoreTrigger; wait 3; contact Dog Floor; wait 3; ";
	/// <summary>From a game over: open the free gift and take its coins.</summary>
	public const string Gift = "tap giftnotificationbutton; wait 2; tap buyButton; wait 6; ";
	/// <summary>With seed 3: the gift's 229 coins, a second game over, then the race screen.</summary>
	public const string RaceScreen = FirstGameOver + Gift + "tap buyButton; wait 2; tap playbutton; wait 5; contact Dog Floor; wait 3; tap dogsnotificationbutton; wait 2; ";

	public string Data = Path.Combine(Path.GetTempPath(), "sdd-test-" + Guid.NewGuid().ToString("N"));
	public string Output = "";

	/// <summary>One launch with the commands (one a line); returns what it printed.</summary>
	public string Launch(string commands, int seed = 1, int scene = 0, string culture = "en_US.UTF-8")
	{
		var psi = new ProcessStartInfo("dotnet", $"example.dll --data \"{Data}\" --seed {seed} --scene {scene}")
		{
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
		};
		psi.Environment["DOTNET_CLI_UI_LANGUAGE"] = "en";
		psi.Environment["LANG"] = psi.Environment["LC_ALL"] = culture;
		using (var p = Process.Start(psi))
		{
			p.StandardInput.Write(commands.Replace("; ", "\n").Replace(";", "\n") + "\n");
			p.StandardInput.Close();
			Output = p.StandardOutput.ReadToEnd();
			if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(Output); }
		}
		return Output;
	}

	/// <summary>The store's saved balances, one item a line.</summary>
	public string Store() { return File.ReadAllText(Path.Combine(Data, "store.txt")); }

	/// <summary>A saved PlayerPrefs value, or null.</summary>
	public string Pref(string key)
	{
		var f = Path.Combine(Data, "PlayerPrefs.txt");
		if (!File.Exists(f)) return null;
		foreach (var line in File.ReadAllLines(f))
		{
			var p = line.Split('\t');
			if (p[1] == key) return p[2];
		}
		return null;
	}

	/// <summary>Coordinate i (0 x, 1 y, 2 z) of a position that `show` printed.</summary>
	public static float Coord(string pos, int i) { return float.Parse(pos.Trim('(', ')').Split(',')[i], System.Globalization.CultureInfo.InvariantCulture); }

	/// <summary>The values `show NAME` printed for a field such as pos or text, in order.</summary>
	public System.Collections.Generic.List<string> Shown(string name, string field)
	{
		var all = new System.Collections.Generic.List<string>();
		foreach (var line in Output.Split('\n'))
			if (line.StartsWith("show " + name + ": "))
			{
				int i = line.IndexOf(" " + field + "=");
				if (i < 0) continue;
				var rest = line.Substring(i + field.Length + 2);
				all.Add(rest.StartsWith("\"") ? rest.Substring(1, rest.IndexOf('"', 1) - 1) : rest.StartsWith("(") ? rest.Substring(0, rest.IndexOf(')') + 1) : rest.Split(' ')[0].Trim());
			}
		return all;
	}
}
