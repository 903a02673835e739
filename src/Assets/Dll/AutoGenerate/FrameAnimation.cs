/*
 * Cycles a SpriteRenderer through spriteList each time the component is enabled. It waits
 * startDelay on the first sprite, waits frameDelay between frames, and waits loopDelay after each
 * pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FrameAnimation : MonoBehaviour {
	
	public SpriteRenderer targetSprite;
	public List<Sprite> spriteList;

	//-1 : loop forever
	public int loopTime;
	public float frameDelay;
	public float startDelay;
	public float loopDelay;
	
	void OnEnable () {
		StartCoroutine(anim());
	}
	
	IEnumerator anim(){
		// Needs at least two sprites; otherwise the sprite is left untouched.
		if(spriteList == null || spriteList.Count<=1){
			yield break;
		}
		
		targetSprite.sprite=spriteList[0];
		yield return new WaitForSeconds(startDelay);
		// The first pass starts at index 1 because sprite 0 is already shown during startDelay.
		int startWith=1;
		// Any loopTime of 0 or less loops forever. With loopTime 2 and four sprites, pass one
		// shows sprites 1 to 3 and pass two shows sprites 0 to 3.
		for(int i=0;i<loopTime||loopTime<=0;i++){
			for(int j=startWith;j<spriteList.Count;j++)    {
				targetSprite.sprite=spriteList[j];
				yield return new WaitForSeconds(frameDelay);
			}
			startWith=0;
			yield return new WaitForSeconds(loopDelay);
		}
	}
}
