/*
 * Runs a short-lived boss. Each turn it pulls heroes in its circle toward itself, and during the
 * monster loop it damages and freezes heroes it collides with. It ignores every status and removes
 * itself from the monster list once lifeCirle drops below zero; that count is kept through save
 * and load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class IcePellets:Boss
{
    /// <summary>
    /// Decremented in each EndSelfRound; starting from 3, the fourth call takes it to -1 and kills
    /// the boss.
    /// </summary>
    private int lifeCirle = 3;

    protected override IEnumerator MonsterAction(bool isActionAgain = false)
    {
        BattleUIController.getInstance().setMonsterTurn(true);

        mDisplayController.DisplayCanAttack();

        yield return new WaitForSeconds(0.2f);

        StartCoroutine(pullControl());
    }

    private IEnumerator pullControl()
    {
        List<BattleObject> objlList = CheckObjectInRange_Circle (TempSceneController.GetInstance().getCanAttackHeroList());
        List<Heros> pullControl = Common.convertBattleObjectToHero(objlList);

        attackEffectController.playBossPullFrozen(transform.position);

        float force = 10f;

        foreach (Heros hero in pullControl)
        {
            if (hero != null && !hero.isDie())
            {
                Vector3 targetPos = transform.position - hero.transform.position;
                // Pull strength is ten times the gap left after taking a quarter of each coin size
                // off the distance. A hero 6 away, with sizes 4 and 8, gets (6 - 1 - 2) × 10 = 30.
                float distance = (Vector3.Distance(transform.position, hero.transform.position) - hero.coinSize / 4 - coinSize / 4) * force;
                hero.KnockedBack(targetPos.normalized, distance);
            }
        }

        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill((Monster)this, objlList) + 0.2f);

        mDisplayController.HideCanAttack();

        StartCoroutine(CheckLifeCircle());
    }

    private IEnumerator CheckLifeCircle()
    {
        yield return new WaitForSeconds(0.5f);

        EndSelfRound();
    }

    /// <summary>
    /// Both AddStatus overrides are empty, so no status can be added to this boss.
    /// </summary>
    public override void AddStatus(Coins Adder, CoinsStatus.status statuID, int remain = 3, float param = 0)
    {

    }

    public override void AddStatus(Coins Adder, CoinsStatus.status statuID, SuperSkillStatus superSkillStatus, 
        Nature.Element element = Nature.Element.NO, bool ignoreEffect = false)
    {

    }

    public override void EndSelfRound()
    {
		print ("EndSelfRound");
        base.EndSelfRound();
        lifeCirle-- ;
        if (lifeCirle < 0)
        {
            Killed();
            TempSceneController.GetInstance().monstersList.Remove(this);
        }
    }

    protected override void OnColiEffect(Collision2D coll)
    {
        base.OnColiEffect(coll);
        Coins other = coll.gameObject.GetComponent<Coins>();
        // Contact only hurts during the monster loop, so bumping it on the heroes' own turn does
        // nothing extra.
        if (other != null && mBattleScene.roundState == BattleProcess.RoundStates.MONSTERLOOP)
        {
            if (other.battleObjectType == BattleObjectType.HERO ||
                other.battleObjectType == BattleObjectType.HERO_NPC)
            {
                other.Attacked(Nature.Element.WATER, mAtk);

                other.AddStatus(this, CoinsStatus.status.Frozen);
            }
        }
    }

    public override BattleObjectData save()
    {
        BattleObjectData data = base.save();
        // Replaces the boss data with a single entry whose i1 holds lifeCirle, which load reads
        // back.
        data.bossData = new List<BossData>();
        data.bossData.Add(new BossData());
        data.bossData[0].i1 = lifeCirle;
        return data;
    }

    public override void load(BattleObjectData data)
    {
        base.load(data);
        lifeCirle = data.bossData[0].i1;
    }
}
