// Stand-in for the rest of the Unity engine (not rebuilt): audio values, particles, input, time,
// the application, PlayerPrefs, Resources, the debug console, Social sign-in and Android bridges.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object { public float length = 1f; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float playingUntil = -1f;
		/// <summary>
		/// No sound is played in this stub: a non-looping source counts as playing until Time.time
		/// passes clip.length. A looping source counts until Stop is called. For example, Play at
		/// time 2 with a 1.5 second clip reports playing until time 3.5.
		/// </summary>
		public bool isPlaying { get { return loop ? playingUntil >= 0 : Time.time < playingUntil; } }
		public void Play() { playingUntil = Time.time + (clip != null ? clip.length : 0f); }
		public void PlayDelayed(float d) { playingUntil = Time.time + d + (clip != null ? clip.length : 0f); }
		public void Stop() { playingUntil = -1f; }
	}
	public class AudioListener : Behaviour { public static float volume = 1f; }
	public class AudioHighPassFilter : Behaviour { public float cutoffFrequency = 5000f, highpassResonanceQ = 1f; }

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position, velocity;
			public float lifetime, startLifetime, size, rotation;
			public Color32 color;
		}
		internal List<Particle> live = new List<Particle>();
		bool playing;
		float lastStep = -1f;
		public int maxParticles = 20;
		public float gravityModifier, emissionRate = 10f, startSpeed = 5f, startLifetime = 5f, startSize = 1f, playbackSpeed = 1f;
		public Color startColor = Color.white;
		
		/// <summary>Emits maxParticles at the system's position, each with its start lifetime.</summary>
		public void Play()
		{
			// Unlike Unity, this stub emits every missing particle at once rather than over time
			// by emissionRate. Each particle gets zero velocity, and startSpeed, gravityModifier
			// and playbackSpeed are ignored.
			Advance();
			playing = true;
			for (int i = live.Count; i < maxParticles; i++)
				live.Add(new Particle { position = transform.position, lifetime = startLifetime, startLifetime = startLifetime, size = startSize, color = startColor });
		}
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void Clear() { live.Clear(); }
		public bool isPlaying { get { Advance(); return playing && live.Count > 0; } }
		public int particleCount { get { Advance(); return live.Count; } }
		public int GetParticles(Particle[] into)
		{
			Advance();
			int n = Math.Min(into.Length, live.Count);
			for (int i = 0; i < n; i++) into[i] = live[i];
			return n;
		}
		public void SetParticles(Particle[] ps, int size)
		{
			live = ps.Take(Math.Min(size, ps.Length)).Where(p => p.lifetime > 0).ToList();
			lastStep = Time.time;
		}
		/// <summary>Moves the live particles by their velocity and drops those whose lifetime reached 0.</summary>
		void Advance()
		{
			float dt = lastStep < 0 ? 0 : Time.time - lastStep;
			lastStep = Time.time;
			if (dt <= 0) return;
			for (int i = 0; i < live.Count; i++)
			{
				var p = live[i];
				p.lifetime -= dt;
				p.position += p.velocity * dt;
				live[i] = p;
			}
			live.RemoveAll(p => p.lifetime <= 0);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public TouchPhase phase; public Vector2 position; }

	public static class Input
	{
		public static Vector3 mousePosition;
		static TouchPhase? phase, next;
		static bool jump;
		public static int touchCount { get { return phase.HasValue ? 1 : 0; } }
		public static Touch GetTouch(int i) { return new Touch { phase = phase ?? TouchPhase.Ended, position = mousePosition }; }
		/// <summary>
		/// This stub has only the single host-driven touch. Only "Jump" is answered, and it is true
		/// from TouchDown until the frame after TouchUp, whereas Unity reads the buttons from the
		/// input manager.
		/// </summary>
		public static bool GetButton(string n) { return n == "Jump" && jump; }

		/// <summary>Host: a finger goes down at a screen point (Began this frame, Stationary after).</summary>
		public static void TouchDown(Vector3 at) { mousePosition = at; next = TouchPhase.Began; jump = true; }
		/// <summary>Host: the finger lifts (Ended for one frame).</summary>
		public static void TouchUp() { next = TouchPhase.Ended; }
		internal static void BeginFrame()
		{
			if (next.HasValue) { phase = next; next = null; }
			else if (phase == TouchPhase.Began) phase = TouchPhase.Stationary;
			else if (phase == TouchPhase.Ended) { phase = null; jump = false; }
		}
	}

	public static class Time
	{
		/// <summary>
		/// time and deltaTime are writable fields in this stub and nothing here advances them,
		/// whereas Unity's Time.time and Time.deltaTime are read-only and set by the engine each
		/// frame.
		/// </summary>
		public static float time, deltaTime, fixedDeltaTime = 0.02f;
			}

	public enum SystemLanguage { Arabic = 1, Chinese = 6, Danish = 8, Dutch = 9, English = 10, Finnish = 13, French = 14, German = 15, Greek = 16, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Norwegian = 25, Portuguese = 28, Russian = 30, Spanish = 34, Swedish = 35, Thai = 36, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

	public static class Application
	{
		public static string persistentDataPath = Path.GetFullPath("save");
		public static int targetFrameRate = -1;
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		/// <summary>From the machine's culture, as a phone's language setting.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				var n = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
				if (n == "Chinese") return CultureInfo.CurrentUICulture.Name.Contains("Hant") || CultureInfo.CurrentUICulture.Name.EndsWith("TW") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				if (n == "Norwegian" || n == "Norwegian Bokmål") return SystemLanguage.Norwegian;
				return Enum.TryParse(n, out SystemLanguage l) ? l : (CultureInfo.CurrentUICulture.Name == "" ? SystemLanguage.English : SystemLanguage.Unknown);
			}
		}
	}

	/// <summary>Kept in memory and saved as one text file in the persistent data path.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
					foreach (var line in System.IO.File.ReadAllLines(File))
					{
						var p = line.Split(new[] { '\t' }, 3);
						if (p.Length < 3) continue;
						values[p[1]] = p[0] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(p[2], CultureInfo.InvariantCulture) : p[2].Replace("\\n", "\n");
					}
				return values;
			}
		}
		public static bool HasKey(string k) { return Values.ContainsKey(k); }
		public static int GetInt(string k) { return GetInt(k, 0); }
		public static int GetInt(string k, int d) { return Values.TryGetValue(k, out var v) && v is int i ? i : d; }
		public static float GetFloat(string k) { return GetFloat(k, 0f); }
		public static float GetFloat(string k, float d) { return Values.TryGetValue(k, out var v) && v is float f ? f : d; }
		public static string GetString(string k) { return GetString(k, ""); }
		public static string GetString(string k, string d) { return Values.TryGetValue(k, out var v) && v is string s ? s : d; }
		public static void SetInt(string k, int v) { Values[k] = v; }
		public static void SetFloat(string k, float v) { Values[k] = v; }
		public static void SetString(string k, string v) { Values[k] = v; }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, Values.OrderBy(p => p.Key).Select(p =>
				(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" +
				(p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture).Replace("\n", "\\n"))));
		}
		/// <summary>Host: everything as text, for `show prefs`.</summary>
		public static IEnumerable<string> Dump() { return Values.OrderBy(p => p.Key).Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)); }
	}

	public static class Resources
	{
		/// <summary>Host: the assets registered under their paths.</summary>
		public static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) { return assets.TryGetValue(path, out var o) ? o : null; }
		public static Object Load(string path, Type t) { var o = Load(path); return t.IsInstanceOfType(o) ? o : null; }
		public static Object[] LoadAll(string path, Type t)
		{
			return assets.Where(p => p.Key.StartsWith(path + "/") && t.IsInstanceOfType(p.Value))
				.OrderBy(p => int.TryParse(p.Key.Substring(path.Length + 1), out int n) ? n : int.MaxValue).Select(p => p.Value).ToArray();
		}
		/// <summary>
		/// Does nothing in this stub, since every registered asset stays in the dictionary, whereas
		/// Unity unloads assets that nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		/// <summary>
		/// Both methods write to standard output in this stub, with "Error: " in front of errors,
		/// instead of to Unity's console.
		/// </summary>
		public static void Log(object m) { Console.WriteLine(m); }
		public static void LogError(object m) { Console.WriteLine("Error: " + m); }
	}

	public class AndroidJavaObject
	{
		protected string cls;
		public AndroidJavaObject(string cls, params object[] args) { this.cls = cls; Debug.Log("Android: new " + cls + "(" + Args(args) + ")"); }
		AndroidJavaObject(string cls) { this.cls = cls; }
		protected static string Args(object[] a) { return string.Join(", ", a.Select(x => x is AndroidJavaObject j ? j.cls : Convert.ToString(x))); }
		public void Call(string method, params object[] args) { Debug.Log("Android: " + cls + "." + method + "(" + Args(args) + ")"); }
		/// <summary>
		/// No Java is called in this stub, so every call is only logged. Call&lt;T&gt; always
		/// returns default(T), and GetStatic returns a logging proxy only when T is
		/// AndroidJavaObject.
		/// </summary>
		public T Call<T>(string method, params object[] args) { Call(method, args); return default(T); }
		public T GetStatic<T>(string field) { Debug.Log("Android: " + cls + "." + field); return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(cls + "." + field) : default(T); }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string cls) : base(cls) { } }
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser { bool authenticated { get; } void Authenticate(Action<bool> callback); }
	public interface IAchievement { string id { get; } bool completed { get; } }
	/// <summary>Sign-in is not rebuilt: it answers no.</summary>
	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		public void Authenticate(Action<bool> callback) { Debug.Log("Social: sign-in is not available here"); callback(false); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter { }

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;
	/// <summary>The platform's game services (sign-in, leaderboards) are not rebuilt: calls log and answer false.</summary>
	public static class Social
	{
		public static ILocalUser localUser = new LocalUser();
		public static void ShowLeaderboardUI() { Debug.Log("Social: ShowLeaderboardUI (not signed in)"); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Debug.Log("Social: ReportScore " + score + " " + board); callback?.Invoke(false); }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Debug.Log("Social: ReportProgress " + id); callback?.Invoke(false); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour { public Color color = Color.white; public RectTransform rectTransform { get { return transform as RectTransform; } } }
	public class Text : Graphic { public string text = ""; public Font font; public int fontSize = 14; }
	public class RawImage : Graphic { public Texture texture; }
	public class Button : Behaviour { public bool interactable = true; }
}
