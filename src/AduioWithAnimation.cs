/*
 * Plays the attached audio once per loop of the chosen clip, when the clip's normalized time
 * passes playAudioTime. OnEnable starts the clip at a random point, and the visibility callbacks
 * switch Update on and off.
 */
using UnityEngine;

public class AduioWithAnimation : MonoBehaviour {
	public Animation animation;
	public AnimationClip ani;
	public float playAudioTime = 0.1f;
	
	bool isPlay = false;
	
	
	// Use this for initialization
	void OnEnable () {
		if(MusicManager.instance != null){
			enabled = MusicManager.instance.IsMusicOn;
		}
		
		animation[ani.name].time = Random.Range(0,100)/100f*animation[ani.name].length;
		animation.Play(ani.name);
	}
	
	// Update is called once per frame
	void Update () {
		if(Master.gameState != GameState.Running)
			return;
		
		if(isPlay == false && animation[ani.name].normalizedTime > playAudioTime){
			isPlay = true;
			audio.Play();
		}
		
		if(isPlay && animation[ani.name].normalizedTime > 1f){
			// Wrapping normalizedTime back below 1 and clearing isPlay lets the sound fire again
			// on the next loop.
			animation[ani.name].normalizedTime %= 1f;
			isPlay = false;
		}
	}
	
	void OnBecameVisible()
	{
		enabled = true;
	}
	
	void OnBecameInvisible()
	{
		enabled = false;
	}
}
