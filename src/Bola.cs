/*
 * Controls the table-tennis ball: it applies racket spin as physics impulses, reports every
 * contact to ControlGame, plays hit sounds, spawns particle effects and keeps the ball from
 * sinking below the table top. A racket trigger runs through OnTriggerEnter, which calls the
 * racket's beforeCollisionBall hook, filters repeated hits, sends the hit on through OnCollision,
 * and then calls collisionBall. directionSpinRacket starts a two-second spin window, and
 * FixedUpdate pushes the ball during it. setControlGame must be called before the first contact,
 * and Awake must build the table bounds before Update tests them.
 */
using UnityEngine;

/// <summary>
/// Main game class. 
/// This class is responsible for all control ball.
/// The class considers that the floor is the same level of the table. 
/// The ground does not move vertically.
/// This class is in conjunction with the class (classes) Racket.
/// Fica atento na camada de colisao do jogo! (Colisions Matrix)
/// </summary>



public class Bola : MonoBehaviour {
	
	public AudioClip[] audios;
	public GameObject shadow;
	public Vector3 directionSpin;
	public Vector3 bufferSpin;
	private string lastObjectCollision = string.Empty;
	/// <summary>
	/// Only racket triggers record a time and tag, so only repeated hits from the same racket
	/// inside this window are dropped.
	/// </summary>
	private float toleranceTimeCollision = 0.15f; // hit only
	
	public GameObject racket_R;
	public GameObject racket_L;
	Player RacketObject_R;		// Script - racket R
	Cpu RacketObject_L;
	ControlGame controlGame;
	
	private bool isEffectOn = false;
	private bool isSpinTableEffect = false;
	private float lastTimeCollision = 0f;
	
	private Transform xTransformShadow;
	private Transform xTransformBall;
	private	Rigidbody xRigidbody; // Ball
	private Vector3 currentSpin = Vector3.zero;
	
	// Effects
	public GameObject effect_trail;
	public GameObject effect_beat;
	public GameObject effect_floor;
	public GameObject effect_table;
	
	// Configures
	private bool isScene_Glow = false;
	
	
	// Serving Ball
	private bool isServing = false;
	private float timeInitSpin;
	
	
	// Table points
	public GameObject table_L;
	public GameObject table_R;
	/// <summary>
	/// Table corners on the floor plane, with world x in .x and world z in .y; indices 0 and 1 lie
	/// on the left table's minimum-z edge, 2 and 3 on the right table's maximum-z edge.
	/// </summary>
	private Vector2[] table_points;
	/// <summary>
	/// Height of the top face, taken from the left table only and used for both halves.
	/// </summary>
	private float table_point_y;
	
	
	
	
	/// Awake is called when the script instance is being loaded.
	/// Do it one time.
	void Awake () {
		// A sleep threshold of zero means the physics engine does not put a slow ball to sleep
		// because of its low linear speed.
		rigidbody.sleepVelocity = 0;
		
		xTransformShadow = shadow.transform;
		xTransformBall = gameObject.transform;
		xRigidbody = gameObject.rigidbody;
		RacketObject_R  = racket_R.GetComponent("Player") as Player;
		RacketObject_L = racket_L.GetComponent("Cpu") as Cpu;
		
		isScene_Glow = Application.loadedLevelName.Equals("Scene04");
		setIsServing(false);
		
		// This has to run before the first Update, because TestBallTable reads table_points on
		// every frame.
		configureLimitTable();
	}
	
	/// Init this class for start a new game
	public void init() {	
		// A zero time tells isValidCollision that no earlier hit exists, so the next racket hit is
		// accepted whatever its tag.
		lastTimeCollision = 0;
		setLastObjectCollision(string.Empty);
		setDirectionSpin(Vector3.zero);
		setBufferSpin(Vector3.zero);
		xRigidbody.velocity = Vector3.zero;
		setTimeInitSpin(0f);
		turnOffEffect();
		setCurrentSpin(Vector3.zero);
	}
	
	void Update () {
		TestBallTable();
	}
	
	/// Function called at fixed intervals for update physics
	void FixedUpdate() {
		if (isServing) {
			// While serving, vertical speed is held within ±2.8 on each physics step; for example,
			// -4 becomes -2.8, and x and z are left as they are.
			xRigidbody.velocity = new Vector3(xRigidbody.velocity.x, Mathf.Clamp(xRigidbody.velocity.y, -2.8f, 2.8f), xRigidbody.velocity.z);
		}
		
		xTransformShadow.position = xTransformBall.position;
		if (isEffectOn) {
			// With directionSpin (1, 0.5, 0) and a 0.02 s step, the impulse is (0.002, 0.001, 0);
			// z spin is never applied.
			Vector3 currentEffect = new Vector3(directionSpin.x * Time.deltaTime * .1f, directionSpin.y * Time.deltaTime * .1f, 0);
			xRigidbody.AddForce(currentEffect, ForceMode.Impulse);
			DecCurrentSpin();
		}
	}
	
	
	/// Seta instaciacao - chamar do padre!
	public void setControlGame(ControlGame aValue) {
		controlGame = aValue;
	}
	
	
	/// Move the ball to a given direction
	public void directionSpinRacket(Vector3 aDirectionSpin) {
		// A zero argument keeps the previous direction, yet bufferSpin and currentSpin still
		// become zero and the two-second timer restarts.
		if (aDirectionSpin != Vector3.zero) {
			setDirectionSpin(aDirectionSpin);
		}

		setIsEffectOn(true);
		bufferSpin = aDirectionSpin;
		setTimeInitSpin(Time.time);
		
		setCurrentSpin(aDirectionSpin);
	}
	
	/// Occurs when an impact at the table
	void OnCollisionEnter(Collision collision)  {
		// The tag "Table" is ignored completely; only the halves tagged Table_R and Table_L are
		// reported.
		if (collision.gameObject.CompareTag("Table")) {
			return;
		}
		
		// Contacts that are not triggers (table, net, floor) are reported without recording a time
		// or tag, so they leave the racket debounce untouched.
		OnCollision(collision.gameObject.tag, false);
		
		if (collision.gameObject.CompareTag("Table_R") || collision.gameObject.CompareTag("Table_L")) {
			
			int side = Global.side_left;
			if (collision.gameObject.CompareTag("Table_R")) {
				side = Global.side_right;
			}
				
			controlGame.collisionBalltable(side);
			if (isEffectOn) {
				isSpinTableEffect = true;
			}
		}
	}
	
	
	void OnTriggerExit(Collider other) {
		if (other.gameObject.CompareTag("Racket_R")) {
			
		}
		else if (other.gameObject.CompareTag("Racket_L")) {
			
		}
	}
	
	
	
	/// Ocorre sempre que a bola passa pelo plano de colisao da raquete.
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.CompareTag("Racket_R") || other.gameObject.CompareTag("Racket_L")) {
			
			
			int side = Global.side_left;
			if (other.gameObject.CompareTag("Racket_R")) {
				side = Global.side_right;
			}
			
			if (side == Global.side_right) {
				RacketObject_R.beforeCollisionBall();
			}
			else {
				RacketObject_L.beforeCollisionBall();
			}
			
			// Any racket contact ends the vertical clamp used while serving.
			setIsServing(false);
			// A rejected hit skips ControlGame and the sound, but the racket's collisionBall hook
			// and the trail effect still run.
			bool isValid = isValidCollision(other.gameObject.tag);
			if (isValid) {
				OnCollision(other.gameObject.tag, true);
			}
			
			if (side == Global.side_right) {
				RacketObject_R.collisionBall();	
			}
			else {
				RacketObject_L.collisionBall();	
			}
			
			if (Config.showEffectSpin) {
				BeatEffect(side);
			}
		}
	}
	
	/// Retorna se o recente evento de hit da colisao é valido
	/// Casos como duas colisoes seguidas na mesma raquete devem ser ignorados.
	private bool isValidCollision(string aTag) {
		// Example: Racket_R at 10.00 s and again at 10.10 s gives a rejection; at 10.20 s it is
		// accepted; Racket_L at 10.05 s is accepted because the tag differs.
		if ((Mathf.Approximately(lastTimeCollision, 0f) == false) &&
			aTag.Equals(lastObjectCollision) &&
			(Time.time - lastTimeCollision) < toleranceTimeCollision
		) {
			return false;	
		}
		
		return true;
	}
	
	private void setLastTimeCollision() {
		lastTimeCollision = Time.time;
	}
	
	private void setLastObjectCollision(string aTag) {
		lastObjectCollision = aTag;
	}
	
	private void setDirectionSpin(Vector3 aDirectionSpin) {
		directionSpin = aDirectionSpin;
	}
	
	private void OnCollision(string aTag, bool aIsTrigger) {
		if (aIsTrigger) {
			setLastTimeCollision();
			setLastObjectCollision(aTag);
		}
		
		// ControlGame is told first, then the sound plays, then the floor effect runs.
		controlGame.Collisions(getTypeCol(aTag));
		playSounds(aTag);
		floorEffect(aTag);
	}
	
	private void playSounds(string aTag) {
		if (aTag.Equals("Table_R") || aTag.Equals("Table_L")) {
			audio.PlayOneShot(audios[0]);
		}
		else if(aTag.Equals("Racket_R")) {
			// Hit strength sets volume and pitch; refForce 0.9 gives volume (0.4)*2.5 = 1.0 and
			// pitch 1.08, and refForce 0.5 or less gives volume 0.3 and pitch 1.
			float refForce = Player.lastForce / Player.forceMax;
			audio.volume = Mathf.Clamp((refForce - 0.5f) * 2.5f, 0.3f, 2.5f);
			audio.pitch = Mathf.Clamp(refForce * 1.2f, 1f, 1.2f);
			audio.PlayOneShot(audios[1]);
		}
		else if(aTag.Equals("Racket_L")) {
			float refForce = Cpu.lastForce / Cpu.forceMax;
			audio.volume = Mathf.Clamp((refForce - 0.5f) * 2f, 0.3f, 2f);
			audio.pitch = Mathf.Clamp(refForce * 1.2f, 1f, 1.2f);
			audio.PlayOneShot(audios[1]);
		}
		else { //Net
			audio.volume = 0.2f;
			audio.pitch = 1.0f;
			audio.PlayOneShot(audios[2]);
		}
	}
	
	private void setIsEffectOn(bool aSetIsEffectOn) {
		// Passing false never switches spin off; when spin is already on, it only re-arms the
		// timer.
		if ((isEffectOn == false) && aSetIsEffectOn) {
			isEffectOn = true;
		}
		
		if (isEffectOn) {
			// Each call restarts the two seconds, so an older timer cannot end spin that a later
			// hit started.
			CancelInvoke("turnOffEffect");
			Invoke("turnOffEffect", 2f);
		}
	}
	
	public void turnONeffect() {
		isEffectOn = true;
	}
	
	private void turnOffEffect() {
		// currentSpin is not cleared here, and DecCurrentSpin runs only while the effect is on, so
		// getCurrentSpin keeps its last decayed value until the next racket spin or init.
		isEffectOn = false;
		setDirectionSpin(Vector3.zero);
		isSpinTableEffect = false;
	}
	
	
	private Global.TypeCollision getTypeCol(string aTag) {
		if (aTag.Equals("Table_L")) {
			return Global.TypeCollision.tcTable_L;
		}
		else if(aTag.Equals("Table_R")) {
			return Global.TypeCollision.tcTable_R;
		}
		else if(aTag.Equals("Racket_R")) {
			return Global.TypeCollision.tcRacket_R;
		}
		else if(aTag.Equals("Racket_L")) {
			return Global.TypeCollision.tcRacket_L;
		}
		else if(aTag.Equals("Net")) {
			return Global.TypeCollision.tcNet;
		}

		// Tags such as "floor" fall through to tcUnknow.
		return Global.TypeCollision.tcUnknow;
	}
	
	private void floorEffect(string aTag) {
		if (isScene_Glow && aTag.Equals("floor")) {
			Instantiate(effect_floor, xTransformBall.position, xTransformBall.rotation);
		}
	}
	
	private void BeatEffect(int aSide) {
		
		// The trail appears only when one spin component is larger than 0.4 in magnitude.
		if ((Mathf.Abs(directionSpin.x) > 0.4f) || (Mathf.Abs(directionSpin.y) > 0.4f)) 
		{
			if (isScene_Glow) {
				// Opposite components cancel: (0.6, -0.6) passes the check but gives power 0 and
				// so zero emission.
				float power = Mathf.Abs(directionSpin.x + directionSpin.y) * .5f;
				GameObject myEffect = (GameObject)Instantiate(effect_trail);
					Transform effectBallTrail = myEffect.transform.Find("effect_ball_trail");
					effectBallTrail.particleEmitter.minEmission = 300 * power;
					effectBallTrail.particleEmitter.maxEmission = 400 * power;
				
				// Parenting the trail to the ball at local origin makes it travel with the ball.
				myEffect.transform.parent = transform;
				myEffect.transform.localPosition = Vector3.zero;				
			}
			else {
				float dirX = Mathf.Abs(directionSpin.x);
				// Vertical spin counts double; for (0.3, 0.5), dirY is 1.0, which beats 0.3, so
				// emission is 1000.
				float dirY = Mathf.Abs(directionSpin.y) * 2;
				
				if (dirY > dirX) {
					dirX = dirY;
				}
				
				GameObject effectTrail = (GameObject)Instantiate(effect_trail);
					Transform effectBallTrail = effectTrail.transform.Find("effect_ball_trail");
					effectBallTrail.particleEmitter.minEmission = 1000 * dirX;
					effectBallTrail.particleEmitter.maxEmission = effectBallTrail.particleEmitter.minEmission;
				effectTrail.transform.parent = transform;
				effectTrail.transform.localPosition = Vector3.zero;
			}
		}
		
		
		// The burst is only for the right racket; its size is refForce/10 clamped to [0.005,
		// 0.02], so 0.9 gives 0.09, clamped to 0.02.
		if (Player.refForce > 0.85f && aSide == Global.side_right) {
			GameObject beat = (GameObject) Instantiate(effect_beat, xTransformBall.position, xTransformBall.rotation);
			float hammer = Mathf.Clamp((Player.refForce / 10), .005f, .02f);
			beat.particleEmitter.minSize = hammer;
			beat.particleEmitter.maxSize = hammer;
		}
	}
	
    /// Efetla que ocorre quando a bola bate na mesa
	public void ballHitTable() {
		
		// Cam.pass2SlowMotion reaches this method through SendMessage.
		if (Config.showEffectSpin && effect_table != null) {
			GameObject effectTable = (GameObject) Instantiate(effect_table, xTransformBall.position, xTransformBall.rotation);
			effectTable.particleEmitter.emit = true;
		}
	}
	
	
	/// Seta se a bola é o saque!
	public void setIsServing(bool aValue) {
		isServing = aValue;
	}
	
	
	public Vector3 getBufferSpin() {
		return bufferSpin;
	}
	
	private void setBufferSpin(Vector3 aValue) {
		bufferSpin = aValue;
	}
	
	
	private void setCurrentSpin(Vector3 aValue) {
		currentSpin = aValue;
	}
	
	public Vector3 getCurrentSpin() {
		return currentSpin;
	}
	
	private void setTimeInitSpin(float aValue) {
		timeInitSpin = aValue;	
	}
	
	private void DecCurrentSpin() {
		// Using deltaTime as the lerp factor removes that fraction on each step; with 0.02, 98% of
		// the spin remains, which gives a roughly exponential decay.
		setCurrentSpin(Vector3.Lerp(currentSpin, Vector3.zero, Time.deltaTime));
	}
	
	
	
	private void configureLimitTable() {
		table_points = new Vector2[4];

		
		Bounds bL = table_L.collider.bounds;
		Bounds bR = table_R.collider.bounds;
		
		table_point_y = bL.center.y + bL.extents.y;
		
		// The x limits come from the left table only, while z runs from the left table's minimum
		// edge to the right table's maximum edge.
		table_points[0].x = bL.center.x + bL.extents.x;
		table_points[0].y = bL.center.z - bL.extents.z;
		
		table_points[1].x = bL.center.x - bL.extents.x;
		table_points[1].y = bL.center.z - bL.extents.z;
		
		
		table_points[2].x = bR.center.x + bR.extents.x;
		table_points[2].y = bR.center.z + bR.extents.z;
		
		table_points[3].x = bR.center.x - bR.extents.x;
		table_points[3].y = bR.center.z + bR.extents.z;
	}
	
	private void TestBallTable() {
		// Only points 0 and 1 (x) and 0 and 2 (z) bound the test; a ball inside this area and
		// below the top face is lifted.
		if ((table_points[0].x > xTransformBall.position.x) && 
		    (table_points[1].x < xTransformBall.position.x) &&
		    (table_points[0].y < xTransformBall.position.z) &&
		    (table_points[2].y > xTransformBall.position.z) &&
		    (table_point_y > xTransformBall.position.y)	
			) 
		{
			// The ball is moved to 1 cm above the surface, keeping its x, z and velocity.
			xRigidbody.position = new Vector3(xTransformBall.position.x, 
				                                 table_point_y + 0.01f, 
				                                 xTransformBall.position.z);
		}
		
	}

}
