/*
 * Keeps a list of named, timed animation states and lets callers start, stop and query them by
 * name or index. AnimManager only searches the list and forwards calls to Animations, which tracks
 * its play state against Unity's real-time clock. A ta_once animation counts as stopped once
 * isPlaying is polled after its duration has passed, while a ta_looping one plays until stop is
 * called.
 */
using System.Collections;
using UnityEngine;

public class AnimManager
{
	private ArrayList flist;
	
	public AnimManager()
	{
		flist = new ArrayList();
	}
	
	public void Add( string aName, float aDuration, Animations.TypeAnimation aMode )
	{
		flist.Add(new Animations(aName, aDuration, aMode));
	}
	public void play( string aName )
	{
		Animations currentAnimation = getAnimation(aName);
		
		if (currentAnimation != null){
			currentAnimation.play();
		}
	}
	public void stop( string aName )
	{
		Animations currentAnimation = getAnimation(aName);
		
		if (currentAnimation != null){
			currentAnimation.stop();
		}
	}
	public Animations getAnimation( string aName )
	{
		Animations currentAnimation = null;
		
		for (int i = 0; i < flist.Count; i++)
		{
			currentAnimation = (Animations)flist[i];
			// Returns the first entry with a matching name, so a later duplicate is never reached.
			// When nothing matches the result is null, which play and stop ignore.
			if (currentAnimation.name.Equals(aName)){
				return currentAnimation;
			}
		}
		return null;
	}
	
	public Animations getAnimation( int aIndex )
	{
		return (Animations)flist[aIndex];
	}
	
	public void playAll(){
		for (int i = 0; i < flist.Count; i++)
		{
			Animations currentAnimation = (Animations)flist[i];
			currentAnimation.play();
		}
	}
	
	public void stopAll(){
		for (int i = 0; i < flist.Count; i++)
		{
			Animations currentAnimation = (Animations)flist[i];
			currentAnimation.stop();
		}
	}
}

public class Animations
{
	public string name;
	public float duration;
	private bool isPlay = false;
	private bool started = false;
	private float startedTime = 0;
	private TypeAnimation modeAnimation;
	
	public Animations(string aName, float aDuration, TypeAnimation aModeAnimation){
		duration = aDuration;
		name = aName;
		
		modeAnimation = aModeAnimation;
		
		setIsPlaying(false);
	}
	
	public bool isPlaying(){
		
		// Example: a ta_once animation started at 10 s with duration 2, polled at 12.5 s, times
		// out and is cleared to stopped.
		bool aTimeOut = (startedTime + duration) < Time.realtimeSinceStartup && modeAnimation!=TypeAnimation.ta_looping; // Stoped by Timeout
		
		setIsPlaying(started && !aTimeOut);
		
		return isPlay;
	}
	
	public void play(){
		// Calling play while already playing keeps the old start time. After a timeout, play only
		// restarts once isPlaying has been polled and has cleared isPlay.
		if (!isPlay){
			setIsPlaying(true);
		}
	}
	public void stop(){
		setIsPlaying(false);
		startedTime = 0;
		setStarted(false);
	}
	
	private void setIsPlaying( bool aValue )
	{
		if (!aValue && isPlay){ // Transition Playing -> Stoped
			startedTime = 0;
			setStarted(false);
		}else if (aValue && !isPlay){ // Transition Stoped -> Playing
			startedTime = Time.realtimeSinceStartup;
			setStarted(true);
		}
		
		isPlay = aValue;
	}
	
	private void setStarted( bool aValue )
	{
		started = aValue;
	}
	
	public enum TypeAnimation{ta_once=0, ta_looping=1};
}
