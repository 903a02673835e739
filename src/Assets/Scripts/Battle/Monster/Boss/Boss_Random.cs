/*
 * A boss that unleashes a multi-hit random barrage every skillRemain actions. remain counts down
 * once per MonsterAction; when it reaches 0, or when skillRemain is 0, the counter is reset and
 * BurstSkill fires. Otherwise the boss does skill setup and then moves or attacks. getTarget draws
 * attackCount random heroes, and each one is hit separately with attack multiplied by skillDamage.
 * remain is stored in bossData[0].i1 on save and restored on load.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_Random : Boss
{
	private int attackCount;

	private int skillRemain;

	private int skillDamage;

	/// <summary>
	/// Actions left before the next burst; it starts at skillRemain once params are set.
	/// </summary>
	public int remain;

	/// <summary>
	/// Each draw is independent, so one hero can be picked more than once. For example, attackCount
	/// 5 with 3 heroes still gives 5 hits.
	/// </summary>
	private List<BattleObject> getTarget()
	{
		List<BattleObject> list = GetHeroInBattleObject();
		List<BattleObject> list2 = new List<BattleObject>();
		for (int i = 0; i < attackCount; i++)
		{
			int index = mBattleScene.getRandomRange(0, list.Count);
			list2.Add(list[index]);
		}
		return list2;
	}

	protected override IEnumerator MonsterAction(bool isActionAgain = false)
	{
		// For example, with skillRemain 3, remain goes 3→2→1→0, the burst fires on the third
		// action, and remain is reset to 3. With skillRemain 0, the burst fires on every action.
		remain--;
		BattleUIController.getInstance().setMonsterTurn(true);
		yield return new WaitForSeconds(0.5f);
		if (remain == 0 || skillRemain == 0)
		{
			remain = skillRemain;
			BossSkillCharge.gameObject.SetActive(false);
			StartCoroutine(BurstSkill());
			yield break;
		}
		yield return new WaitForSeconds(MonsterSkillSetUp());
		SearchCloestHero();
		if ((Object)lockon != (Object)null)
		{
			BattleUIController.getInstance().setMonsterTurn(true);
			mDisplayController.DisplayCanAttack();
			yield return new WaitForSeconds(0.2f);
			Vector3 v = lockon.transform.position - base.transform.position;
			Vector2 moveDir = new Vector2(v.x, v.y);
			StartCoroutine(MonsterMove(0.1f, moveDir));
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(ProgressMonsterAttack());
		}
	}

	public override void setupBossParam(Dictionary<string, object> param)
	{
		base.setupBossParam(param);
		if (param != null)
		{
			attackCount = Common.getIntByKey(param, "attackCount", 5);
			skillRemain = Common.getIntByKey(param, "skillRemain", 1);
			skillDamage = Common.getIntByKey(param, "skillDamage", 3);
			remain = skillRemain;
		}
	}

	protected override IEnumerator BurstSkill()
	{
		yield return new WaitForSeconds(0.5f);
		attackEffectController.playChargeEffect(element, new Vector3(0f, 0f, 0f), base.transform);
		List<BattleObject> attackList = getTarget();
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1f);
		// The hits are 0.3 seconds apart, and each one deals damage 0.4 seconds after its effect,
		// so the damage from one hit can land after the next effect has started.
		for (int i = 0; i < attackList.Count; i++)
		{
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/bugDragon/Bug_dragon_attack");
			attackEffectController.playBossAttackEffect(element, new Vector3(0f, 0f, 0f), attackList[i].transform);
			List<BattleObject> list = new List<BattleObject>();
			list.Add(attackList[i]);
			StartCoroutine(DamageHero(0.4f, list));
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(1f);
		BossSkillCharge.gameObject.SetActive(false);
		yield return 0;
		EndSelfRound();
	}

	protected override IEnumerator DamageHero(float delayTime, List<BattleObject> targetList)
	{
		yield return new WaitForSeconds(delayTime);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_bullet_hurt");
		for (int i = 0; i < targetList.Count; i++)
		{
			// skillDamage multiplies attack before the element adjustment. Then, without
			// ignoreDef, damage becomes value²/(5·defence), and Coins targets take half.
			float doDamage = Nature.ElementEffectDamage(this, targetList[i], attack * skillDamage);
			if (!ignoreDef)
			{
				doDamage = doDamage * doDamage / (5f * (float)targetList[i].defence);
			}
			if ((bool)targetList[i].surival)
			{
				bool isBlock = false;
				if (targetList[i] is Coins)
				{
					isBlock = (bool)(targetList[i] as Coins).isBlock();
					doDamage *= 0.5f;
				}
				targetList[i].Attacked(this, doDamage, false, isBlock);
			}
		}
	}

	public override void onTouchShowBase(bool show)
	{
		// The base touch display is used only when skillRemain is greater than 1.
		if (skillRemain > 1)
		{
			base.onTouchShowBase(show);
		}
	}

	public override BattleObjectData save()
	{
		BattleObjectData battleObjectData = base.save();
		BossData obj = battleObjectData.bossData[0];
		obj.i1 = remain;
		return battleObjectData;
	}

	public override void load(BattleObjectData data)
	{
		base.load(data);
		BossData obj = data.bossData[0];
		remain = obj.i1;
	}
}
