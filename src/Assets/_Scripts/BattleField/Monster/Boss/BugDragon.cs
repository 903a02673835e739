/*
 * A boss whose turns run through a four-step cycle kept in count. On step 0 it starts a skill
 * charge and spawns four bombs. On step 1 it releases a burst that hits heroes in range with ten
 * times its attack and sets in-range bombs to explode. On steps 2 and 3 it moves toward the
 * nearest hero or attacks. While the charge is pending, SkillCDAction pushes every active bomb and
 * hero away and deals light damage. StopSkill can cancel the burst by advancing count. Save and
 * load carry count and bombPos in the boss data.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class BugDragon : Boss {

    /// <summary>
    /// Turn phase from 0 to 3, advanced after every MonsterAction and wrapped back to 0; saved as
    /// bossData[0].i1.
    /// </summary>
    int count = 0;
    /// <summary>
    /// Stored as parallel x and y float lists by save and rebuilt pairwise by load.
    /// </summary>
    List<Vector2> bombPos = new List<Vector2>();

    protected override IEnumerator MonsterAction(bool isActionAgain = false) {
        BattleUIController.getInstance().setMonsterTurn(true);
        yield return new WaitForSeconds(0.5f);
        // Charge turn: waits out the setup delay, marks the skill as charging, spawns the bombs,
        // then ends the round itself.
        if (count == 0) {
            ResetRemainSkillCD();
            yield return new WaitForSeconds(MonsterSkillSetUp());
            skillInCharge = true;
            // spawnBomb stays true for the one-second window around GenBomb, then is cleared.
            mBattleScene.spawnBomb = true;
            GenBomb();
            yield return new WaitForSeconds(1f);
            mBattleScene.spawnBomb = false;
            UpdateRemainSkillCD();
            EndSelfRound();
        } else if (count == 1) {
            BossSkillCharge.gameObject.SetActive(false);
            StartCoroutine(BurstSkill());
            skillInCharge = false;
        } else if (count >= 2 && count <= 3) {
            SearchCloestHero();
            if (lockon != null) {
                BattleUIController.getInstance().setMonsterTurn(true);
                mDisplayController.DisplayCanAttack();
                yield return new WaitForSeconds(0.2f);
                Vector3 moveDir = lockon.transform.position - transform.position;
                Vector2 moveDir2 = new Vector2(moveDir.x, moveDir.y);
                StartCoroutine(MonsterMove(0.1f, moveDir2));
            } else {
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(ProgressMonsterAttack());
            }	
        }
        // Example: after the step 3 turn, count becomes 4, which fails the range check and resets
        // to 0, so the next turn charges again.
        count++;
        if (count >3) {
            count = 0;
        }
    }
    protected override IEnumerator SkillCDAction () {
        // skillInCharge is true only between the charge turn and the burst (or StopSkill), so the
        // push and hit happen only during that window.
        if (skillInCharge) {
            float skill_cd = BattleFieldCamera.getInstance().monsterUseSkill(this, AllBattleObject());
            yield return new WaitForSeconds(skill_cd * 2f);
            BossSkillReady.gameObject.SetActive(true);
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/boss_dragon_attack_propeller");
            // PushAll moves targets after 0.5 s; HitAll starts now but its DamageHero waits 0.5 s,
            // so push and damage land together.
            StartCoroutine(PushAll(0.5f));
            StartCoroutine(HitAll(0f));
            yield return new WaitForSeconds(1f);
            BossSkillReady.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.5f);
        }
        yield return 0;
        EndSelfRound ();
    }
    /// <summary>
    /// 取得所有場上單位
    /// </summary>
    /// <returns>The all battle object.</returns>
    protected List<BattleObject> AllBattleObject() {
        List<BattleObject> targetList = new List<BattleObject>();
        // Bombs are added first, then heroes; heroes must also be alive (surival).
        foreach(Bomb icon in mBattleScene.bombList) {
            if (icon != null && icon.enabled && icon.gameObject.activeSelf) {
                targetList.Add(icon);
            }
        }
        foreach(Heros icon in mBattleScene.heroesList) {
            if (icon != null && icon.enabled && icon.surival && icon.gameObject.activeSelf) {
                targetList.Add(icon);
            }
        }
        return targetList;		
    }

    protected IEnumerator HitAll(float delayTime) {
        yield return new WaitForSeconds(delayTime);
        List<Heros> heroesList = mBattleScene.heroesList;
        List<BattleObject> attackList = new List<BattleObject>();
        foreach(Heros hero in heroesList) {	
            if (hero != null && hero.enabled && hero.surival && hero.gameObject.activeSelf) {
                attackList.Add(hero);
            }
        }
        // Damage base is attack * 0.2, e.g. attack 50 gives 10, before the defence formula in
        // DamageHero.
        StartCoroutine(DamageHero(0.5f, attackList, attack * 0.2f));	
    }
    protected IEnumerator PushAll(float delayTime) {
        yield return new WaitForSeconds(delayTime);
        foreach(Bomb bomb in mBattleScene.bombList) {
            if (bomb != null && bomb.enabled && bomb.gameObject.activeSelf) {
                var target = bomb.transform.position - transform.position;
                float distance = Vector3.Distance(transform.position, bomb.transform.position);
                // Push strength is 25 - distance/5, so nearer targets are pushed harder; at
                // distance 10 the strength is 25 - 2 = 23.
                bomb.ToMove(target.normalized, 25f - distance/5f);
            }
        }
        foreach(Heros hero in mBattleScene.heroesList) {
            if ( hero != null && hero.enabled && hero.surival && hero.gameObject.activeSelf) {
                var target = hero.transform.position - transform.position;
                float distance = Vector3.Distance(transform.position, hero.transform.position);
                hero.ToMove(target.normalized, 25f - distance/5f);
            }
        }
    }
    public void GenBomb() {
        // One jitter pair is added to all four positions, so the pattern shifts as a whole without
        // changing shape.
        float assX = mBattleScene.getRandomValue() * 0.2f;
        float assY = mBattleScene.getRandomValue() * 0.2f;
        // The four bombs form a diamond around (21.5, 19), each 8 units up, left, right or down
        // from that centre.
        mBattleScene.genBomb (new Vector2 (21.5f+assX, 27f+assY), 500, 10, false, true);
        mBattleScene.genBomb (new Vector2 (13.5f+assX, 19f+assY), 500, 10, false, true);
        mBattleScene.genBomb (new Vector2 (29.5f+assX, 19f+assY), 500, 10, false, true);
        mBattleScene.genBomb (new Vector2 (21.5f+assX, 11f+assY), 500, 10, false, true);
    }

    public override IEnumerator StopSkill() {
        // count is 1 only after the charge turn and before the burst; raising it to 2 makes the
        // next MonsterAction move or attack instead of bursting.
        if (canSkillStop && skillInCharge && count == 1) {
            showSkillRange(false);
            skillInCharge = false;
            canSkillStop = false;
            ReleaseAllAim();
            ResetRemainRound();
            count++;
        }
        yield return 0;
    }

    #region SkillData

    protected List<BattleObject> FindHeroInSkillRange () {
        List<Heros> heroesList = mBattleScene.heroesList;
        List<BattleObject> targetList = new List<BattleObject>();
        foreach(Heros hero in heroesList) {
            // check Super Skill Range
            if (hero != null && hero.enabled && hero.surival && hero.gameObject.activeSelf) {
                // Heroes are tested against the skill range using their coinSize as the object
                // size.
                if (Ranger.CheckInRange(rangeFactor2, transform.position, hero.transform.position, hero.coinSize)) {
                    targetList.Add(hero);
                }
            }
        }
        return targetList;		
    }
    /// <summary>
    /// Single-object check: null or dead objects are out of range, and enabled or active state is
    /// not checked here.
    /// </summary>
    protected override ObscuredBool FindHeroInSkillRange (BattleObject theObject) {
        if (theObject == null || !theObject.surival) {
            return false;
        }
        if (Ranger.CheckInRange(rangeFactor2, transform.position, theObject.transform.position, theObject.coinSize)) {
            return true;
        }
        return false;
    }

    protected List<BattleObject> FindBombInSkillRange () {
        List<Bomb> bombList = mBattleScene.bombList;
        List<BattleObject> targetList = new List<BattleObject>();
        foreach(Bomb bomb in bombList) {
            if (bomb != null && bomb.enabled && bomb.gameObject.activeSelf) {
                //check Range		
                float size = bomb.GetComponent<Collider2D>().bounds.size.x;
                if (Ranger.CheckInRange(rangeFactor2, transform.position, bomb.transform.position, size)) {
                    targetList.Add(bomb);
                }
            }
        }
        return targetList;		
    }

    /// <summary>
    /// Sets the stop and lock flags and starts ReadySkill in parallel; MonsterAction waits the
    /// returned 2.5 s before continuing.
    /// </summary>
    protected override ObscuredFloat MonsterSkillSetUp () {
        canSkillStop = true;
        skillLockHero = true;
        skillLockBomb = true;
        StartCoroutine(ReadySkill());
        return 2.5f;
    }

    protected IEnumerator ReadySkill () {
        // The circle range display is configured but hidden, then shown after the two-second
        // charge effect.
        SetUpRangeDisplay(SuperSkillRangeType.CIRCLE, 0.0f, 0.0f);
        showSkillRange(false);
        float skill_cd = BattleFieldCamera.getInstance().monsterUseSkill(this, AllBattleObject());
        yield return new WaitForSeconds(skill_cd * 2f);
        BossSkillCharge.gameObject.SetActive(true);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/boss_dragon_charge");
        yield return new WaitForSeconds(2f);
        showSkillRange(true);		
        BossSkillCharge.gameObject.SetActive(false);
    }

    protected override IEnumerator BurstSkill () {
        // Targets are captured before the camera wait, so objects that move during the wait are
        // still judged by their earlier positions.
        List<BattleObject> attackList = FindHeroInSkillRange();
        List<BattleObject> attackBombList = FindBombInSkillRange();
        attackList.AddRange(attackBombList);

        float skill_cd = BattleFieldCamera.getInstance().monsterUseSkill(this, AllBattleObject());
        yield return new WaitForSeconds(skill_cd * 2f);
        // The skill effect is rotated to the range's angle before it is shown.
        BossSkillAction.localRotation = Quaternion.Euler(0, 0, rangeAngle);
        BossSkillAction.gameObject.SetActive(true);		
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/bugDragon/Bug_dragon_attack");
        // Burst damage base is attack * 10, applied after a one-second delay.
        StartCoroutine(DamageHero(1f, attackList, attack * 10f));
        yield return new WaitForSeconds(2f);
        showSkillRange(false);
        BossSkillAction.gameObject.SetActive(false);
        BossSkillCharge.gameObject.SetActive(false);
        ReleaseAllAim();		
        yield return 0;
        EndSelfRound();
    }
    /// <summary>
    /// Heroes that are still alive take damage; bombs in the list are not damaged but flagged to
    /// explode.
    /// </summary>
    protected IEnumerator DamageHero(float delayTime, List<BattleObject> targetList, float atk) {
        yield return new WaitForSeconds(delayTime);
        foreach(BattleObject obj in targetList) {
            if (obj is Heros && obj.surival) {
                float damage = atk;
                if (!ignoreDef) {
                    // Defence formula: atk² / (5 * defence); e.g. atk 100 against defence 20 gives
                    // 10000 / 100 = 100.
                    damage = atk * atk / (5f * obj.defence);
                }
                bool isBlock = false;
                if (obj is Coins) {
                    isBlock = obj.GetComponent <Coins>().isBlock();
                }
                obj.Attacked(this, damage, false, isBlock);
            } else if (obj is Bomb) {
                ((Bomb)obj).explode = true;
            }
        }
    }
    #endregion

    #region Save & Load
    public override BattleObjectData save () {
        BattleObjectData data = base.save();
        // Relies on base.save having filled bossData with at least one entry.
        BossData bData = data.bossData[0];
        bData.i1 = count;
        bData.fList1 = new List<float>();
        bData.fList2 = new List<float>();
        if (bombPos != null) {
            for(int i = 0; i < bombPos.Count; i++) {
                bData.fList1.Add(bombPos[i].x);
                bData.fList2.Add(bombPos[i].y);
            }
        }
        return data;
    }
    public override void load (BattleObjectData data) {
        base.load(data);
        BossData bData = data.bossData[0];
        if (bombPos == null) {
            bombPos = new List<Vector2>();
        }
        // Saved positions overwrite existing entries by index or are appended; extra existing
        // entries past the saved count are kept, and fList2 must be at least as long as fList1.
        for(int i = 0; i < bData.fList1.Count; i++) {
            if (i >= bombPos.Count) {
                bombPos.Add(new Vector2(bData.fList1[i], bData.fList2[i]));
            } else {
                bombPos[i] = new Vector2(bData.fList1[i], bData.fList2[i]);
            }
        }
        // Restores the turn phase, so a loaded battle resumes at the same step of the cycle.
        count = bData.i1;
    }
    #endregion
}
