using UnityEngine;

/// <summary>
/// The opponent's racket, as Player is the user's: it builds its Racket on the left side and
/// plays by itself. It serves when the ball is in its hand, and when the ball bounces on its half
/// it aims, sets its force from its team's ratings and the difficulty, and beats once the ball is
/// within reach.
/// </summary>
public class Cpu : MonoBehaviour {

	/// <summary>Force of the last hit and the racket's maximum, read by the ball's sounds.</summary>
	public static float lastForce, forceMax;

	public GameObject controlGame;
	public GameObject ball;
	public GameObject boundSideTable;
	public Transform inicial_point_racket;
	public Racket racket;

	private Transform xTransformBall;
	private bool canBeat = false;
	private bool ballInSide = false;
	private int stepService = 0;
	private float timeService = 0;
	private float reach = 0.35f;

	private void Awake() {
		racket = new Racket( gameObject, ball, boundSideTable, inicial_point_racket, Global.side_left );
		racket.setGame( controlGame );
		// Force comes only from setForce, never from holding the beat.
		racket.setControlForce( true );
		forceMax = racket.getForceMax();
		xTransformBall = ball.transform;
	}

	private void Start() {
		// Better defence and a harder level move the racket faster.
		float rating = Mathf.Clamp( Game.getCpuTeam().Defesa + Config.difficulty * 2, 0, 14 ) / 14f;
		racket.setSpeed( racket.getSpeedMin() + ( racket.getSpeedMax() - racket.getSpeedMin() ) * rating );
	}

	public void init() {
		racket.init();
		stepService = 0;
		ballInSide = false;
		Invoke( "unlockRacket", .5f );
	}

	private void unlockRacket() {
		canBeat = true;
	}

	private void FixedUpdate() {
		racket.update();
	}

	private void Update() {
		if( !canBeat || ControlGame.periodGame != ControlGame.PeriodGame.pg_play ){
			return;
		}
		if( racket.getIsServing() && !racket.getIsServed() ){
			serve();
		}else{
			racket.beat( ballInSide && Vector3.Distance( xTransformBall.position, racket.position() ) < reach );
		}
	}

	/// <summary>A second after the point starts it tosses the ball, then presses again to swing.</summary>
	private void serve() {
		if( stepService == 0 ){
			timeService = Time.time;
			toAim();
			stepService = 1;
		}else if( stepService == 1 && Time.time > timeService + 1f ){
			racket.beat( true );
			stepService = 2;
		}else if( stepService == 2 ){
			// Releasing ends the toss; the next press swings.
			racket.beat( false );
			stepService = 3;
		}else if( stepService == 3 ){
			// Held from now on: the racket swings as soon as the toss window is over.
			racket.beat( true );
		}
	}

	/// <summary>Direction, spin and force of the next hit: stronger teams and harder levels hit harder and closer to the lines, weaker ones miss more.</summary>
	private void toAim() {
		Team team = Game.getCpuTeam();
		float error = ( 11 - team.Ataque ) * 0.03f * ( 3 - Config.difficulty );
		racket.toAim( Random.Range( -0.25f, 0.25f ) + Random.Range( -error, error ), Random.Range( -0.3f, 0.3f ) * Config.difficulty, 1f );
		float power = ( team.Forca + Config.difficulty * 2 ) / 14f;
		racket.setForce( racket.getForceMin() + ( racket.getForceMax() - racket.getForceMin() ) * ( 0.3f + 0.2f * power ) * Random.Range( 0.9f, 1.1f ) );
	}

	public void hitTable() {
		racket.OnKickedInSide();
		// The bounce of its own serve is not a ball to return.
		if( !racket.getIsServing() ){
			ballInSide = true;
			toAim();
		}
	}

	public void setService( bool aValue ) {
		racket.setService( aValue );
	}

	public void stop() {
		canBeat = false;
		racket.stop();
	}

	public void beforeCollisionBall() {
		lastForce = racket.getForce();
	}

	public void collisionBall() {
		racket.collisionBall();
		ballInSide = false;
	}
}
