using UnityEngine;
using System.Collections.Generic;

public class ElementBuffDefence : CaptainSkills
{

	private Nature.Element mTargetElemnt;
	private float     mIncreaseAmount;

	public ElementBuffDefence(Nature.Element targetElemnt, float buffAmount)
	{
		mTargetElemnt = targetElemnt;
		mIncreaseAmount = buffAmount;
	}

	public override void InstallCaptainSkill()
	{
		List<Heros> tempHeroesList = TempSceneController.GetInstance().heroesList;
		for (int i = 0; i < tempHeroesList.Count; i++) {
			if(tempHeroesList[i] == null) continue;
			if(mTargetElemnt == Nature.Element.NO)
			{
				tempHeroesList[i].mCaptainDef+=mIncreaseAmount;
			}
			else if(tempHeroesList[i].element == mTargetElemnt)
			{
				tempHeroesList[i].mCaptainDef+=mIncreaseAmount;
			}
		}
	}
}
