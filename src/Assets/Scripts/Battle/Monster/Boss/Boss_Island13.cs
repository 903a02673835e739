/*
 * A boss that charges an area blast over several rounds and then releases it. MonsterSkillSetUp
 * shows a circular range and starts SkillCDAction, which grows a bubble whose target scale depends
 * on the rounds left. MonsterAction only fires the blast: BurstSkill damages the heroes inside
 * rangeFactor2 and knocks back every living hero. chargeScale is the state shared between
 * SkillCDAction and bubbleGrow, so it must be set before bubbleGrow runs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_Island13 : Boss
{
	/// <summary>
	/// Target scale of the charge bubble. MonsterSkillSetUp resets it to 0, which also marks the
	/// first charge step.
	/// </summary>
	private float chargeScale;

	/// <summary>
	/// The blast fires on every action, so the charging happens only through MonsterSkillSetUp and
	/// SkillCDAction. skillInCharge is cleared right after BurstSkill starts, so a later
	/// SkillCDAction run skips the growth step.
	/// </summary>
	protected override IEnumerator MonsterAction(bool isActionAgain = false)
	{
		BattleUIController.getInstance().setMonsterTurn(true);
		yield return new WaitForSeconds(0.5f);
		ResetRemainSkillCD();
		BossSkillCharge.gameObject.SetActive(false);
		StartCoroutine(BurstSkill());
		skillInCharge = false;
	}

	/// <summary>
	/// Collects only the heroes that are enabled, alive, active and within rangeFactor2 of the
	/// boss, allowing for each hero's coinSize. It also calls UpdateRemainSkillCD, so each call has
	/// that side effect as well as returning the list.
	/// </summary>
	protected List<BattleObject> FindHeroInSkillRange()
	{
		List<Heros> heroesList = mBattleScene.heroesList;
		List<BattleObject> list = new List<BattleObject>();
		foreach (Heros item in heroesList)
		{
			if (item != null && item.enabled && item.surival == true && item.gameObject.activeSelf && Ranger.CheckInRange(rangeFactor2, base.transform.position, item.transform.position, item.coinSize))
			{
				list.Add(item);
			}
		}
		UpdateRemainSkillCD();
		return list;
	}

	protected override ObscuredBool FindHeroInSkillRange(BattleObject theObject)
	{
		if (theObject == null || theObject.surival == false)
		{
			return false;
		}
		if (Ranger.CheckInRange(rangeFactor2, base.transform.position, theObject.transform.position, theObject.coinSize))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Arms the charge: it shows the circular range, plays the charge sound and starts the bubble
	/// at zero scale. It then runs SkillCDAction and returns a fixed 2.2 to its caller.
	/// </summary>
	protected override ObscuredFloat MonsterSkillSetUp()
	{
		SetUpRangeDisplay(SuperSkillRangeType.CIRCLE, 0f, 0f);
		base.showSkillRange(false);
		skillLockHero = true;
		skillInCharge = true;
		chargeScale = 0f;
		BossSkillReady.gameObject.SetActive(true);
		BossSkillCharge.gameObject.SetActive(true);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Babu Skills/boss_skill_babo_charge");
		BossSkillCharge.transform.localScale = new Vector3(0f, 0f, 1f);
		base.showSkillRange(true);
		StartCoroutine(SkillCDAction());
		return 2.2f;
	}

	/// <summary>
	/// Ends the round only while mRemainRound is at least 1.
	/// </summary>
	protected override IEnumerator SkillCDAction()
	{
		if (skillInCharge == true)
		{
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, new List<BattleObject>()));
			// A zero chargeScale means this is the first growth after setup, so there is an extra
			// 0.6 second pause.
			if (chargeScale == 0f)
			{
				yield return new WaitForSeconds(0.6f);
			}
			// The divisor is clamped to at least 1, so zero or negative rounds cannot divide by
			// zero. For example, rangeFactor 30 with 3 rounds left gives 1/3 × 2.1 = 0.7, and with
			// 1 round left it gives 2.1. The bubble therefore gets bigger as the rounds run out.
			int targetSize = remainRound;
			if (targetSize < 1)
			{
				targetSize = 1;
			}
			chargeScale = 1f / (float)targetSize * (0.07f * (float)rangeFactor);
			bubbleGrow();
			yield return new WaitForSeconds(1f);
		}
		yield return 0;
		if (mRemainRound >= 1)
		{
			EndSelfRound();
		}
	}

	/// <summary>
	/// Builds a legacy clip that animates the scale from its current x and y values up to
	/// chargeScale, reaching 80% of the target at time 0.8. Any earlier "anim" clip is removed
	/// first so that the new curve replaces it under the same name.
	/// </summary>
	public void bubbleGrow()
	{
		Animation component = BossSkillCharge.GetComponent<Animation>();
		if (component.GetClip("anim") != null)
		{
			component.RemoveClip("anim");
		}
		float x = BossSkillCharge.transform.localScale.x;
		float y = BossSkillCharge.transform.localScale.y;
		AnimationCurve animationCurve = new AnimationCurve();
		AnimationCurve animationCurve2 = new AnimationCurve();
		animationCurve.AddKey(0f, x);
		animationCurve.AddKey(0.8f, chargeScale * 0.8f);
		animationCurve.AddKey(1f, chargeScale);
		animationCurve2.AddKey(0f, y);
		animationCurve2.AddKey(0.8f, chargeScale * 0.8f);
		animationCurve2.AddKey(1f, chargeScale);
		AnimationClip animationClip = new AnimationClip();
		animationClip.legacy = true;
		animationClip.SetCurve(string.Empty, typeof(RectTransform), "localScale.x", animationCurve);
		animationClip.SetCurve(string.Empty, typeof(RectTransform), "localScale.y", animationCurve2);
		component.AddClip(animationClip, "anim");
		component.Play("anim");
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Babu Skills/boss_skill_babo_bubble_grow");
	}

	/// <summary>
	/// The camera focuses on all living heroes, but only those in range take damage. The push goes
	/// to every hero in heroesList. Damage and push both start 0.1 seconds after the range display
	/// is hidden.
	/// </summary>
	protected override IEnumerator BurstSkill()
	{
		List<Heros> heroesList = mBattleScene.heroesList;
		List<BattleObject> cameraList = new List<BattleObject>();
		foreach (Heros item in heroesList)
		{
			if (item != null && item.enabled && item.surival == true && item.gameObject.activeSelf)
			{
				cameraList.Add(item);
			}
		}
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, cameraList));
		BossSkillAction.gameObject.SetActive(true);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss_Yeti_ATK");
		yield return new WaitForSeconds(0.5f);
		base.showSkillRange(false);
		List<BattleObject> targetList = FindHeroInSkillRange();
		StartCoroutine(DamageHero(0.1f, targetList));
		StartCoroutine(PushHero(0.1f, this.mBattleScene.heroesList));
		yield return new WaitForSeconds(1.5f);
		BossSkillReady.gameObject.SetActive(false);
		BossSkillCharge.gameObject.SetActive(false);
		BossSkillAction.gameObject.SetActive(false);
		ReleaseAllAim();
		yield return 0;
		EndSelfRound();
	}

	/// <summary>
	/// The knockback strength is 20 minus the distance, floored at 0. A hero 5 units away is pushed
	/// with a strength of 15; a hero 25 units away is not pushed. The direction points away from
	/// the boss.
	/// </summary>
	protected IEnumerator PushHero(float delayTime, List<Heros> targetList)
	{
		yield return new WaitForSeconds(delayTime);
		foreach (Heros item in targetList)
		{
			if (item != null && item.enabled && item.surival == true && item.gameObject.activeSelf)
			{
				Vector3 vector = item.transform.position - base.transform.position;
				float num = Vector3.Distance(base.transform.position, item.transform.position);
				item.KnockedBack(vector.normalized, 20f - num < 0f ? 0f : (20f - num));
			}
		}
	}

	/// <summary>
	/// Without ignoreDef, damage becomes num²/(5·defence). For example, num 100 against defence 50
	/// gives 10000/250 = 40, and a Coins target takes half of that, 20. Targets that are already
	/// dead are skipped.
	/// </summary>
	protected override IEnumerator DamageHero(float delayTime, List<BattleObject> targetList)
	{
		yield return new WaitForSeconds(delayTime);
		for (int i = 0; i < targetList.Count; i++)
		{
			float num = Nature.ElementEffectDamage(this, targetList[i], attack);
			if (!ignoreDef)
			{
				num = num * num / (5f * (float)targetList[i].defence);
			}
			if (targetList[i].surival == true)
			{
				bool isBlock = false;
				if (targetList[i] is Coins)
				{
					isBlock = (bool)(targetList[i] as Coins).isBlock();
					num *= 0.5f;
				}
				targetList[i].Attacked(this, num, false, isBlock);
			}
		}
	}

	public override void onTouchShowBase(bool show)
	{
	}
}
