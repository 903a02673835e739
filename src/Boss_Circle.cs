/*
 * Boss that, every few turns, marks a circle at its own position, waits one turn, then damages
 * every surviving hero inside it. MonsterAction counts remain down each turn. When remain reaches
 * zero, MonsterSkillSetUp starts ReadySkill, which places and reveals the circle, and
 * skillInCharge is set so the next turn runs BurstSkill instead. BurstSkill collects the heroes
 * inside the circle at that moment and hands them to DamageHero. The circle is one clone of
 * rotateObject kept in rangeObject and reused across charges; save and load carry its position and
 * the remain counter.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Boss_Circle : Boss
{
    /// <summary>
    /// Multiplier on attack for the skill hit in DamageHero; 3 when the params lack the key.
    /// </summary>
    private int skillDamage;
    /// <summary>
    /// Turns left before the next charge. It is decremented at the start of each MonsterAction,
    /// reset to skillRemain when the skill bursts, and saved as i1.
    /// </summary>
    public int remain;
    private Transform rangeObject;
    /// <summary>
    /// Turns between skill cycles. With 0, the boss charges on every turn it is not bursting.
    /// </summary>
    private int skillRemain;

    /// <summary>
    /// Params override the defaults only when a dictionary is given. With null, skillDamage,
    /// skillRemain and remain keep what they held, which is 0 for fresh fields.
    /// </summary>
    public override void setupBossParam(Dictionary<string, object> param)
    {
        base.setupBossParam(param);

        if (param != null)
        {
            skillDamage = Common.getIntByKey(param, "skillDamage", 3);
            skillRemain = Common.getIntByKey(param, "skillRemain", 1);
            remain = skillRemain;
        }
    }

    public override void showSkillRange(bool show)
    {
        if (rangeObject != null)
        {
            rangeObject.gameObject.SetActive(show);

            if (show)
            {
                AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_aim");
            }
        }
    }

    /// <summary>
    /// Builds a new list of the living heroes inside the circle by running the per-object overload
    /// on each; the input list is only read.
    /// </summary>
    public override List<BattleObject> CheckObjectInRange_Circle(List<BattleObject> theObjectList)
    {
        List<BattleObject> heroList = new List<BattleObject>();

        foreach (BattleObject theDegree in theObjectList)
        {
            CheckObjectInRange_Circle(heroList, theDegree);
        }

        return heroList;
    }

    /// <summary>
    /// Adds theObject when it is alive and close enough. Reach is rangeFactor/2 plus a quarter of
    /// the hero's coinSize, so rangeFactor 4 and coinSize 2 give 2 + 0.5 = 2.5 units. This relies
    /// on rangeObject having been created by ReadySkill or load.
    /// </summary>
    public void CheckObjectInRange_Circle(List<BattleObject> list, BattleObject theObject)
    {
        if (theObject == null || !theObject.surival)
        {
            return;
        }

        Transform theHeroObject = theObject.transform;
        // Only x and y count; z is dropped so depth offsets don't change the distance.
        Vector3 heroPosition = new Vector2(theHeroObject.position.x, theHeroObject.position.y);

        Transform theRangeObject = rangeObject;
        {
            Vector2 objPostition = new Vector2(theRangeObject.position.x, theRangeObject.position.y);
            float heroToRange = Vector2.Distance(heroPosition, objPostition);
            
            if (heroToRange <= (rangeFactor / 2f) + (theObject.coinSize / 4f))
            {
                list.Add(theObject);
            }
        }
    }
    /// <summary>
    /// Two-turn skill. With skillRemain 3, turns 1 and 2 take remain to 2 and 1 and attack
    /// normally. Turn 3 reaches 0 and charges. Turn 4 takes remain to -1 but bursts because
    /// skillInCharge is set, and resets remain to 3.
    /// </summary>
    protected override IEnumerator MonsterAction(bool isActionAgain = false)
    {
        remain--;
        BattleUIController.getInstance().setMonsterTurn(true);

        yield return new WaitForSeconds(0.5f);

        // A pending charge takes priority over the counter. BurstSkill ends the round itself, so
        // this branch does not call EndSelfRound.
        if (skillInCharge)
        {
            remain = skillRemain;

            BossSkillCharge.gameObject.SetActive(false);
            StartCoroutine(BurstSkill());
            skillInCharge = false;
        }
        else if (remain == 0 || skillRemain == 0)
        {
            // MonsterSkillSetUp starts ReadySkill and returns the 2-second wait. The round then
            // ends so that the burst comes on the next turn.
            yield return new WaitForSeconds(MonsterSkillSetUp());
            skillInCharge = true;
            
            yield return new WaitForSeconds(0.2f);

            UpdateRemainSkillCD();
            EndSelfRound();
        }
        else
        {
            // Normal turn: move toward the locked-on hero if there is one, otherwise go straight
            // to ProgressMonsterAttack.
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

    public override ObscuredBool CheckObjectInRange_Circle(BattleObject theObject)
    {
        if (theObject == null || !theObject.surival)
        {
            return false;
        }

        Transform theHeroObject = theObject.transform;
        Vector3 heroPosition = new Vector2(theHeroObject.position.x, theHeroObject.position.y);

        Transform theRangeObject = rangeObject;
        {
            Vector2 objPostition = new Vector2(theRangeObject.position.x, theRangeObject.position.y);
            float heroToRange = Vector2.Distance(heroPosition, objPostition);
            
            if (heroToRange <= (rangeFactor / 2f) + (theObject.coinSize / 4f))
            {
                return true;
            }
        }

        return false;
    }

    protected override ObscuredFloat MonsterSkillSetUp()
    {
        skillLockHero = true;

        StartCoroutine(ReadySkill());

        return 2f;
    }

    /// <summary>
    /// Places the circle on the boss and keeps it hidden while the camera sequence and charge
    /// effect play. It then shows the circle, with the aim sound, so the area is visible before the
    /// burst.
    /// </summary>
    protected IEnumerator ReadySkill()
    {
        SetUpRangeDisplay(SuperSkillRangeType.CIRCLE, 0, 0);

        if (rangeObject == null)
        {
            // Cloned from rotateObject only once and parented beside it; later charges reposition
            // the same clone.
            rangeObject = (Transform)Transform.Instantiate(rotateObject);
            rangeObject.SetParent(rotateObject.parent);
        }
        // BurstSkill uses this stored position, not wherever the boss is at burst time.
        rangeObject.transform.position = transform.position;
        
        showSkillRange(false);
        
        List<BattleObject> heroList = CheckObjectInRange_Circle(GetHeroInBattleObject());

        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this));
        attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), transform);

        yield return new WaitForSeconds(0.5f);

        List<Transform> rangeList = new List<Transform>();
        rangeList.Add(rangeObject);

        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, rangeList) * 3);

        showSkillRange(true);
    }

    /// <summary>
    /// Targets are chosen at burst time, so heroes that left the circle during the charge turn
    /// escape. Damage lands 0.5 s after the effect, and the round ends 1 s later plus one frame.
    /// </summary>
    protected override IEnumerator BurstSkill()
    {
        List<BattleObject> attackList = CheckObjectInRange_Circle(GetHeroInBattleObject());

        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList));

        showSkillRange(false);

        attackEffectController.playBossAttackCircleEffect(element, rangeObject.position);

        StartCoroutine(DamageHero(0.5f, attackList));

        yield return new WaitForSeconds(1f);
        
        ReleaseAllAim();
        
        yield return 0;
        EndSelfRound();
    }

    /// <summary>
    /// Element-adjusted attack × skillDamage, then, unless ignoreDef, squared over five times
    /// defence. For example, 60 against defence 12 gives 3600/60 = 60, and against defence 6 it
    /// gives 120. Coins take half and pass their block state to Attacked. Dead targets are skipped.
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

    protected override ObscuredBool FindHeroInSkillRange(BattleObject theObject)
    {
        return CheckObjectInRange_Circle(theObject);
    }

    public override void onTouchShowBase(bool show)
    {
        // The base touch display only appears when the skill is more than one turn apart.
        if(skillRemain > 1) base.onTouchShowBase(show);
    }

    /// <summary>
    /// fList1/2/3 hold the circle's x, y and z, written only while the circle is active; i1 holds
    /// remain.
    /// </summary>
    public override BattleObjectData save()
    {
	    BattleObjectData data = base.save();

        BossData theBoss = data.bossData[0];
        theBoss.fList1 = new List<float>();
        theBoss.fList2 = new List<float>();
        theBoss.fList3 = new List<float>();
        if(rangeObject != null && rangeObject.gameObject.activeSelf)
        {
            theBoss.fList1.Add(rangeObject.transform.position.x);
            theBoss.fList2.Add(rangeObject.transform.position.y);
            theBoss.fList3.Add(rangeObject.transform.position.z);
        }

        theBoss.i1 = remain;

        return data;
    }

    /// <summary>
    /// Restores remain. If a position was saved, it sets up the range display when rotateObject is
    /// missing, recreates the circle, places it, hides the rotateObject template and shows the
    /// circle.
    /// </summary>
    public override void load (BattleObjectData data)
    {
	    base.load(data);

        BossData theBoss = data.bossData[0];

        remain = theBoss.i1;
        
        if(theBoss.fList1 != null)
        {
            int rangeCount = theBoss.fList1.Count;

            if (rangeCount > 0)
            {
                if (rotateObject == null)
                {
                    SetUpRangeDisplay(SuperSkillRangeType.CIRCLE, 0, 0);
                }

                // Only one circle exists, so if several positions were stored the last one wins;
                // save writes at most one.
                for (int i = 0; i < rangeCount; i++)
                {
                    if (rangeObject == null)
                    {
                        rangeObject = (Transform)Transform.Instantiate(rotateObject);
                        rangeObject.SetParent(rotateObject.parent);
                    }

                    rangeObject.position = new Vector3(theBoss.fList1[i], theBoss.fList2[i], theBoss.fList3[i]);
                }
                rotateObject.gameObject.SetActive(false);

                showSkillRange(true);
            }
        }
    }
}
