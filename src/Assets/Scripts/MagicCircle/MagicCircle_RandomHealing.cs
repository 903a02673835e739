/*
 * A random circle that fully heals every living, spawned hero once when a coin lands in it, then
 * hides at that hero's end. Untouched, it counts its turns down instead. Only one random circle
 * shows at a time: show checks the controller's isRandomMagicCircleShowing flag and sets it, and
 * hide clears it.
 */
using UnityEngine;

public class MagicCircle_RandomHealing : MagicCircle {

	public override void setup(FunctionalAreaServerData data, Nature.Element element, float effectParam1, float effectParam2)
	{
		isRandom = true;
		base.setup(data, element, effectParam1, effectParam2);
		// Set after base.setup, so whatever the base assigns is overridden and the circle does not
		// respawn.
		reSpawn = false;
	}
	protected override void applyEffect(Coins coin)
	{
		System.Collections.Generic.List<Heros> heroList = tempSceneController.heroesList;
		for (int i = 0; i < heroList.Count; i++)
		{
			// waitForHide is set only after the loop, so the first trigger heals every qualifying
			// hero and any later trigger heals none.
			if (!waitForHide && heroList [i] != null && !heroList [i].isDie () && heroList[i].spawned) {
				heroList [i].ApplyHealFullHp(true);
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

	public override void show()
	{
		// Nothing is shown while another random circle is up, or before any move has been made.
		if(MagicCircleController.getInstance().isRandomMagicCircleShowing || tempSceneController.moveCount == 0) return;
		Vector3 randomPos = tempSceneController.magicCircleController.getRandomCircleRandomPos(radius);
		// A zero vector from the controller is taken to mean there is no usable position, and the
		// circle stays hidden.
		if (randomPos == Vector3.zero) {
			return;
		}
		MagicCircleController.getInstance ().isRandomMagicCircleShowing = true;
		transform.position = randomPos;
		base.show();
	}
	/// <summary>
	/// The flag must be cleared here, or show would refuse every later random circle.
	/// </summary>
	public override void hide(){
		MagicCircleController.getInstance ().isRandomMagicCircleShowing = false;
		base.hide ();
	}
}
