/*
 * On its first qualifying collision, deals atk direct damage once to every active coin, or only
 * those within range1 when range1 is positive. Further collisions are ignored until special()
 * clears the collised flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Props_ColliderDamage : Props
{
	private bool collised;

	public override void setup(PropsServerData propsData)
	{
		base.setup(propsData);
		this.range1 = base.getFloatParam(Props.KEY_range1, 0f);
		this.atk = base.getFloatParam(Props.KEY_atk, 0f);
		this._SPECIAL_MONSTER = true;
	}

	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (!base.collPropsCanApplyEffect() || this.collised)
		{
			return;
		}
		// Set before dealing damage so collisions in the same burst are ignored.
		this.collised = true;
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
		this.collised = false;
		yield break;
	}
}
