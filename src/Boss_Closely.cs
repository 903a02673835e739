/*
 * Boss whose skill strikes the attackCount heroes nearest to it, one after another. MonsterAction
 * counts remain down each turn and fires the skill in the same turn it reaches zero, with no
 * separate charge turn, then resets remain to skillRemain. On other turns it waits on
 * MonsterSkillSetUp and then moves toward or attacks the nearest hero. getTarget picks the
 * victims, BurstSkill plays each hit and DamageHero applies the damage. Only remain is saved.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic;

public class Boss_Closely : Boss
{
    /// <summary>
    /// Maximum number of heroes one skill hits; 2 when the params lack the key.
    /// </summary>
    private int attackCount;
    private int skillRemain;
    private int skillDamage;
    public int remain;

    /// <summary>
    /// Returns all heroes when there are no more than attackCount. Otherwise it picks the nearest
    /// attackCount by repeated minimum search on planar distance. For example, distances [5, 2, 8]
    /// with attackCount 2 return the heroes at 2 and then at 5, nearest first.
    /// </summary>
    private List<BattleObject> getTarget()
    {
        List<BattleObject> targetList = GetHeroInBattleObject();

        if (targetList.Count <= attackCount)
        {
            return targetList;
        }
        else
        {
            List<float> distanceList = new List<float>();
            List<BattleObject> retList = new List<BattleObject>();

            for (int i = 0; i < targetList.Count; i++)
            {
                distanceList.Add(Vector2.Distance(new Vector2(transform.position.x, transform.position.y), new Vector2(targetList[i].transform.position.x, targetList[i].transform.position.y)));
            }

            for (int x = 0; x < attackCount; x++)
            {
                BattleObject closelyObject = null;
                float closelyDis = 99999;
                int smallestIndex = -1;
                for (int i = 0; i < distanceList.Count; i++)
                {
                    if (distanceList[i] < closelyDis)
                    {
                        closelyDis = distanceList[i];
                        closelyObject = targetList[i];
                        smallestIndex = i;
                    }
                }

                // Removing the chosen entry from both lists at the same index keeps distances and
                // heroes aligned for the next pass. The strict < keeps the earlier hero on ties.
                distanceList.RemoveAt(smallestIndex);
                targetList.RemoveAt(smallestIndex);

                retList.Add(closelyObject);
            }

            return retList;
        }
    }

    /// <summary>
    /// With skillRemain 2, remain goes 2→1 on a normal turn, then 1→0 and the skill fires,
    /// resetting remain to 2. With skillRemain 0 or 1, the skill fires every turn.
    /// </summary>
    protected override IEnumerator MonsterAction(bool isActionAgain = false)
    {
        remain--;
        BattleUIController.getInstance().setMonsterTurn(true);

        yield return new WaitForSeconds(0.5f);

        if (remain == 0 || skillRemain == 0)
        {
            remain = skillRemain;

            BossSkillCharge.gameObject.SetActive(false);
            StartCoroutine(BurstSkill());
        }
        else
        {
            // Waits however long the inherited MonsterSkillSetUp reports before the normal attack.
            yield return new WaitForSeconds(MonsterSkillSetUp());

            SearchCloestHero();

            if(lockon != null)
            {
                BattleUIController.getInstance().setMonsterTurn(true);

                mDisplayController.DisplayCanAttack();
                yield return new WaitForSeconds(0.2f);

                Vector3 moveDir = lockon.transform.position - transform.position;
                Vector2 moveDir2 = new Vector2(moveDir.x, moveDir.y);
                StartCoroutine(MonsterMove(0.1f, moveDir2));
            }
            else
            {
               
                yield return new WaitForSeconds(0.2f);
                
                StartCoroutine(ProgressMonsterAttack());
            }
        }
    }

    public override void setupBossParam(Dictionary<string, object> param)
    {
        base.setupBossParam(param);

        if (param != null)
        {
            attackCount = Common.getIntByKey(param, "attackCount", 2);
            skillDamage = Common.getIntByKey(param, "skillDamage", 3);
            skillRemain = Common.getIntByKey(param, "skillRemain", 1);
            remain = skillRemain;
        }
    }

    /// <summary>
    /// Each target gets its own effect and its own DamageHero with a one-element list, started 0.3
    /// s apart. Each hit therefore lands 0.4 s after its effect and overlaps the next one. The
    /// round ends 1 s after the last hit starts, plus one frame.
    /// </summary>
    protected override IEnumerator BurstSkill()
    {
        yield return new WaitForSeconds(0.5f);
        attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), transform);

        List<BattleObject> attackList = getTarget();

        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1);

        for (int i = 0; i < attackList.Count; i++)
        {
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/bugDragon/Bug_dragon_attack");

            attackEffectController.playBossAttackEffect(element, new Vector3(0, 0, 0), attackList[i].transform);
            List<BattleObject> temp = new List<BattleObject>();
            temp.Add(attackList[i]);
            StartCoroutine(DamageHero(0.4f, temp));

            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(1f);

        BossSkillCharge.gameObject.SetActive(false);
        yield return 0;
        EndSelfRound();
    }

    /// <summary>
    /// Element-adjusted attack × skillDamage, then squared over 5 × defence unless ignoreDef; Coins
    /// take half. BurstSkill calls this once per target, so the hurt sound plays once per hit.
    /// </summary>
    protected override IEnumerator DamageHero(float delayTime, List<BattleObject> targetList)
    {
        yield return new WaitForSeconds(delayTime);

        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_bullet_hurt");

        for (int i = 0; i < targetList.Count; i++)
        {
            float doDamage = Nature.ElementEffectDamage(this, targetList[i], attack * skillDamage);

            if (!ignoreDef)
            {
                doDamage = doDamage * doDamage / (5 * targetList[i].defence);
            }

            if(targetList[i].surival)
            {
                bool isBlock = false;
                if(targetList[i] is Coins)
                {
                    isBlock = (targetList[i] as Coins).isBlock();
                    
                    doDamage *= 0.5f;
                }

                targetList[i].Attacked(this, doDamage, false, isBlock, true);
            }
        }
    }

    public override void onTouchShowBase(bool show)
    {
        if(skillRemain > 1) base.onTouchShowBase(show);
    }
    
    /// <summary>
    /// Only remain (as i1) is carried over. Targets are not stored because they are picked when the
    /// skill fires.
    /// </summary>
    public override BattleObjectData save()
    {
	    BattleObjectData data = base.save();
        BossData theBoss = data.bossData[0];
        theBoss.i1 = remain;

        return data;
    }

    public override void load (BattleObjectData data)
    {
	    base.load(data);

        BossData theBoss = data.bossData[0];
        remain = theBoss.i1;
    }
}
