/*
 * A circle that appears at a random spot and pulls a coin toward its centre when the coin lands in
 * it before an attack, dealing damage scaled by the coin's max HP. The circle then shrinks away
 * and hides. show rolls against percentage before placing and scaling the circle. applyEffect
 * starts the shrink coroutine only on its first hit, and waitForHide stops later hits from
 * starting another one. onHeroEnd hides a circle that is still showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicCircle_Pull : MagicCircle
{

	public override void setup(FunctionalAreaServerData data, Nature.Element element, float effectParam1, float effectParam2)
	{
		// Set before base.setup so that the flag is already in place while base.setup runs.
		isRandom = true;
		base.setup(data, element, effectParam1, effectParam2);
		reSpawn = true;
		magicCircleHided = true;
	}
	public override void show()
	{
		// When the roll is above percentage, the circle is not shown this time and keeps its old
		// position and scale.
		if(tempSceneController.getRandomValue() > percentage) return;
		Vector3 randomPos = MagicCircleController.getInstance().getCircleRandomPos(radius);
		// z is forced to -1 whatever position the controller returns.
		transform.position = new Vector3(randomPos.x, randomPos.y, -1);
		transform.localScale = new Vector3(radius, radius, 1);
		base.show();
	}
	public override void beforeAttack(Coins coin)
	{
		if(canApplyEffect(coin))
		{
			inRange(coin);
		}
	}
	protected override void applyEffect(Coins coin)
	{
		if(!coin.isActiveAndEnabled) return;
		Vector3 dir = transform.position - coin.transform.position;
		// Pull strength is the distance minus a quarter of the coin size and a quarter of the
		// radius, times the radius. Example: distance 10, coinSize 4, radius 8 gives (10 - 1 - 2)
		// * 8 = 56. It turns negative when the coin sits closer than that margin.
		float force = (Vector3.Distance(transform.position, coin.transform.position) - (coin.coinSize / 4f) - radius/4) * radius;
		coin.ToMove(dir.normalized, force, false);
		coin.DirectDamage(coin.maxHP * value, true, DamageText.DamageType.NORMAL);
		BattleFieldCamera.getInstance().objectAttack(transform, coin.transform);
		if(!waitForHide)
			StartCoroutine(action());
		waitForHide = true;
	}
	IEnumerator action()
	{
		float _scale = 1;
		// Shrinks by 2 * radius per second, so starting from scale radius it takes about half a
		// second. The last step can pass below zero, which is why the scale is set to exactly 0
		// afterwards.
		while(transform.localScale.x > 0)
		{
			_scale = transform.localScale.x - Time.deltaTime * radius * 2;
			transform.localScale = new Vector3(_scale, _scale, 1);
			yield return 0;
		}
		transform.localScale = new Vector3(0, 0, 1);
		yield return new WaitForSeconds(1f);
		hide();
	}
	public override void onHeroEnd()
	{
		if(showing) hide();
	}
}
