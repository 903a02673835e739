/*
 * A Rafflesia variant that grows stronger in flower-powder magic circles before its normal turn.
 * For each circle it stands in, it sets its attack buff and heals itself, then hands control to
 * the base MonsterAction.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_Island15 : Rafflesia
{
	private float atkFactor = 1f;

	/// <summary>
	/// atkFactor comes from an int parameter and defaults to 1.
	/// </summary>
	public override void setupBossParam(Dictionary<string, object> param)
	{
		base.setupBossParam(param);
		if (param != null)
		{
			atkFactor = Common.getIntByKey(param, "atkFactor", 1);
		}
	}

	protected override IEnumerator MonsterAction(bool isActionAgain = false)
	{
		BattleUIController.getInstance().setMonsterTurn(true);
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this));
		int count = MagicCircleController.getInstance().checkInMagicCircleCount(this, Stage.FunctionalAreaType.FLOWER_POWDER);
		// A count of zero skips the loop. Each pass assigns the same buff value rather than adding
		// to it, so several circles give repeated heals but no larger attack buff.
		for (int i = 0; i < count; i++)
		{
			yield return new WaitForSeconds(0.5f);
			showStatusIcon(CoinsStatus.status.AtkUp);
			mMagicCircleBuffAtk = (ObscuredFloat)((float)coin.origAttack * atkFactor);
			yield return new WaitForSeconds(0.5f);
			ApplyHeal(recover, true);
		}
		yield return StartCoroutine(base.MonsterAction(isActionAgain));
	}

	public override void onTouchShowBase(bool show)
	{
	}
}
