/*
 * Mushroom variant tagged SPRING whose x and y scale can be set. _OnCollisionEnter2D gathers Coins
 * and schedules _next like the mushroom, but plays no animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Obstacle_Spring : Obstacle_Mushroom {
	public override void setup(){
		
		collised = false;
		hitedList = new List<Coins>();
		type = Stage.ResponseObstacleType.SPRING;
	}
	
	public void SetScale(float toScale = 1, float toLength = 1)
	{
		// SetScale(2, 3) gives scale (2, 3, z), keeping the current z.
		transform.localScale = new Vector3(toScale, toLength, transform.localScale.z);
	}
	
	public void _OnCollisionEnter2D(Collision2D coll) {
		Coins coins = coll.gameObject.GetComponent<Coins>();
		
		if(hitedList == null){
			hitedList = new List<Coins>();
			type = Stage.ResponseObstacleType.SPRING;
		}
		
		if(coins == null || hitedList.Contains(coins)) return;
		
		hitedList.Add(coins);
		
		if(!collised){
			StopCoroutine("_next");
			StartCoroutine(_next());
		}
		
		collised = true;
	}
}
