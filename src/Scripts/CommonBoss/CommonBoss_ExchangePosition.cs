/*
 * Runs a boss action that swaps places with a chosen target and then hits it. It first charges and
 * plays a camera move. It then teleports the boss and the target into each other's positions and
 * deals the skill's damage to the target at its new spot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


//與隨機攻擊對象交換位置
public partial class CommonBoss : Monster
{
	protected void setup_ExchangePosition(CommonBoss_SkillData data)
	{
		data_ExchangePosition = data;
	}

	protected IEnumerator action_ExchangePosition(object data)
	{
		data_ExchangePosition = data as CommonBoss_SkillData;
		// The swap is skipped entirely while a skill-range indicator is showing.
		if (skillRange != null && skillRange.gameObject.activeSelf)
		{
			yield break;
		}
		//等待變色後執行
		yield return new WaitForSeconds(0.5f);
		BattleObject exchangeTarget = getSearchTarget(data_ExchangePosition.action1);

		if (exchangeTarget == null)
		{
			yield break;
		}

		attackEffectController.playChargeEffect(element, new Vector3(0f, 0f, 0f), this.transform);
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, exchangeTarget.transform) + 1);

		//互換
		StartCoroutine(teleport(exchangeTarget.transform.position));
		// Only the target's teleport is awaited, and the boss's teleport runs alongside it.
		yield return StartCoroutine((exchangeTarget as Coins).teleport(transform.position));
		//攻擊
		attackEffectController.playBossAttackEffect(element, Vector3.zero, exchangeTarget.transform);
		damageHero(exchangeTarget, data_ExchangePosition.damage, data_ExchangePosition);
		yield return new WaitForSeconds(0.5f);
	}
}
