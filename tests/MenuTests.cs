/*
 * Tests the loading screen and the in-match menus by running the match and tapping what OnGUI
 * drew, found by label through Match.TapText, then checking labels, Time.timeScale, the audio
 * listener volume and the loaded level. Short waits after a tap let the following frames redraw
 * before the labels are read.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void The_loading_screen_shows_while_the_intro_plays_and_is_gone_when_the_first_serve_is_set()
	{
		Match.Start();
		Touchscreen.Wait(0.5f);
		Assert.True(Match.Drawn("Loading..."));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Match.WaitFor(() => ControlGame.periodGame == ControlGame.PeriodGame.pg_play, 10));
		Touchscreen.Wait(0.1f);
		Assert.False(Match.Drawn("Loading..."));
		// The ball hangs from racket_R, which shows the first serve is set up for the player.
		Assert.Equal("racket_R", Match.Object("ball").transform.parent.gameObject.name);
	}

	[Fact]
	public void Back_key_pauses_with_the_score_header_and_resume_restores_time()
	{
		Match.Play();
		Touchscreen.Back();
		// The back key pauses by stopping scaled time at 0.
		Assert.Equal(0f, Time.timeScale);
		// The pause menu must show the score header with the player's flag and the difficulty,
		// besides its buttons.
		Assert.True(Match.Drawn("Resume") && Match.Drawn("Help") && Match.Drawn("Country_Flags/Brazil") && Match.Drawn("Normal"));
		Match.TapText("Resume");
		Assert.Equal(1f, Time.timeScale);
		// Resume hides the menu object and clears the static flag, so the next back key can open
		// it again.
		Assert.False(Match.Object("MenuGame").activeSelf);
		Assert.False(MenuGame.isShowingMenu);
	}

	[Fact]
	public void Sound_button_turns_the_listener_and_its_label_off_and_on()
	{
		Match.Play();
		Touchscreen.Back();
		Match.TapText("Sound: ON");
		Touchscreen.Wait(0.02f);
		// The tap mutes the whole listener, not a single source.
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Match.Drawn("Sound: OFF"));
		Match.TapText("Sound: OFF");
		Touchscreen.Wait(0.02f);
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(Match.Drawn("Sound: ON"));
	}

	[Fact]
	public void Back_to_menu_asks_first_no_keeps_the_match_and_yes_loads_the_menu_with_time_running()
	{
		Match.Play();
		Touchscreen.Back();
		Match.TapText("Back to menu");
		Touchscreen.Wait(0.02f);
		// Back to menu first asks for confirmation; No must return to the pause menu and keep the
		// match.
		Assert.True(Match.Drawn("Back to menu?"));
		Match.TapText("No");
		Touchscreen.Wait(0.02f);
		Assert.False(Match.Drawn("Back to menu?"));
		Assert.True(Match.Drawn("Resume"));
		Match.TapText("Back to menu");
		Touchscreen.Wait(0.02f);
		Match.TapText("Yes");
		// Yes switches to the Menu level and puts scaled time back to 1, though the pause had
		// stopped it.
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Help_runs_four_pages_with_time_stopped_and_the_last_tap_returns_to_the_match()
	{
		Match.Play();
		Touchscreen.Back();
		Match.TapText("Help");
		Touchscreen.Wait(0.1f);
		Assert.Equal(0f, Time.timeScale);
		foreach (string page in new[] { "BEAT AND SERVICE", "DIRECTION", "SIDESPIN", "TOPSPIN AND BACKSPIN" })
		{
			Assert.True(Match.Drawn(page), page);
			if (page == "TOPSPIN AND BACKSPIN")
			{
				// On the last page a demo moves the joystick: spin starts at 1 and after 2.5 s has
				// turned to -1.
				Assert.Equal(1f, Global.joystick.spin);
				Touchscreen.Wait(2.5f);
				Assert.Equal(-1f, Global.joystick.spin);
			}
			// Each page is left on screen for 0.8 s before the tap that turns it.
			Touchscreen.Wait(0.8f);
			Touchscreen.Tap(400, 400);
			Touchscreen.Wait(0.02f);
		}
		Assert.False(Match.Object("Help").activeSelf);
		// After the fourth tap the help is closed, the tutorial flag is cleared and time runs
		// again.
		Assert.False(Player.isTutorial);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void The_match_ends_at_the_majority_of_best_of_and_the_end_menu_rates_and_rematches()
	{
		Match.Play(bestOf: 1);
		// With best of 1 a single game decides the match, so eleven points won in a row end it.
		for (int i = 0; i < 11; i++) Match.WinPoint();
		Assert.Equal(ControlGame.PeriodGame.pg_end, ControlGame.periodGame);
		Assert.Equal(" YOU WIN!!!", Match.Hud("gui_message", null));
		Assert.True(Match.Drawn("Rematch") && Match.Drawn("Back to menu") && Match.Drawn("Rating"));
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try { Match.TapText("Rating"); }
		finally { Console.SetOut(console); }
		// Rating only reaches the Android stub here, so the test looks for its printed call.
		Assert.Contains("android: openUrlOlympics()", output.ToString());
		GameObject oldBall = Match.Object("ball");
		AudioSource oldMenuSound = Match.Find<AudioSource>("MenuGame");
		Match.TapText("Rematch");
		Assert.Equal("Scene01", Application.loadedLevelName);
		Assert.Equal(ControlGame.PeriodGame.pg_start, ControlGame.periodGame);
		// Rematch reloads Scene01 and starts over with a new ball object.
		Assert.NotSame(oldBall, Match.Object("ball"));
		int oldMenuPlays = oldMenuSound.played.Count;
		Assert.True(Match.WaitFor(() => ControlGame.periodGame == ControlGame.PeriodGame.pg_play, 10));
		Touchscreen.Back();
		Match.TapText("Resume");
		// The old scene's menu source must not play again when the new scene's menu opens and
		// closes.
		Assert.Equal(oldMenuPlays, oldMenuSound.played.Count);
	}
}
