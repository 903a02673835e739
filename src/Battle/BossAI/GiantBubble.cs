/*
 * Runs a boss that alternates between charging a bubble and bursting it. On a turn with no charge
 * in progress, MonsterAction may first move the boss, then MonsterSkillSetUp starts a charge and
 * SkillCDAction grows the bubble through bubbleGrow, sized by the rounds left. If rounds remain,
 * the turn ends there. The burst comes on the next turn, or at once when no rounds remain:
 * BurstSkill damages heroes in range and knocks every living hero away. skillInCharge and
 * chargeScale carry the charge between turns and through save and load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GiantBubble: Boss
{
	/// <summary>
	/// Target local scale of the charge bubble; zero marks a charge that has only just started and
	/// has not grown yet.
	/// </summary>
	private float chargeScale;

	protected override IEnumerator MonsterAction(bool isActionAgain = false)
	{
		BattleUIController.getInstance().setMonsterTurn(true);

		yield return new WaitForSeconds(0.5f);
        
        // A charge begun on an earlier turn is released now instead of acting again.
        if(skillInCharge)
        {
            BossSkillCharge.gameObject.SetActive(false);
            StartCoroutine(BurstSkill());
            skillInCharge = false;
        }
        else if(!skillInCharge)
        {
            ResetRemainSkillCD();
            // A hero already in range skips the move below, and a boss whose movement is zero
            // never moves.
            List<BattleObject> attackList = FindHeroInSkillRange();

            //move
            if (attackList.Count == 0 && movement != 0.0f)
            {
                BattleFieldCamera.getInstance().objectMove(this);
                yield return new WaitForSeconds(0.1f);
                AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_swipe");

                Vector2 moveDir = getMovePos();
                if (moveDir != Vector2.zero)
                {
                    // Strength is the distance to the target as a fraction of searchDistance,
                    // raised to 1.25, clamped to 0.01–1 and scaled by 30. A target at half that
                    // distance gives about 0.42 × 30 ≈ 12.6; one at or beyond it gives 30.
                    float movePower = (Mathf.Min(1.0f, Mathf.Max(Mathf.Pow(moveDir.magnitude / (float)searchDistance, 1.25f), 0.01f)) * 40.0f) * 0.75f;
                    ToMove(moveDir.normalized, movePower);
                    yield return new WaitForSeconds(0.1f);
                    // Waits until every monster has stopped sliding before the charge starts.
                    while (!mBattleScene.CheckAllSteadyMonsterMove())
                    {
                        yield return new WaitForSeconds(0.3f);
                    }
                }
            }
            
            // MonsterSkillSetUp starts the charge and returns its 2.2 second wind-up, which this
            // turn waits out.
            yield return new WaitForSeconds(MonsterSkillSetUp());
            // With rounds left the bubble stays charged and bursts on a later turn; otherwise it
            // bursts now.
            if (mRemainRound >= 1) yield break;
            BossSkillCharge.gameObject.SetActive(false);
            StartCoroutine(BurstSkill());
            skillInCharge = false;
        }
	}
		
	/// <summary>
	/// Collects living, enabled, active heroes inside the rangeFactor2 circle, allowing for each
	/// hero's coin size. It also calls UpdateRemainSkillCD as a side effect.
	/// </summary>
	protected List<BattleObject> FindHeroInSkillRange()
	{
		List<Heros> heroes = mBattleScene.heroesList;
		List<BattleObject> toReturn = new List<BattleObject>();

		foreach (Heros hero in heroes)
		{
			if (hero != null && hero.enabled && hero.surival && hero.gameObject.activeSelf && Ranger.CheckInRange (rangeFactor2, transform.position, hero.transform.position, hero.coinSize))
			{
				toReturn.Add (hero);
			}
		}
        UpdateRemainSkillCD();
        return toReturn;
	}
		
	protected override ObscuredBool FindHeroInSkillRange(BattleObject theObject)
	{
        if (theObject == null || !theObject.surival)
        {
            return false;
        }
        if (Ranger.CheckInRange(rangeFactor2, transform.position, theObject.transform.position, theObject.coinSize))
        {
            return true;
        }
        return false;
	}

    /// <summary>
    /// Puts the boss into the charging state: circle range display, hero lock on, chargeScale reset
    /// to zero and the bubble shown at zero scale. The returned 2.2 seconds is how long
    /// MonsterAction waits while SkillCDAction runs alongside.
    /// </summary>
    protected override ObscuredFloat MonsterSkillSetUp()
    {
        SetUpRangeDisplay(SuperSkillRangeType.CIRCLE, 0, 0);
        showSkillRange(false);

        skillLockHero = true;
        skillInCharge = true;

        chargeScale = 0;
        BossSkillReady.gameObject.SetActive(true);

        BossSkillCharge.gameObject.SetActive(true);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Babu Skills/boss_skill_babo_charge");
        BossSkillCharge.transform.localScale = new Vector3 (0, 0, 1);

        showSkillRange(true);
        StartCoroutine(SkillCDAction());
        return 2.2f;
	}

    protected override IEnumerator SkillCDAction()
    {       
        if (skillInCharge)
        {
            yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill((Monster)this, new List<BattleObject>()));
            // Only the first growth of a charge, while chargeScale is still zero, gets the extra
            // pause.
            if (chargeScale == 0)
                yield return new WaitForSeconds(0.6f);
            // Fewer rounds left gives a bigger bubble. With rangeFactor 10, two rounds gives 1 / 2
            // × 0.7 = 0.35, and one or zero rounds gives 0.7. The floor of one keeps the divisor
            // above zero.
            int targetSize = remainRound;
            if (targetSize < 1)
            {
                targetSize = 1;
            }
            chargeScale = 1 / ((float)targetSize) * (0.07f * rangeFactor);
            bubbleGrow();
       
            yield return new WaitForSeconds(1.0f);
        }
        yield return 0;
        // With rounds left the turn ends here; otherwise the burst that follows in MonsterAction
        // ends the round itself.
        if (mRemainRound >= 1)
        {
            EndSelfRound();
        }
        
    }

    /// <summary>
    /// Animates the bubble from its current scale to chargeScale over one second with a legacy clip
    /// named anim, reaching 80% of the target at 0.8 s. Any earlier clip of that name is removed
    /// first so the new one takes its place.
    /// </summary>
    public void bubbleGrow()
    {
        Animation anim = BossSkillCharge.GetComponent<Animation>();
        if (anim.GetClip("anim") != null)
        {
            anim.RemoveClip("anim");
        }
        float x = BossSkillCharge.transform.localScale.x;
        float y = BossSkillCharge.transform.localScale.y;

        //define animation curve
        AnimationCurve curveX = new AnimationCurve();
        AnimationCurve curveY = new AnimationCurve();
        curveX.AddKey(0.0f, x);
        curveX.AddKey(0.8f, chargeScale * 0.8f);
        curveX.AddKey(1.0f, chargeScale);

        curveY.AddKey(0.0f, y);
        curveY.AddKey(0.8f, chargeScale * 0.8f);
        curveY.AddKey(1.0f, chargeScale);
        AnimationClip clip = new AnimationClip();
        clip.legacy = true;
        clip.SetCurve("", typeof(RectTransform), "localScale.x", curveX);
        clip.SetCurve("", typeof(RectTransform), "localScale.y", curveY);
        anim.AddClip(clip, "anim");
        anim.Play("anim");


        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Babu Skills/boss_skill_babo_bubble_grow");
    }

    /// <summary>
    /// Shows the burst, then damages heroes in range and pushes every hero. After that it hides the
    /// ready, charge and action objects, releases aims and ends the round on the next frame.
    /// </summary>
    protected override IEnumerator BurstSkill()
    {

        List<Heros> heroesList = mBattleScene.heroesList;
        List<BattleObject> cameraList = new List<BattleObject>();
        foreach (Heros hero in heroesList)
        {
            if (hero != null && hero.enabled && hero.surival && hero.gameObject.activeSelf)
            {
                cameraList.Add(hero);
            }
        }
        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill((Monster)this, cameraList));

        BossSkillAction.gameObject.SetActive(true);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Babu Skills/boss_big_babu_explore");
        yield return new WaitForSeconds(0.5f);

        showSkillRange(false);

        // Damage and push both start after 0.1 s; the 1.5 s wait below lets them land before
        // cleanup.
        List<BattleObject> attackList = FindHeroInSkillRange();
        StartCoroutine(DamageHero (0.1f, attackList));

        StartCoroutine(PushHero(0.1f, mBattleScene.heroesList));
        yield return new WaitForSeconds(1.5f);
        BossSkillReady.gameObject.SetActive(false);
        BossSkillCharge.gameObject.SetActive(false);
        BossSkillAction.gameObject.SetActive(false);
        ReleaseAllAim();
        yield return 0;
        EndSelfRound();
    }

    /// <summary>
    /// Knocks each living hero straight away from the boss with strength 20 minus its distance,
    /// floored at zero. A hero 5 away gets 15; one 20 or more away gets nothing.
    /// </summary>
    protected IEnumerator PushHero(float delayTime, List<Heros> targetList)
    {
        yield return new WaitForSeconds(delayTime);

        foreach(Heros hero in targetList)
        {
            if (hero != null && hero.enabled && hero.surival && hero.gameObject.activeSelf)
            {
                Vector3 target = hero.transform.position - transform.position;
                float distance = Vector3.Distance(transform.position, hero.transform.position);
				hero.KnockedBack (target.normalized, (20 - distance < 0) ? 0 : (20 - distance));
            }
        }
    }

    protected override IEnumerator DamageHero(float delayTime, List<BattleObject> targetList)
    {
        yield return new WaitForSeconds(delayTime);

        for (int i = 0; i < targetList.Count; i++)
        {
            float doDamage = Nature.ElementEffectDamage(this, targetList[i], attack);
            if (!ignoreDef)
            {
                // Squares the damage and divides by five times defence: 100 against defence 50
                // gives 10000 / 250 = 40.
                doDamage = doDamage * doDamage / (5 * (float)targetList[i].defence);
            }

            if (targetList[i].surival)
            {
                bool isBlock = false;
                // Coins targets take half damage and pass their own block state; targets no longer
                // alive are skipped.
                if (targetList[i] is Coins)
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

    }

    /// <summary>
    /// Keeps chargeScale in f1 of the first boss data entry so a charge in progress survives a
    /// save.
    /// </summary>
    public override BattleObjectData save()
    {
        BattleObjectData data = base.save();
        BossData theBossData = data.bossData[0];
        theBossData.f1 = chargeScale;
        return data;
    }

    public override void load(BattleObjectData data)
    {
        base.load(data);
        BossData skill = data.bossData[0];
        chargeScale = skill.f1;
        // A restored charge is shown again and regrown to the saved scale.
        if (skillInCharge)
        {
            BossSkillCharge.gameObject.SetActive(true);
            bubbleGrow();
        }
    }

    
}
