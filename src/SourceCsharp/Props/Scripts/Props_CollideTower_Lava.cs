/*
 * Collide tower that adds a Fire status to each coin it hits and counts hero hits in the lava
 * battle stat; it leaves damage empty, so it deals none.
 */
using UnityEngine;

public class Props_CollideTower_Lava : Props_CollideTower
{
	protected override void addStatus(Coins coin)
	{
		coin.AddStatus(null, CoinsStatus.status.Fire, new SuperSkillStatus(SuperSkillStatusType.FROZON, 2, 0f, Nature.Element.NO, 0f, string.Empty, 0f, 0f, 0, 0, 0, 0), Nature.Element.NO, false);
	}

	protected override void Statistic()
	{
		StatisticController.GetInstance().AddToBattleStat(BattleStatName.COLLIDE_TOWER_LAVA, 1);
	}
}
