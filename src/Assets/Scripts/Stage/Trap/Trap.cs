/*
 * Trap that deals mTrapDamage to each Coins object when it enters the trigger.
 * currentAffectingCoins ensures a coin is hit only once per stay, and leaving clears it so it can
 * be hit again.
 */
using UnityEngine; 
using System.Collections.Generic;

public class Trap : ResponseObstacleBase
{

	public float mTrapDamage = 10;

	public List<Coins> currentAffectingCoins = new List<Coins>();

	
	//當某物體進入
	protected virtual void OnTriggerEnter2D(Collider2D coll) {		
		Coins _coin = coll.gameObject.GetComponent<Coins>();
	
		// A coin that stays inside takes no further damage until it exits and re-enters.
		if (coll.gameObject.GetComponent<Coins>() != null && !currentAffectingCoins.Contains(_coin)) {
			_coin.DirectDamage(mTrapDamage);
			currentAffectingCoins.Add(_coin);
		}
    }

    public override void setup()
    {
        Vector3 _p = transform.position;
        _p.z += 0.8f;
        transform.position = _p;
    }


    //當某物體離開
    protected virtual void OnTriggerExit2D(Collider2D coll)
    {
		Coins _coin = coll.gameObject.GetComponent<Coins>();

		//只要離開，直接扣除資料
		currentAffectingCoins.Remove(_coin);
    }


	protected virtual void ItemResponse(){
	}
}
