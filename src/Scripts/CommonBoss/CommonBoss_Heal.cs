/*
 * Heals every monster standing inside a circular range around the boss. The range object is built
 * once in setup_Heal and is only toggled visible during the action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CommonBoss : Monster
{
	protected void setup_Heal(CommonBoss_HealData data)
	{
		data_Heal = data;
		skillRange_Heal = getSkillRange_Circle(data.size, true);
	}
	protected IEnumerator action_Heal(object data)
	{
		data_Heal = data as CommonBoss_HealData;
		skillRange_Heal.gameObject.SetActive(true);
		yield return new WaitForSeconds(0);
		// Targets are collected while the range is visible and before the camera pause. Monsters
		// that move afterwards are still healed.
		List<BattleObject> healList = checkObjectInRange_Circle(skillRange_Heal, GetMonsterInBattleObject());
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, healList) + 0.2f);
		skillRange_Heal.gameObject.SetActive(false);

		attackEffectController.playBossHeal(transform.position);
		yield return new WaitForSeconds(0f);
		for (int i = 0; i < healList.Count; i++)
		{
			// Each target's heal is the boss's recover stat times data_Heal.heal; for example, 200
			// × 0.5 gives 100.
			if (healList[i] is Monster)
			{
				(healList[i] as Monster).ApplyHeal((float)recover * data_Heal.heal, true);
			}
		}
		yield return new WaitForSeconds(0f);
	}
}
