// The host's part (Unity and the phone are not here): builds the scenes, runs the player loop and
// feeds in touches, physics contacts and other device events from typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		// Threads started later take the main thread's culture, so formatting that uses the
		// current culture is the same on every thread.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture;
		int scene = 0;
		int? seed = null;
		string data = "save";
		// Options come as flag and value pairs. The loop bound skips a last flag that has no
		// value. Any unknown flag prints the usage and exits with code 2 before anything loads.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--scene") scene = int.Parse(args[i + 1]);
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
			else { Console.Error.WriteLine("usage: example [--data DIR] [--scene N] [--seed N] < commands"); return 2; }
		}
		// A relative folder is resolved against the working directory, so persistentDataPath is
		// absolute; by default it is the save folder there.
		Application.persistentDataPath = Path.GetFullPath(data);
		// Without --seed the tick count seeds Unity's Random, so runs differ; giving the same seed
		// repeats the values it draws.
		UnityEngine.Random.InitState(seed ?? Environment.TickCount);
		// Register fills Engine.scenes and the Resources assets, and these must be in place before
		// the first load.
		Scenes.Register();
		Load(scene);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines that start with # are skipped without being echoed.
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			if (w[0] == "quit") break;
			// This is read before Run so that a hold command leaves the finger down. Hold sets
			// holding during its own run while lift is still false. The next command sees lift as
			// true, and once it has run, the touch is lifted and two more frames run.
			bool lift = holding;
			// Only malformed numbers or missing words are reported as bad commands; any other
			// exception ends the program.
			try { Run(w); }
			catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException) { Console.WriteLine("bad command: " + line); }
			if (lift) { holding = false; Input.TouchUp(); Frames(2 / 60f); }
		}
		Engine.Quit();
		return 0;
	}

	/// <summary>A held finger lifts after the command that follows the hold (a contact typed next happens while holding).</summary>
	static bool holding;

	static void Load(int scene)
	{
		Engine.LoadScene(scene);
		Console.WriteLine("scene " + scene + " loaded at t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
	}

	static void Frames(float seconds)
	{
		// Seconds become frames at 60 a second, rounded. For example, wait 0.5 runs 30 frames,
		// 1/60 runs one frame, and wait 0.005 runs none.
		for (int n = (int)Math.Round(seconds * 60f); n > 0; n--)
		{
			int before = Engine.loadCount;
			Engine.Frame();
			// A change in loadCount means a load happened during that frame, for example one
			// started by game code, so it is reported like the first load.
			if (Engine.loadCount != before) Console.WriteLine("scene " + Engine.loadedLevel + " loaded at t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
		}
	}

	/// <summary>An object by name, else by tag: the first active match.</summary>
	static GameObject Find(string name)
	{
		var g = GameObject.Find(name) ?? GameObject.FindGameObjectWithTag(name);
		if (g == null) Console.WriteLine("no active object " + name);
		return g;
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "wait": Frames(F(w[1])); break;
			case "tap":
			{
				var g = Find(w[1]);
				if (g == null) return;
				var col = g.GetComponent<Collider>();
				// Aims at the centre of the collider's bounds when there is a collider, otherwise
				// at the object's position.
				var at = Camera.main.WorldToScreenPoint(col != null ? col.bounds.center : g.transform.position);
				// A z of zero or less means the point is behind the camera. Points outside the
				// screen rectangle can't be touched either, so nothing is sent.
				if (at.z <= 0 || at.x < 0 || at.y < 0 || at.x > Screen.width || at.y > Screen.height) { Console.WriteLine("tap " + w[1] + ": not on screen"); return; }
				RaycastHit hit;
				// The raycast result is only printed; the touch below goes to Input at the same
				// point whether or not the ray hits.
				bool hitSomething = Physics.Raycast(Camera.main.ScreenPointToRay(at), out hit);
				Console.WriteLine("tap " + w[1] + " at " + at + (hitSomething ? " hits " + hit.transform.name : " hits nothing"));
				Input.TouchDown(at);
				Frames(1 / 60f);
				// The finger stays down for one frame, then lifts, and two more frames run so that
				// handlers reacting on release get their turn.
				Input.TouchUp();
				Frames(2 / 60f);
				break;
			}
			case "hold":
				// The hold presses a fixed point near the lower-left corner of the screen, not any
				// object, and stays down until the command after it has run.
				Input.TouchDown(new Vector3(1, 1, 0));
				Frames(F(w[1]));
				holding = true;
				break;
			case "contact":
			{
				GameObject a = Find(w[1]), b = Find(w[2]);
				// Both objects must exist. A false result from Physics.Contact is read as a
				// disabled collider, as on the scene's dog before it is fired.
				if (a != null && b != null && !Physics.Contact(a, b)) Console.WriteLine("no contact: a collider is disabled");
				Frames(1 / 60f);
				break;
			}
			case "invisible":
			{
				var g = Find(w[1]);
				if (g != null) Engine.Send(g, "OnBecameInvisible", null);
				Frames(1 / 60f);
				break;
			}
			case "send":
			{
				// Unlike Find, this also reaches inactive objects by name through Engine.Objects;
				// Find comes last only to print the not-found line. Words after the message name
				// are joined with spaces into one string argument, and with no extra words null is
				// sent.
				var g = GameObject.Find(w[1]) ?? GameObject.FindGameObjectWithTag(w[1]) ?? Engine.Objects.FirstOrDefault(o => o.name == w[1]) ?? Find(w[1]);
				if (g != null) Engine.Send(g, w[2], w.Length > 3 ? (object)string.Join(" ", w.Skip(3)) : null);
				Frames(1 / 60f);
				break;
			}
			case "answer":
				// The word must name a member of MNDialogResult; a false result means no rate
				// dialog was waiting for an answer.
				if (!MobileNativeRateUs.Answer((MNDialogResult)Enum.Parse(typeof(MNDialogResult), w[1]))) Console.WriteLine("no dialog open");
				Frames(1 / 60f);
				break;
			case "show": Show(w[1]); break;
			default: Console.WriteLine("unknown command " + w[0]); break;
		}
	}

	/// <summary>
	/// Uses the invariant culture, so 0.5 parses the same under any system culture.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Show(string what)
	{
		// prefs and gui are keywords here, so an object with either name can't be shown.
		if (what == "prefs") { foreach (var p in PlayerPrefs.Dump()) Console.WriteLine("pref " + p); return; }
		if (what == "gui") { foreach (var s in GUI.drawn) Console.WriteLine("gui " + s); return; }
		// Prefers an active object by name, then an active object by tag, and last any object by
		// name or tag, inactive ones included.
		var g = Engine.Objects.FirstOrDefault(o => o.name == what && o.activeInHierarchy) ?? Engine.Objects.FirstOrDefault(o => o.tag == what && o.activeInHierarchy)
			?? Engine.Objects.FirstOrDefault(o => o.name == what || o.tag == what);
		if (g == null) { Console.WriteLine("show " + what + ": no such object"); return; }
		var t = g.transform;
		// When an object has both, the TextMesh text wins over the UI Text.
		string text = g.GetComponent<TextMesh>()?.text ?? g.GetComponent<UnityEngine.UI.Text>()?.text;
		var r = g.GetComponent<Renderer>();
		var cg = g.GetComponent<CanvasGroup>();
		var line = g.GetComponent<LineRenderer>();
		var ps = g.GetComponent<ParticleSystem>();
		var image = g.GetComponent<UnityEngine.UI.RawImage>();
		var cam = g.GetComponent<Camera>();
		// Each field appears only when its component is present. Camera objects also print the
		// global fog and every shader global. Newlines in text are escaped so the output stays on
		// one line.
		Console.WriteLine("show " + what + ": active=" + g.activeInHierarchy + " pos=" + t.position + " euler=" + t.eulerAngles + " scale=" + t.localScale
			+ (r != null ? " renderer=" + r.enabled + (r.sharedMaterial != null ? " material=" + r.sharedMaterial.name + " color=" + r.sharedMaterial.color : "") : "")
			+ (t.childCount > 0 ? " children=" + t.childCount : "")
			+ (line != null ? " points=" + line.positionCount : "")
			+ (ps != null ? " particles=" + ps.particleCount : "")
			+ (r != null && r.sharedMaterial != null && r.sharedMaterial.mainTexture != null ? " mainTexture=" + r.sharedMaterial.mainTexture.width + "x" + r.sharedMaterial.mainTexture.height : "")
			+ (r != null && r.sharedMaterial != null && r.sharedMaterial.mainTextureOffset != Vector2.zero ? " offset=" + (Vector3)r.sharedMaterial.mainTextureOffset : "")
			+ (cam != null ? " fog=" + RenderSettings.fog + " fogColor=" + RenderSettings.fogColor + " fogEnd=" + RenderSettings.fogEndDistance.ToString("0.0", CultureInfo.InvariantCulture)
				+ string.Concat(Shader.globals.Select(p => " " + p.Key + "=" + p.Value.ToString("0.0000", CultureInfo.InvariantCulture))) : "")
			+ (image != null ? " texture=" + (image.texture != null ? image.texture.name : "none") : "")
			+ (cg != null ? " alpha=" + cg.alpha.ToString("0.00", CultureInfo.InvariantCulture) : "")
			+ (text != null ? " text=\"" + text.Replace("\n", "\\n") + "\"" : ""));
	}
}
