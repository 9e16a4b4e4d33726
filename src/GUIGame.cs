/*
 * Drives the in-match HUD: two score panels with flags and force bars, and a centred banner that
 * announces game events. Awake finds the child GUIText and GUITexture components, lays them out in
 * pixels from the screen size and builds the banner's timers. showGUI fills in scores and flags,
 * picks the banner text and restarts every timer. Update then runs the banner through grow-in,
 * hold and fade-out by checking which timer is playing, and clears isShowing once none is. Every
 * frame, whether or not the banner shows, showStatusForce resizes and recolours both force bars
 * from the player and CPU rackets.
 */
using UnityEngine;

public class GUIGame : MonoBehaviour {
    /// <summary>
    /// Snapshot passed to showGUI: info picks the banner text and colour, the flags and points go
    /// straight into the right and left panels, and sets_count appears in the new-set banner.
    /// </summary>
    public struct GUIGameInfo{
        public TGameInfo  info;
        public Texture2D  flag_L;
        public Texture2D  flag_R;
        public int        points_R;
        public int        points_L;
        public int        sets_R;
        public int        sets_L;
        public int        sets_count;
    }

    /// <summary>
    /// Banner kind. Each value except tgi_none maps to a message in showGUI and a pulse colour in
    /// animateMessageIN; tgi_none leaves the message empty and the colours unchanged. Point_won
    /// shares its colours with win, and Point_lost with lose.
    /// </summary>
    public enum TGameInfo{
        tgi_none,
        tgi_gamePoint,
        tgi_Point_lost,
        tgi_Point_won,
        tgi_new_set,
        tgi_win,
        tgi_lose
    }

    //guiText componets
    public GameObject   guiPoints_R;
    /// <summary>
    /// This and guiPoints_R are panel roots that need children named flag_and_points and status,
    /// which loadElements looks up by name.
    /// </summary>
    public GameObject   guiPoints_L;
    /// <summary>
    /// Banner object carrying both the background GUITexture and the GUIText that loadElements
    /// reads off it.
    /// </summary>
    public GameObject   guiMessage;  

    //Player and CPU
    public Player       player;
    /// <summary>
    /// showStatusForce reads only the rackets of player and cpu, to fill the two force bars.
    /// </summary>
    public Cpu          cpu;
    //GUI componets
    private GUIText     points_R;
    private GUIText     points_L;
    private GUITexture  flag_R;
    private GUITexture  flag_L;
    private GUITexture  status_R;
    private GUITexture  status_L;

    /// <summary>
    /// Banner background; its pixelInset width is animated between zero and bg_message_old.width.
    /// </summary>
    private GUITexture  bg_message;
    private GUIText     text_message;

    //Animation messages
    private Color       color_bg_message;
    private Color       color_text_message;
    /// <summary>
    /// Steady banner colour shown during the hold phase. animateMessageIN overwrites it with the
    /// current info type's base colour while pulsing, so it keeps the last type's colour until the
    /// next pulse.
    /// </summary>
    private Color       color_default = Color.black;
    /// <summary>
    /// Cached material of the banner text; the text colour is set through it rather than through
    /// the GUIText.
    /// </summary>
    private Material    mat_text_message;

    /// <summary>
    /// True from showGUI until hideGUI, or until Update finds no phase timer playing; while false,
    /// Update skips the banner.
    /// </summary>
    private bool        isShowing;
    /// <summary>
    /// Lerp rates. Multiplied by Time.deltaTime, they give the fraction of the remaining gap closed
    /// per frame: at 60 fps, 12/60 = 0.2 for growing in and 4/60 ≈ 0.067 for fading out.
    /// </summary>
    private float       speedAnimateOUT = 4f;
    private float       speedAnimateIN  = 12f;
    private AnimManager anim_list;
    /// <summary>
    /// Full-size banner rectangle, saved before its width is collapsed to zero; the grow-in lerps
    /// back toward its width.
    /// </summary>
    private Rect        bg_message_old;
    private GUIGameInfo gameInfo;

    /// <summary>
    /// Full-length force-bar rectangles from configureElements; showStatusForce copies them with
    /// the width scaled by the current force fraction.
    /// </summary>
    private Rect        xRecStatus_R;
    private Rect        xRecStatus_L;
    /// <summary>
    /// CPU bar fill fraction, kept across frames so it can decay smoothly after the CPU's racket
    /// stops beating.
    /// </summary>
    private float       xRefatoryCpu;
    
    
	/// <summary>
	/// loadElements must run first because configureElements and the material lookup below use the
	/// components it finds. The timers from configureAnimations must exist before Update or showGUI
	/// touch anim_list.
	/// </summary>
	private void Awake () {
        loadElements();
        configureElements();
        configureAnimations();        

		color_text_message = Color.black;
		color_bg_message = new Color( 0f, 0f, 0f, 0.4f );

        // Cached after loading; animateMessageIN and hideGUI set the text colour through it.
        mat_text_message =  text_message.material;
	}

    //Load elements
    private void loadElements(){
        //Position
        guiPoints_R.transform.position = Vector3.zero;
        // Zeroed positions put these objects at the viewport's bottom-left corner, so the
        // pixelInset and pixelOffset values in configureElements count as screen pixels from that
        // corner. A zero scale lets a GUITexture's pixelInset alone set its size.
        guiPoints_L.transform.position = Vector3.zero;
        transform.position = Vector3.zero;
        transform.localScale = Vector3.zero;

        //Configure Points
        points_R =       guiPoints_R.transform.Find("flag_and_points").gameObject.guiText;
        // Transform.Find returns null when the named child is missing, and the .gameObject access
        // then throws. The flag and the points text live on the same child object.
        flag_R =         guiPoints_R.transform.Find("flag_and_points").gameObject.guiTexture;

        points_L =       guiPoints_L.transform.Find("flag_and_points").gameObject.guiText;
        flag_L =         guiPoints_L.transform.Find("flag_and_points").gameObject.guiTexture;

        // Banner background and text are two components on the single guiMessage object.
        bg_message =     guiMessage.guiTexture;
        text_message =   guiMessage.guiText;

        status_L =       guiPoints_L.transform.Find("status").gameObject.guiTexture;
        status_R =       guiPoints_R.transform.Find("status").gameObject.guiTexture;
    }
    //Configure animations elements
    private void configureAnimations(){
        float duration_in =   0.5f;
        float duration_wait = 1.5f;
        // duration_out = 0.5 + 1.5 + 2 = 4 s, longer than any other timer here; lightIN runs 0.25
        // s.
        float duration_out = duration_in + duration_wait + 2f;

        // Update picks the banner phase from indices 0, 3 and 4 in that priority, and
        // animateMessageIN checks index 1 for the colour pulse.
        anim_list = new AnimManager();
        anim_list.Add( "stayIN", duration_in, Animations.TypeAnimation.ta_once );
        anim_list.Add( "moveIN", duration_in, Animations.TypeAnimation.ta_once );
        anim_list.Add( "lightIN", duration_in * 0.5f, Animations.TypeAnimation.ta_once );
        anim_list.Add( "stay", duration_wait, Animations.TypeAnimation.ta_once );

        anim_list.Add( "moveOUT", duration_out, Animations.TypeAnimation.ta_once );
    }

    //Configure Dimensions
    private void configureElements(){
        GUIStyle    labelMessage;
        Rect        rec_point_R;
        Rect        rec_flag_R;
        Rect        rec_status_R;
        Vector2     pos_point_R;

        Rect        rec_point_L;
        Rect        rec_flag_L;
        Rect        rec_status_L;
        Vector2     pos_point_L;

        float       tamFlag;
        float       tamStatus;
        float       tamFace;

        // The banner font comes from the shared skin style LabelMessageGame. It is set before any
        // text is measured, so GetScreenRect below reflects that font.
        labelMessage = MenuUtils.getSkin().GetStyle( "LabelMessageGame" );
        text_message.font = labelMessage.font;
        
        rec_point_R = new Rect( 0, 0, 0, 0 );
        rec_flag_R = new Rect(0,0,0,0);
        rec_status_R = new Rect(0, 0, 0, 0);
        pos_point_R = new Vector2(0f,0f);

        rec_point_L = new Rect(0, 0, 0, 0);
        rec_flag_L = new Rect(0, 0, 0, 0);
        rec_status_L = new Rect(0, 0, 0, 0);
        pos_point_L = new Vector2(0f, 0f);

        // All panel sizes scale with screen height: at 800 px tall, tamFlag = 120 and the margin
        // tamFace = 12.
        tamFlag = Screen.height * 0.15f;
        tamFace = tamFlag * 0.1f;
        rec_status_R = new Rect();
        rec_status_L = new Rect();

        //Data Player 01
        tamStatus = tamFlag;
        // The _R panel is placed at the left margin. In the 800 px example it is 120 × 1.4 + 12 =
        // 180 wide and 120 tall, at x = 12 and y = 800 − (12 + 120) = 668, so its top lies one
        // margin below the screen top. The square flag takes the panel's first 120 px.
        rec_point_R.width = tamFlag * 1.4f + tamFace;
        rec_point_R.height = tamFlag;
        rec_point_R.x = tamFace;
        rec_point_R.y = Screen.height - ( tamFace + tamStatus );
        rec_flag_R.width = tamStatus;
        rec_flag_R.height = tamStatus;
        rec_flag_R.x = rec_point_R.x;
        rec_flag_R.y = rec_point_R.y;
        flag_R.pixelInset   = rec_flag_R;

        // The force bar spans the panel's width at 5% of its height and sits 1.5 bar heights below
        // the panel: 180 × 6 at y = 668 − 9 = 659 in the example. Its full rect is saved because
        // showStatusForce overwrites the inset every frame.
        rec_status_R.width = rec_point_R.width;
        rec_status_R.height = rec_point_R.height * 0.05f;
        rec_status_R.x = rec_flag_R.x;
        rec_status_R.y = rec_point_R.y - (rec_status_R.height * 1.5f );
        status_R.pixelInset = rec_status_R;
        xRecStatus_R = rec_status_R;

        // Placeholder digits give the text content, so GetScreenRect has a line height to measure
        // for the vertical placement below.
        points_R.text = "00";
        pos_point_R.x = rec_flag_R.x + rec_flag_R.width + tamFace;
        // Places the text one margin right of the flag and centres it in the flag's band when the
        // text hangs down from its offset point. A 40 px line gives y = 668 + 120 − 40 = 748,
        // leaving 40 px above and 40 px below within 668–788.
        pos_point_R.y = rec_flag_R.y + rec_flag_R.height - (Mathf.Abs(rec_flag_R.height - points_R.GetScreenRect().height) * 0.5f);
        
        points_R.pixelOffset = pos_point_R;
             
        //Data Player 02
        rec_point_L = new Rect(0, 0, 0, 0);
        rec_flag_L = new Rect(0, 0, 0, 0);
        pos_point_L = new Vector2(0f, 0f);
        rec_status_L = new Rect();

        tamStatus = tamFlag;
        // The _L panel is wider (1.6 × flag + margin) and is right-aligned one margin from the
        // screen edge. On a 1280 × 800 screen its width is 204 and x = 1280 − (12 + 204) = 1064,
        // at the same y as the _R panel.
        rec_point_L.width = tamFlag * 1.6f + tamFace;
        rec_point_L.height = tamFlag;
        rec_point_L.x = Screen.width- (tamFace + rec_point_L.width);
        rec_point_L.y = rec_point_R.y;
        rec_flag_L.width = tamStatus;
        rec_flag_L.height = tamStatus;
        rec_flag_L.x = rec_point_L.x;
        rec_flag_L.y = rec_point_L.y;
        flag_L.pixelInset = rec_flag_L;

        // This bar is 90% of its panel's width, 183.6 px in the example, and starts at the flag's
        // left edge.
        rec_status_L.width = rec_point_L.width * 0.9f;
        rec_status_L.height = rec_point_L.height * 0.05f;
        rec_status_L.x = rec_flag_L.x;
        rec_status_L.y = rec_point_L.y - ( rec_status_L.height * 1.5f );
        status_L.pixelInset = rec_status_L;
        xRecStatus_L = rec_status_L;

        points_L.text = "00";
        pos_point_L.x = rec_flag_L.x + rec_flag_L.width + tamFace;
        pos_point_L.y = rec_flag_L.y + rec_flag_L.height - (Mathf.Abs(rec_flag_L.height - points_L.GetScreenRect().height) * 0.5f);
        
        points_L.pixelOffset = pos_point_L;

        //Bg messages
        Rect     pixelInsetNew = new Rect( 0, 0, 0, 0);
        Rect     pixelMsg = text_message.GetScreenRect();
        Vector2  posMsg = new Vector2( 0f, 0f );

        // The banner background spans 80% of the screen width and 1.6 text lines, centred on
        // screen. The text offset centres the measured text horizontally and puts its reference
        // point half a line above the middle.
        pixelInsetNew.width = Screen.width * 0.8f;
        pixelInsetNew.height = pixelMsg.height * 1.6f;
        pixelInsetNew.x = ( Screen.width - pixelInsetNew.width ) * 0.5f;
        pixelInsetNew.y = ( Screen.height - pixelInsetNew.height ) * 0.5f;
        bg_message.pixelInset = pixelInsetNew;

        posMsg.x = ( Screen.width * 0.5f ) - ( pixelMsg.width * 0.5f );
        posMsg.y = ( Screen.height * 0.5f ) + ( pixelMsg.height * 0.5f ); ;
        text_message.pixelOffset = posMsg;

        //Save old size message
        bg_message_old = bg_message.pixelInset;
        // The width collapses to zero right after the full rect is saved, so the banner starts
        // hidden and the grow-in has a width to widen toward.
        bg_message.pixelInset = new Rect( bg_message.pixelInset.x, bg_message.pixelInset.y, 0, bg_message.pixelInset.height );
    }	

    //Animation IN
    private void animateMessageIN(){
        // Grow-in: each frame the width closes deltaTime × 12 of the remaining gap to the saved
        // width, about 20% per frame at 60 fps, approaching it without landing exactly on it.
        if( anim_list.getAnimation(0).isPlaying()){
            bg_message.pixelInset = new Rect( bg_message.pixelInset.x, bg_message.pixelInset.y,
                                            Mathf.Lerp( bg_message.pixelInset.width, bg_message_old.width, Time.deltaTime * speedAnimateIN ),
                                            bg_message.pixelInset.height );
            mat_text_message.color =  Color.Lerp( Color.clear, color_text_message,  Time.deltaTime * speedAnimateIN * 0.5f );        
        }

        // While index 1 plays, the background pulses in a colour chosen by gameInfo.info, and
        // color_default becomes that type's steady colour for the hold. PingPong(Time.time × 20,
        // 1) sweeps 0→1→0 every 0.1 s; the won cases use × 30 over 0.6, a 0.04 s cycle.
        if( anim_list.getAnimation(1).isPlaying() ){
            if( gameInfo.info == TGameInfo.tgi_gamePoint ){
                float value = Mathf.PingPong( Time.time * 20f, 1f );
                bg_message.color =  new Color( 0 , value, 0 , color_bg_message.a );
                color_default = new Color( 0 , 1 , 0.1f , color_bg_message.a );
            }else if( gameInfo.info == TGameInfo.tgi_new_set ){
                float value = Mathf.PingPong( Time.time * 20f, 1f );
                bg_message.color =  new Color( value , value * 0.92f, value *0.01f , color_bg_message.a );
                color_default = new Color( Color.yellow.r , Color.yellow.g , Color.yellow.b , color_bg_message.a );
            }else if( gameInfo.info == TGameInfo.tgi_Point_won || gameInfo.info == TGameInfo.tgi_win ){
                float value = Mathf.PingPong( Time.time * 30f, 0.6f );
                bg_message.color =  new Color( 0 , value * 0.4f, value , color_bg_message.a );
                color_default = new Color( 0 , 0.4f , 0.9f , color_bg_message.a );
            }else if( gameInfo.info == TGameInfo.tgi_Point_lost || gameInfo.info == TGameInfo.tgi_lose ){
                float value = Mathf.PingPong( Time.time * 30f, 1f );
                bg_message.color =  new Color( value , 0.32f , 0 , color_bg_message.a );
                color_default = new Color( 1f , 0.32f , 0 , color_bg_message.a );
            }            
        }else{
            // Once index 1 stops but the grow-in continues, the pulse gives way to the steady
            // colour and the full text colour.
            bg_message.color = color_default;
            mat_text_message.color =  color_text_message ;
        }
    }

    //Animation OUT
    private void animateMessageOut(){
        // Fades background and text toward clear and narrows the width toward zero, each by
        // deltaTime × 4 of the remaining gap per frame. The narrowed width is where the next
        // grow-in starts from.
        bg_message.color = Color.Lerp( bg_message.color, Color.clear, Time.deltaTime * speedAnimateOUT );
        mat_text_message.color =  Color.Lerp( mat_text_message.color, Color.clear, Time.deltaTime * speedAnimateOUT );
        bg_message.pixelInset = new Rect( bg_message.pixelInset.x, bg_message.pixelInset.y,
                                           Mathf.Lerp( bg_message.pixelInset.width, 0,  Time.deltaTime * speedAnimateOUT ),
                                           bg_message.pixelInset.height );
    }

    private void Update () {
        // The force bars update before the early return, so they stay live while no banner shows.
        showStatusForce();

        if( !isShowing ){
            return;
        }

        // The first playing timer in the order index 0, 3, 4 picks the phase. When none plays, the
        // cycle ends and setIsShowing(false) stops all timers.
        if( anim_list.getAnimation( 0 ).isPlaying() ){
            animateMessageIN();
        }else if( anim_list.getAnimation( 3 ).isPlaying() ){
            // Hold phase: the steady colours are reapplied each frame, replacing any pulse colour
            // left from the grow-in.
            bg_message.color =  color_default ;
            text_message.material.color = color_text_message;
        }else if( anim_list.getAnimation( 4 ).isPlaying() ){
            animateMessageOut();
        }else{
            setIsShowing( false );
        }
	}

    /// <summary>
    /// Ends the banner at once: stops all timers and makes background and text transparent without
    /// waiting for the fade-out.
    /// </summary>
    public void hideGUI(){
        setIsShowing( false );
        bg_message.color = Color.clear;
        mat_text_message.color =  Color.clear;
    }

    /// <summary>
    /// Restarts every timer first, so a call while a banner is running begins a fresh grow-in
    /// rather than continuing the old phases.
    /// </summary>
    public void showGUI( GUIGameInfo aGameInfo ){
        setIsShowing( true );

        gameInfo = aGameInfo;
        string  message = string.Empty;
        if( gameInfo.info == TGameInfo.tgi_win ){
            message = " YOU WIN!!!";
        }else if( gameInfo.info == TGameInfo.tgi_lose ){
            message = "YOU LOSE!!!";
        }else if( gameInfo.info == TGameInfo.tgi_Point_lost ){
            message = "Point lost";
        }else if( gameInfo.info == TGameInfo.tgi_Point_won ){
            message = "Point won";
        }else if( gameInfo.info == TGameInfo.tgi_gamePoint ){
            message = "Game Point !";
        }else if( gameInfo.info == TGameInfo.tgi_new_set ){
            // With sets_count 3 this reads " Game 3 (best of ", then Game.bestOf, then " ) ".
            message = " Game " + aGameInfo.sets_count.ToString() + " (best of " + Game.bestOf + " ) ";
        }

        // The text is re-centred after the new message is set, because its measured width changes
        // with the message length.
        text_message.text = message;
        Rect     pixelMsg = text_message.GetScreenRect();
        Vector2  posMsg = new Vector2( 0f, 0f );

        posMsg.x = ( Screen.width * 0.5f ) - ( pixelMsg.width * 0.5f );
        posMsg.y = ( Screen.height * 0.5f ) + ( pixelMsg.height * 0.5f ); ;
        text_message.pixelOffset = posMsg;
                
        // Scores and flags are written directly with no animation; points show as plain integers,
        // so 5 appears as "5".
        points_R.text = aGameInfo.points_R.ToString();
        points_L.text = aGameInfo.points_L.ToString();
        flag_R.texture = aGameInfo.flag_R;
        flag_L.texture = aGameInfo.flag_L;
    }
    
    public bool getIsShowing(){
        return  isShowing;
    }
    /// <summary>
    /// Starting always calls stopAll before playAll, so every timer restarts from zero; stopping
    /// only stops them. The flag is set after the timers in both cases.
    /// </summary>
    private void setIsShowing( bool aValue ){
        if( aValue ){
            anim_list.stopAll();
            anim_list.playAll();
        }else if( !aValue ){
            anim_list.stopAll();
        }

        isShowing = aValue;
    }
    /// <summary>
    /// Both bars map a racket force into 0–1 by (force − min) / (max − min) and scale the saved bar
    /// width by it. With min 0, max 10 and force 4, the fraction is 0.4 and the 180 px bar shows 72
    /// px.
    /// </summary>
    private void showStatusForce(){
        float   percentForce = ( player.racket.getForce() - player.racket.getForceMin() )/( player.racket.getForceMax() - player.racket.getForceMin() );
        float   valueForce   = xRecStatus_R.width * percentForce;
        Rect    recForce   = new Rect( xRecStatus_R.x, xRecStatus_R.y, valueForce, xRecStatus_R.height ); 

        status_R.pixelInset = recForce;

        // Colour by band: exactly 0 snaps to white (Lerp with t = 1); below 0.4 it eases toward
        // green with t = fraction + 0.6; below 0.8 toward yellow with t = fraction + 0.2;
        // otherwise toward red with t = fraction. A fraction of 0.4 eases toward yellow at t =
        // 0.6.
        if( percentForce == 0 ){
            status_R.color = Color.Lerp( status_R.color, Color.white, 1 );
        }else if( percentForce < 0.4f ){
            status_R.color = Color.Lerp( status_R.color, Color.green, percentForce + 0.6f );
        }else if( percentForce < 0.8f ){
            status_R.color = Color.Lerp( status_R.color, Color.yellow, percentForce + 0.2f );
        }else{
            status_R.color = Color.Lerp( status_R.color, Color.red, percentForce );
        }

        // The CPU bar follows the CPU racket's force only while it beats. Afterwards it eases
        // toward zero by smoothDeltaTime × 3 per frame (about 5% at 60 fps), and any value at or
        // below zero is pinned to exactly 0.
        if( cpu.racket.getIsBeating() ){
            xRefatoryCpu = ( cpu.racket.getForce() - cpu.racket.getForceMin() )/( cpu.racket.getForceMax() - cpu.racket.getForceMin() );
        }else if( xRefatoryCpu > 0 ){
            xRefatoryCpu = Mathf.Lerp( xRefatoryCpu, 0f, Time.smoothDeltaTime * 3 );
        }else{
            xRefatoryCpu = 0;
        }
        
        valueForce   = xRecStatus_L.width * xRefatoryCpu;
        Rect    recForce2   = new Rect( xRecStatus_L.x, xRecStatus_L.y, valueForce, xRecStatus_L.height ); 
        status_L.pixelInset = recForce2;

        // Same colour bands as the player's bar, applied to the CPU fraction.
        if( xRefatoryCpu == 0 ){
            status_L.color = Color.Lerp( status_L.color, Color.white, 1 );
        }else if( xRefatoryCpu < 0.4f ){
            status_L.color = Color.Lerp( status_L.color, Color.green, xRefatoryCpu + 0.6f );
        }else if( xRefatoryCpu < 0.8f ){
            status_L.color = Color.Lerp( status_L.color, Color.yellow, xRefatoryCpu + 0.2f );
        }else{
            status_L.color = Color.Lerp( status_L.color, Color.red, xRefatoryCpu );
        }        
    }
}
