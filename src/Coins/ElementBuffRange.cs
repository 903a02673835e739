/*
 * Captain skill that raises the range bonus of heroes in the scene's heroesList and then refreshes
 * their displayed range. It applies to every hero when the target element is NO, and otherwise
 * only to heroes whose element matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementBuffRange : CaptainSkills {

    Nature.Element mTargetElemnt;
    float mIncreaseAmount;

    public ElementBuffRange(Nature.Element targetElemnt, float buffAmount) {
        mTargetElemnt = targetElemnt;
        mIncreaseAmount = buffAmount;
    }

    public override void InstallCaptainSkill() {
        List<Heros> heroesList = TempSceneController.GetInstance().heroesList;
        for (int i = 0; i < heroesList.Count; i++) {
            // Null entries in the list are skipped.
            if (heroesList[i] == null) {
                continue;
            }

            if (mTargetElemnt == Nature.Element.NO) {
                // RANGE heroes get half the amount added to mCaptainRange and half subtracted from
                // mCaptainRange2, so an amount of 2 gives +1 and -1.
                if (heroesList[i].attackType == Coins.AttackType.RANGE) {
                    heroesList[i].mCaptainRange += mIncreaseAmount / 2f;
                    heroesList[i].mCaptainRange2 -= mIncreaseAmount / 2f;
                }
                else { 
                    heroesList[i].mCaptainRange += mIncreaseAmount;
                }
                heroesList[i].UpdateDisplayRange();
            } else if (heroesList[i].element == mTargetElemnt) {
                if (heroesList[i].attackType == Coins.AttackType.RANGE) {
                    heroesList[i].mCaptainRange += mIncreaseAmount / 2f;
                    heroesList[i].mCaptainRange2 -= mIncreaseAmount / 2f;
                }
                else { 
                    heroesList[i].mCaptainRange += mIncreaseAmount;
                }
                heroesList[i].UpdateDisplayRange();
            }
        }
    }
}
