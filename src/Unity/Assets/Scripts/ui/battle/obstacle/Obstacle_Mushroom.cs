/*
 * Bumper that speeds up Coins hitting it. Hits are gathered in hitedList, and the first hit plays
 * the spring animation and starts _next. _next waits a frame, plays a bounce sound, and boosts
 * each gathered rigidbody. It then clears the list and collised so the next hit starts a new
 * round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Obstacle_Mushroom : ResponseObstacleBase {

	public Animation anim;
	
	protected bool collised;
	
	protected List<Coins> hitedList;

	private void Awake () {
		ObstacleControl.getInstance().add(this);
	}
	
	public override void setup(){
		
		collised = false;
		hitedList = new List<Coins>();
		type = Stage.ResponseObstacleType.MUSHROOM;
	}
	
	protected virtual void OnCollisionEnter2D(Collision2D coll) {
		
		Coins coins = coll.gameObject.GetComponent<Coins>();
		
		if(hitedList == null){
			hitedList = new List<Coins>();
			type = Stage.ResponseObstacleType.MUSHROOM;
		}
		
		if(coins == null || hitedList.Contains(coins)) return;

		hitedList.Add(coins);
		
		if(!collised){
			anim.Play("mushroom_spring");
			
			StopCoroutine("_next");
			StartCoroutine(_next());
		}
		
		collised = true;
	}
	
	protected IEnumerator _next(){
		
		yield return 0;
		
		if(hitedList.Count>0){
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Obstacle/mushroombounce");	
		}
		
		for(int i=0; i<hitedList.Count; i++){
		
			Rigidbody2D rigi2D = hitedList[i].gameObject.GetComponent<Rigidbody2D>();
			if(rigi2D != null){
				// Adds 25 along the current direction. A velocity of (3, 4) gains (15, 20),
				// becoming (18, 24), so speed goes from 5 to 30.
				rigi2D.velocity = rigi2D.velocity+rigi2D.velocity.normalized*25f;
			}
		}		
		
		hitedList.Clear();
		collised = false;
	}
}
