/*
 * Drives a boss whose turns alternate between charging and releasing a skill. While not charging,
 * MonsterAction sets up the skill and marks it charged. It then moves toward the closest hero or
 * attacks directly. On the next turn it hides the charge marker and runs BurstSkill, which shows
 * the skill, makes every living monster attack through CallTeam, and ends the boss's round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Vlad : Boss {

	override protected IEnumerator MonsterAction(bool isActionAgain)
	{
		BattleUIController.getInstance().setMonsterTurn(true);

        yield return new WaitForSeconds(0.5f);

        if (this.skillInCharge)
        {
            this.BossSkillCharge.gameObject.SetActive(false);
            this.StartCoroutine(this.BurstSkill());
            // Cleared after BurstSkill starts, so the following turn charges again.
            this.skillInCharge = false;
        }
        else if (!this.skillInCharge)
        {
            yield return new WaitForSeconds(MonsterSkillSetUp());
            this.skillInCharge = true;

            this.SearchCloestHero ();

            // With a target, the boss moves along the straight vector toward it; otherwise it
            // attacks without moving.
            if (this.lockon != null)
            {
                BattleUIController.getInstance().setMonsterTurn(true);
                this.mDisplayController.DisplayCanAttack();
                yield return new WaitForSeconds(0.2f);
                Vector3 moveDir = this.lockon.transform.position - this.transform.position;
                Vector2 moveDir2 = new Vector2(moveDir.x, moveDir.y);
                this.StartCoroutine(MonsterMove(0.1f, moveDir2, false));
            }
            else
            {
                yield return new WaitForSeconds(0.2f);
                this.StartCoroutine(this.ProgressMonsterAttack(false));
            }
        }
    }

    /// <summary>
    /// Adds every non-null, enabled, surviving monster from the scene list; no distance is tested.
    /// </summary>
    protected List<BattleObject> FindMonsterInSkillRange()
    {
        List<Monster> monsters = this.mBattleScene.monstersList;

        List<BattleObject> callList = new List<BattleObject> ();

        foreach (Monster monster in monsters) {
            if (monster != null && monster.enabled && monster.surival) {
                callList.Add (monster);
            }
        }

        return callList;
    }

    override protected IEnumerator BurstSkill()
    {
        List<BattleObject> callList = FindMonsterInSkillRange ();

        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, callList));

        this.BossSkillAction.gameObject.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        // Each CallTeam waits 1 s before attacking, so all the called attacks start about 0.5 s
        // before the 1.5 s wait below hides the skill effect.
        foreach (Monster monster in callList) {
            this.StartCoroutine(CallTeam (monster));
        }

        yield return new WaitForSeconds(1.5f);

        this.BossSkillAction.gameObject.SetActive(false);

        EndSelfRound();
    }

    protected IEnumerator CallTeam(Monster target) {
    	yield return new WaitForSeconds (1.0f);
        target.MonsterAttack(false);
    }
}
