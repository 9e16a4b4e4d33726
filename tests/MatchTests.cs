/*
 * Drives the match scene frame by frame through the Match helpers: a test starts the level, feeds
 * it taps, presses and drags, or calls the referee and scoring code directly, then reads the
 * result from HUD guiText, Host.objects, sounds played and static state such as
 * ControlGame.periodGame, Global.joystick and Time.timeScale. That static state lasts from one
 * test to the next, which is why the assembly attribute turns off parallel runs. Each test begins
 * with Match.Start or Match.Play, which give it a fresh data folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
	[Fact]
	public void A_serve_made_with_touches_plays_a_point_until_the_score_changes()
	{
		Match.Play();
		Match.Serve();
		// WaitFor polls in steps of 1/60 s, so 10 s allows up to 600 steps; the test passes
		// whichever side wins the point.
		Assert.True(Match.WaitFor(() => Match.Hud("gui_points_R") == "1" || Match.Hud("gui_points_L") == "1", 10));
		// With child null, Hud reads the guiText of gui_message itself rather than a child's.
		Assert.Contains(Match.Hud("gui_message", null), new[] { "Point won", "Point lost" });
	}

	[Fact]
	public void Holding_the_serve_swing_moves_the_racket_to_the_height_of_the_falling_ball()
	{
		Match.Play();
		Rigidbody racket = Match.Object("racket_R").rigidbody;
		// The rest height is taken after the intro, while the player holds the ball and before the
		// toss.
		float rest = racket.position.y;
		Touchscreen.Tap(400, 300);
		Touchscreen.Wait(0.05f);
		Touchscreen.Press(400, 300);
		// The racket must sink more than 0.05 below its rest height within 0.4 s, that is within
		// 24 polls, while the press is held.
		Assert.True(Match.WaitFor(() => racket.position.y < rest - 0.05f, 0.4f));
	}

	[Fact]
	public void The_cpu_returns_a_serve_that_bounces_on_its_half()
	{
		Match.Play();
		Match.Serve();
		Rigidbody ball = Match.Object("ball").rigidbody;
		// The return is seen as the ball on the z < 0 side with its z speed turned positive,
		// within 3 s of the serve.
		Assert.True(Match.WaitFor(() => ball.position.z < 0 && ball.velocity.z > 0, 3));
		// Exactly two racket sounds are expected by then: the player's serve and the CPU's return.
		Assert.Equal(2, Match.Find<AudioSource>("ball").played.Count(c => c.name == "racket"));
	}

	[Fact]
	public void Rules_decide_each_point_for_the_right_side()
	{
		Match.Play();
		ControlGame control = Match.Control;
		Transform ball = Match.Object("ball").transform;
		// A serve that lands first on the other half is a fault.
		control.serviceServed();
		// The player serves, so a first bounce on the left half is a fault and the left side gets
		// the point (L 1, R 0).
		control.Collisions(Global.TypeCollision.tcTable_L);
		Assert.Equal("Point lost", Match.Hud("gui_message", null));
		Touchscreen.Wait(3.1f);
		// A second bounce on the receiver's half: the receiver did not return it.
		control.serviceServed();
		control.Collisions(Global.TypeCollision.tcTable_R);
		control.Collisions(Global.TypeCollision.tcTable_L);
		// Right half, then left twice: the left side let the ball bounce twice, so the right side
		// scores (R 1, L 1).
		control.Collisions(Global.TypeCollision.tcTable_L);
		Assert.Equal("1", Match.Hud("gui_points_R"));
		Touchscreen.Wait(3.1f);
		// The CPU serves now; its return goes out without touching the player's half.
		control.serviceServed();
		// After two points the server changes, so here the left side serves and its serve lands
		// first on its own half.
		control.Collisions(Global.TypeCollision.tcTable_L);
		control.Collisions(Global.TypeCollision.tcTable_R);
		control.Collisions(Global.TypeCollision.tcRacket_R);
		control.Collisions(Global.TypeCollision.tcTable_L);
		control.Collisions(Global.TypeCollision.tcRacket_L);
		// The left side's last hit ends in tcUnknow without touching the right half, so the right
		// side scores (R 2).
		control.Collisions(Global.TypeCollision.tcUnknow);
		Assert.Equal("2", Match.Hud("gui_points_R"));
		Touchscreen.Wait(3.1f);
		// A volley over the table loses; past the end of the table the shot was already out.
		control.serviceServed();
		control.Collisions(Global.TypeCollision.tcTable_L);
		ball.position = new Vector3(0, 0.3f, 0.8f);
		// With the ball at z 0.8, which the test comment puts over the table, the right side hits
		// before any bounce on its half and loses the point (L 2).
		control.Collisions(Global.TypeCollision.tcRacket_R);
		Assert.Equal("2", Match.Hud("gui_points_L"));
		Touchscreen.Wait(3.1f);
		control.serviceServed();
		control.Collisions(Global.TypeCollision.tcTable_R);
		ball.position = new Vector3(0, 0.3f, -1.8f);
		// The right side serves again for the fifth point; the left side hits the ball at z -1.8,
		// past the end of the table, and the left side gets the point (L 3).
		control.Collisions(Global.TypeCollision.tcRacket_L);
		Assert.Equal("3", Match.Hud("gui_points_L"));
	}

	[Fact]
	public void Scoring_changes_server_every_two_points_then_every_point_and_wins_games_by_two()
	{
		Scoring scoring = new Scoring(3);
		string servers = "";
		// Twenty points won in turn by right and left bring the game to 10-10, with the server
		// changing every two points.
		for (int i = 0; i < 20; i++)
		{
			servers += scoring.getServer() == Global.side_right ? "R" : "L";
			scoring.addPoint(i % 2 == 0 ? Global.side_right : Global.side_left);
		}
		Assert.Equal("RRLLRRLLRRLLRRLLRRLL", servers);
		Assert.Equal(Global.side_right, scoring.getServer());
		// At 10-10 the server changes after each point: right serves at 10-10, right wins to
		// 11-10, and the left side now serves on game point.
		scoring.addPoint(Global.side_right);
		Assert.Equal(Global.side_left, scoring.getServer());
		Assert.True(scoring.getIsGamePoint());
		Assert.False(scoring.getIsGameEnd());
		// 12-10 is a two-point lead, so the game ends and the right side has one game.
		scoring.addPoint(Global.side_right);
		Assert.True(scoring.getIsGameEnd());
		Assert.Equal(1, scoring.getSetsPlayerR());
		// The other side serves first in the next game.
		Assert.Equal(Global.side_left, scoring.getServer());
		// Eleven straight points give the left side one game, 1-1, so a best-of-three is not
		// decided yet.
		for (int i = 0; i < 11; i++) scoring.addPoint(Global.side_left);
		Assert.False(scoring.getIsMatchEnd());
		for (int i = 0; i < 11; i++) scoring.addPoint(Global.side_left);
		// A second game makes 2-1, two games being the majority of three.
		Assert.True(scoring.getIsMatchEnd());
		Assert.Equal(Global.side_left, scoring.getWinner());
	}

	[Fact]
	public void Touches_set_the_joystick_and_lifting_the_finger_clears_fire()
	{
		Match.Play();
		Touchscreen.Press(400, 300);
		// The finger moves 80 px in x and 100 px in y; the test expects full direction, a spin of
		// 100/160 to three decimals and a time near 1/6.
		Touchscreen.Drag(480, 200);
		Assert.True(Global.joystick.isFire);
		Assert.Equal(1f, Global.joystick.direction);
		Assert.Equal(100f / 160f, Global.joystick.spin, 3);
		Assert.Equal(1f / 6f, Global.joystick.time, 2);
		Touchscreen.Release();
		// Fire must be cleared by the time a short wait has passed after the release.
		Touchscreen.Wait(0.02f);
		Assert.False(Global.joystick.isFire);
	}

	[Fact]
	public void Hud_shows_the_force_bar_while_pressing_and_the_point_with_score_and_flags()
	{
		Match.Play();
		GUITexture bar = Match.Object("gui_points_R").transform.Find("status").gameObject.guiTexture;
		Touchscreen.Tap(400, 300);
		Touchscreen.Wait(0.05f);
		Touchscreen.Press(400, 300);
		Touchscreen.Wait(0.1f);
		// Holding the press for 0.1 s must give the force bar a width above zero.
		Assert.True(bar.pixelInset.width > 0);
		// A ball reported as gone before any bounce gives the point to the left side, so the HUD
		// must show Point lost and L 1.
		Match.Control.Collisions(Global.TypeCollision.tcUnknow);
		Touchscreen.Wait(0.1f);
		Assert.Equal("Point lost", Match.Hud("gui_message", null));
		Assert.Equal("1", Match.Hud("gui_points_L"));
		Assert.Equal("Country_Flags/China", Match.Object("gui_points_L").transform.Find("flag_and_points").gameObject.guiTexture.texture.name);
		// The pixel rects are laid out from the origin, where both score boxes are moved.
		Assert.Equal(Vector3.zero, Match.Object("gui_points_L").transform.position);
		Assert.Equal(Vector3.zero, Match.Object("gui_points_R").transform.position);
	}

	[Fact]
	public void Camera_animates_in_then_a_hard_hit_runs_a_second_of_slow_motion()
	{
		Match.Start();
		Transform cam = Match.Object("Main Camera").transform, rest = Match.Object("cam_initial_point").transform;
		Touchscreen.Wait(0.1f);
		// 0.1 s into the intro the camera must still be more than one unit from its rest point.
		Assert.True(Vector3.Distance(cam.position, rest.position) > 1);
		Assert.True(Match.WaitFor(() => ControlGame.periodGame == ControlGame.PeriodGame.pg_play, 10));
		// By the time play begins it must be within 0.1 of it.
		Assert.True(Vector3.Distance(cam.position, rest.position) < 0.1f);
		Player player = Match.Find<Player>("racket_R");
		// The force is set to its maximum before the two hit calls, since the time-scale change is
		// expected only for a hard hit.
		player.racket.setForce(player.racket.getForceMax());
		player.beforeCollisionBall();
		player.collisionBall();
		Assert.Equal(1.45f, Time.timeScale, 3);
		Touchscreen.Wait(0.8f);
		// After 0.8 s of waiting the scale must be back to 1.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void A_spin_serve_in_the_glow_scene_leaves_a_trail_that_goes_after_its_life_time_and_plays_sounds()
	{
		Match.Play("Scene04");
		Touchscreen.Tap(400, 300);
		Touchscreen.Wait(0.05f);
		Touchscreen.Press(400, 300);
		// A drag down to y 130 during the serve press gives the ball spin, which the test expects
		// to make a trail.
		Touchscreen.Drag(400, 130);
		Assert.True(Match.WaitFor(() => Host.objects.Any(g => g.name == "effect_trail(Clone)"), 0.5f));
		GameObject trail = Match.Object("effect_trail(Clone)");
		// The trail clone is parented to the ball, so it follows it.
		Assert.Equal("ball", trail.transform.parent.gameObject.name);
		Touchscreen.Release();
		Touchscreen.Wait(1.1f);
		// 1.1 s after the release the trail object must be out of Host.objects.
		Assert.DoesNotContain(trail, Host.objects);
		Assert.Contains(Match.Find<AudioSource>("ball").played, c => c.name == "table");
	}

	[Fact]
	public void On_android_a_hit_by_the_player_vibrates()
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is caught, because the Android stubs only print their calls; the finally
		// puts the old writer back even when Play or Serve throws.
		Console.SetOut(output);
		try
		{
			Match.Play(android: true);
			Match.Serve();
		}
		finally { Console.SetOut(console); }
		// The pattern wants the vibrator lookup first and a vibrate call with a number later; the
		// (.|\n)* part lets the match run over several lines.
		Assert.Matches(@"android: getSystemService\(vibrator\)(.|\n)*android: vibrate\(\d+\)", output.ToString());
	}

	[Fact]
	public void An_animation_timer_ends_after_its_real_time_even_while_time_is_stopped()
	{
		AnimManager anims = new AnimManager();
		anims.Add("stay", 1, Animations.TypeAnimation.ta_once);
		anims.play("stay");
		// With timeScale 0, scaled time stands still, so only real time can end the one-unit
		// animation.
		Time.timeScale = 0;
		for (int i = 0; i < 55; i++) Host.Frame();
		Assert.True(anims.getAnimation("stay").isPlaying());
		// It must still be playing after 55 frames and have stopped after 65; getAnimation(0)
		// reads the same one by index.
		for (int i = 0; i < 10; i++) Host.Frame();
		Assert.False(anims.getAnimation(0).isPlaying());
		// timeScale is static, so it is set back for the tests that follow.
		Time.timeScale = 1;
	}
}
