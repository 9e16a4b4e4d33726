// Stand-in for the Unity engine, not the engine: IMGUI, HUD components, materials, textures, sound
// and particles, as the game uses them. Nothing is rendered or played: IMGUI draws are recorded
// per frame for the host to print, and text is measured with a fixed glyph size.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		Material own;
		/// <summary>Each renderer gets its own material on first use, as Unity does.</summary>
		public Material material { get { if (own == null) own = new Material(); return own; } set { own = value; } }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		public AudioClip clip;
		/// <summary>What was played, in order.</summary>
		public List<AudioClip> played = new List<AudioClip>();
		public void Play() { played.Add(clip); }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class ParticleEmitter : Component
	{
		public float minEmission, maxEmission, minSize, maxSize;
		public bool emit;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Font font;
		public Vector2 pixelOffset;
		Material own;
		public Material material { get { if (own == null) own = new Material(); return own; } set { own = value; } }
		public Rect GetScreenRect()
		{
			Vector2 size = GUIStyle.Measure(text, 0);
			return new Rect(pixelOffset.x, pixelOffset.y - size.y, size.x, size.y);
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public enum TextAnchor { MiddleCenter }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;

		public Vector2 CalcSize(GUIContent content) { return Measure(content.text, fontSize); }

		/// <summary>Each glyph is half the font size wide and the font size high (16 when none is set).</summary>
		internal static Vector2 Measure(string text, int fontSize)
		{
			float size = fontSize > 0 ? fontSize : 16;
			string[] lines = (text ?? string.Empty).Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = System.Math.Max(longest, line.Length);
			return new Vector2(longest * size * 0.5f, lines.Length * size);
		}
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in customStyles) if (s.name == styleName) return s;
			return new GUIStyle();
		}
	}

	/// <summary>Rects are in pixels from the top-left. A button is clicked in the frame where a touch ends inside it.</summary>
	public static class GUI
	{
		public static Color color = Color.white;

		static void Record(string kind, Rect rect, string text)
		{
			Host.draws.Add(new Host.Draw { kind = kind, rect = rect, text = text });
		}

		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text); }
		public static void DrawTexture(Rect position, Texture image)
		{
			Record("texture", position, image == null ? "(none)" : image.name);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("button", position, style.normal.background == null ? text : style.normal.background.name);
			foreach (Touch t in Input.touches)
				if (t.phase == TouchPhase.Ended && position.Contains(new Vector2(t.position.x, Screen.height - t.position.y))) return true;
			return false;
		}
	}
}
