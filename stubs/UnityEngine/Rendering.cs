// Stand-in for Unity's rendering (not rebuilt): renderers, meshes, materials, textures, text,
// cameras and the screen keep their values; textures keep pixels and encode real PNGs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Dictionary<string, float> globals = new Dictionary<string, float>();
		public static void SetGlobalFloat(string n, float v) { globals[n] = v; }
	}

	public class Material : Object
	{
		internal Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		public Material(Material m) { name = m.name; props = new Dictionary<string, object>(m.props); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return props.TryGetValue("_MainTex", out var t) ? (Texture)t : null; } set { props["_MainTex"] = value; } }
		public Vector2 mainTextureOffset { get { return props.TryGetValue("_Offset", out var t) ? (Vector2)t : Vector2.zero; } set { props["_Offset"] = value; } }
		public Color GetColor(string n) { return props.TryGetValue(n, out var c) ? (Color)c : Color.white; }
		public void SetColor(string n, Color c) { props[n] = c; }
		public float GetFloat(string n) { return props.TryGetValue(n, out var f) ? (float)f : 0f; }
		public void SetFloat(string n, float f) { props[n] = f; }
	}

	public class Renderer : Component
	{
		internal bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		Material shared, own;
		public int lightmapIndex = -1;
		public Vector4 lightmapScaleOffset;
		public Material sharedMaterial { get { return own ?? shared; } set { shared = value; own = null; } }
		public Material material
		{
			get { if (own == null) own = shared == null ? new Material() : new Material(shared); return own; }
			set { own = value; }
		}
		internal virtual Bounds LocalBox()
		{
			var tm = GetComponent<TextMesh>();
			if (tm != null) return tm.LocalBox();
			var mf = GetComponent<MeshFilter>();
			if (mf != null && mf.sharedMesh != null) return mf.sharedMesh.bounds;
			return new Bounds(Vector3.zero, Vector3.one);
		}
		internal override void OnCopied() { shared = sharedMaterial; own = null; }
		public Bounds bounds { get { return transform.WorldBox(LocalBox()); } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }
	/// <summary>
	/// Clear does nothing in this stub, which keeps no trail points, whereas Unity's
	/// TrailRenderer.Clear removes the points the trail has drawn.
	/// </summary>
	public class TrailRenderer : Renderer { public float time = 5f; public void Clear() { } }
	public class LineRenderer : Renderer
	{
		internal List<Vector3> points = new List<Vector3>();
		public int positionCount { get { return points.Count; } set { SetVertexCount(value); } }
		public void SetVertexCount(int n) { while (points.Count < n) points.Add(Vector3.zero); if (points.Count > n) points.RemoveRange(n, points.Count - n); }
		public void SetPosition(int i, Vector3 p) { points[i] = p; }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public Bounds bounds;
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = default(Bounds); return; }
			var b = new Bounds(verts[0], Vector3.zero);
			foreach (var v in verts) b.Encapsulate(v);
			bounds = b;
		}
		internal Mesh Copy() { var m = new Mesh { name = name, bounds = bounds }; m.verts = (Vector3[])verts.Clone(); return m; }
	}
	public class MeshFilter : Component
	{
		Mesh shared; bool own;
		internal override void OnCopied() { own = false; }
		public Mesh sharedMesh { get { return shared; } set { shared = value; own = false; } }
		public Mesh mesh
		{
			get { if (!own && shared != null) { shared = shared.Copy(); own = true; } return shared; }
			set { shared = value; own = true; }
		}
	}

	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public class Texture : Object { public int width, height, anisoLevel; public TextureWrapMode wrapMode; public FilterMode filterMode; }
	public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }
	public class Texture2D : Texture
	{
		internal Color32[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		/// <summary>
		/// The format and mipmap arguments are ignored in this stub, and pixels are always kept as
		/// Color32 starting at all zero, whereas Unity honours the format and can build mipmaps.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			pixels = new Color32[width * height];
		}
		/// <summary>Copies pixels from the active render texture (what a camera rendered into it).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			var rt = RenderTexture.active;
			for (int y = 0; y < (int)source.height && y + destY < height; y++)
				for (int x = 0; x < (int)source.width && x + destX < width; x++)
					pixels[(y + destY) * width + x + destX] = rt != null && x + (int)source.x < rt.width && y + (int)source.y < rt.height
						? rt.pixels[(y + (int)source.y) * rt.width + x + (int)source.x] : new Color32(0, 0, 0, 255);
		}
		/// <summary>
		/// Empty in this stub, because pixels are read straight from the array, whereas Unity's
		/// Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		/// <summary>A real PNG of the pixels (row 0 is the bottom, as in Unity).</summary>
		public byte[] EncodeToPNG()
		{
			using (var img = new Image<Rgba32>(width, height))
			{
				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++)
					{
						var c = pixels[y * width + x];
						img[x, height - 1 - y] = new Rgba32(c.r, c.g, c.b, c.a);
					}
				using (var ms = new MemoryStream()) { img.SaveAsPng(ms); return ms.ToArray(); }
			}
		}
	}
	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		internal Color32[] pixels;
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width; this.height = height; this.depth = depth;
			pixels = new Color32[width * height];
		}
		/// <summary>
		/// Release and DiscardContents do nothing in this stub, so the pixels survive, whereas
		/// Unity frees or invalidates the GPU contents.
		/// </summary>
		public void Release() { }
		public void DiscardContents() { }
	}

	public class Font : Object { public Material material; }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize = 13;
		public float characterSize = 1f, lineSpacing = 1f, offsetZ, tabSize = 4f;
		public Color color = Color.white;
		/// <summary>The text's box in local units: a character is half a font size wide, a line one font size high.</summary>
		internal Bounds LocalBox()
		{
			var lines = (text ?? "").Split('\n');
			float unit = characterSize * (fontSize == 0 ? 13 : fontSize) * 0.1f;
			return new Bounds(Vector3.zero, new Vector3(lines.Max(l => l.Length) * unit * 0.5f, lines.Length * unit * lineSpacing, 0.01f));
		}
	}

	/// <summary>
	/// This stub has no state machine: SetTrigger and Play only record the names in the triggers
	/// list, whereas Unity's Animator drives states and transitions from them.
	/// </summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		internal List<string> triggers = new List<string>();
		public void SetTrigger(string n) { triggers.Add(n); }
		public void Play(string n) { triggers.Add(n); }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = Color.gray;
		public static float fogStartDistance, fogEndDistance = 300f;
	}

	public static class GUI
	{
		/// <summary>What OnGUI drew in the last frame.</summary>
		public static List<string> drawn = new List<string>();
		static List<string> current = new List<string>();
		internal static void BeginFrame() { drawn = current; current = new List<string>(); }
		/// <summary>
		/// This stub only records the text for the drawn list and ignores the rectangle and style,
		/// whereas Unity draws the label on screen.
		/// </summary>
		public static void Label(Rect r, string text) { current.Add(text); }
		public static void Label(Rect r, string text, GUIStyle style) { current.Add(text); }
	}
	public class GUIStyle { public TextAnchor alignment; public int fontSize; public GUIStyleState normal = new GUIStyleState(); }
	public class GUIStyleState { public Color textColor; }

	public static class Screen
	{
		/// <summary>
		/// These are plain writable fields with fixed start values in this stub, whereas Unity's
		/// Screen.width and height are read-only and report the real display.
		/// </summary>
		public static int width = 720, height = 1280;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;
		public Color backgroundColor = Color.black;
		float? aspectSet;
		public static Camera main { get { var g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponents<Camera>().FirstOrDefault(c => c.enabled); } }
		public float aspect { get { return aspectSet ?? (targetTexture != null ? (float)targetTexture.width / targetTexture.height : (float)Screen.width / Screen.height); } set { aspectSet = value; } }
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		float Half { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = v.z * Half;
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = l.z * Half;
			if (Math.Abs(h) < 1e-6f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(l.x / (2 * h * aspect) + 0.5f, l.y / (2 * h) + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			var far = ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, 1f));
			return new Ray(transform.position, far - transform.position);
		}
		/// <summary>Rendering is not rebuilt: the target is cleared to the background colour.</summary>
		public void Render()
		{
			if (targetTexture == null) return;
			Color32 c = backgroundColor;
			for (int i = 0; i < targetTexture.pixels.Length; i++) targetTexture.pixels[i] = c;
		}
	}

	public class Canvas : Behaviour { }
	public class CanvasGroup : Component { public float alpha = 1f; }
}
