/*
 * Drives the player's racket. Awake builds a Racket with Global.side_right and caches its force
 * limits in static fields. Start applies the team colours and a speed derived from the team's
 * defence. Each FixedUpdate samples the racket force into forceCurrent and steps the racket. Each
 * Update keeps the aim arrow above the racket and, outside the tutorial, feeds joystick aim and
 * fire into the racket while canBeat is true. Hitting stays locked until init's half-second Invoke
 * unlocks it, and stop locks it again. beforeCollisionBall must precede collisionBall, because it
 * sets the refForce used for slow motion and vibration.
 */
using UnityEngine;

public class Player : MonoBehaviour {// Manages user actions with their racket and decides to beat/throw the ball
	
	/// <summary>
	/// Static and shared: lastForce and refForce are set in beforeCollisionBall and read by
	/// collisionBall and vibrate.
	/// </summary>
	public static float lastForce, forceMax, forceMin, refForce;
	public static bool isTutorial = false;

	public static float forceCurrent;
	public Cam camera;
	public GameObject controlGame;
	public GameObject ball;
	public GameObject boundSideTable;
	public Racket racket;
	public Transform inicial_point_racket;
	public JoystickAndroid joystick;
	public GameObject arrow;
	private Transform xTransformArrow;
	private Transform xTransform;
	private float arrowHeight = 0.2f;
	private bool isScene_Glow;
	private bool canBeat = false;
	AndroidJavaObject vibrator;

	/* ########## SYSTEM ########## */

	// Use this for initialization
	private void Awake()
	{
		createVibrate ();
		racket = new Racket(this.gameObject, this.ball, this.boundSideTable, this.inicial_point_racket, Global.side_right);
		racket.setGame (controlGame);
		forceMax = racket.getForceMax ();
		forceMin = racket.getForceMin ();
	}

	private void createVibrate(){
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			// The activity hands out Android's vibrator service, which has the vibrate method.
			vibrator = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity").Call<AndroidJavaObject> ("getSystemService", "vibrator");
		}
	}
	
	// Use this for initialization
	private void Start()
	{
		setCanBeat (false);
		// In Scene04 the handle and base are also tinted; elsewhere only the rubbers are, at 0.8
		// alpha.
		isScene_Glow = Application.loadedLevelName.Equals("Scene04");
		setDefence(Game.getPlayerTeam().Defesa);
		configureRacket();
		this.xTransform = this.gameObject.transform;
		this.xTransformArrow = arrow.transform;
	}
	
	public void configureRacket() 
	{
		Material material;
		material = this.transform.Find("rubber_back").gameObject.renderer.material;
		material.color = Game.getPlayerTeam().color;

		material = this.transform.Find("rubber_front").gameObject.renderer.material;
		material.color = Game.getPlayerTeam().color;

		if(isScene_Glow){
			material = this.transform.Find("handle").gameObject.renderer.material;
			material.color = Game.getPlayerTeam().color;
			material = this.transform.Find("base").gameObject.renderer.material;
			material.color = Game.getPlayerTeam().color;
		}else{
			material = this.transform.Find("rubber_back").gameObject.renderer.material;
			material.color = Game.getPlayerTeam().color;
			material.color = new Color(material.color.r, material.color.g, material.color.b, 0.8f);
			
			material = this.transform.Find("rubber_front").gameObject.renderer.material;
			material.color = Game.getPlayerTeam().color;
			material.color = new Color(material.color.r, material.color.g, material.color.b, 0.8f);
		}
	}

	public void init() 
	{
		this.racket.init ();
		// The string must match the method name; hitting stays disabled for the first 0.5 seconds.
		Invoke("UnlokRacket", .5f);
	}
	
	void FixedUpdate () 
	{
		if(racket != null)
		{
			forceCurrent = this.racket.getForce ();
			this.racket.update ();
		}
	}
	
	void Update () 
	{
		setPositionArrow ();
		if(!Player.isTutorial)
			commandsTouch();
	}

	private void commandsTouch() 
	{
		if(this.canBeat)
		{
			racket.toAim (Global.joystick.direction, Global.joystick.spin, Global.joystick.time);
			racket.beat (Global.joystick.isFire);
		}
		else
			Global.joystick.isFire = false;
			
	}

	private void setPositionArrow() 
	{
		this.xTransformArrow.position = this.xTransform.position;
		this.xTransformArrow.position += Vector3.up * arrowHeight;
	}

	public void collisionBall()
	{
		racket.collisionBall ();
		// Slow motion triggers above 85% of maximum force, for example at a ratio of 0.9.
		if(refForce > 0.85f)
			camera.SlowMotion ();
		if(Config.vibrate == 1)
			if (Application.platform == RuntimePlatform.Android) {
				vibrate ();
			}
	}

	public void beforeCollisionBall()
	{
		lastForce = racket.getForce ();
		refForce = lastForce / racket.getForceMax ();
	}

	private void vibrate() {
		float timeVibrate = refForce;
		timeVibrate *= 30;
		// The duration is in milliseconds: refForce 0.5 gives 15, 0.2 gives 6 raised to 10, and
		// anything at or above 1 is capped at 30.
		timeVibrate = Mathf.Clamp((int)timeVibrate, 10, 30);
		vibrator.Call ("vibrate", (long) timeVibrate);
	}

	public void hitTable()
	{
		this.racket.OnKickedInSide ();
	}

	public void hitTableBoth()
	{
		this.camera.pass2SlowMotion();
	}
	
	public void setService(bool aValue)
	{
		this.racket.setService(aValue);
	}
	
	public void stop() 
	{
		setCanBeat(false);
		this.racket.stop ();
	}
	
	public void setDefence(int aDefense) 
	{
		float speedRange = this.racket.getSpeedMax () - this.racket.getSpeedMin ();
		// The defence plus 2, capped at 10, selects a fraction of the speed range: defence 5 gives
		// min plus 70% of the range, and defence 8 or more gives full speed.
		aDefense = aDefense  + 2;
		if(aDefense > 10)
			aDefense = 10;
		this.racket.setSpeed (this.racket.getSpeedMin () + (speedRange * aDefense / 10));
	}
	
	public void setCanBeat(bool aValue) 
	{
		this.canBeat = aValue;
	}

	public bool getCanBeat() 
	{
		return canBeat;
	}

	private void UnlokRacket() 
	{
		setCanBeat (true);
	}
	
	private void habilitaVibrador() 
	{
		iPhoneUtils.Vibrate ();
	}
}
