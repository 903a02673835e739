/*
 * Drives a boss whose turn is move-then-burst. MonsterAction shows a circular skill range and
 * starts MonsterMove toward the closest hero. MonsterMove polls the battle scene's steady check
 * and then calls MonsterAttack, which starts BurstSkill. BurstSkill damages the heroes inside the
 * circle, gives them the dark stop status, clears effects and aims, and ends the round. With no
 * locked hero, control goes to ProgressMonsterAttack instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class PumpkinGirl : Boss
{
    #region Monster Action
	protected override IEnumerator MonsterAction(bool isActionAgain = false)
    {
        BattleUIController.getInstance().setMonsterTurn(true);
        SearchCloestHero();
        if (lockon != null)
        {
            BattleUIController.getInstance().setMonsterTurn(true);
            yield return new WaitForSeconds(0.2f);
            // The circle is set up before moving, so BurstSkill later tests heroes against this
            // range around wherever the boss stops.
            SetUpRangeDisplay(SuperSkillRangeType.CIRCLE, 0);
            showSkillRange(true);
            Vector3 moveDir = lockon.transform.position - transform.position;
            Vector2 moveDir2 = new Vector2(moveDir.x, moveDir.y);
            StartCoroutine(MonsterMove(0f, moveDir2, false));
        }
        else
        {
			yield return new WaitForSeconds(0.2f);
            StartCoroutine(ProgressMonsterAttack());
        }
    }

    public override void MonsterAttack()
    {
        StartCoroutine(BurstSkill());
    }
    #endregion Monster Action
    #region Monster Move
    protected override IEnumerator MonsterMove(float startCheck, Vector2 moveDir2, bool isActionAgain = false)
    {
        BattleFieldCamera.getInstance().objectMove(this);
        yield return new WaitForSeconds(startCheck);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_swipe");
		// With d = max(0, distance - 1) / max(0, searchDistance - 1), the power is (0.6·d² +
		// 0.4·d) · drag · 10.2. For a distance of 6, a searchDistance of 11 and a drag of 2: d =
		// 0.5, giving 0.35 · 20.4 ≈ 7.14.
		float movePower = (Mathf.Pow((Mathf.Max(0f, moveDir2.magnitude - 1f) / Mathf.Max(0f, searchDistance - 1f)), 2f) * 0.6f + Mathf.Max(0f, moveDir2.magnitude - 1f) / Mathf.Max(0f, searchDistance - 1f) * 0.4f) * (mRigiBody.drag * 0.3f) * 40.0f * 0.85f;
        // Caps the push so long distances or a high drag can't launch the boss further than a
        // power of 24 allows.
        if (movePower > 24f)
        {
            movePower = 24f;
        }
        ToMove(moveDir2.normalized, movePower);
        yield return new WaitForSeconds(0.1f);
        // Rechecks every 0.1 s, so the attack only starts once the scene reports the movement has
        // settled.
        while ((!mBattleScene.CheckAllSteadyMonsterMove()))
            yield return new WaitForSeconds(0.1f);
        moveEndUpdate();
        MonsterAttack();
    }
    #endregion Monster Move

    #region Burst
    protected override IEnumerator BurstSkill()
    {
        // Targets are captured before the camera delay, so the same heroes are damaged and stopped
        // even if something moves meanwhile.
        List<BattleObject> attackList = CheckObjectInRange_Circle(GetHeroInBattleObject());
        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList));
        if (mBattleScene.magicCircleController != null)
        {
            mBattleScene.magicCircleController.beforeBossUseSkill(this);
        }
        showSkillRange(false);
        BossSkillAction.localRotation = Quaternion.Euler(0, 0, currentAngle);
        BossSkillAction.gameObject.SetActive(true);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/dark_circle");
        yield return new WaitForSeconds(1f);
        StartCoroutine(DamageHero(0f, attackList));
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_bullet_hurt");
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < attackList.Count; i++)
        {
            // Each struck target is fetched as Coins and gets STOP_DARK with a value of 3, with no
            // element.
            attackList[i].GetComponent<Coins>().AddStatus(this, CoinsStatus.status.Stopped_Dark, new SuperSkillStatus(SuperSkillStatusType.STOP_DARK, 3), Nature.Element.NO);
        }
        yield return new WaitForSeconds(1f);
        BossSkillCharge.gameObject.SetActive(false);
        BossSkillAction.gameObject.SetActive(false);
        ReleaseAllAim();
        yield return 0;
        EndSelfRound();
    }

    protected override IEnumerator DamageHero(float delayTime, List<BattleObject> targetList)
    {
        yield return new WaitForSeconds(delayTime);
        for (int i = 0; i < targetList.Count; i++)
        {
            float doDamage = Nature.ElementEffectDamage(this, targetList[i], attack);
            if (!ignoreDef)
            {
				// Defence divides the squared damage. For example, 100 damage against defence 40
				// gives 10000 / 200 = 50, and the Coins halving below makes it 25.
				doDamage = doDamage * doDamage / (5.0f * targetList[i].defence);
            }
            // Damage is computed for every target, but only surviving targets are hit.
            if (targetList[i].surival)
            {
                bool isBlock = false;
                if (targetList[i] is Coins)
                {
                    isBlock = (targetList[i] as Coins).isBlock();
                    doDamage *= 0.5f;
                }
                targetList[i].Attacked(this, doDamage, false, isBlock);
            }
        }
    }
    #endregion Burst

    #region Skill Range
    /// <summary>
    /// Base-class range checks use the same circle as the burst.
    /// </summary>
    protected override ObscuredBool FindHeroInSkillRange(BattleObject theObject)
    {
        return CheckObjectInRange_Circle(theObject);
    }
    #endregion Skill Range
}
