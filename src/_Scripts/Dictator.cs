/*
 * Defines a boss whose turn is one burst skill. After the camera and call sound, it orders every
 * other live, enabled monster to act and counts each one in currentTurnEnemyToAction. It then
 * finds the closest hero and either moves toward it or attacks in place. The skill effect is
 * hidden after a fixed delay.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Dictator : Boss
{

    protected override IEnumerator MonsterAction(bool isActionAgain = false)
    {
        BattleUIController.getInstance().setMonsterTurn(true);
        yield return new WaitForSeconds(0.5f);

        // Runs as its own coroutine, so MonsterAction ends right after starting it.
        StartCoroutine(BurstSkill());
    }

    protected override IEnumerator BurstSkill()
    {
        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this));

        BossSkillAction.gameObject.SetActive(true);

        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/boss_call");

        yield return new WaitForSeconds(2.0f);

        List<Monster> monsterList = mBattleScene.monstersList;
        if (monsterList.Count > 0)
        {
            // The round state changes to MONSTERLOOP only when there are monsters to loop over.
            mBattleScene.mRoundState = BattleProcess.RoundStates.MONSTERLOOP;
        }
        for (int i = 0; i < monsterList.Count; i++)
        {
            // Skips null, disabled and dead entries and any Dictator, so the caller never orders
            // itself.
            if (monsterList[i] != null && monsterList[i].enabled && monsterList[i].surival && !(monsterList[i] is Dictator))
            {
                monsterList[i].StartMonsterAction("Dictator");
                mBattleScene.currentTurnEnemyToAction++;
            }
        }

        SearchCloestHero();
        if (lockon != null)
        {
            BattleUIController.getInstance().setMonsterTurn(true);
            mDisplayController.DisplayCanAttack();
            yield return new WaitForSeconds(0.2f);
            // The z component is dropped, so movement toward lockon happens in the x/y plane.
            Vector3 moveDir = lockon.transform.position - transform.position;
            Vector2 moveDir2 = new Vector2(moveDir.x, moveDir.y);
            StartCoroutine(MonsterMove(0.1f, moveDir2));
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(ProgressMonsterAttack(false));
        }
        // Waits 2 seconds after starting the move or attack coroutine, then turns off the skill
        // effect object.
        yield return new WaitForSeconds(2.0f);

        BossSkillAction.gameObject.SetActive(false);
    }

    public override void onTouchShowBase(bool show)
    {
        // Leaves the body empty, so a touch never shows this boss's base.
        return;
    }
}
