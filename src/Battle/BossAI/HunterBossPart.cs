/*
 * Runs a boss part: a monster that, on entry, finds the BOSS monster, becomes its child drawn in
 * front of it and registers with it as its hunter part. Each part has up to three shape variants,
 * each with a living and a dead object, switched by setPartShape. The part accepts only statuses
 * it gives itself, and its own MonsterAction only updates the cooldown. When it is killed while
 * the boss lives, it switches the boss to shape 2 and hides itself. SetUp runs before StartEffect,
 * which needs the boss already in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class HunterBossPart : CommonBoss
{
    /// <summary>
    /// Stays null until StartEffect finds a boss; load checks it to decide whether the part still
    /// needs attaching.
    /// </summary>
    protected Monster mBoss;

    protected Collider2D collider;

    public List<Transform> HpPos;

    /// <summary>
    /// Holds the non-empty lists among shape1, shape2 and shape3, in that order. Within each list,
    /// index 0 is the living look and index 1 the dead one.
    /// </summary>
    private List<List<GameObject>> shapeList;

    /// <summary>
    /// Parsed part settings; each entry overwrites the previous, so only the last one is kept.
    /// </summary>
    protected CommonBoss.CommonBoss_SkillData data_partParam;
    public int partID;
    protected bool charging_part = false;

    public override void SetUp(int theid, ObscuredFloat searchDist, ObscuredFloat roundFactor, ObscuredInt attack, Coins.AttackType attackType, ObscuredFloat rangeFactor, ObscuredFloat rangeFactor2, ObscuredFloat theHP, ObscuredInt theDef, Nature.Element theElement, ObscuredInt theSize, int theCharacterID, List<RewardServerData> rewardList, ObscuredFloat skillCDFactor, ObscuredBool amIBoss, ObscuredInt theRecover, float movement, int theAI, List<SkillServerData> pasSkill, Dictionary<string, System.Object> param, int rarity = 0, string name = "", string des = "")
    {
        base.SetUp(theid, searchDist, roundFactor, attack, attackType, rangeFactor, rangeFactor2, theHP, theDef, theElement, theSize, theCharacterID, rewardList, skillCDFactor, amIBoss, theRecover, movement, theAI, pasSkill, param, rarity, name, des);

        setupShapeList();
        objectDisplay.GetComponent<Renderer>().enabled = false;
        shapeID = 0;

        collider = GetComponent<Collider2D>();
        // The first child stays hidden until StartEffect has waited out its entry time.
        transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Typed as a plain monster, so the BOSS search in StartEffect never matches the part itself.
    /// </summary>
    protected override void setBattleObjectType()
    {
        battleObjectType = BattleObjectType.MONSTER;
    }

    public override void setupBossParam(Dictionary<string, System.Object> param)
    {
        setupPartParam(param);
    }

    protected void setupShapeList()
	{
		shapeList = new List<List<GameObject>> ();
		if (shape1.Count > 0) 
		{
			shapeList.Add (shape1);
		}
		if (shape2.Count > 0) 
		{
			shapeList.Add (shape2);
		}
		if (shape3.Count > 0) 
		{
			shapeList.Add (shape3);
		}
        // Face, display and every shape element all switch to the default sprite shader.
        if(mDisplayController != null)
        {
            mDisplayController.CoinFaceSprite.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Default");
        }
        objectDisplay.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Default");
        if (shapeList == null)
        {
            return;
        }
        foreach (List<GameObject> oneShape in shapeList)
        {
            if (oneShape.Count == 0)
            {
                continue;
            }
            foreach (GameObject element in oneShape)
            {
                element.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Default");
            }
        }
	}

    public void setupPartParam(Dictionary<string, System.Object> param)
    {
        // Either key is accepted. When both are present, the list under bP is the one used, since
        // it is parsed second.
        if (param.ContainsKey("bossPart") || param.ContainsKey("bP"))
        {
            List<System.Object> oneShapeParam = new List<System.Object>();
            if (param.ContainsKey("bossPart"))
            {
                oneShapeParam = Parser.JsonParse<List<System.Object>>(param["bossPart"]);
            }
            if (param.ContainsKey("bP"))
            {
                oneShapeParam = Parser.JsonParse<List<System.Object>>(param["bP"]);
            }

            for (int j = 0; j < oneShapeParam.Count; j++)
            {
                Dictionary<string, System.Object> skillParam = Parser.JsonParse<Dictionary<string, System.Object>>(oneShapeParam[j]);
                // An empty list leaves data_partParam unchanged.
                data_partParam = CommonBoss_SkillData.parse(skillParam);
            }
        }
    }

    public override IEnumerator BeforeStartEffect(bool waveEnter = false, float delay = 0)
    {
        gameObject.SetActive(true);
        return base.BeforeStartEffect(waveEnter, delay);
    }

    public override IEnumerator StartEffect(bool waveEnter = false, float delay = 0)
    {
        // A positive delay keeps the part invisible at zero scale until it ends, then restores the
        // original scale.
        if(delay > 0)
        {
            Vector3 fromScale = transform.localScale;
            transform.localScale = new Vector3(0, 0, 0);
            yield return new WaitForSeconds(delay);
            transform.localScale = fromScale;
        }
        yield return new WaitForSeconds(1.15f);

        transform.GetChild(0).gameObject.SetActive(true);

        float STARTEFFECTDELAY = 0.35f;
        float STARTEFFECTTIME = 0.5f;

        // Each BOSS monster found reparents the part and calls BossSetPart, so with several bosses
        // the last one in the list keeps it.
        foreach(Monster monster in mBattleScene.monstersList)
        {
            if(monster.battleObjectType == BattleObjectType.BOSS)
            {
                transform.position = monster.transform.position;
                transform.SetParent(monster.transform);
                Vector3 pos = new Vector3(0, 0, -1);
                mBoss = monster;
                BossSetPart(mBoss);

                // The -1 z offset draws the part in front of the boss.
                transform.position += pos;
            }
        }

		// Without a boss the part deactivates itself and skips the HP bar and the wave report.
		if (mBoss == null) 
		{
			gameObject.SetActive (false);
			yield break;
		}
        
        // Waits 0.35 s plus 0.5 s, 0.85 s in all, before showing the HP bar.
        yield return new WaitForSeconds(STARTEFFECTDELAY + STARTEFFECTTIME);

        HpBar.gameObject.SetActive(true);
        if (HpPos.Count > 0)
        {
            HpBar.gameObject.transform.parent = HpPos[shapeID];
        }
        HpBar.gameObject.SetActive(true);
        // Above 100 rounds the remaining-rounds text is hidden.
        if (remainRound > 100)
        {
            HpBar.remainText.transform.parent.gameObject.SetActive(false);
        }
        HpBar.transform.localPosition = new Vector3(0, -0.5f, 0);
        setupDefaultStatus();
        // Kinematic, so collisions and forces no longer move the part off the boss.
        GetComponent<Rigidbody2D>().isKinematic = true;
        
        if (waveEnter)
        {
            mBattleScene.ReportOneMonsterEnteredWave();
        }
    }

    /// <summary>
    /// Registers this part with the boss. A HunterBossPart_Transform part stays active and gives
    /// itself AttackNoDamage for 99999 rounds; any other part is deactivated. Both kinds hide the
    /// part's coin face.
    /// </summary>
    public virtual void BossSetPart(Monster Boss)
    {
        
        if(AI == AItype.HunterBossPart_Transform)
        {
            ((Boss) as CommonBoss).setHunterBossPart(this);
            AddStatus (this, CoinsStatus.status.AttackNoDamage, 99999);
            ((Boss) as CommonBoss).getHunterBossPart().gameObject.SetActive(true);
            displayController.CoinFaceSprite.enabled = false;
        }
        else
        {
            ((Boss) as CommonBoss).setHunterBossPart(this);
            ((Boss) as CommonBoss).getHunterBossPart().gameObject.SetActive(false);
            displayController.CoinFaceSprite.enabled = false;
        }
    }
	/// <summary>
	/// Hides every object of every shape, then shows shape i in its living form (index 0) or dead
	/// form (index 1) and resets the HP bar's local position. An empty shape or a missing form
	/// leaves the display untouched.
	/// </summary>
	public void setPartShape(int i, bool isSurival = true)
	{
        if(shapeList[i].Count == 0)
		{
			return;
		}
		int TID = 0;
		if (!isSurival) 
		{
			TID = 1;
		}
		if (shapeList [i][TID] == null) 
		{
			return;
		}
        foreach (List<GameObject> oneShape in shapeList)
        {
            foreach (GameObject element in oneShape)
            {
                element.SetActive(false);
            }
        }

        if (i < HpPos.Count)
        {
            HpBar.transform.parent = HpPos[shapeID];
        }
        
        HpBar.transform.localPosition = Vector3.zero;

        shapeList[i][TID].SetActive (true);
	}

	public int GetShapeID()
	{
		return shapeID;
	}
		
	public virtual void ResetPart()
	{
            
	}

	/// <summary>
	/// Only statuses the part gives itself, such as the AttackNoDamage from BossSetPart, get
	/// through, and the extra parameter is dropped to zero.
	/// </summary>
	public override void AddStatus(Coins Adder, CoinsStatus.status statuID, int remain = 3, float param = 0)
    {
        if (Adder != this)
        {
            return;
        }
        base.AddStatus(Adder, statuID, remain, 0);
    }

    /// <summary>
    /// Same self-only rule for skill-based statuses.
    /// </summary>
    public override void AddStatus(Coins Adder, CoinsStatus.status statuID, SuperSkillStatus superSkillStatus, 
        Nature.Element element = Nature.Element.NO, bool ignoreEffect = false)
    {
        if (Adder != this)
        {
            return;
        }
        base.AddStatus(Adder, statuID, superSkillStatus, element, ignoreEffect);
    }
    public override void StartSelfRound()
    {
        // A living part that was deactivated is shown again and replays its entry, which looks for
        // the boss again.
        if(surival && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            StartCoroutine(StartEffect());
        }
        // Transform and PoolMaster parts end their turn at once; other parts take the base round.
        if(AI == AItype.HunterBossPart_Transform || AI == AItype.HunterBossPart_PoolMaster)
        {
            EndSelfRound();
        }
        else
        {
            base.StartSelfRound();
        }
    }

	public override void StartMonsterAction()
	{
        base.StartMonsterAction();
	}

	/// <summary>
	/// The part's own action only updates the skill cooldown and ends.
	/// </summary>
	protected override IEnumerator MonsterAction(bool isActionAgain = false)
	{
		UpdateRemainSkillCD();

        EndAction();
        yield return 0;
    }

	public override void PlayHurtAnimation()
	{
		tempAttackAnimator.PlayHurtAnim ();
	}

	public override void skillLock()
	{
        if (!isDie())
        {
            
            List<BattleObject> allObj = GetHeroInBattleObject();
            List<BattleObject> skillLockObj = new List<BattleObject>();
            // While charging_part is false the lock list stays empty, so every hero is unlocked
            // from this part.
            if (charging_part)
            {
                skillLockObj.AddRange(CheckObjectInRange());
            }
            for (int i = 0; i < allObj.Count; i++)
            {
                if (skillLockObj.Contains(allObj[i]))
                {
                    allObj[i].TargetLockMe(this);
                }
                else
                {
                    allObj[i].TargetUnlockMe(this);
                }
            }
        }
	}

    protected override void BeforeKilled()
    {
        print("BeforeKilled");
        mSurival = false;
    }

    /// <summary>
    /// Does nothing once the boss is dead. Otherwise it sets the boss's shapeID to 2, calls
    /// setBossShape(2, false), marks the boss broken and hides the part registered on it.
    /// </summary>
    protected override void AfterKilled()
    {
        print("AfterKilled");
        if (mBoss.surival == false)
        {
            return;
        }
        ((mBoss) as CommonBoss).shapeID = 2;
        ((mBoss) as CommonBoss).setBossShape(2, false);
        ((mBoss) as CommonBoss).isBroke = true;
        ((mBoss) as CommonBoss).getHunterBossPart().gameObject.SetActive(false);
    }

    /// <summary>
    /// A restored part with no boss linked runs its entry again to find and attach to the boss.
    /// </summary>
    public override void load(BattleObjectData data)
    {
        base.load(data);
        if(mBoss == null)
        {
            gameObject.SetActive(true);
            StartCoroutine(StartEffect());
        }
    }
}
