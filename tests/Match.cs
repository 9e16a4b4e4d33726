using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The example's match scene, started and read for the tests.</summary>
static class Match
{
	public static void Start(string scene = "Scene01", int bestOf = 3, bool android = false)
	{
		Host.persistentDataPath = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid());
		MatchScene.Start(scene, android, bestOf);
	}

	/// <summary>Starts the match and runs the intro until play begins.</summary>
	public static void Play(string scene = "Scene01", int bestOf = 3, bool android = false)
	{
		Start(scene, bestOf, android);
		Assert.True(WaitFor(() => ControlGame.periodGame == ControlGame.PeriodGame.pg_play, 10));
	}

	public static bool WaitFor(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++) Touchscreen.Wait(1f / 60f);
		return condition();
	}

	public static GameObject Object(string name) { return Host.objects.First(g => g.name == name); }
	public static T Find<T>(string name) where T : Component { return Object(name).GetComponent<T>(); }
	public static ControlGame Control { get { return Find<ControlGame>("ControlGame"); } }
	public static bool Drawn(string text) { return Host.draws.Any(d => d.text.StartsWith(text)); }

	public static string Hud(string parent, string child = "flag_and_points")
	{
		GameObject go = child == null ? Object(parent) : Object(parent).transform.Find(child).gameObject;
		return go.guiText.text;
	}

	/// <summary>Taps the middle of what OnGUI drew with that text.</summary>
	public static void TapText(string text)
	{
		Host.Draw d = Host.draws.First(x => x.text == text);
		Touchscreen.Tap(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
	}

	/// <summary>The player's serve: a tap tosses the ball, the next press swings.</summary>
	public static void Serve()
	{
		Touchscreen.Tap(400, 300);
		Touchscreen.Wait(0.05f);
		Touchscreen.Press(400, 300);
		Touchscreen.Wait(0.35f);
		Touchscreen.Release();
	}

	/// <summary>Reports to the referee a point the player wins whoever serves: a served ball that lands first on the player's half, then on the CPU's, then falls.</summary>
	public static void WinPoint()
	{
		ControlGame control = Control;
		control.serviceServed();
		control.Collisions(Global.TypeCollision.tcTable_R);
		control.Collisions(Global.TypeCollision.tcTable_L);
		control.Collisions(Global.TypeCollision.tcUnknow);
		Touchscreen.Wait(3.1f);
	}
}
