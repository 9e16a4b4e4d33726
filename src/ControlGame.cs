using UnityEngine;

/// <summary>
/// The referee and the match flow. It plays the camera's intro behind the loading screen, starts
/// every point (ball, rackets and camera back to their places, the ball in the server's hand),
/// applies the rules to what the ball reports, keeps the score in Scoring, shows each point on
/// the HUD and opens the menus: the pause menu on the back key, the end menu after the match.
/// </summary>
public class ControlGame : MonoBehaviour {

	public enum PeriodGame{ pg_start, pg_play, pg_end }
	public static PeriodGame periodGame = PeriodGame.pg_start;

	public Bola ball;
	public Player player;
	public Cpu cpu;
	public Cam cam;
	public GUIGame guiGame;
	public MenuGame menuGame;

	private Scoring scoring;
	private bool isIntro = false;
	private bool isPointPlaying = false;
	// The serve is in the server's hand until the racket reports serviceServed.
	private bool isWaitingService = false;
	// The serve must bounce on the server's half first.
	private bool isService = false;
	private bool isServiceOwnSide = false;
	// Side that hit last, and whether that shot already bounced on the other half.
	private int sideShot = Global.side_right;
	private bool isShotGood = false;

	private void Awake() {
		periodGame = PeriodGame.pg_start;
		scoring = new Scoring( Game.bestOf );
		ball.setControlGame( this );
	}

	/// <summary>
	/// The loading screen stays up while the intro plays; pause keeps time running while loading.
	/// </summary>
	private void Start() {
		menuGame.gameObject.SetActive( true );
		menuGame.setScoring( scoring );
		menuGame.setIsLoading( true );
		menuGame.pause();
	}

	private void Update() {
		if( periodGame == PeriodGame.pg_start ){
			// The first point and the intro start after every Start has run (Cam keeps its
			// resting pose in Start).
			if( !isIntro ){
				isIntro = true;
				newPoint();
				cam.AnimateIN();
			}else if( Vector3.Distance( cam.transform.position, cam.initial_point_cam.position ) < 0.1f ){
				start();
			}
		}else if( periodGame == PeriodGame.pg_play && Input.GetKeyDown( KeyCode.Escape ) && !MenuGame.isShowingMenu && !Player.isTutorial ){
			menuGame.gameObject.SetActive( true );
			menuGame.pause();
		}
	}

	/// <summary>The intro is over: the loading screen closes and play begins.</summary>
	private void start() {
		menuGame.setIsLoading( false );
		menuGame.start();
		periodGame = PeriodGame.pg_play;
		cam.setIsFollowBall( true );
	}

	private void newPoint() {
		isPointPlaying = false;
		ball.init();
		player.init();
		cpu.init();
		cam.init();
		cam.setIsFollowBall( periodGame == PeriodGame.pg_play );

		sideShot = scoring.getServer();
		isWaitingService = true;
		isService = true;
		isServiceOwnSide = false;
		isShotGood = false;
		isPointPlaying = true;

		if( sideShot == Global.side_right ){
			player.setService( true );
		}else{
			cpu.setService( true );
		}
		ball.setIsServing( true );
	}

	/// <summary>What the ball touched: the table halves, the rackets, the net or anything else (the floor).</summary>
	public void Collisions( Global.TypeCollision aType ) {
		if( !isPointPlaying ){
			return;
		}

		if( aType == Global.TypeCollision.tcTable_R ){
			ballOnTable( Global.side_right );
		}else if( aType == Global.TypeCollision.tcTable_L ){
			ballOnTable( Global.side_left );
		}else if( aType == Global.TypeCollision.tcRacket_R ){
			ballOnRacket( Global.side_right );
		}else if( aType == Global.TypeCollision.tcRacket_L ){
			ballOnRacket( Global.side_left );
		}else if( aType == Global.TypeCollision.tcUnknow ){
			// Off the table: a shot that had landed well wins, any other loses.
			pointTo( isShotGood ? sideShot : -sideShot );
		}
	}

	private void ballOnTable( int aSide ) {
		if( isWaitingService ){
			pointTo( -sideShot );
		}else if( isService && !isServiceOwnSide ){
			if( aSide == sideShot ){
				isServiceOwnSide = true;
			}else{
				pointTo( -sideShot );
			}
		}else if( !isShotGood ){
			if( aSide != sideShot ){
				isShotGood = true;
			}else{
				pointTo( -sideShot );
			}
		}else{
			// Second bounce: the receiver did not return it.
			pointTo( sideShot );
		}
	}

	private void ballOnRacket( int aSide ) {
		if( isWaitingService || aSide == sideShot ){
			return;
		}
		if( !isShotGood ){
			// A volley: over the table it is the receiver's fault; past the end of the table the
			// shot was already out.
			bool isOverTable = Mathf.Abs( ball.transform.position.z ) <= ball.table_R.collider.bounds.max.z;
			pointTo( isOverTable ? sideShot : aSide );
			return;
		}
		sideShot = aSide;
		isShotGood = false;
		isService = false;
	}

	/// <summary>The ball bounced on the half of aSide.</summary>
	public void collisionBalltable( int aSide ) {
		if( aSide == Global.side_right ){
			player.hitTable();
		}else{
			cpu.hitTable();
			if( sideShot == Global.side_right ){
				player.hitTableBoth();
			}
		}
	}

	/// <summary>The server's racket left its serve: a serve that crossed without bouncing on its own half is a fault.</summary>
	public void exitService( int aSide ) {
		if( isPointPlaying && isService && !isWaitingService && !isServiceOwnSide && aSide == sideShot ){
			pointTo( -aSide );
		}
	}

	/// <summary>The server hit the serve.</summary>
	public void serviceServed() {
		isWaitingService = false;
	}

	private void pointTo( int aWinner ) {
		if( !isPointPlaying ){
			return;
		}
		isPointPlaying = false;
		player.stop();
		cpu.stop();
		scoring.addPoint( aWinner );

		GUIGame.GUIGameInfo info = new GUIGame.GUIGameInfo();
		info.flag_R = Team.getFlag( Game.getPlayerTeam().Nome );
		info.flag_L = Team.getFlag( Game.getCpuTeam().Nome );
		info.points_R = scoring.getPointsPlayerR();
		info.points_L = scoring.getPointsPlayerL();
		info.sets_R = scoring.getSetsPlayerR();
		info.sets_L = scoring.getSetsPlayerL();
		info.sets_count = info.sets_R + info.sets_L + 1;
		if( scoring.getIsMatchEnd() ){
			info.info = scoring.getWinner() == Global.side_right ? GUIGame.TGameInfo.tgi_win : GUIGame.TGameInfo.tgi_lose;
		}else if( scoring.getIsGameEnd() ){
			info.info = GUIGame.TGameInfo.tgi_new_set;
		}else if( scoring.getIsGamePoint() ){
			info.info = GUIGame.TGameInfo.tgi_gamePoint;
		}else{
			info.info = aWinner == Global.side_right ? GUIGame.TGameInfo.tgi_Point_won : GUIGame.TGameInfo.tgi_Point_lost;
		}
		guiGame.showGUI( info );

		if( scoring.getIsMatchEnd() ){
			periodGame = PeriodGame.pg_end;
			Invoke( "endMatch", 3f );
		}else{
			Invoke( "newPoint", 3f );
		}
	}

	private void endMatch() {
		menuGame.gameObject.SetActive( true );
		menuGame.setScoring( scoring );
		menuGame.pause();
	}
}
