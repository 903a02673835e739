/*
 * Spreads fire on collision: heroes and monsters the boss touches, except ghosts and hunter
 * bosses, get a Fire status with an attack-down effect if they can be infected, and are added to a
 * list handled by a restarted clearing coroutine.
 */
using UnityEngine;

public partial class CommonBoss : Monster
{
	protected void setup_LinkFire()
	{
	}

	protected void OnColiEffect_LinkFire(Collision2D coll)
	{
		Coins detect = coll.gameObject.GetComponent<Coins>();
		if (detect is Heros || detect is Monster)
		{
			if (!(detect is Ghost) && !(detect is CommonBoss && (detect as CommonBoss).isHunterBoss))
			{
				if (detect.canInfectFire(this))
				{
					detect.AddStatus(detect, CoinsStatus.status.Fire, new SuperSkillStatus(SuperSkillStatusType.ATKDOWN, 3, 0));

					infectedFireCoinList.Add(detect);
					StopCoroutine("clearInfectFireList");
					StartCoroutine("clearInfectFireList");
				}
			}
		}
	}

	public override bool canInfectFire(Coins coin)
	{
		bool result = base.canInfectFire(coin);

		return result;
	}
}
