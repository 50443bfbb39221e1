/*
 * Once at start, plays each SoundManager sound whose flag is set here, so several set flags play
 * several sounds together.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {
	SoundManager soundManager;
	public bool blade;
	public bool gunshot;
	public bool claw;
	public bool arrow;
	
	void Start(){
		soundManager = SoundManager.instance.GetComponent<SoundManager>();
		if(blade){
			soundManager.blade.Play();
		}
		if(gunshot){
			soundManager.gunshot.Play();
		}
		if(claw){
			soundManager.claw.Play();
		}
		if(arrow){
			soundManager.arrow.Play();
		}
	}
}
