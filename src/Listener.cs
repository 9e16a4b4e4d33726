/*
 * Mutes or unmutes all game audio from Config.sound at start or on request.
 */
using UnityEngine;

public class Listener : MonoBehaviour {

    private void Start () {
        turnOffOnListener();
	}
	
	public void turnOffOnListener(){
        //sound
        if( Config.sound == 0 ){
            AudioListener.volume = 0;
        }else{
            AudioListener.volume = 1;
        }
	}
}
