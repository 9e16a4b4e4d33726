/*
 * Runs a four-page touch tutorial over a paused game. Enabling the object saves and zeroes
 * Time.timeScale, sets Player.isTutorial, builds a menu with a dim background, a header label and
 * a finger image, and opens page 0. Each OnGUI call draws the menu and turns the page on a
 * debounced touch. It then moves the finger and, by page and playing timer, makes the player's
 * racket beat or writes demo values into Global.joystick. Turning past page 3 calls exit, which
 * restores time scale and input and deactivates the object.
 */
using UnityEngine;

public class Help : MonoBehaviour {
    
    public Player           player;
    
    private AnimManager     anim_manager;
    private ItemMenu        imgfinger;//anim 
    /// <summary>
    /// Full finger size, saved so page 0 can switch between full and 90% size without the shrink
    /// compounding.
    /// </summary>
    private Rect            rec_finger;
    private ItemMenu        lblHead;
    /// <summary>
    /// Finger's resting position; every page starts there, and the demo motions are offsets of 15%
    /// of the screen width from it.
    /// </summary>
    private Vector2         xMidlePoint;
    private Menu            menuHelp;

    /// <summary>
    /// Stays at -1 until OnEnable opens page 0; OnGUI animates only pages 0 to 3.
    /// </summary>
    private int             indexPage = -1;
    /// <summary>
    /// Real time of the last accepted page-turning touch; a new one is accepted only after
    /// toleranceTouch (0.7 s) more.
    /// </summary>
    private float           lastTouch;
    private float           toleranceTouch = 0.7f;
    /// <summary>
    /// Time scale from before the tutorial paused the game, restored by exit.
    /// </summary>
    private float           xOldTimeScale;
    private void Start () {
        lastTouch = 0;
	}

    /// <summary>
    /// Time scale is saved before being zeroed so exit can restore it. Setting Player.isTutorial
    /// makes JoystickAndroid skip its touch handling, so the demo values this class writes to
    /// Global.joystick are not overwritten. The menu is rebuilt on every enable.
    /// </summary>
    private void OnEnable() {
        xOldTimeScale = Time.timeScale;
        Time.timeScale = 0;
        Player.isTutorial = true;

        configureHelp();
        setIndexPage( 0 );        
    }

    /// <summary>
    /// OnGUI can run more than once per frame, so one touch's Began phase may be seen repeatedly;
    /// the 0.7 s window keeps it to one page turn. Real time since startup is used because
    /// Time.time does not advance while timeScale is 0.
    /// </summary>
    private void OnGUI() {
        foreach( Touch  t in Input.touches  ){
            if( t.phase == TouchPhase.Began ){
                if( toleranceTouch + lastTouch < Time.realtimeSinceStartup ){
                    nextPage();
                    lastTouch = Time.realtimeSinceStartup;
                }
            }
        }

        // Each OnGUI call moves the finger 5% of its remaining distance to the target, so its
        // speed depends on how often OnGUI runs, not on elapsed time.
        float v = 0.05f;
        menuHelp.OnDrawItems();        

        //Anim
        if( indexPage == 0 ){
            // Index 0 is tested before index 1, so while both run the finger shows full size with
            // the racket idle. Only after index 0 stops does the 90% pressed pose with
            // beatTutorial(true) appear. When neither plays, both restart and the demo loops.
            if( anim_manager.getAnimation( 0 ).isPlaying() ){
                imgfinger.setDimension( new Rect( imgfinger.getDimension().x, 
                                                  imgfinger.getDimension().y,
                                                  rec_finger.width,
                                                  rec_finger.height ) );
                player.racket.beatTutorial( false );

            }else if( anim_manager.getAnimation( 1 ).isPlaying() ){
                imgfinger.setDimension( new Rect( imgfinger.getDimension().x, 
                                                  imgfinger.getDimension().y,
                                                  rec_finger.width * 0.9f,
                                                  rec_finger.height * 0.9f ) );
                player.racket.beatTutorial( true );
            }else{
            anim_manager.play( "press_on" );
            anim_manager.play( "press_off" );
            player.racket.beatTutorial( false );
            }

        }else if( indexPage == 1 ){
            player.racket.beatTutorial( false );
            // Direction demo: the finger slides one way with direction −1 and the other with +1,
            // fire held and time at 1. When both timers end, the input returns to neutral and the
            // timers restart.
            if( anim_manager.getAnimation( 2 ).isPlaying() ){
                imgfinger.setDimension( Mathf.Lerp( imgfinger.getDimension().x, xMidlePoint.x - Screen.width * 0.15f, v ),
                                        imgfinger.getDimension().y );
                Global.joystick.isFire = true;
                Global.joystick.direction = -1;
                Global.joystick.time = 1;
                
            }else if( anim_manager.getAnimation( 3 ).isPlaying() ){
                imgfinger.setDimension( Mathf.Lerp( imgfinger.getDimension().x, xMidlePoint.x + Screen.width * 0.15f, v ),
                                        imgfinger.getDimension().y );
                Global.joystick.isFire = true;
                Global.joystick.direction = 1;
                Global.joystick.time = 1;
            }else{
            anim_manager.play( "move_right" );
            anim_manager.play( "move_left" );
            Global.joystick.isFire = false;
            Global.joystick.direction = 0;
            Global.joystick.spin = 0;
            Global.joystick.time = 0;
            }

        }else if( indexPage == 2 ){
            player.racket.beatTutorial( false );
            // Sidespin demo: diagonal moves set spin 1 with direction −1 or +1, and the middle
            // phases bring the finger back to rest with neutral input. The vertical offset is also
            // 15% of the screen width. Checks run index 4 first, then the named timers, so the
            // first one still playing decides the pose.
            if( anim_manager.getAnimation( 4 ).isPlaying() ){
                imgfinger.setDimension( Mathf.Lerp( imgfinger.getDimension().x, xMidlePoint.x - Screen.width * 0.15f, v ),
                                        Mathf.Lerp( imgfinger.getDimension().y, xMidlePoint.y - Screen.width * 0.15f, v ) );
                Global.joystick.isFire = true;
                Global.joystick.direction = -1;
                Global.joystick.spin = 1;
                Global.joystick.time = 1;
            }else if( anim_manager.getAnimation( "moveSpin_left_midle" ).isPlaying() ){
                imgfinger.setDimension( Mathf.Lerp( imgfinger.getDimension().x, xMidlePoint.x, v ),
                                        Mathf.Lerp( imgfinger.getDimension().y, xMidlePoint.y, v ) 
                                        );
                Global.joystick.isFire = false;
                Global.joystick.direction = 0;
                Global.joystick.spin = 0;
                Global.joystick.time = 0;
            }else if( anim_manager.getAnimation( "moveSpin_right" ).isPlaying() ){
                imgfinger.setDimension( Mathf.Lerp( imgfinger.getDimension().x, xMidlePoint.x + Screen.width * 0.15f, v ),
                                        Mathf.Lerp( imgfinger.getDimension().y, xMidlePoint.y - Screen.width * 0.15f, v ) 
                                        );
                Global.joystick.isFire = true;
                Global.joystick.direction = 1;
                Global.joystick.spin = 1;
                Global.joystick.time = 1;
            }else if( anim_manager.getAnimation( "moveSpin_right_midle" ).isPlaying() ){
                imgfinger.setDimension( Mathf.Lerp( imgfinger.getDimension().x, xMidlePoint.x, v ),
                                        Mathf.Lerp( imgfinger.getDimension().y, xMidlePoint.y, v ) );
                Global.joystick.isFire = false;
                Global.joystick.direction = 0;
                Global.joystick.spin = 0;
                Global.joystick.time = 0;
            }else{
                // Once none of the four plays, they all restart together and the loop repeats.
                anim_manager.play( "moveSpin_left" );
                anim_manager.play( "moveSpin_right" );
                anim_manager.play( "moveSpin_left_midle" );
                anim_manager.play( "moveSpin_right_midle" );
                Global.joystick.isFire = false;
                Global.joystick.direction = 0;
                Global.joystick.spin = 0;
                Global.joystick.time = 0;
            }

        }else if( indexPage == 3 ){
            // Spin demo: direction stays 0 while spin is 1 for one motion and −1 for the other,
            // with the finger held at the middle x.
            if( anim_manager.getAnimation( 8 ).isPlaying() ){
                imgfinger.setDimension( xMidlePoint.x,
                                        Mathf.Lerp( imgfinger.getDimension().y, xMidlePoint.y + Screen.width * 0.15f, v ) );
                Global.joystick.isFire = true;
                Global.joystick.direction = 0;
                Global.joystick.spin = 1;
                Global.joystick.time = 1;
            }else if( anim_manager.getAnimation( 9 ).isPlaying() ){
                imgfinger.setDimension( xMidlePoint.x,
                                        Mathf.Lerp( imgfinger.getDimension().y, xMidlePoint.y - Screen.width * 0.15f, v ) );
                Global.joystick.isFire = true;
                Global.joystick.direction = 0;
                Global.joystick.spin = -1;
                Global.joystick.time = 1;
            }else{
            anim_manager.play( "moveSpin_top" );
            anim_manager.play( "moveSpin_bot" );
            Global.joystick.isFire = false;
            Global.joystick.direction = 0;
            Global.joystick.spin = 0;
            Global.joystick.time = 0;
            }
        }
    }


    /// <summary>
    /// Builds a fresh menu and timer set on each call and assigns them to the fields, so an earlier
    /// enable's items are replaced rather than added to.
    /// </summary>
    public void configureHelp(){
        //create menu help
        menuHelp = new Menu( 0, "help", null );
        menuHelp.clearItems();        

        //Background
        Rect    rec;
        rec = new Rect();
        ItemMenu    bg;
        bg = new ItemMenu( ItemMenu.TypeComponent.cp_image_color, string.Empty );
        rec.width = Screen.width;
        rec.height = Screen.height;
        rec.x = 0;
        rec.y = 0;
        // Full-screen background tinted black at 60% alpha over the paused scene.
        bg.configureGUI( rec , ( Texture2D )Resources.Load( "GUI/game/Menu/bg_black" ), new Color( 0, 0, 0, 0.6f ) );
        menuHelp.AddItem( bg );
        
        //label Head
        lblHead = new ItemMenu( ItemMenu.TypeComponent.cp_label, string.Empty );
        // Placeholder rect and empty text; setIndexPage sets the real text and a measured, centred
        // rect for each page.
        lblHead.configureGUI( new Rect( 0, 0, 100, 100 ), string.Empty, MenuUtils.getSkin().GetStyle( "LabelMessage" ) );
        menuHelp.AddItem( lblHead );

        //Finger
        imgfinger = new ItemMenu( ItemMenu.TypeComponent.cp_image, string.Empty );
        // Finger size scales with screen height: 0.3 × height wide and 0.86 of that tall, e.g. 240
        // × 206.4 on an 800 px tall screen. x and y stay 0 from the background rect.
        rec.width = Screen.height * 0.3f;
        rec.height = rec.width * 0.86f;
        rec_finger = new Rect( rec.x, rec.y, rec.width, rec.height );
        imgfinger.configureGUI( rec, string.Empty, (Texture2D) Resources.Load( "GUI/help/finger" ) );
        menuHelp.AddItem( imgfinger );
        
        //configure animations
        anim_manager = new AnimManager();
        // Durations in seconds; the pages look these timers up both by name and by index.
        anim_manager.Add( "press_off",   1, Animations.TypeAnimation.ta_once );
        anim_manager.Add( "press_on",    2, Animations.TypeAnimation.ta_once );
        anim_manager.Add( "move_left",   2, Animations.TypeAnimation.ta_once );
        anim_manager.Add( "move_right",  4, Animations.TypeAnimation.ta_once );

        anim_manager.Add( "moveSpin_left",    2, Animations.TypeAnimation.ta_once );
        anim_manager.Add( "moveSpin_left_midle",   4, Animations.TypeAnimation.ta_once );
        anim_manager.Add( "moveSpin_right",  8, Animations.TypeAnimation.ta_once );
        anim_manager.Add( "moveSpin_right_midle",   16, Animations.TypeAnimation.ta_once );
        
        anim_manager.Add( "moveSpin_top",   2, Animations.TypeAnimation.ta_once );
        anim_manager.Add( "moveSpin_bot",  4, Animations.TypeAnimation.ta_once );

        // The rest point centres the finger horizontally, with y = 0.3 × screen height + finger
        // height. On 1280 × 800 with a 240 × 206.4 finger this gives (520, 446.4).
        xMidlePoint = new Vector2( Screen.width * 0.5f - imgfinger.getDimension().width * 0.5f,
                                Screen.height * 0.3f + imgfinger.getDimension().height );

        // Starting from neutral input keeps values left over from play out of the demo.
        Global.joystick.isFire = false;
        Global.joystick.direction = 0;
        Global.joystick.spin = 0;
        Global.joystick.time = 0;
                                
    }   

    /// <summary>
    /// Pages 0 to 2 advance by one; a turn from page 3 ends the tutorial.
    /// </summary>
    public void nextPage(){
        if( indexPage < 3 ){
            setIndexPage( indexPage + 1 );
        }else
            exit();
    }

    /// <summary>
    /// Each page resets the finger to the rest point and starts its own timers. Its text goes in
    /// the header, centred horizontally at 10% of screen height and sized by
    /// MenuUtils.calculateFont. Other values only change indexPage.
    /// </summary>
    public void setIndexPage( int aValue ){
        indexPage = aValue;
        if( aValue == 0 ){

            imgfinger.setDimension( xMidlePoint.x,
                                    xMidlePoint.y );

            string  text = "BEAT AND SERVICE:\nPress anywhere to control the force of the beat.";
            Vector2   vMsg = MenuUtils.calculateFont( text, "LabelMessage" );
            lblHead.configureGUI( new Rect( Screen.width * 0.5f - vMsg.x * 0.5f, Screen.height * 0.1f, vMsg.x, vMsg.y ), text, MenuUtils.getSkin().GetStyle( "LabelMessage" ) );

            anim_manager.play( "press_on" );
            anim_manager.play( "press_off" );
        }else if( aValue == 1 ){

            string  text = "DIRECTION:\nDrag/Pull your finger to the right or to the left to indicate\n the direction of the ball.";
            Vector2   vMsg = MenuUtils.calculateFont( text, "LabelMessage" );
            lblHead.configureGUI( new Rect( Screen.width * 0.5f - vMsg.x * 0.5f, Screen.height * 0.1f, vMsg.x, vMsg.y ), text, MenuUtils.getSkin().GetStyle( "LabelMessage" ) );

            imgfinger.setDimension( xMidlePoint.x,
                                    xMidlePoint.y );
                                    
            anim_manager.play( "move_right" );
            anim_manager.play( "move_left" );
        }else if( aValue == 2 ){

            string  text = "SIDESPIN:\nDrag your finger in diagonal movements to make sidespin.";
            Vector2   vMsg = MenuUtils.calculateFont( text, "LabelMessage" );
            lblHead.configureGUI( new Rect( Screen.width * 0.5f - vMsg.x * 0.5f, Screen.height * 0.1f, vMsg.x, vMsg.y ), text, MenuUtils.getSkin().GetStyle( "LabelMessage" ) );

            imgfinger.setDimension( xMidlePoint.x,
                                    xMidlePoint.y );

            anim_manager.play( "moveSpin_left" );
            anim_manager.play( "moveSpin_right" );
            anim_manager.play( "moveSpin_left_midle" );
            anim_manager.play( "moveSpin_right_midle" );

        }else if( aValue == 3 ){
            string  text = "TOPSPIN AND BACKSPIN:\n ...Or drag up or down to make topspin and backspin.";
            Vector2   vMsg = MenuUtils.calculateFont( text, "LabelMessage" );
            lblHead.configureGUI( new Rect( Screen.width * 0.5f - vMsg.x * 0.5f, Screen.height * 0.1f, vMsg.x, vMsg.y ), text, MenuUtils.getSkin().GetStyle( "LabelMessage" ) );

            imgfinger.setDimension( xMidlePoint.x,
                                    xMidlePoint.y );

            anim_manager.play( "moveSpin_top" );
            anim_manager.play( "moveSpin_bot" );
        }
    }

    /// <summary>
    /// Undoes OnEnable: restores time scale, returns the shared joystick to neutral, lets
    /// JoystickAndroid read touches again, and deactivates. Re-enabling runs OnEnable and starts
    /// again at page 0.
    /// </summary>
    public void exit(){
        Time.timeScale = xOldTimeScale;

        Global.joystick.isFire = false;
        Global.joystick.direction = 0;
        Global.joystick.spin = 0;
        Global.joystick.time = 0;

        Player.isTutorial = false;
        gameObject.active = false;
    }
    //Button
    public void OnClickNext( string aValue ){
        // A button click turns the page like a touch does, but without the 0.7 s debounce.
        nextPage();
    }
}
