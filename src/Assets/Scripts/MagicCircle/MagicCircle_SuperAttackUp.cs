/*
 * When a coin lands, the hit is graded through inRangeCheck. The Perfect, Great and Good overrides
 * each call their base and then buff every living, spawned hero's attack and range with power 1.5,
 * 1 or 0.5. Each landing is also counted in the battle statistics. The buff applies once per
 * showing, gated by waitForHide. showAgain moves the circle to a fresh random spot first.
 */
using UnityEngine;

public class MagicCircle_SuperAttackUp : MagicCircle {
	/// <summary>
	/// Replaces the base inRange: it records a Land_On_Circle stat under this circle's type, grades
	/// the hit, and plays the global effect.
	/// </summary>
	protected override void inRange(Coins coin)
	{
		StatisticController.GetInstance().AddToBattleStatSub(BattleStatName.Land_On_Circle, (int)type, 1);
		inRangeCheck(coin);
		playGlobalInRangeEffect();
	}

	protected override void inRangePrefect(Coins coin){
		base.inRangePrefect(coin);
		applyEffect(coin, 1.5f);
	}
	protected override void inRangeGreat(Coins coin){
		base.inRangeGreat(coin);
		applyEffect(coin, 1f);
	}
	protected override void inRangeGood(Coins coin){
		base.inRangeGood(coin);
		applyEffect(coin, 0.5f);
	}
	private void applyEffect(Coins coin, float power)
	{
		System.Collections.Generic.List<Heros> heroList = tempSceneController.heroesList;
		for (int i = 0; i < heroList.Count; i++)
		{
			if (!waitForHide && heroList [i] != null && !heroList [i].isDie ()  && heroList[i].spawned) {
				// Assigned rather than added, so repeat triggers do not stack. Example: origAttack
				// 200 at Perfect gives 300, and at Good gives 100.
				heroList [i].mMagicCircleBuffAtk = (float)heroList [i].origAttack * power;
				// Ranged heroes get both range fields, and others only the first.
				if (heroList [i].attackType == Coins.AttackType.RANGE) {
					heroList [i].mMagicCircleBuffRange = power;
					heroList [i].mMagicCircleBuffRange2 = power;
				}
				else
				{
					heroList [i].mMagicCircleBuffRange = power;
				}
				heroList [i].showStatusIcon (CoinsStatus.status.AtkUp);
				heroList [i].showStatusIcon ("EffectsFX/Prefabs/BattleFX_buff_icon/fx_buff_range_up");
				AttackEffectController.getInstance().playInAtkCircleEffect(heroList [i].transform.position);
				heroList [i].UpdateDisplayRange();
			}
		}

		waitForHide = true;	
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

	public override void showAgain()
	{
		Vector3 randomPos = tempSceneController.magicCircleController.getCircleRandomPos(radius);
		// With no position found, base.showAgain is skipped and the circle stays where it was.
		if (randomPos == Vector3.zero) {
			return;
		}
		transform.position = randomPos;
		base.showAgain();
	}

	public override void beforeAttack(Coins coin)
	{
		if(canApplyEffect(coin))
		{
			inRange(coin);
		}
	}
}
