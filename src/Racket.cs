/*
 * Drives one player's racket each frame: update runs checkEvents, which decides whether to chase
 * the ball on this half, then followBall, which moves toward the ball or back to rest, then
 * moveRacketBeat, which swings forward or back. beat and toAim supply the charged force and aim
 * that collisionBall turns into a velocity change and spin on the ball. During a serve the ball is
 * parented to the racket until a beat releases it, and ControlGame, set through setGame first, is
 * told when the serve is struck and when it ends.
 */
using UnityEngine;

public class Racket
{
	/// <summary>
	/// Used as a signed multiplier for directions and angles, and compared with Global.side_left
	/// and Global.side_right.
	/// </summary>
	private int side = -1;
	private GameObject racket, ball;
	private Transform inicial_point, inicial_point_racket;
	private Vector3 midle_point_table;
	private float speedForce = 8;
	private Transform xTransform;
	private Bola ballObject;
	public Vector3 velocityBallKicked = new Vector3(0,0,0);
	private ControlGame controlGameObject;
	private Vector3 targetPosition;
	private Vector3 Net;

	//############################ forceBeat - Intensity to beat
	private float forceBeatCurrent;
	/// <summary>
	/// Bounds of the charged hit force. setForce clamps to them and incForce eases toward them.
	/// </summary>
	private float forceBeatMin = 1.8f, forceBeatMax = 7.5f;
	//############################
	
	private Vector3 directionBeat;
	private Vector3 directionSpin;
	private bool isBeating = false, isBackBeat = false;
	private bool timeOutBeat = false;
	private float lastBeatTime = 0;
	private float speed = 1;
	private bool isStartedService = false;
	private bool isBeatServe = false;
	private bool isServed = false;
	private bool isFollowing = false;
	private bool kickedInSide = false;
	private bool ballIsInSide = false;
	private bool racketHitBall = false;
	private bool isServing = true;
	private bool canMove = true;
	/// <summary>
	/// Seconds after a serve starts during which the racket only swings back and contact with the
	/// ball is ignored.
	/// </summary>
	private float timeWaitService = 0.3f;
	
	private Vector3 posBallTouchSide;
	private Vector3 targetRacket;
	private bool isCalculatedTarget;
	/// <summary>
	/// Overwritten in the constructor according to difficulty; its squared length scales spin
	/// damping in collisionBall.
	/// </summary>
	private Vector3 spinMax = new Vector3(6, 4, 0);
	private float speedMove = 2;
	private float speedMoveBeat = 3.5f;
	private const float speedMax = 4.5f, speedMin = 1;
	private float speedRotation = 25f;	
	/// <summary>
	/// Seconds a beat may be held before it times out into a back swing.
	/// </summary>
	private float termBeat = 1;
	
	private bool controlForce = false;
	
	private Quaternion rotationOLD;
	
	private Transform xTransformBall;
	private Rigidbody xRigidbodyBall;
	private Rigidbody xRigidbody;
	private GameObject game;
	
	/// <summary>
	/// Holds the minimum and maximum z of the side bound, in x and y respectively.
	/// </summary>
	private Vector2 sizeTableZ;
	private float timeStartedService = 0;
	
	private float spinMaxMag;
	private float forceHintBall = 0;
	
	public Racket( GameObject aRacket, GameObject aBall, GameObject aBoundSideTable, Transform aInicial_point_racket, int aSide)
	{
		// Configura SpinMax de acordo com a dificuldade
		if (Config.difficulty == 0)
		{
			spinMax = new Vector3(4, 2, 0);
		}
		else if (Config.difficulty == 1)
		{
			spinMax = new Vector3(5, 3, 0);
		}
		else
		{
			spinMax = new Vector3(6, 4, 0);
		}

		racket = aRacket;
		xTransform = aRacket.transform;
		xRigidbody = aRacket.rigidbody;
		inicial_point_racket = aInicial_point_racket;
		
		if (aSide == Global.side_right){
			// Picks the bound's edge facing the other half: lowest z for the right side, highest z
			// for the left. checkEvents splits the halves at this z, and Net sits 0.32 above it.
			midle_point_table = new Vector3( aBoundSideTable.collider.bounds.center.x, aBoundSideTable.collider.bounds.center.y, aBoundSideTable.collider.bounds.center.z - aBoundSideTable.collider.bounds.extents.z);
		}else{
			midle_point_table = new Vector3( aBoundSideTable.collider.bounds.center.x, aBoundSideTable.collider.bounds.center.y, aBoundSideTable.collider.bounds.center.z + aBoundSideTable.collider.bounds.extents.z);
		}
		sizeTableZ = new Vector2(aBoundSideTable.collider.bounds.center.z - aBoundSideTable.collider.bounds.extents.z, aBoundSideTable.collider.bounds.center.z + aBoundSideTable.collider.bounds.extents.z);
		//###################
		
		Net = new Vector3( midle_point_table.x, midle_point_table.y+0.32f, midle_point_table.z);
		
		ball = aBall;
		ballObject = ball.GetComponent("Bola") as Bola;
		xTransformBall = aBall.transform;
		xRigidbodyBall = aBall.rigidbody;
		
		side = aSide;
		
		inicial_point = xTransform.Find("inicial_point");
		
		setControlForce(false);
		// Rest roll of 75 degrees, signed by side, saved as rotationOLD so that init and back
		// swings return to it.
		xTransform.rotation = Quaternion.Euler(new Vector3(xTransform.eulerAngles.x, xTransform.eulerAngles.y, 75*(side)));
		setRotationOLD( xTransform.rotation );
		
		configureSpeedForce();

		// Squared length of the difficulty's spinMax: 4²+2² = 20 at difficulty 0, 34 at difficulty
		// 1 and 52 otherwise.
		spinMaxMag = spinMax.sqrMagnitude;
	}
	
	private void configureSpeedForce()
	{
		// Replaces the field's initial 8; incForce uses this value as its easing rate.
		speedForce = 3f;
	}
	
	public void setGame(GameObject aGame)
	{
		game = aGame;
		controlGameObject = game.GetComponent("ControlGame") as ControlGame;
	}
	
	public void init()
	{
		// isServing starts true, so the first init leaves serving and calls
		// controlGameObject.exitService; setGame must have run before it.
		setService(false);
		setCanMove(true);
		xTransform.position = inicial_point_racket.position;
		xTransform.rotation = rotationOLD;
		setIsServed(false);
		setIsFollowing(false);
		setKickedInSide(false);
		setBallIsInSide(false);
		setLastBeatTime(0);
		setPosBallTouchSide(Vector3.zero);
		setVelocityBallKicked(Vector3.zero);
		setTargetRacket(Vector3.zero);
		setForceBeatCurrent(forceBeatMin);
		setRacketHitBall( false );
		setDirectionSpin( Vector3.zero );
		setIsBackBeat( false );
		
		timeStartedService = 0;
	}
	
	public void update()
	{
		// Events run first, so the following flag set here drives followBall and moveRacketBeat in
		// the same frame.
		checkEvents();
		
		followBall();
		
		moveRacketBeat();
	}

	//###################################################################################
	//## 																		       ##
	//## @Test: Efetua o movimento 											       ##
	//## @aDirection: Direção 												  	 	   ##
	//## @aDirectionSpin: Direção do Spin							 	 	           ##
	//## @aTime: Força												 	 	           ##
	//## 																		       ##
	//###################################################################################
	public void toAim( float aDirection, float aDirectionSpin, float aTime)
	{
		float direction = 0f;
		if (isServing) {
			// Aim is scaled by 1.8 while serving and by 3 in a rally: aDirection 0.5 with aTime 2
			// gives 1.8 or 3.
			direction = 1.8f * aDirection * aTime;
		} else {
			direction = 3f * aDirection * aTime;
		}
		setDirectionBeat(new Vector3(direction, 0.0f, 0.0f));
		// Raw inputs are kept for calculateSpin: x is the aim, y the spin and z the time.
		setDirectionSpin(new Vector3(aDirection, aDirectionSpin, aTime));
	}
	
	//###################################################################################
	//## 																		       ##
	//## @Test: Efetua o movimento rebatida de forma coordenada durante o teste       ##
	//## @aDirection: Direção 												  	 	   ##
	//## @aDirectionSpin: Direção do Spin							 	 	           ##
	//## @aTime: Força												 	 	           ##
	//## 																		       ##
	//###################################################################################
	public void toAim( Vector3 aDirection, float aSpin, float aTime)
	{
		setDirectionBeat( aDirection );
		// Spin x is the aim scaled into [-1, 1]: an aim x of 4.5 gives 1.5, which is clamped to 1.
		setDirectionSpin( new Vector3( Mathf.Clamp( aDirection.x/3f, -1f, 1f ), aSpin, aTime));
	}
	
	//###############################
	//#### STOP PLAYER
	public void stop(){
		setCanMove(false);
	}
	
	private void service()
	{
		if (isServing)
		{
			// Releases the ball held by startGame and timestamps the start of the serve wait.
			xRigidbodyBall.useGravity = true;
			xTransformBall.parent = null;
			
			xRigidbodyBall.WakeUp();
			
			setIsStartedService(true);
			
			timeStartedService = Time.time;
		}
	}
	
	private bool DoCanService(){
		// True only within timeWaitService seconds after the serve started, which is the window
		// when swings and contacts are held back.
		return isStartedService && (timeStartedService + timeWaitService) > Time.time;
	}
	
	private void moveRacketBeat()
	{	
		// Verifica se esta se sacando...
		if (isServing)
		{
			// Until a beat starts the serve, and during the serve wait, the racket only swings
			// back.
			if (!isStartedService)
			{
				backBeatMoviment();
				return;
			}
			else
			{
				if (DoCanService())
				{
					backBeatMoviment();
					return;
				}
			}
		}
		
		// Swings forward only while the beat is held, has not timed out into a back beat, the ball
		// is not yet hit and movement is allowed.
		if (isBeating && !isBackBeat && !racketHitBall && canMove)
		{	
			beatMovement();
		}
		else
		{
			backBeatMoviment();
		}
	}
	
	private void beatMovement()
	{	
		Vector3 positionTargetRacket = xTransformBall.position;
		Vector3 racketPosition = xRigidbody.position;
		Vector3 newRacketPostion = racketPosition;
		
		if (!racketHitBall)
		{
			if (isFollowing || isServing)
			{
				float pX = 0.3f;

				// Depth follows the ball only once the racket is more than 0.3 past the table edge
				// on its own side; otherwise z stays put.
				if (Global.side_left == side){
					if (newRacketPostion.z < (midle_point_table.z - pX)){
						newRacketPostion[2] = positionTargetRacket.z;
					}
				}else{
					if (newRacketPostion.z > (midle_point_table.z + pX)){
						newRacketPostion[2] = positionTargetRacket.z;
					}
				}
				
				// Height chases where the ball will be 0.05 s ahead.
				translatePositionY( racketPosition, futureBallY(0.05f, positionTargetRacket, xRigidbodyBall.velocity));// Move Y rotation
				// The Lerps below start from these, so they keep the height just moved to.
				racketPosition[1] = newRacketPostion[1] = xRigidbody.position.y;
				
				// On the right side, yaw comes from the joystick (±20 degrees) and is skipped
				// while serving. On the left side, yaw tilts by pSide.
				float pSide = racketRotationSide();
				
				// Move Y_axis RotateY_Axis
				if (side == Global.side_right){
					if (!isServing){
						rotate( new Vector3( -5 * pSide, rotationOLD.eulerAngles.y + 20.0f * Global.joystick.direction,  xRigidbody.rotation.eulerAngles.z)); // right-side
					}
				}else{
					rotate( new Vector3( -5 * pSide, rotationOLD.eulerAngles.y + (side*10.0f) * -pSide ,  xRigidbody.rotation.eulerAngles.z)); // left-side
				}
				
				if (!isServing){
					// Example: deltaTime 0.02 with speedMoveBeat 3.5 covers 7% of the gap per
					// frame, or 10.5% while serving.
					xRigidbody.position = Vector3.Lerp(racketPosition, newRacketPostion, Time.deltaTime * speedMoveBeat);
				}else{
					xRigidbody.position = Vector3.Lerp(racketPosition, newRacketPostion, Time.deltaTime * speedMoveBeat * 1.5f);
				}
			}
		}
	}
	
	//##############################
	//## 														   ##
	//## Retorna para a posição inicial						   ##
	//## 														   ##
	//##############################
	private void backBeatMoviment()
	{	
		//um push da rotation..
		rotate( new Vector3( 0, rotationOLD.eulerAngles.y ,  xRigidbody.rotation.eulerAngles.z));
	}
	
	//################################
	//## 													    	 ##
	//## EVENTS														 ##
	//## 													    	 ##
	//################################
		
	private void OnBeat( bool aFirstTime )
	{
		// Unless setControlForce(true) hands force over to setForce, holding a beat charges it and
		// releasing drains it.
		if (!controlForce)
		{
			incForce(true);
		}
		
		setIsBackBeat(false);
	}

	private void OnBackBeat()
	{
		if (!controlForce)
		{
			incForce(false);
		}
		
		setIsBackBeat(true);
	}	
	
	public void beatTutorial(bool aValue)
	{
		if (aValue)
		{
			OnBeat( false );
		}
		else
		{
			OnBackBeat();
		}
	}
	
	//#############################
	//#### BEAT
	public void beat(bool aIsBeating)
	{
		if (aIsBeating)
		{
			// The press that starts a serve is consumed: isBeatServe blocks any charging until the
			// button is released.
			if ( isServing && !isStartedService ){
				service();
				setIsBeatServe(true);
			}
			
			if (isBeatServe) return;
			
			bool firstTime = (aIsBeating && !isBeating);
			// lastBeatTime marks only the first frame of a press, so the hold timeout counts from
			// there.
			if (firstTime) setLastBeatTime( Time.time );
			
			if (!timeOutBeat){
				setIsBeating(true);
				OnBeat(firstTime);
				// Example: for a press at 5.0 s with termBeat 1, the first frame after 6.0 s sets
				// the timeout, and every later held frame swings back until release.
				checkLastBeatTime();
			}else{
				setIsBeating(false);
				OnBackBeat();
			}
		}
		else
		{
			setIsBeatServe(false);
			// Release clears the timeout and lastBeatTime so the next press starts fresh.
			setTimeOutBeat(false);
			
			setIsBeating(false);
			OnBackBeat();
		}
	}
	
	public void OnKickedInSide()
	{
		// Snapshots where and how fast the ball was when it landed here, which calculate_Z
		// predicts from. The flag stays false while serving because setKickedInSide forces it.
		setKickedInSide(true);
		setPosBallTouchSide(xTransformBall.position);
		setVelocityBallKicked(xRigidbodyBall.velocity);
	}
	
	private void checkLastBeatTime()
	{
		if (Time.time > lastBeatTime + termBeat)
			setTimeOutBeat(true);
	}
		
	//################################
	//## 													    								 ##
	//## Forca no impacto da bola. Aumenta, caso o player     ##
	//## tenha pressionado o mouse.						 	 	  ##
	//## 													    								 ##
	//################################
	public void collisionBall()
	{	
		if (isServing)
		{
			if (!isStartedService){
				return;
			}
			else if (DoCanService())
			{
				return;
			}
		}
		
		// The minimum useful force is 1.8 × 1.15 = 2.07; weaker contact falls through to the soft
		// push below.
		float forceMinRacket = getForceMin()*1.15f;
		
		// So movimenta a bola se encostar na raquete... e se for maior que a força minima..
		if (getForce() >= forceMinRacket)
		{
			float forceTouchBall = 0f;
			
			if (!isServing)
			{
				forceTouchBall = getForce();
			}
			else
			{
				// Serve force is fixed at 40% of the range above the minimum: 1.8 + 0.4 × 5.7 =
				// 4.08.
				forceTouchBall = calculateforceService();
			}
			
			setRacketHitBall( true );
			// Records the charged force, not the serve force, for getForceHintBall.
			setForceHintBall( getForce() );
			setIsFollowing(false);
			
			if (isServing)
			{
				setIsServed( true );
			}
			
			// Zeroing first makes the VelocityChange below set the outgoing velocity outright.
			xRigidbodyBall.velocity = Vector3.zero;
			
			float velocity_y = calculateVelocity_Y();
			float directionHor = side*(-1);
			
			if (!isServing)
			{
				Vector3 currentSpin = ballObject.getCurrentSpin();
				float sqrMagnitudeCurrentSpin = currentSpin.sqrMagnitude;
				float result = sqrMagnitudeCurrentSpin / spinMaxMag;
				
				// Incoming spin damps force by up to 5%: spin squared of 26 against a spinMaxMag
				// of 52 gives 0.5, so a force of 6 drops to 5.85.
				forceTouchBall -= forceTouchBall * result * 0.05f;
			}
			// -----
			
			// INVERT Y_VELOCITY - IS A BACKK BALL!
			if (isServing) velocity_y = -velocity_y;
			
			setDirectionBeat( new Vector3( directionBeat.x, velocity_y, 0 ) );
			
			Vector3 directionBall = calculateSpin();
			// directionHor sends z away from this side. x carries the aim and y the value from
			// calculateVelocity_Y.
			Vector3 forceTrajectory = new Vector3( directionHor * directionBeat.x , directionBeat.y, forceTouchBall * directionHor);
			
			xRigidbodyBall.AddForce( forceTrajectory, ForceMode.VelocityChange);
			ballObject.directionSpinRacket( directionBall );// Spin
		}
		else
		{
			setRacketHitBall( true );
			setIsFollowing(false);
			
			// Soft contact removes 10% of the sideways speed, nudges the ball down and pushes 0.36
			// (1.8 × 0.2) in the outgoing z direction as an impulse.
			xRigidbodyBall.AddForce((xRigidbodyBall.velocity.x*-0.1f), -0.05f, (getForceMin()*(0.2f) *(side*(-1)) ), ForceMode.Impulse);
		}
	}
	
	private float calculateforceService()
	{	
		float percent = getForceMax() - getForceMin();
		
		percent*= 0.4f;
		
		return (percent+(getForceMin()));
	}
	
	private float calculateVelocity_Y()
	{
		// Passes the ball-to-net distance and the current force to Global to get a time, then
		// passes the height gap to the net with that time to get the vertical speed.
		float distanciaBola_Net = Vector3.Distance(Net, xTransformBall.position);
		float forceTime = Global.calculateForceTime_XZ(distanciaBola_Net, getForce() );			
		float velocity_y = Global.calculateForce_Y(Net.y - xTransformBall.position.y, forceTime);
		
		return velocity_y;
	}
	
	//### Cálculo do Spin
	private Vector3 calculateSpin()
	{
		//### Calcula Spin_Y
		
		float maxHeightMin = 0.2f;
		// pior caso
		float spin_up_left = (directionSpin.x*directionSpin.y);// Spin X
		float spin_down = 0;
		
		// para mais proximo de Zero. Subida ou Descida....
		if ((directionSpin.x > -maxHeightMin) && (directionSpin.x < maxHeightMin))
		{
			// Vertical spin applies only to a near-straight aim with |x| under 0.2. Angled shots
			// get only the sideways term x×y.
			spin_down = -directionSpin.y;
		}
		
		if (isServing){
			spin_up_left *= 0.3f;
			spin_down *= 0.5f;
		}
		
		// Spin Z
		float d_z = getForce() / getForceMax();
		
		// z is force over max, from 0.24 at minimum force up to 1. With spinMax (6,4), an aim of
		// 0.1 and spin of 0.8 give x 0.48 and y -3.2.
		Vector3 directionBall = new Vector3( spinMax.x*spin_up_left, spinMax.y*spin_down, d_z);
		
		return directionBall;
	}
	
	public Vector3 position()
	{
		return xRigidbody.position;
	}
	
	public Quaternion rotation()
	{
		return xRigidbody.rotation;
	}
	
	public void setRotationOLD( Quaternion aValue )
	{
		rotationOLD = aValue;
	}
	
	public void setCanMove( bool aCanMove )
	{
		canMove = aCanMove;
	}

	public bool getCanMove()
	{
		return canMove;
	}
	public void setSpeed( float aSpeed )
	{
		speed = aSpeed;
		// Multiplies the current values, so repeated calls compound: calling with 1.5 twice turns
		// speedMove 2 into 4.5.
		speedMove = speedMove * speed;
		speedRotation = speedRotation * speed;
	}
	
	public void setIsFollowing( bool aIsFollowing )
	{
		// Starting to follow runs OnUnFollow, which clears the previous z prediction and kick
		// snapshot; stopping runs OnFollow.
		if ( !aIsFollowing && isFollowing)
		{
			OnFollow();//Antigo Unfollow
			
		}
		else if ( !isFollowing && aIsFollowing )
		{
			OnUnFollow();//Antigo Follow
		}
		
		isFollowing = aIsFollowing;
	}
	
	private void OnFollow()
	{
			
	}
	
	private void OnUnFollow()
	{
		setTargetRacket(Vector3.zero);
		setIsCalculatedTarget(false);
		setKickedInSide(false);
		setVelocityBallKicked(Vector3.zero);
	}
	
	public bool getIsFollowing()
	{
		return isFollowing;
	}
	
	//SE STARTPLAY
	private void startGame()
	{
		xRigidbodyBall.useGravity = false;
		
		xRigidbodyBall.Sleep();
		
		// inicial_point is a child of the racket, so its local position puts the ball at that same
		// spot once the ball is parented.
		xTransformBall.parent = racket.transform;
		xTransformBall.localPosition = inicial_point.localPosition;
	}
	
	public void setService(bool aIsServing)
	{
		// Only the change from serving to not serving reports exitService.
		if (isServing == true && aIsServing == false)
		{
			// Se sacar comunica game...
			controlGameObject.exitService( side );
		}
		
		isServing = aIsServing;
		
		if (!isServing)
		{
			setIsStartedService(false);
			setIsBeatServe(false);
			setIsServed(false);
		}
		
		if (isServing)
		{
			// Every call with true re-attaches the ball to the racket.
			startGame();
		}
	}
	
	public bool getIsServing()
	{
		return isServing;
	}
	
	public bool getIsStartedService()
	{
		return isStartedService;
	}
	
	public bool getIsServed()
	{
		return isServed;
	}
	
	public void setIsStartedService( bool aIsStartedService )
	{
		isStartedService = aIsStartedService;
	}
	
	public void setIsBeatServe(bool aIsBeatServe)
	{
		isBeatServe = aIsBeatServe;
	}
	
	public void setIsServed( bool aIsServed )
	{
		// Reports serviceServed only on the first hit of a serve.
		if (isServed == false && aIsServed == true)
		{
			// Se foi o primeiro servido da vez.....
			controlGameObject.serviceServed();
		}
		
		isServed = aIsServed;
	}
	
	public void setKickedInSide( bool aKicked )
	{
		if (isServing)
		{
			kickedInSide = false;
		}
		else 
		{
			kickedInSide = aKicked;
		}
	}
	
	private void setBallIsInSide( bool aBallIsInSide )
	{
		ballIsInSide = aBallIsInSide;
	}
	
	private void setIsBeating( bool aIsBeating )
	{
		isBeating = aIsBeating;
	}
	
	public bool getIsBeating()
	{
		return isBeating;
	}

	private void setIsBackBeat( bool aValue )
	{
		isBackBeat = aValue;
	}
	
	private void setPosBallTouchSide( Vector3 aPosBallTouchSide )
	{
		posBallTouchSide = aPosBallTouchSide;
	}
	
	private void setTimeOutBeat( bool aTimeOutBeat )
	{
		if (!aTimeOutBeat)
		{ 
			setLastBeatTime(0);
		}
		
		timeOutBeat = aTimeOutBeat;
	}
	
	private void setVelocityBallKicked( Vector3 aVelocityBallKicked )
	{
		velocityBallKicked = aVelocityBallKicked;
	}
	
	private void followBall()
	{
		Vector3 positionBall = xTransformBall.position;
		Vector3 positionRacket = xRigidbody.position;
		
		Vector3 target = positionRacket;
		
		if (isFollowing && canMove )
		{
			// While chasing, x moves toward the ball and a z prediction is made once per follow
			// after a landing. Height tracks the ball within 0.5, and depth moves to the
			// prediction only when not swinging.
			target[0] = followX(positionBall, positionRacket);
			
			if ( kickedInSide && !isCalculatedTarget) calculate_Z(positionRacket);
			
			float distance = Vector3.Distance( positionBall, positionRacket );
			if ( distance < 0.5f ){
				translatePositionY( target, positionBall.y ); // Follow-Y/Z
			}	
			
			if (kickedInSide && isCalculatedTarget && !isBeating)
			{		
				target[2] = followZ(targetRacket);
			}
		}
		else
		{	
			// While resting, the target is the start point, offset 0.5 × side in z during a rally.
			// Depth returns only when not swinging or after the hit.
			Vector3 targetPosition = inicial_point_racket.position;
			
			if (!isServing)
			{
				targetPosition[2] += 0.5f*(side);
			}
			else if (side == Global.side_right)
			{
				targetPosition[2] += 0.03f*(side);
			}
			
			target[1] = followY(targetPosition);
			
			if (!isBeating || racketHitBall)
			{
				target[2] = followZ(targetPosition);
			}
		}

		translatePosition( target );
	}
	
	private float followY( Vector3 aTarget )
	{
		return aTarget.y;
	}
	private float followX( Vector3 aTarget, Vector3 aPositionRacket )
	{
		float newPosition = aPositionRacket.x;
		
		// Se a raquete esta, aproximadamente na posição da bola, seta para a direita..
		float pX = 0.008f;
		// Within 0.008 of the ball's x the racket holds still; otherwise it takes the ball's x and
		// tilts.
		if ((aPositionRacket.x >= (aTarget.x-pX)) && (aPositionRacket.x <= (aTarget.x+pX)))
		{
			return newPosition;
		}
		
		// caso contrario, sai da posição de impacto......
		newPosition = aTarget.x;
		rotateMove();
		
		return newPosition;
	}
	
	private float followZ( Vector3 aTarget )
	{
		return aTarget.z;
	}
	
	private void calculate_Z( Vector3 aPositionRacket )
	{
		float nSegundos = Global.calculateForceTime_XZ(aPositionRacket.z, velocityBallKicked.z );
		
		// The helper's result picks the lookahead: above 1 gives 0.01 s, above 0.5 gives 0.05 s,
		// and anything else 0.30 s.
		if( nSegundos > 1) nSegundos = 0.01f;
		else if( nSegundos > 0.5 ) nSegundos = 0.05f;
		else nSegundos = 0.30f;
		
		// followZ uses only the z of this target; x and y keep their cleared values.
		Vector3 targetR = new Vector3( targetRacket.x, targetRacket.y, futureBallZ( nSegundos, posBallTouchSide, velocityBallKicked) );
		
		setTargetRacket( targetR );
		setIsCalculatedTarget(true);
	}
	
	private void checkEvents()
	{
		bool isBallInSide = false;
		bool racketBackBall = false;
		bool racketFrontBall = false;
		
		// The left side owns z below midle_point_table.z and the right side owns z above it.
		if (xTransformBall.position.z < midle_point_table.z && Global.side_left == side)
		{
			isBallInSide = true;
		}
		else if (xTransformBall.position.z > midle_point_table.z && Global.side_right == side)
		{
			isBallInSide = true;
		}
		
		if (isBallInSide == true && ballIsInSide == false)
		{
			setBallIsInSide(true);
			onEnterBallInSide();
		}
		else if (isBallInSide == false && ballIsInSide == true)
		{
			setBallIsInSide(false);
			onExitBallInSide();
		}
		
		if (isBallInSide)
		{
			float distanceRacket = Mathf.Abs(xTransformBall.position.z - xRigidbody.position.z);
			
			if (Global.side_left == side)
			{
				// True when the ball is farther from midle_point_table than the racket by more
				// than 1 in z, which ends the chase.
				racketBackBall = ( xTransformBall.position.z <= xRigidbody.position.z ) && distanceRacket > 1;
			}
			else
			{
				racketBackBall = ( xRigidbody.position.z <= xTransformBall.position.z ) && distanceRacket > 1;
			}
		}
		
		// Following stops during a serve, when the ball leaves this half, after a hit or once the
		// ball has passed the racket.
		setIsFollowing( !isServing && ballIsInSide && !racketHitBall && !racketBackBall );
	}
	
	private void onEnterBallInSide()
	{
		
	}
	
	private void onExitBallInSide()
	{
		setPosBallTouchSide( Vector3.zero );
		// Clearing the hit flag lets the racket play the ball on its next visit. A struck serve
		// ends when the ball leaves this half.
		setRacketHitBall(false);
		
		if (isServing && isServed)
		{
			setService(false);
		}
	}
	
	private void OnBallIsNear()
	{
			
	}
	//#######################################################################################
	// SETs --- 
	private void setDirectionBeat( Vector3 aDirection )
	{
		directionBeat = aDirection;
	}
	
	private void setDirectionSpin( Vector3 aDirectionSpin )
	{
		directionSpin = aDirectionSpin;
	}
	
	private void setForceBeatCurrent( float aValue )
	{
		forceBeatCurrent = aValue;
	}
	
	private void setLastBeatTime( float aLastBeatTime )
	{
		lastBeatTime = aLastBeatTime;
	}
	
	private void setRacketHitBall( bool aRacketHitBall )
	{
		racketHitBall = aRacketHitBall;
	}
	
	private void setForceHintBall( float aValue )
	{
		forceHintBall = aValue;
	}
	
	public float getForceHintBall()
	{
		return forceHintBall;
	}
	
	//#######################################################################################
	private float racketRotationSide()
	{
		float directionRotation = 1f; //positive

		// +1 when racket and ball are both at or left of the table's centre x, -1 when both are
		// right of it, and +1 otherwise.
		if ( midle_point_table.x >= xRigidbody.position.x && midle_point_table.x >= xTransformBall.position.x )
		{
			directionRotation = 1f;// for Left-side
		}
		else if ( midle_point_table.x < xRigidbody.position.x && midle_point_table.x < xTransformBall.position.x )
		{
			directionRotation = -1f;// for Right-side
		}
		
		// IF BALL IS ABOVE RACKET, FIX THE RACKET ON THE TABLE
		float pBallRacket = Mathf.Clamp(xRigidbodyBall.position.y, 0, 1 );
		
		if (pBallRacket < 0.5f)
		{
			pBallRacket = 0;
		}
		
		directionRotation -= directionRotation * pBallRacket;//retira a angulação da raquete caso a bola esteja muito acima....
		
		return directionRotation;
	}
	
	private void rotateMove()
	{
		float directionRotation = racketRotationSide();
		Vector3 currentRotation = xRigidbody.rotation.eulerAngles;
		
		// Roll of 85 degrees, signed by side and scaled by the tilt from racketRotationSide.
		rotate( new Vector3(currentRotation.x, currentRotation.y, (85) * directionRotation * (side) ));
	}
	
	private void translatePosition(Vector3 aDirection)
	{
		Vector3 currentPosition = xRigidbody.position;
		
		// Eases a fraction per frame: deltaTime 0.02 with speedMove 2 gives 4% in x and y and 2.8%
		// in z.
		xRigidbody.position = new Vector3( Mathf.Lerp(currentPosition.x, aDirection.x, Time.deltaTime*speedMove), Mathf.Lerp(currentPosition.y, aDirection.y, Time.deltaTime*speedMove), Mathf.Lerp(currentPosition.z, aDirection.z, (Time.deltaTime*speedMove)*0.7f ) );
	}
	
	private void translatePositionY(Vector3 aDirection, float aNewPosition)
	{
		Vector3 currentPosition = xRigidbody.position;
		
		//########## TEST CORREÇÃO Y -- A RAQUETE VAI PARAR NA ALTURA DA REDE
		if ( sizeTableZ.x >= aDirection.z && sizeTableZ.y <= aDirection.z && aDirection.y < midle_point_table.y){
			aDirection.y = midle_point_table.y;
		}
		
		if (aDirection.y > 0.9f){
			aDirection.y = 0.9f;
		}else if (aDirection.y < -0.07f){
			aDirection.y = -0.07f;
		}
		
		// Moves only the height toward aNewPosition, at twice translatePosition's rate; x and z
		// stay.
		xRigidbody.position = Vector3.Lerp(currentPosition, new Vector3( currentPosition.x, aNewPosition, currentPosition.z), Time.deltaTime*speedMove*2.0f );
	}
	
	private void rotate(Vector3 aTarget)
	{
		Quaternion target = Quaternion.Euler(aTarget.x, aTarget.y, aTarget.z);	
		
		// Eases 5% per frame at deltaTime 0.02 with speedRotation 25, and RotateTowards caps the
		// step at 90 degrees.
		target = Quaternion.Lerp(xRigidbody.rotation, target, Time.deltaTime*speedRotation * 0.1f);
		
		xRigidbody.rotation = Quaternion.RotateTowards( xRigidbody.rotation, target, 90 );
	}
	
	private void setTargetRacket( Vector3 aTargetRacket )
	{
		targetRacket = aTargetRacket;
	}

	private void setIsCalculatedTarget( bool aIsCalculatedTarget )
	{
		isCalculatedTarget = aIsCalculatedTarget;
	}

	public void setForce( float aForce )
	{
		// Clamps to [1.8, 7.5]: 10 becomes 7.5.
		if (aForce > forceBeatMax)
		{
			aForce = forceBeatMax;
		}
		else if (aForce < forceBeatMin)
		{
			aForce = forceBeatMin;
		}
		
		setForceBeatCurrent( aForce ); 
	}
	
	private void incForce( bool aInc )
	{
		if ( aInc )
		{
			if (forceBeatCurrent < forceBeatMax)
			{
				// Charging eases toward max at rate 3 and draining toward min at rate 6. From 1.8
				// with smoothDeltaTime 0.02, one frame reaches 2.142, already past the 2.07 hit
				// threshold.
				setForceBeatCurrent(Mathf.Lerp(forceBeatCurrent, forceBeatMax, Time.smoothDeltaTime*speedForce));
			}
		}
		
		else if ( forceBeatCurrent > forceBeatMin )
		{
			setForceBeatCurrent( Mathf.Lerp( forceBeatCurrent, forceBeatMin, Time.smoothDeltaTime*(speedForce*2)) );
		}
	}
	

	public float getForceMax()
	{
		return forceBeatMax;
	}

	public float getForceMin()
	{
		return forceBeatMin;
	}
	
	public float getForce()
	{
		// Raises a stored value below the minimum in place, so the force never reads under 1.8.
		if (forceBeatCurrent < getForceMin()){
			forceBeatCurrent = getForceMin(); 
		}
		return forceBeatCurrent;
	}
	
	public void setControlForce( bool aControlForce )
	{
		controlForce = aControlForce;
	}
		
	public float getDirectional()
	{
		return directionBeat.x;
	}
	
	// SPEED
	public float getSpeedMax()
	{
		return speedMax;
	}
	
	public float getSpeedMin()
	{
		return speedMin;
	}
	
	public float futureBallZ( float aTime, Vector3 aPosBall, Vector3 aVelocity )
	{
		// Adds the Global helper's z offset for aTime to the start z; futureBallY does the same
		// for height.
		return Global.calculateForceFinalPosition_XZ( aTime, aVelocity.z) + aPosBall.z;
	}
	
	public float futureBallY( float aTime, Vector3 aPosBall, Vector3 aVelocity )
	{
		return Global.calculateFinalPosition_Y( aTime, aVelocity.y ) + aPosBall.y;
	}
	
}
