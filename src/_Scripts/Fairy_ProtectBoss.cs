/*
 * Defines a support boss. On its turn it heals every living monster by a share of max HP, unless
 * it was damaged since its last turn, in which case it skips the turn. It is tied to a CommonBoss
 * through damageDeduction: dying subtracts its own factor and reviving adds it back. The factor is
 * set by setDamageBossDeduction and saved in the first bossData entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Fairy_ProtectBoss : Boss
{
    private float damageBossDeduction;

    private float healValue;

    private bool isAttacked;

    private CommonBoss boss;

    public Fairy_ProtectBoss() : base()
    {
    }

    public override void setupBossParam(Dictionary<string, object> param)
    {
        base.setupBossParam(param);
        if (param != null)
        {
            // Defaults to 1, which heals a full max HP. Example: healValue 0.2 with maxHP 1000
            // heals 200.
            healValue = Common.getFloatByKey(param, "healValue", 1f);
        }
        mStayPosition = transform.position;
        isAttacked = false;
    }

    protected override IEnumerator MonsterAction(bool isActionAgain = false)
    {
        BattleUIController.getInstance().setMonsterTurn(true);
        yield return new WaitForSeconds(0.2f);

        // Any damage since the last turn costs this whole turn. The flag is cleared so the next
        // turn heals again.
        if (isAttacked)
        {
            isAttacked = false;
            EndSelfRound();
            yield break;
        }

        List<Monster> monsterList = mBattleScene.monstersList;
        var targetList = new List<Transform>();
        for (int i = 0; i < monsterList.Count; i++)
        {
            if (!monsterList[i].isDie())
            {
                monsterList[i].ApplyHeal(monsterList[i].maxHP * healValue, true);
                targetList.Add(monsterList[i].transform);
            }
        }

        // The camera focuses on every healed monster. The round ends after that wait plus one
        // second.
        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList) + 1.0f);

        EndSelfRound();
    }

    public override ObscuredInt _Damage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NONE, Nature.Element fromElement = Nature.Element.NO, Coins from = null, bool countCombo = true, bool ignoreStatus = false)
    {
        // Set on every call, whatever the amount, and read at the start of the next MonsterAction.
        isAttacked = true;
        return base._Damage(attackPoint, damageType, fromElement, from, countCombo, ignoreStatus);
    }

    public void setDamageBossDeduction(float factor)
    {
        damageBossDeduction = factor;
    }

    public override void ResetRemainRound()
    {
        // Only raises values below 1 up to 1. A larger remaining count is kept.
        if (mRemainRound < 1) mRemainRound = 1;
        if (mDisplayController != null)
        {
            mDisplayController.UpdateRemainRound(mRemainRound);
        }
    }

    protected override void AfterKilled()
    {
        base.AfterKilled();
        // The boss is found once and cached. If several CommonBoss entries exist, the last one in
        // the list wins.
        if (boss == null)
        {
            List<Monster> monsterList = TempSceneController.GetInstance().monstersList;
            for (int i = 0; i < monsterList.Count; i++)
            {
                if (monsterList[i] is CommonBoss)
                {
                    boss = monsterList[i] as CommonBoss;
                }
            }
        }
        // Takes back this boss's share of the CommonBoss damage deduction.
        boss.damageDeduction -= damageBossDeduction;
    }

    public override void Revive(float hp)
    {
        base.Revive(hp);
        if (boss == null)
        {
            List<Monster> monsterList = TempSceneController.GetInstance().monstersList;
            for (int i = 0; i < monsterList.Count; i++)
            {
                if (monsterList[i] is CommonBoss)
                {
                    boss = monsterList[i] as CommonBoss;
                }
            }
        }
        // Restores the share removed in AfterKilled.
        boss.damageDeduction += damageBossDeduction;

    }

    public override BattleObjectData save()
    {
        BattleObjectData data = base.save();
        // Replaces any existing bossData with a single entry that holds the factor.
        data.bossData = new System.Collections.Generic.List<BossData>();
        data.bossData.Add(new BossData());
        data.bossData[0].f1 = damageBossDeduction;

        return data;
    }

    public override void load(BattleObjectData data)
    {
        base.load(data);
        // Expects the single entry written by save at index 0.
        damageBossDeduction = data.bossData[0].f1;
    }
}
