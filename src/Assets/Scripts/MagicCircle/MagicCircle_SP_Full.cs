/*
 * When a coin lands in this circle, every living hero gets full SP once. The circle then hides at
 * the end of that hero's turn. Untouched, it counts turn down, and with turn 0 it waits until
 * triggered. showAgain is emptied, so this circle does nothing there.
 */
using UnityEngine;

public class MagicCircle_SP_Full : MagicCircle {

	protected override void applyEffect(Coins coin)
	{
		System.Collections.Generic.List<Heros> heroList = tempSceneController.heroesList;
		for (int i = 0; i < heroList.Count; i++) {
			// waitForHide becomes true only after the loop, so one trigger fills every hero and
			// later triggers fill none.
			if (!waitForHide && heroList [i] != null && !heroList [i].isDie ()) {
				heroList [i].GainSpFull (transform.position, false, false);
			}
		}
		waitForHide = true;
	}

	public override void beforeAttack(Coins coin)
	{
		if(canApplyEffect(coin))
		{
			inRange(coin);
		}
	}

	public override void onHeroEnd()
	{
		if (waitForHide)
			hide ();
		else if(turn > 0) {
			remainTurn--;
			if (remainTurn <= 0) {
				hide ();
			}
		}
	}

	public override void showAgain(){
		//Do nothing
	}
}
