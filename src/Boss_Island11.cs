/*
 * Boss that drops several circular bomb areas at random spots on the field, more of them the more
 * HP it has lost, and then blasts them. MonsterSkillSetUp starts ReadySkill, which sizes and
 * places the markers in rangeList and reveals them. BurstSkill puts a blast effect on each marker,
 * damages heroes inside, hides everything and ends the round. Hit tests check a hero against every
 * marker, and save and load carry the active marker positions.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Boss_Island11 : Boss
{
    /// <summary>
    /// Bounds for the bomb count. These initial values apply only without params, because
    /// setupBossParam defaults min to 1, not 3.
    /// </summary>
    private int maxBomb = 10;
    private int minBomb = 3;

    /// <summary>
    /// Marker clones of rotateObject, one per bomb, reused across casts.
    /// </summary>
    List<Transform> rangeList;
    /// <summary>
    /// Blast effect clones of BossSkillAction, matched to rangeList by index.
    /// </summary>
    List<Transform> skillEffectList;

    /// <summary>
    /// Scales with HP lost, truncated: min + (max − min) × (1 − hP/maxHP). With min 1, max 10 and
    /// 25 of 100 HP left, 9 × 0.75 = 6.75 becomes 6, so there are 7 bombs. Full HP gives min and 0
    /// HP gives max.
    /// </summary>
    private int canGainBombCount()
    {
        return minBomb + (int)(((maxBomb - minBomb) * (1 - ((float)hP/ (float)maxHP))));
    }

    public override void setupBossParam(Dictionary<string, object> param)
    {
        base.setupBossParam(param);

        if (param != null)
        {
            maxBomb = Common.getIntByKey(param, "max", 10);
            minBomb = Common.getIntByKey(param, "min", 1);
        }
    }

    public override void showSkillRange(bool show)
    {
        if (rangeList != null)
        {
            for (int i = 0; i < rangeList.Count; i++)
            {
                rangeList[i].gameObject.SetActive(show);
            }
            
            if (show)
            {
                AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_aim");
            }
        }
    }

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
    /// Adds the hero once per marker it is inside. A hero covered by two markers appears twice in
    /// the list, and DamageHero then hits it twice. Reach per marker is rangeFactor/2 plus a
    /// quarter of coinSize, measured on x and y only.
    /// </summary>
    public void CheckObjectInRange_Circle(List<BattleObject> list, BattleObject theObject)
    {
        if (theObject == null || !theObject.surival)
        {
            return;
        }

        Transform theHeroObject = theObject.transform;
        Vector3 heroPosition = new Vector2(theHeroObject.position.x, theHeroObject.position.y);

        for(int i=0; i<rangeList.Count; i++)
        {
            Transform theRangeObject = rangeList[i];
            {
                Vector2 objPostition = new Vector2(theRangeObject.position.x, theRangeObject.position.y);
                float heroToRange = Vector2.Distance(heroPosition, objPostition);
                
                if (heroToRange <= (rangeFactor / 2f) + (theObject.coinSize / 4f))
                {
                    list.Add(theObject);
                }
            }
        }
    }

    /// <summary>
    /// Stops at the first marker that covers the hero; FindHeroInSkillRange uses this.
    /// </summary>
    public override ObscuredBool CheckObjectInRange_Circle(BattleObject theObject)
    {
        if (theObject == null || !theObject.surival)
        {
            return false;
        }

        Transform theHeroObject = theObject.transform;
        Vector3 heroPosition = new Vector2(theHeroObject.position.x, theHeroObject.position.y);

        for(int i=0; i<rangeList.Count; i++)
        {
            
            Transform theRangeObject = rangeList[i];
            {
                Vector2 objPostition = new Vector2(theRangeObject.position.x, theRangeObject.position.y);
                float heroToRange = Vector2.Distance(heroPosition, objPostition);
                
                if (heroToRange <= (rangeFactor / 2f) + (theObject.coinSize / 4f))
                {
                    return true;
                }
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
    /// Places canGainBombCount markers at random positions from the magic circle controller. They
    /// stay hidden during the camera sequence and charge sound, then are shown and the charge
    /// indicator is turned off.
    /// </summary>
    protected IEnumerator ReadySkill()
    {
        if(rangeList == null)
        {
            rangeList = new List<Transform>();
        }
        SetUpRangeDisplay(SuperSkillRangeType.CIRCLE, 0, 0);
        
        int rangeCount = canGainBombCount();
        for(int i=0; i<rangeCount; i++)
        {
            // The list only grows. When fewer bombs are needed than last time, the extra markers
            // keep their old positions and still take part in showSkillRange, the hit tests and
            // BurstSkill.
            if(rangeList.Count <= i)
            {
                rangeList.Add((Transform)Transform.Instantiate(rotateObject));
            }
            
            Vector3 pos = TempSceneController.GetInstance().magicCircleController.getCircleRandomPos((rangeFactor2 / 2f));
            rangeList[i].transform.position = pos;
        }
        
        showSkillRange(false);
        
        List<BattleObject> heroList = CheckObjectInRange_Circle(GetHeroInBattleObject());

        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this));
        BossSkillCharge.gameObject.SetActive(true);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Bee Skills/boss_skill_bee_charge");

        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, rangeList) * 3);

        showSkillRange(true);

        BossSkillCharge.gameObject.SetActive(false);
    }

    /// <summary>
    /// One blast effect per marker, cloned from BossSkillAction on first use and parented beside
    /// it. Targets are taken when the blast starts and damage lands 1 s later. After 2 s the
    /// effects are hidden, aims are released, and the round ends one frame later.
    /// </summary>
    protected override IEnumerator BurstSkill()
    {
        if (skillEffectList == null)
        {
            skillEffectList = new List<Transform>();
        }
        for(int i=0; i<rangeList.Count; i++)
        {
            if(skillEffectList.Count <= i)
            {
                skillEffectList.Add((Transform)Transform.Instantiate(BossSkillAction));
                skillEffectList[i].SetParent(BossSkillAction.parent);
            }
            
            skillEffectList[i].transform.position = rangeList[i].transform.position;
        }

        List<BattleObject> attackList = CheckObjectInRange_Circle(GetHeroInBattleObject());

        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList));

        showSkillRange(false);

        for(int i=0; i<skillEffectList.Count; i++)
        {
            skillEffectList[i].gameObject.SetActive(true);
        }

        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/boss_bug_blast");

        StartCoroutine(DamageHero(1f, attackList));

        yield return new WaitForSeconds(2f);

        BossSkillCharge.gameObject.SetActive(false);

        for(int i=0; i<skillEffectList.Count; i++)
        {
            skillEffectList[i].gameObject.SetActive(false);
        }
        
        ReleaseAllAim();
        
        yield return 0;
        EndSelfRound();
    }

    /// <summary>
    /// Uses plain attack with no skill multiplier. With defence on, damage is squared over 5 ×
    /// defence, so 50 against defence 10 gives 50, and Coins take half. An empty or null list plays
    /// no sound and deals nothing.
    /// </summary>
    protected override IEnumerator DamageHero(float delayTime, List<BattleObject> targetList)
    {
        yield return new WaitForSeconds(delayTime);

        if(targetList != null && targetList.Count > 0)
        {
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_bullet_hurt");

            for (int i = 0; i < targetList.Count; i++)
            {
                float doDamage = Nature.ElementEffectDamage(this, targetList[i], attack);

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
    }

    protected override ObscuredBool FindHeroInSkillRange(BattleObject theObject)
    {
        return CheckObjectInRange_Circle(theObject);
    }

    /// <summary>
    /// Left empty, so touching this boss never shows the base display.
    /// </summary>
    public override void onTouchShowBase(bool show)
    {
    }

    /// <summary>
    /// Hides the markers so they don't stay on the field after the boss dies.
    /// </summary>
    protected override void AfterKilled()
    {
        base.AfterKilled();

        if(rangeList != null)
        {
            for (int i = 0; i < rangeList.Count; i++)
            {
                rangeList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only active markers are written, one x/y/z triple per entry across fList1/2/3; hidden
    /// markers are skipped.
    /// </summary>
    public override BattleObjectData save()
    {
	    BattleObjectData data = base.save();

        BossData theBoss = data.bossData[0];

        theBoss.fList1 = new List<float>();
        theBoss.fList2 = new List<float>();
        theBoss.fList3 = new List<float>();
        if (rangeList != null)
        {
            for(int i = 0; i < rangeList.Count; i++)
            {
                if(!rangeList[i].gameObject.activeSelf)
                {
                    continue;
                }

                theBoss.fList1.Add(rangeList[i].transform.position.x);
                theBoss.fList2.Add(rangeList[i].transform.position.y);
                theBoss.fList3.Add(rangeList[i].transform.position.z);
            }
        }

        return data;
    }

    /// <summary>
    /// Expects fList1 to be present, which this save always writes. Builds a fresh rangeList of
    /// clones at the saved positions, hides the rotateObject template and shows the markers. With
    /// no saved positions, rangeList stays empty.
    /// </summary>
    public override void load (BattleObjectData data)
    {
	    base.load(data);

        BossData theBoss = data.bossData[0];
        int rangeCount = theBoss.fList1.Count;
        rangeList = new List<Transform>();

        if(rangeCount > 0)
        {
            if (rotateObject == null)
            {
                SetUpRangeDisplay(SuperSkillRangeType.CIRCLE, 0, 0);
            }
        
            for (int i = 0; i < rangeCount; i++)
            {
                if (rangeList.Count <= i)
                {
                    rangeList.Add((Transform)Transform.Instantiate(rotateObject));
                }

                rangeList[i].transform.position = new Vector3(theBoss.fList1[i], theBoss.fList2[i], theBoss.fList3[i]);
            }
            rotateObject.gameObject.SetActive(false);

            showSkillRange(true);
        }
    }
}
