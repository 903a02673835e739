/*
 * Captain skill that adds a flat amount to mCaptainRec of every non-null hero in the scene's
 * heroesList, or, when the target is not NO, only of heroes whose element equals the target.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementBuffRecover : CaptainSkills {

    Nature.Element mTargetElemnt;
    float mIncreaseAmount;

    public ElementBuffRecover(Nature.Element targetElemnt, float buffAmount) {
        mTargetElemnt = targetElemnt;
        mIncreaseAmount = buffAmount;
    }

    public override void InstallCaptainSkill() {
        List<Heros> heroesList = TempSceneController.GetInstance().heroesList;
        for (int i = 0; i < heroesList.Count; i++) {
            if (heroesList[i] == null) {
                continue;
            }

            // NO acts as a wildcard that matches every element.
            if (mTargetElemnt == Nature.Element.NO) {
                heroesList[i].mCaptainRec += mIncreaseAmount;
            } else if (heroesList[i].element == mTargetElemnt) {
                heroesList[i].mCaptainRec += mIncreaseAmount;
            }
        }
    }
}
