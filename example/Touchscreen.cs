using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's hands and eyes: one finger on an 800x480 screen (positions given from the top-left,
/// as a person sees it), the back key, frames of 1/60 s, and the screen printed as text.
/// </summary>
public static class Touchscreen
{
	static bool down;
	static Vector2 position;

	static void Frame(TouchPhase phase, bool touching)
	{
		Host.touches = touching ? new[] { new Touch { fingerId = 1, position = position, phase = phase } } : new Touch[0];
		Host.Frame();
		Host.touches = new Touch[0];
	}

	static void MoveTo(float x, float y) { position = new Vector2(x, Screen.height - y); }

	public static void Press(float x, float y) { MoveTo(x, y); down = true; Frame(TouchPhase.Began, true); }
	public static void Drag(float x, float y) { MoveTo(x, y); Frame(TouchPhase.Moved, down); }
	public static void Release() { down = false; Frame(TouchPhase.Ended, true); }
	public static void Tap(float x, float y) { Press(x, y); Release(); }

	public static void Back()
	{
		Host.keysDown.Add(KeyCode.Escape);
		Frame(TouchPhase.Stationary, down);
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 60); i++) Frame(TouchPhase.Stationary, down);
	}

	/// <summary>Runs one command line; false when it is not a command.</summary>
	public static bool Run(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		Func<int, float> arg = i => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "press": Press(arg(1), arg(2)); return true;
			case "drag": Drag(arg(1), arg(2)); return true;
			case "release": Release(); return true;
			case "tap": Tap(arg(1), arg(2)); return true;
			case "back": Back(); return true;
			case "wait": Wait(arg(1)); return true;
			case "show": Console.Write(Show()); return true;
		}
		return false;
	}

	/// <summary>The screen as text: HUD texts and textures, what OnGUI drew in the last frame, the ball and rackets, the period and level.</summary>
	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		s.AppendFormat("level {0}  period {1}  time {2:F2}  timeScale {3:F2}\n", Application.loadedLevelName, ControlGame.periodGame, Time.time, Time.timeScale);
		foreach (GameObject go in Host.objects)
		{
			if (!go.activeInHierarchy) continue;
			string label = (go.transform.parent != null ? go.transform.parent.gameObject.name + "/" : "") + go.name;
			if (go.name == "ball" || go.name.StartsWith("racket_") && go.rigidbody != null)
				s.AppendFormat("{0} at {1}\n", go.name, go.transform.position);
			if (go.guiText != null && go.guiText.text != "" && go.guiText.material.color.a > 0.01f)
				s.AppendFormat("hud text {0}: \"{1}\"\n", label, go.guiText.text);
			if (go.guiTexture != null && (go.guiTexture.texture != null || go.name == "status"))
				s.AppendFormat("hud texture {0}: {1} {2}\n", label, go.guiTexture.texture == null ? "bar" : go.guiTexture.texture.name, go.guiTexture.pixelInset);
		}
		foreach (Host.Draw d in Host.draws) s.AppendFormat("gui {0} \"{1}\" {2}\n", d.kind, d.text.Replace("\n", "\\n"), d.rect);
		return s.ToString();
	}
}
