/*
 * A boss whose charged full-screen attack can be broken by damage. beforeDamage adds up the damage
 * taken into _skillHp, and reaching skillHp hides the charge indicator. On its turn, if the total
 * is still below skillHp, it fires BurstSkill at the heroes; otherwise it runs skill setup and
 * then moves or attacks. EndSelfRound resets the total when no rounds remain, and save/load keep
 * it in bossData[0].i1.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_Island17 : Boss
{
	/// <summary>
	/// Damage threshold that breaks the charge, read from params with a default of 2.
	/// </summary>
	private int skillHp;

	/// <summary>
	/// Damage taken since the last reset; compared against skillHp.
	/// </summary>
	private int _skillHp;

	private List<BattleObject> getTarget()
	{
		List<BattleObject> list = GetHeroInBattleObject();
		return list;
	}

	protected override IEnumerator MonsterAction(bool isActionAgain = false)
	{
		BattleUIController.getInstance().setMonsterTurn(true);
		yield return new WaitForSeconds(0.5f);
		// For example, with skillHp 2, taking 1 damage leaves _skillHp at 1, so the burst fires;
		// taking 2 or more cancels it this turn.
		if (_skillHp < skillHp)
		{
			BossSkillCharge.gameObject.SetActive(false);
			StartCoroutine(BurstSkill());
		}
		else
		{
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
	}

	public override void setupBossParam(Dictionary<string, object> param)
	{
		base.setupBossParam(param);
		if (param != null)
		{
			skillHp = Common.getIntByKey(param, "skillHp", 2);
		}
	}

	/// <summary>
	/// Hits every target from GetHeroInBattleObject. Damage lands 1 second after the full-screen
	/// effect, and the round ends about 2 seconds later.
	/// </summary>
	protected override IEnumerator BurstSkill()
	{
		attackEffectController.playChargeEffect(element, new Vector3(0f, 0f, 0f), base.transform);
		List<BattleObject> attackList = getTarget();
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1f);
		attackEffectController.playBossFullScreenEffect(element);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/bugDragon/Bug_dragon_attack");
		StartCoroutine(DamageHero(1f, attackList));
		yield return new WaitForSeconds(1f);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_bullet_hurt");
		yield return new WaitForSeconds(1f);
		BossSkillCharge.gameObject.SetActive(false);
		yield return 0;
		EndSelfRound();
	}

	protected override IEnumerator DamageHero(float delayTime, List<BattleObject> targetList)
	{
		yield return new WaitForSeconds(delayTime);
		for (int i = 0; i < targetList.Count; i++)
		{
			float num = Nature.ElementEffectDamage(this, targetList[i], attack);
			if (!ignoreDef)
			{
				// The defence rule is num²/(5·defence); Coins targets then take half.
				num = num * num / (5f * (float)targetList[i].defence);
			}
			if ((bool)targetList[i].surival)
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
		base.onTouchShowBase(show);
	}

	public override void EndSelfRound()
	{
		// A new charge starts only when remainRound is 0: the indicator is shown and the damage
		// total is cleared.
		if (remainRound == 0)
		{
			BossSkillCharge.gameObject.SetActive(true);
			_skillHp = 0;
		}
		base.EndSelfRound();
	}

	public override void beforeDamage(int damage)
	{
		_skillHp += damage;
		if (_skillHp >= skillHp)
		{
			BossSkillCharge.gameObject.SetActive(false);
		}
	}

	public override BattleObjectData save()
	{
		BattleObjectData battleObjectData = base.save();
		BossData obj = battleObjectData.bossData[0];
		obj.i1 = _skillHp;
		return battleObjectData;
	}

	public override void load(BattleObjectData data)
	{
		base.load(data);
		BossData obj = data.bossData[0];
		_skillHp = obj.i1;
		// After loading, the indicator is shown only if the restored total is below skillHp.
		BossSkillCharge.gameObject.SetActive(_skillHp < skillHp);
	}
}
