using UnityEngine;
using System.Collections.Generic;

public class AttackTypeBuffAttack : CaptainSkills
{
	private Coins.AttackType mTargetAttackType;
	private float     mIncreaseAmount;

	public AttackTypeBuffAttack(Coins.AttackType targetAttackType, float buffAmount)
	{
		mTargetAttackType = targetAttackType;
		mIncreaseAmount = buffAmount;
	}

	public override void InstallCaptainSkill()
	{
		List<Heros> tempHeroesList = TempSceneController.GetInstance().heroesList;
		for (int i = 0; i < tempHeroesList.Count; i++) {
			if(tempHeroesList[i] == null) continue;
			if(tempHeroesList[i].attackType == mTargetAttackType)
			{
				tempHeroesList[i].mCaptainAtk+=mIncreaseAmount;
			}
		}
	}
}
