/*
 * Collide tower that plays a thunder effect and deals atk on each hit, as fixed damage when
 * isFixDamage is set and direct damage otherwise, counting hero hits.
 */
using UnityEngine;

public class Props_CollideTower_Thunder : Props_CollideTower
{
	protected override void playEffect(Coins coin)
	{
		this.attackEffectController.playThurderEffect(coin);
	}

	protected override void Statistic()
	{
		StatisticController.GetInstance().AddToBattleStat(BattleStatName.COLLIDE_TOWER_THUNDER, 1);
	}

	protected override void damage(Coins coin)
	{
		if (this.isFixDamage)
		{
			base.damageOn_FIXDAMAGE(coin, this.atk);
		}
		else
		{
			base.damageOn_DIRECT(coin, this.atk, true);
		}
	}
}
