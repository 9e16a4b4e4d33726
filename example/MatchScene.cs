/*
 * Start fills the host's static settings, registers Build as the scene builder and loads the
 * chosen level. Build makes the same match scene for every level except "Menu". It lays out the
 * table, net, floor and side bounds with Box, then the ball, the two rackets from Racket, the
 * camera, the HUD and the menus. It then cross-links the components through their public fields,
 * and adds ControlGame last with references to all of them. Effect wraps particle objects for the
 * ball as prefabs, and Hud builds the two score boxes.
 */
using System;
using UnityEngine;

/// <summary>
/// The host's scene builder: the match scene built in code as the editor would have it, with the
/// public fields set as the inspector would. The player's half is at +z, the CPU's at -z, the net
/// at z = 0, the table top at y = 0 and the floor below it.
/// </summary>
public static class MatchScene
{
	/// <summary>Sets up the host and loads the scene.</summary>
	public static void Start(string scene, bool android, int bestOf)
	{
		Host.levels = new[] { "Menu", "Scene01", "Scene04" };
		Host.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		// Registered before the load below, so the builder is in place when the level is loaded.
		Host.sceneBuilder = Build;
		// ControlGame.Awake builds its Scoring from Game.bestOf, so the match length must be set
		// before the scene loads.
		Game.bestOf = bestOf;
		Time.timeScale = 1;
		Host.LoadLevelNow(scene);
	}

	static void Build(string level)
	{
		// Scene01 and Scene04 both fall through to the same match scene; only Menu is left empty.
		if (level == "Menu")
		{
			Console.WriteLine("level Menu loaded: an empty scene (the main menu is not part of this code)");
			return;
		}

		// Each half is 1.37 deep, centred at ±0.685, so the halves meet at z = 0. The centre y of
		// -0.025 with a height of 0.05 puts the top face at y = 0.
		GameObject tableR = Box("table_R", "Table_R", new Vector3(0, -0.025f, 0.685f), new Vector3(1.525f, 0.05f, 1.37f), false);
		GameObject tableL = Box("table_L", "Table_L", new Vector3(0, -0.025f, -0.685f), new Vector3(1.525f, 0.05f, 1.37f), false);
		// The centre at 0.076 with a height of 0.1525 puts the net from about y = 0 up to 0.152.
		Box("net", "Net", new Vector3(0, 0.076f, 0), new Vector3(1.83f, 0.1525f, 0.01f), false);
		// The floor's top face is at -0.78 + 0.02 = -0.76.
		Box("floor", "floor", new Vector3(0, -0.78f, 0), new Vector3(20, 0.04f, 20), false);
		// Trigger volumes over each half, from z = 0 to ±3.5 (centre 1.75, depth 3.5), given to
		// Player and Cpu as boundSideTable.
		GameObject boundR = Box("bound_R", "Untagged", new Vector3(0, 0, 1.75f), new Vector3(3, 1, 3.5f), true);
		GameObject boundL = Box("bound_L", "Untagged", new Vector3(0, 0, -1.75f), new Vector3(3, 1, 3.5f), true);

		GameObject ball = new GameObject("ball");
		ball.tag = "Ball";
		ball.transform.position = new Vector3(0, 0.5f, 0);
		ball.AddComponent<SphereCollider>().radius = 0.02f;
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<AudioSource>();
		// Bola's fields are filled further down, once the rackets and tables it refers to exist.
		Bola bola = ball.AddComponent<Bola>();

		GameObject control = new GameObject("ControlGame");
		GameObject cameraObject = new GameObject("Main Camera");
		Cam cam = cameraObject.AddComponent<Cam>();

		GameObject racketR = Racket("racket_R", "Racket_R", 1);
		Player player = racketR.AddComponent<Player>();
		player.camera = cam;
		player.controlGame = control;
		player.ball = ball;
		player.boundSideTable = boundR;
		// The start marker copies the racket's position as Racket left it, at z = 1.45, just past
		// the table's end at 1.37.
		player.inicial_point_racket = new GameObject("racket_R_start").transform;
		player.inicial_point_racket.position = racketR.transform.position;
		player.arrow = new GameObject("arrow");
		player.joystick = new GameObject("joystick").AddComponent<JoystickAndroid>();

		GameObject racketL = Racket("racket_L", "Racket_L", -1);
		Cpu cpu = racketL.AddComponent<Cpu>();
		cpu.controlGame = control;
		cpu.ball = ball;
		cpu.boundSideTable = boundL;
		cpu.inicial_point_racket = new GameObject("racket_L_start").transform;
		cpu.inicial_point_racket.position = racketL.transform.position;

		bola.audios = new[] { new AudioClip { name = "table" }, new AudioClip { name = "racket" }, new AudioClip { name = "net" } };
		bola.shadow = new GameObject("ball_shadow");
		bola.racket_R = racketR;
		bola.racket_L = racketL;
		bola.table_R = tableR;
		bola.table_L = tableL;
		bola.effect_trail = Effect("effect_trail", "effect_ball_trail", 1f);
		bola.effect_beat = Effect("effect_beat", null, 0.5f);
		bola.effect_floor = Effect("effect_floor", null, 1f);
		bola.effect_table = Effect("effect_table", null, 0.5f);

		// Behind the player's end, yawed 180 to look toward -z and pitched 12 degrees down.
		cameraObject.transform.position = new Vector3(0, 0.8f, 2.9f);
		cameraObject.transform.rotation = Quaternion.Euler(12, 180, 0);
		// ControlGame ends the intro once the camera is within 0.1 of this stored position.
		cam.initial_point_cam = new GameObject("cam_initial_point").transform;
		cam.initial_point_cam.position = cameraObject.transform.position;
		cam.initial_point_cam.rotation = cameraObject.transform.rotation;
		cam.animation_point_cam = new GameObject("cam_animation_point").transform;
		cam.animation_point_cam.position = new Vector3(2.5f, 2.5f, 0);
		cam.animation_point_cam.rotation = Quaternion.Euler(40, 230, 0);
		cam.ball = ball.transform;
		cam.racket_player = racketR.transform;

		GUIGame gui = new GameObject("GUI").AddComponent<GUIGame>();
		gui.guiPoints_R = Hud("gui_points_R", new Vector3(0.1f, 0.9f, 0));
		gui.guiPoints_L = Hud("gui_points_L", new Vector3(0.9f, 0.9f, 0));
		gui.guiMessage = new GameObject("gui_message");
		gui.guiMessage.AddComponent<GUITexture>();
		gui.guiMessage.AddComponent<GUIText>();
		gui.player = player;
		gui.cpu = cpu;

		Listener listener = new GameObject("Listener").AddComponent<Listener>();
		GameObject help = new GameObject("Help");
		help.AddComponent<Help>().player = player;
		// Help and the menu start inactive; ControlGame.Start activates the menu to show the
		// loading screen.
		help.SetActive(false);
		GameObject menu = new GameObject("MenuGame");
		menu.AddComponent<AudioSource>();
		MenuGame menuGame = menu.AddComponent<MenuGame>();
		menuGame.help = help;
		menuGame.listenerSound = listener;
		menu.SetActive(false);

		ControlGame controlGame = control.AddComponent<ControlGame>();
		controlGame.ball = bola;
		controlGame.player = player;
		controlGame.cpu = cpu;
		controlGame.cam = cam;
		controlGame.guiGame = gui;
		controlGame.menuGame = menuGame;
		Console.WriteLine("level " + level + " loaded");
	}

	static GameObject Box(string name, string tag, Vector3 center, Vector3 size, bool trigger)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = center;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>A racket on aSide (1 the player's, -1 the CPU's): a thin trigger box with its parts and the point the ball is served from.</summary>
	static GameObject Racket(string name, string tag, int aSide)
	{
		// A 0.04-thick trigger centred at y 0.35, z = 1.45 × aSide, rolled 75 degrees about z, in
		// the opposite direction on each side.
		GameObject racket = Box(name, tag, new Vector3(0, 0.35f, 1.45f * aSide), new Vector3(0.5f, 0.8f, 0.04f), true);
		Rigidbody body = racket.AddComponent<Rigidbody>();
		// Touchscreen.Show lists only racket_ objects that have a Rigidbody, so it prints the
		// racket and skips its racket_R_start marker.
		body.isKinematic = true;
		body.useGravity = false;
		racket.transform.rotation = Quaternion.Euler(0, 0, 75 * aSide);
		foreach (string part in new[] { "rubber_back", "rubber_front", "handle", "base", "inicial_point" })
		{
			GameObject child = new GameObject(part);
			// Every part but the serve point gets a Renderer.
			if (part != "inicial_point") child.AddComponent<Renderer>();
			child.transform.parent = racket.transform;
			child.transform.position = racket.transform.position;
		}
		// For the player (aSide 1) the racket at (0, 0.35, 1.45) gives a serve point of (0, 0.64,
		// 1.405), 0.045 nearer the net.
		racket.transform.Find("inicial_point").position = racket.transform.position + new Vector3(0, 0.29f, -0.045f * aSide);
		return racket;
	}

	static GameObject Effect(string name, string child, float life)
	{
		GameObject effect = new GameObject(name);
		effect.AddComponent<Destroy>().timeLife = life;
		// Without a child name, the particle emitter sits on the effect object itself; with one,
		// as for the trail, it sits on a child.
		GameObject emitter = effect;
		if (child != null)
		{
			emitter = new GameObject(child);
			emitter.transform.parent = effect.transform;
		}
		emitter.AddComponent<ParticleEmitter>();
		return Host.AsPrefab(effect);
	}

	/// <summary>A score box, placed in the editor at a viewport position that GUIGame moves to the origin.</summary>
	static GameObject Hud(string name, Vector3 position)
	{
		GameObject hud = new GameObject(name);
		hud.transform.position = position;
		GameObject points = new GameObject("flag_and_points");
		points.AddComponent<GUIText>();
		points.AddComponent<GUITexture>();
		points.transform.parent = hud.transform;
		// Show prints a "status" texture even with no texture set, labelled "bar".
		new GameObject("status").AddComponent<GUITexture>().transform.parent = hud.transform;
		return hud;
	}
}
