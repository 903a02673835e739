/*
 * Runs a shotgun boss with a fan-shaped range. MonsterSkillSetUp sets skillLockHero and starts
 * ReadySkill, which aims a 45-degree fan at the closest hero, plays a charge effect and then shows
 * the range. BurstSkill gathers the heroes inside the fan, fires, and after one second starts the
 * hit effects and damage together. It then clears aims and ends the round. Base-class range checks
 * use the same fan.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class Ryder : Boss
{
	#region Charge Up
    protected override ObscuredFloat MonsterSkillSetUp()
    {
        skillLockHero = true;
        StartCoroutine(ReadySkill());
        return 2.5f;
    }

	protected IEnumerator ReadySkill()
	{
        Heros aimHero = FindClosetHero();
        Vector3 dir = Vector3.zero;
        if (aimHero != null)
        {
            dir = (aimHero.transform.position - transform.position).normalized;
        }
        // Atan2 yields degrees in −180 to 180, and subtracting 90 makes 0 point up. A direction of
        // (1, 0) gives −90, which wraps to 270. With no hero, the direction is zero and gives the
        // same 270.
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI - 90f;
        if (angle > 360)
        {
            angle -= 360;
        }
        else if (angle < 0)
        {
            angle += 360;
        }
        // Integer division snaps the angle down to a multiple of 10: for example, 273.7 becomes
        // 270.
        angle = (int)angle / 10 * 10;
        SetUpRangeDisplay(SuperSkillRangeType.FAN, 45, angle);
        // The range stays hidden during the charge and is shown once the charge effect ends.
        showSkillRange(false);
		List<BattleObject> heroList = CheckObjectInRange_Fan(GetHeroInBattleObject());
		// The camera delay is doubled for the charge.
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, heroList) * 2);
		BossSkillCharge.gameObject.SetActive(true);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/boss_villiage_leader/boss_villiage_leader_charge");
		yield return new WaitForSeconds(1.5f);
        showSkillRange(true);
		BossSkillCharge.gameObject.SetActive(false);
	}
	#endregion Charge Up

	#region Burst
	protected override IEnumerator BurstSkill()
    {
        List<BattleObject> attackList = CheckObjectInRange_Fan(GetHeroInBattleObject());
        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList));
        showSkillRange(false);

        BossSkillAction.localRotation = Quaternion.Euler(0, 0, currentAngle);
        BossSkillAction.gameObject.SetActive(true);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/boss_villiage_leader/boss_villiage_leader_shot_gun");
        // Both coroutines wait 1 s and then run side by side over the same captured list.
        StartCoroutine(HitHero(1f, attackList));
        StartCoroutine(DamageHero(1f, attackList));
        yield return new WaitForSeconds(1f);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_bullet_hurt");
        yield return new WaitForSeconds(1f);
        BossSkillCharge.gameObject.SetActive(false);
        BossSkillAction.gameObject.SetActive(false);
		ReleaseAllAim();
		yield return 0;
		EndSelfRound();
	}

    /// <summary>
    /// Squared damage over 5 × defence; Coins targets are halved, and dead targets are skipped.
    /// </summary>
    protected override IEnumerator DamageHero(float delayTime, List<BattleObject> targetList)
    {
        yield return new WaitForSeconds(delayTime);
        for (int i = 0; i < targetList.Count; i++)
        {
            float doDamage = Nature.ElementEffectDamage(this, targetList[i], attack);
            if (!ignoreDef)
            {
				doDamage = doDamage * doDamage / (5.0f * targetList[i].defence);
            }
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

    /// <summary>
    /// Shows a Bullet_Hit effect on each target, 0.1 s apart, reusing an existing child or
    /// parenting a new one. It hides them all one second after the last one appears.
    /// </summary>
    protected IEnumerator HitHero(float delayTime, List<BattleObject> targetList)
    {
        yield return new WaitForSeconds(delayTime);
        foreach(Heros target in targetList)
        {
            Transform hit = target.transform.Find("Bullet_Hit");
            if (hit != null)
            {
                hit.gameObject.SetActive(true);
            }
            else
            {
                hit = SceneResources.GetInstance().GetBulletHitEffect();
                hit.name = "Bullet_Hit";
                hit.transform.parent = target.transform;
                hit.localPosition = new Vector3(0f, 0f, 0f);
            }
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1f);
        foreach (Heros target in targetList)
        {
            Transform hit = target.transform.Find("Bullet_Hit");
            hit.gameObject.SetActive(false);
        }
    }
    #endregion Burst

    #region Skill Range
    protected override ObscuredBool FindHeroInSkillRange(BattleObject theObject)
    {
        return CheckObjectInRange_Fan(theObject);
    }
    #endregion Skill Range

    /// <summary>
    /// Left empty, so touching this boss shows nothing.
    /// </summary>
    public override void onTouchShowBase(bool show){

    }
}
