/*
 * Destructible object that, when its HP is exactly zero while enabled, disables itself and deals
 * atk direct damage to all active coins, or only those within range1 if positive. special() later
 * heals it by hp, plays a heal effect and enables it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Props_HpDamage : Props_HpObject
{
	public override void setup(PropsServerData propsData)
	{
		base.setup(propsData);
		this.range1 = base.getFloatParam(Props.KEY_range1, 0f);
		this.atk = base.getFloatParam(Props.KEY_atk, 0f);
		this._SPECIAL_MONSTER = true;
	}

	public override void afterAttacked()
	{
		if (!this.enable || (float)this.propsHpObject.hP != 0f)
		{
			return;
		}
		this.enable = false;
		List<BattleObject> allActiveCoins = this.tempSceneController.getAllActiveCoins();
		if (this.range1 > 0f)
		{
			allActiveCoins = Ranger.checkInRange(base.transform.position, this.range1, allActiveCoins);
		}
		for (int i = 0; i < allActiveCoins.Count; i++)
		{
			this.damageOn_DIRECT(allActiveCoins[i], this.atk, false);
		}
	}

	protected override IEnumerator special()
	{
		if (!this.enable)
		{
			this.propsHpObject.Heal(this.hp, true);
			AttackEffectController.getInstance().playHealEffect(base.transform.position);
			this.enable = true;
		}
		yield break;
	}
}
