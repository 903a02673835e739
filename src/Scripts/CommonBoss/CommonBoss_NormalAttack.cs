/*
 * Performs the boss's normal attack. It briefly shows the can-attack display, then runs the shared
 * monster attack with the skill's damage value.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public partial class CommonBoss : Monster
{
	protected void setup_NormalAttack(CommonBoss_SkillData data)
	{
		data_NormalAttack = data;
	}

	protected IEnumerator action_NormalAttack(object data)
	{
		data_NormalAttack = data as CommonBoss_SkillData;

		displayController.DisplayCanAttack();
		yield return new WaitForSeconds(0.5f);
		// The skill's damage is stored in mRoundPassiveBuffAtk before ProgressMonsterAttack
		// starts, so that attack runs with the value already set.
		mRoundPassiveBuffAtk = data_NormalAttack.damage;

		displayController.HideCanAttack();
		yield return StartCoroutine(ProgressMonsterAttack(true));
		yield return new WaitForSeconds(1f);
	}
}
