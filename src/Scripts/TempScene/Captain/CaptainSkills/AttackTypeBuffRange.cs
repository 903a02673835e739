using UnityEngine;
using System.Collections.Generic;

public class AttackTypeBuffRange : CaptainSkills
{
	private Coins.AttackType mTargetAttackType;
	private float     mIncreaseAmount;

	public AttackTypeBuffRange(Coins.AttackType targetAttackType, float buffAmount)
	{
		mTargetAttackType = targetAttackType;
		mIncreaseAmount = buffAmount;
	}

	public override void InstallCaptainSkill()
	{
		List<Heros> tempHeroesList = TempSceneController.GetInstance().heroesList;
		for (int i = 0; i < tempHeroesList.Count; i++) {
			if(tempHeroesList[i] == null) continue;
			if(mTargetAttackType == Coins.AttackType.NO)
			{
				if(tempHeroesList[i].attackType == Coins.AttackType.RANGE)
				{
					tempHeroesList[i].mCaptainRange+=mIncreaseAmount/2;
					tempHeroesList[i].mCaptainRange2-=mIncreaseAmount/2;
				}
				else
				{
					tempHeroesList[i].mCaptainRange+=mIncreaseAmount;
				}
				tempHeroesList[i].UpdateDisplayRange();
			}
			if(tempHeroesList[i].attackType == mTargetAttackType)
			{
				if(tempHeroesList[i].attackType == Coins.AttackType.RANGE)
				{
					tempHeroesList[i].mCaptainRange+=mIncreaseAmount/2;
					tempHeroesList[i].mCaptainRange2-=mIncreaseAmount/2;
				}
				else
				{
					tempHeroesList[i].mCaptainRange+=mIncreaseAmount;
				}
				tempHeroesList[i].UpdateDisplayRange();
			}
		}
	}
}
