/*
 * Turns touches into the shared Global.joystick input each frame. The finger that begins a touch
 * becomes the drag finger, and setDirection turns its start and latest positions and times into a
 * direction and spin (−1…1) and a time (0…1). Any touch sets the fire flag unless two-finger
 * control is on; then only a finger inside dimensionFireTest fires. Processing is skipped while
 * the game menu or the tutorial is showing, leaving Global.joystick as last set.
 */
using UnityEngine;

/*
        It is responsible for scanning the Android touch.
            Includes controls to manipulate the character in the game.
            Direction, force, time and spin.
 */
public class JoystickAndroid : MonoBehaviour {
        
        private Vector2         xPosIni;
        private Vector2         xPosFin;
        private float           xTimeIni;
        private float           xTimeFin;
        private float           timeAwnser = 0.1f;
        private bool            buttonIsDown;

        private int             xFingerId;
        private int             xFingerIdButton;
        private Rect            dimensionFire;
        private Rect            dimensionFireTest;
        private float           widthScreen10;
        private Color           colorOld;
        private Color           colorPress;
        private bool            isTwoFingersControl;

    private void Start () {
        // Drag range for full direction: 10% of screen width, capped at 84.5 px, so a 1280 px
        // screen gets 84.5.
        widthScreen10 = Screen.width * 0.1f;
        widthScreen10 = Mathf.Clamp( widthScreen10, 0, 84.5f );

        isTwoFingersControl = false;
    }

	public void Update () {
        updateJoystick();
    }
	
    private void updateJoystick(){

        if( MenuGame.isShowingMenu || Player.isTutorial ){
            return;
        }

        foreach( Touch  t  in Input.touches ){
            bool    down = false;
            bool    isFireTest = false;

            down = t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;

            if( isTwoFingersControl ){
                isFireTest = dimensionFireTest.Contains( t.position );
                if( isFireTest ){
                    xFingerIdButton = t.fingerId;
                }
            }

            if( !isFireTest ){
                if( down && t.phase == TouchPhase.Began ){
                    xPosIni = t.position;
                    xTimeIni = Time.time;
                    xFingerId = t.fingerId;
                }
                
                // Only the finger that started the drag moves its end point.
                if( xFingerId == t.fingerId ){
                    xPosFin = t.position;
                    xTimeFin = Time.time;
                }
                
            }

            if( !isTwoFingersControl ){
                setButtonIsDown( true );
            }else{
                if( xFingerIdButton == t.fingerId ){
                    setButtonIsDown( isFireTest );
                }
            }
        
            if( xFingerId == t.fingerId ){
                if( t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled ){
                    directionZero();
                }
            }

            if( isTwoFingersControl && xFingerIdButton == t.fingerId ){
                if( t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled ){
                    xFingerIdButton = 0;
                    setButtonIsDown( false );
                }
            }
        }
        
        // With no touches at all, the fire flag drops.
        if( Input.touchCount == 0 ){
            setButtonIsDown( false );
            directionZero();
        }

        setDirection();
        setButtonFire();
    }

    private void setButtonFire(){
        Global.joystick.isFire = buttonIsDown;
    }

    // calculate the direction
    private void setDirection(){
        float   direction;
        // Horizontal drag over the range, e.g. 50 px right → 50 / 84.5 ≈ 0.59. Spin uses twice the
        // range, so 100 px up → 100 / 169 ≈ 0.59.
        direction = Mathf.Clamp( xPosFin.x - xPosIni.x , -widthScreen10 , widthScreen10 )/widthScreen10;

        //200%
        float   pointMax;
        float   spin;
        pointMax = widthScreen10 * 2;
        spin = Mathf.Clamp( xPosFin.y - xPosIni.y, -pointMax, pointMax )/pointMax;
        

        //time Max consider
        float   time;
        // Drag duration is capped at timeAwnser (0.1 s) and then normalised, so 0.05 s gives 0.5
        // and anything longer gives 1.
        time = Mathf.Clamp( xTimeFin - xTimeIni, 0, timeAwnser );
        time = time/timeAwnser;


        Global.joystick.direction = direction;
        Global.joystick.directionBuffer = direction;
        Global.joystick.spin = spin;
        Global.joystick.time = time;
    }

    public void directionZero(){
    }

    private void setButtonIsDown( bool aValue ){
        if( !buttonIsDown && aValue ){
        }else if( buttonIsDown && !aValue ){
        }
        
        buttonIsDown = aValue;
    }
}
