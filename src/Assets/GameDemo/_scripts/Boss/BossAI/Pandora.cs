/*
 * Runs this boss's turn: after a half-second pause it looks for the closest hero and, if one is
 * locked, shows the attack marker and starts a move toward it; otherwise it goes straight to
 * ProgressMonsterAttack. Each damage report it makes then knocks the struck hero back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Pandora : Boss
{
    #region Monster Action
    protected override IEnumerator MonsterAction(bool isActionAgain = false)
    {
        BattleUIController.getInstance().setMonsterTurn(true);
        yield return new WaitForSeconds(0.5f);
        SearchCloestHero();
        if (lockon != null)
        {
            BattleUIController.getInstance().setMonsterTurn(true);
            mDisplayController.DisplayCanAttack();
            yield return new WaitForSeconds(0.2f);
            Vector3 moveDir = lockon.transform.position - transform.position;
            Vector2 moveDir2 = new Vector2(moveDir.x, moveDir.y);
            StartCoroutine(MonsterMove(0.1f, moveDir2, false));
        }
        else
        {
			yield return new WaitForSeconds(0.2f);
            StartCoroutine(ProgressMonsterAttack());
        }
    }
    protected override void afterReportDoDamageOn(BattleObject target, bool isCri, bool isBlock)
    {
        // Knockback strength is fixed at 25, and the crit and block flags from the hit are passed
        // straight through.
        knockBackHero(25f, isCri, isBlock, target);
    }
    #endregion Monster Action
}
