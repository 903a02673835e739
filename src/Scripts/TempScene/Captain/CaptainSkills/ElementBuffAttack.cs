using UnityEngine;
using System.Collections.Generic;

public class ElementBuffAttack : CaptainSkills {

	private Nature.Element mTargetElemnt;
	private float     mIncreaseAmount;
	
	public ElementBuffAttack(Nature.Element targetElemnt, float buffAmount) {
		mTargetElemnt = targetElemnt;
		mIncreaseAmount = buffAmount;
	}
	
	public override void InstallCaptainSkill () {
		List<Heros> tempHeroesList = TempSceneController.GetInstance().heroesList;
		for (int i = 0; i < tempHeroesList.Count; i++) {
			if(tempHeroesList[i] == null) continue;
			if (mTargetElemnt == Nature.Element.NO) {
				tempHeroesList[i].mCaptainAtk+=mIncreaseAmount;
			} else if (tempHeroesList[i].element == mTargetElemnt) {
				tempHeroesList[i].mCaptainAtk+=mIncreaseAmount;
			}
		}
	}
}
