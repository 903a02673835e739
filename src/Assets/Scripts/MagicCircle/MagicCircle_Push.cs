/*
 * A circle that appears at a random spot and knocks a coin outward when the coin lands in it
 * before an attack, dealing damage scaled by the coin's max HP. The circle then swells and hides.
 * Placement, the percentage roll and hiding at hero end work as in the pull circle. waitForHide
 * lets the grow coroutine start only once per showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MagicCircle_Push : MagicCircle
{
	public override void setup(FunctionalAreaServerData data, Nature.Element element, float effectParam1, float effectParam2)
	{
		isRandom = true;
		base.setup(data, element, effectParam1, effectParam2);
		reSpawn = true;
		magicCircleHided = true;
	}
	public override void show()
	{
		if(tempSceneController.getRandomValue() > percentage) return;
		Vector3 randomPos = MagicCircleController.getInstance().getCircleRandomPos(radius);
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
		// The knockback strength is fixed at 200 and does not depend on distance or radius.
		ObscuredFloat force = 200;
		// The direction points from the circle to the coin, so the coin is pushed away from the
		// centre.
		Vector3 dir = coin.transform.position - transform.position;
		coin.KnockedBack(dir.normalized, force);
		coin.DirectDamage(coin.maxHP * value, true, DamageText.DamageType.NORMAL);
		BattleFieldCamera.getInstance().objectAttack(transform, coin.transform);
		if(!waitForHide)
			StartCoroutine(action());
		waitForHide = true;
	}
	IEnumerator action()
	{
		float _scale = 1;
		// Grows by 3 * radius per second until it reaches 1.7 * radius. From scale radius that
		// takes about 0.7 / 3 ≈ 0.23 seconds. The last step may overshoot, and the overshoot is
		// kept.
		while(transform.localScale.x < radius * 1.7f)
		{
			_scale = transform.localScale.x + Time.deltaTime * radius * 3;
			transform.localScale = new Vector3(_scale, _scale, 1);
			yield return 0;
		}
		transform.localScale = new Vector3(_scale, _scale, 1);
		yield return new WaitForSeconds(0.5f);
		hide();	
	}
	public override void onHeroEnd()
	{
		if(showing) hide();
	}
}
