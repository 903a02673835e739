/*
 * Implements a flower boss that powders heroes and binds them with lines. The charge step,
 * MonsterSkillSetUp then FlowerExplode, powders every living active hero. It also requests a
 * FlowerLine for each and shows a bind effect, storing the lines in heroLine. While charging,
 * SkillCDAction pulls powdered heroes in, and skillLock keeps lines and binds matched to each
 * hero's powder status. BurstSkill pulls harder, damages heroes within attack range and releases
 * every line and bind. save and load carry the line list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class Rafflesia : Boss
{
    /// <summary>
    /// Slot i belongs to mBattleScene.heroesList[i], with null where a hero has no line; skillLock
    /// indexes both lists by the same i.
    /// </summary>
    public List<FlowerLine> heroLine;
    #region Skill Range
    /// <summary>
    /// Selects living, enabled, active heroes carrying FlowerPowder, regardless of distance.
    /// </summary>
    protected List<BattleObject> FindHeroInSkillRange()
    {
        List<Heros> list = mBattleScene.heroesList;
        List<BattleObject> output = new List<BattleObject>();
        foreach (Heros c in list)
        {
            if (c != null && c.enabled && c.surival && c.gameObject.activeSelf && c.CheckContainStatus(CoinsStatus.status.FlowerPowder) == true)
            {
                output.Add(c);
            }
        }
        return output;
    }

    /// <summary>
    /// Selects living, enabled, active heroes within rangeFactor of the boss, with each hero's coin
    /// size included in the range test.
    /// </summary>
    protected List<BattleObject> FindHeroInAttackRange()
    {
        List<Heros> list = mBattleScene.heroesList;
        List<BattleObject> output = new List<BattleObject>();
        foreach (Heros c in list)
        {
            if (c != null && c.enabled && c.surival && c.gameObject.activeSelf && Ranger.CheckInRange(rangeFactor, transform.position, c.transform.position, c.coinSize) == true)
            {
                output.Add(c);
            }
        }
        return output;
    }
    #endregion Skill Range

    #region Charge Up
    protected override ObscuredFloat MonsterSkillSetUp()
    {
        // FlowerExplode runs on its own and is not awaited here; 3 is returned as this setup's
        // duration value.
        StartCoroutine(FlowerExplode());
        return 3f;
    }

    protected override IEnumerator SkillCDAction()
    {
		// Only while the skill is charging does the boss pull; the round ends either way.
		if (skillInCharge == true)
        {
	        List<BattleObject> heroList = FindHeroInSkillRange();
	        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, heroList));
	        // A force of 0.25 is below PullHero's 0.8 threshold, so this pull also deals the 10%
	        // factor damage.
	        StartCoroutine(PullHero(0f, heroList, 0.25f));
	        yield return new WaitForSeconds(1.5f);
		}
		EndSelfRound();
    }

    protected IEnumerator FlowerExplode()
    {
        List<BattleObject> heroList = FindHeroInSkillRange();
        // The camera delay is doubled for the charge.
        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, heroList) * 2);
        BossSkillCharge.gameObject.SetActive(true);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Flower Skills/boss_skill_flower_explore_v02");
        yield return new WaitForSeconds(2f);
        BossSkillCharge.gameObject.SetActive(false);

        // Rebuilt with one slot per hero in the scene list, so indices stay aligned with
        // heroesList.
        heroLine = new List<FlowerLine>();
        foreach (Heros hero in mBattleScene.heroesList)
        {
            if (hero != null && hero.enabled && hero.surival && hero.gameObject.activeSelf)
            {
                hero.AddStatus(this, CoinsStatus.status.FlowerPowder, new SuperSkillStatus(), Nature.Element.NO);

                FlowerLine line = FlowerLineControl.GetInstance().RequireLine(this, hero.HeroObject, (int)hero.teamID);
                heroLine.Add(line);
                AddBind(hero);
            }
            else
            {
                // Ineligible heroes still get a null slot to keep the index alignment.
                heroLine.Add(null);
            }
        }
    }
    #endregion Charge Up

    #region Burst
    protected override IEnumerator BurstSkill()
    {
        List<BattleObject> pullList = FindHeroInSkillRange();
        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, pullList));

        mDisplayController.DisplayCanAttack();
        BossSkillReady.gameObject.SetActive(true);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Flower Skills/boss_skill_flower_eat_v02");
        // A force of 0.5 also triggers the small factor damage; the 1.5 s wait lets the pull
        // finish before the range is measured.
        StartCoroutine(PullHero(0f, pullList, 0.5f));
        yield return new WaitForSeconds(1.5f);
        // Attack range is measured after the pull, so heroes dragged close enough are hit.
        List<BattleObject> attackList = FindHeroInAttackRange();
        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList));

        mDisplayController.HideCanAttack();
        BossSkillReady.gameObject.SetActive(false);
        BossSkillAction.gameObject.SetActive(true);
        // The damage is delayed 0.51 s after the action effect appears.
        StartCoroutine(DamageHero(0.5f + 0.01f, attackList));
        yield return new WaitForSeconds(1.5f);
        BossSkillAction.gameObject.SetActive(false);
        ReleaseAllBind();
        yield return 0;
        EndSelfRound();
    }

    /// <summary>
    /// Returns every non-null line to FlowerLineControl, then hides the bind on each hero in the
    /// scene, whether or not it was bound.
    /// </summary>
    private void ReleaseAllBind()
    {
        foreach(FlowerLine fl in heroLine)
        {
            if(fl != null)
            {
                FlowerLineControl.GetInstance().ReleaseLine(fl);
            }
        }
        foreach (Heros h in mBattleScene.heroesList)
        {
            if(h != null)
            {
                RemoveBind(h);
            }
        }
    }

    /// <summary>
    /// Living monsters and heroes are made kinematic, so physics can't push them while positions
    /// are set directly. They are restored after the longest pull ends. Each target moves toward
    /// the boss by distance × force but stops no closer than 3.5. At distance 10 and force 0.25,
    /// the pull is 2.5 and takes 0.1 s. At distance 4 and force 0.5, 2 is cut to 0.5. At distance
    /// 3, the pull becomes 0.
    /// </summary>
    protected IEnumerator PullHero(float delayTime, List<BattleObject> targetList, float force)
    {
        foreach (Monster target in mBattleScene.monstersList)
        {
            if (target == null || target.surival == false)
            {
                continue;
            }
            target.GetComponent<Rigidbody2D>().isKinematic = true;
        }
        foreach (Heros target in mBattleScene.heroesList)
        {
            if (target == null || target.surival == false)
            {
                continue;
            }
            target.GetComponent<Rigidbody2D>().isKinematic = true;
        }
        yield return new WaitForSeconds(delayTime);
        float maxTime = 0f;
        foreach (Heros target in targetList)
        {
            Vector3 target2 = transform.position - target.transform.position;
            float distance = Vector3.Distance(transform.position, target.transform.position);
            float pullDistance = distance * force;
            if (distance - pullDistance < 3.5f)
            {
                pullDistance = distance - 3.5f;
            }
            if (pullDistance < 0)
            {
                pullDistance = 0;
            }
            Vector3 endPos = target.transform.position + target2.normalized * pullDistance;
            float animationTime = pullDistance / 5f * 0.2f;
            if (animationTime > maxTime)
            {
                maxTime = animationTime;
            }
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Flower Skills/boss_skill_flower_pull");
            StartCoroutine(MoveObject(target.transform, target.transform.position, endPos, animationTime));
        }
        // Waits for the slowest pull, so physics is only restored once every hero has arrived.
        yield return new WaitForSeconds(maxTime);
        foreach (Monster target in mBattleScene.monstersList)
        {
            if (target == null || target.surival == false)
            {
                continue;
            }
            target.GetComponent<Rigidbody2D>().isKinematic = false;
        }
        foreach (Heros target in mBattleScene.heroesList)
        {
            if (target == null || target.surival == false)
            {
                continue;
            }
            target.GetComponent<Rigidbody2D>().isKinematic = false;
        }

        // Both callers here use forces under 0.8 (0.25 and 0.5), so every pull ends with the
        // 0.1-factor damage.
        if (force < 0.8f)
        {
            StartCoroutine(DamageHeroWithFactor(0f, targetList, 0.1f));
        }
    }

    /// <summary>
    /// Moves the transform by lerp over time seconds: each frame i grows by deltaTime / time.
    /// Vector3.Lerp clamps i, so the final frame lands on endPos. At 0.1 s and 60 fps, this takes
    /// about six frames.
    /// </summary>
    protected IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return 0;
        }
    }

    /// <summary>
    /// Uses the squared-damage defence formula; the block flag is only passed to Attacked, and the
    /// damage is not halved here.
    /// </summary>
    protected override IEnumerator DamageHero(float delayTime, List<BattleObject> targetList)
    {
        yield return new WaitForSeconds(delayTime);
        foreach (Heros target in targetList)
        {
            float doDamage = Nature.ElementEffectDamage(this, target, attack);
            if (!ignoreDef)
            {
				doDamage = doDamage * doDamage / (5.0f * target.defence);
            }
            bool isBlock = false;
            if (target is Coins)
            {
                isBlock = (target as Coins).isBlock();
            }
            target.Attacked(this, doDamage, false, isBlock);
        }
    }

    /// <summary>
    /// The factor is applied before squaring, so it scales the result by its square. A base of 100
    /// with factor 0.1 gives 10, and against defence 40 that is 100 / 200 = 0.5, against 50
    /// unscaled.
    /// </summary>
    protected IEnumerator DamageHeroWithFactor(float delayTime, List<BattleObject> targetList, float attackFactor)
    {
        yield return new WaitForSeconds(delayTime);
        foreach (Heros target in targetList)
        {
            float doDamage = Nature.ElementEffectDamage(this, target, attack) * attackFactor;
            if (!ignoreDef)
            {
				doDamage = doDamage * doDamage / (5.0f * target.defence);
            }
            bool isBlock = false;
            if (target is Coins)
            {
                isBlock = (target as Coins).isBlock();
            }
            target.Attacked(this, doDamage, false, isBlock);
        }
    }

    /// <summary>
    /// Marks the hero as aimed and reuses its Status_Bind child if one exists. Otherwise it parents
    /// a new effect from SceneResources, scaled by size, so a cSize of 2 gives a scale of 1.0.
    /// </summary>
    protected void AddBind(Heros hero)
    {
        hero.inAim = true;
        Transform bindTransform = hero.transform.Find("Status_Bind");
        if (bindTransform != null)
        {
            bindTransform.gameObject.SetActive(true);
        }
        else
        {
            Transform bindEffect = SceneResources.GetInstance().GetBindEffect();
            bindEffect.name = "Status_Bind";
            float bindSize = (int)hero.cSize * 0.2f + 0.6f;
            bindEffect.transform.parent = hero.transform;
            bindEffect.transform.localPosition = new Vector3(0f, 0f, -1f);
            bindEffect.transform.localScale = new Vector3(bindSize, bindSize, 1f);
        }
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Flower Skills/boss_skill_flower_green_connect");
    }

    /// <summary>
    /// Only hides the effect; the child is kept, so the next AddBind reuses it.
    /// </summary>
    protected void RemoveBind(Heros hero)
    {
        hero.inAim = false;
        Transform bindTransform = hero.transform.Find("Status_Bind");
        if (bindTransform != null)
        {
            bindTransform.gameObject.SetActive(false);
        }
    }

    #endregion Burst

	/// <summary>
	/// Reconciles lines with powder while charging. A bound hero that lost powder, or went inactive
	/// or died, has its line released and its bind removed. An unbound, eligible, powdered hero
	/// gets a new line. A hero whose inAim flag and slot disagree is left unchanged. heroLine must
	/// have at least as many slots as heroesList.
	/// </summary>
	public override void skillLock()
	{
        if (enabled && surival == true && skillInCharge == true)
        {
            List<Heros> list = mBattleScene.heroesList;
            for (int i = 0; i < list.Count; i++)
            {
                Heros c = list[i];
                if (c == null)
                {
                    continue;
                }
                if ((c.inAim == true) && (heroLine[i] != null))
                {
                    if ((c.CheckContainStatus(CoinsStatus.status.FlowerPowder) == false) || c.enabled == false || c.gameObject.activeSelf == false || c.surival == false)
                    {
                        FlowerLineControl.GetInstance().ReleaseLine(heroLine[i]);
                        heroLine[i] = null;
                        RemoveBind(c);
                        continue;
                    }
                }
                if ((c.inAim == false) && (heroLine[i] == null))
                {
                    if (c.enabled == true && c.gameObject.activeSelf && c.surival == true && c.CheckContainStatus(CoinsStatus.status.FlowerPowder) == true)
                    {
                        FlowerLine line = FlowerLineControl.GetInstance().RequireLine(this, c.HeroObject, c.teamID);
                        heroLine[i] = line;
                        AddBind(c);
                    }
                }
            }
        }
	}

    /// <summary>
    /// Returns every line to FlowerLineControl and clears binds whenever the component is disabled.
    /// </summary>
    void OnDisable()
    {
        ReleaseAllBind();
    }

	/// <summary>
	/// Writes one entry per slot into the first BossData, with null for empty slots, so the index
	/// alignment survives the round trip.
	/// </summary>
	public override BattleObjectData save(){
		BattleObjectData data = base.save();
		BossData bossData = data.bossData[0];
		bossData.flList = new List<FlowerLineData>();
		if(heroLine != null){
			for(int i = 0; i < heroLine.Count; i++){
				if(heroLine[i] != null){
					bossData.flList.Add(heroLine[i].WriteData());
				} else {
					bossData.flList.Add(null);
				}
			}
		}
		return data;
	}

	public override void load(BattleObjectData data){
		base.load(data);
        BossData bossData = data.bossData[0];
		// An empty or missing list leaves heroLine as it was.
		if(bossData.flList != null && bossData.flList.Count > 0){
			LoadBindHero(bossData.flList);
		}
	}

	/// <summary>
	/// Each saved entry's heroIndex picks the hero to rebind; null entries keep their position as
	/// null slots.
	/// </summary>
	public void LoadBindHero(List<FlowerLineData> fldList){
		heroLine = new List<FlowerLine>();
		for(int i = 0; i < fldList.Count; i++){
			if(fldList[i] != null){
                FlowerLine line = FlowerLineControl.GetInstance().RequireLine(this, mBattleScene.heroesList[fldList[i].heroIndex].transform, mBattleScene.heroesList[fldList[i].heroIndex].teamID);
				heroLine.Add(line);
				AddBind(mBattleScene.heroesList[fldList[i].heroIndex]);
			} else {
				heroLine.Add(null);
			}
		}
	}
}
