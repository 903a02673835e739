/*
 * Captain skill that adds a flat amount to mCaptainAtk of each non-null hero in the scene's
 * heroesList whose race equals the target race; no race acts as a wildcard.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceBuffAttack : CaptainSkills {

    Heros.Race mTargetRace;
    float mIncreaseAmount;

	public RaceBuffAttack(Heros.Race targetRace, float buffAmount) {
        mTargetRace = targetRace;
        mIncreaseAmount = buffAmount;
	}

    public override void InstallCaptainSkill () {
        List<Heros> heroesList = TempSceneController.GetInstance().heroesList;

        for (int i = 0; i < heroesList.Count; i++) {
            if (heroesList[i] == null) {
                continue;
            }

            if (heroesList[i].race == mTargetRace) {
                heroesList[i].mCaptainAtk += mIncreaseAmount;
            }
        }
    }
}
