/*
 * Runs the coral crab boss turn as a coroutine: it first moves to a random empty grid point, then
 * either places circular warning areas over chosen heroes or, if a charge is already pending,
 * strikes every hero inside the areas placed earlier. The charging flag, the warning-area list and
 * the cached empty points all persist between turns, so one turn marks the heroes and a later turn
 * hits them. Separate round hooks track a broken state: while the boss lacks its status, its own
 * rounds count down and hits are tallied, and either counter running out restores the parts and
 * reapplies the status.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public partial class CommonBoss : Monster
{
	protected IEnumerator action_CoralCrab()
	{
		// The empty points are gathered from the props only the first time; later turns reuse the
		// cached list.
		if (emptyPoint.Count == 0)
		{
			/* 取得空格位置 */
			foreach (Props prop in mBattleScene.propsController.propsList)
			{
				if (prop.propsType == Stage.PropsType.EMPTY_POINT)
				{
					emptyPoint.Add(prop.transform);
				}
			}
		}

		yield return StartCoroutine(Move_RandomPoint());

		if (!charging_HunterSkill)
		{
			List<BattleObject> targetList = new List<BattleObject>();
			List<BattleObject> attackList = new List<BattleObject>();

			charging_HunterSkill = true;
			// Worked example with targetCount 3 and an empty list: i=0 adds the shared skillRange,
			// and i=1 and i=2 each create a new medium circle; on a later charge the list already
			// holds 3 entries, so nothing is added.
			for (int i = 0; i < targetCount; i++)
			{
				BattleObject target = null;

				// With a single hero there is no duplicate check, so every warning area may land
				// on that same hero.
				if (mBattleScene.heroesList.Count == 1)
				{
					//上層判斷是否要有多個警示區
					target = getSearchTarget(action1);
					targetList.Add(target);
					/* 判斷技能範圍: 第一次使用使用攻擊範圍,第二次取範圍警示,第三次生成新的警示範圍 */
					if (skillRangeList.Count == 0)
					{
						skillRangeList.Add(skillRange);
					}
					else if (skillRangeList.Count <= i)
					{
						Transform range = getSkillRange_Circle(SKILL_RANGE_CIRCLE_M);
						skillRangeList.Add(range);
					}
				}
				else
				{
					/* 找到目標 */
					do
					{
						// Searches again while the pick is already chosen, but stops once the list
						// holds as many targets as there are filtered living non-prop heroes, so a
						// duplicate can appear only after every distinct target has been used.
						target = getSearchTarget(action1);
					}
					while (targetList.Contains(target) && targetList.Count < SearchTargetFilter(GetHeroInBattleObject().Where(bo => bo.battleObjectType != BattleObjectType.PROPS && bo.surival).ToList()).Count);
					targetList.Add(target);

					/* 判斷技能範圍: 第一次使用使用攻擊範圍,第二次取範圍警示,第三次生成新的警示範圍 */
					if (skillRangeList.Count == 0)
					{
						skillRangeList.Add(skillRange);
					}
					else if (skillRangeList.Count <= i)
					{
						Transform range = getSkillRange_Circle(SKILL_RANGE_CIRCLE_M);
						skillRangeList.Add(range);
					}

				}
			}

			attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), this.transform);
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList) + 1.5f);

			// Area i is placed on the i-th chosen target's current position.
			for (int i = 0; i < skillRangeList.Count; i++)
			{
				skillRangeList[i].position = targetList[i].transform.position;
				showSkillRange(skillRangeList[i], charging_HunterSkill);
			}

			ResetRemainSkillCD();
			// If the remaining-round count is zero after the reset, the strike happens in this
			// same turn instead of on a later one.
			if (mRemainRound == 0)
			{
				yield return new WaitForSeconds(0.5f);
				//全體攻擊
				charging_HunterSkill = false;
				ReleaseAllAim();

				for (int i = 0; i < skillRangeList.Count; i++)
				{
					// A hero standing inside overlapping areas is added once per area and so takes
					// the damage once per area.
					targetList = checkObjectInRange_Circle(skillRangeList[i], Common.convertHeroToBattleObject(mBattleScene.heroesList));
					if (targetList.Count > 0)
					{
						attackList.AddRange(targetList);
					}
					// The charging flag is already false at this point, so the area is shown with
					// false.
					showSkillRange(skillRangeList[i], charging_HunterSkill);
				}
				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList));
				foreach (BattleObject hero in attackList)
				{
					damageHero(hero, damage, data_CoralCrab);
				}
			}
		}
		else
		{
			//全體攻擊
			charging_HunterSkill = false;
			ReleaseAllAim();

			List<BattleObject> attackList = new List<BattleObject>();
			List<BattleObject> targetList = new List<BattleObject>();
			for (int i = 0; i < skillRangeList.Count; i++)
			{
				targetList = checkObjectInRange_Circle(skillRangeList[i], Common.convertHeroToBattleObject(mBattleScene.heroesList));
				if (targetList.Count > 0)
				{
					attackList.AddRange(targetList);
				}
				showSkillRange(skillRangeList[i], charging_HunterSkill);
			}
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList));
			foreach (BattleObject hero in attackList)
			{
				damageHero(hero, damage, data_CoralCrab);
			}
		}
		yield return new WaitForSeconds(0.5f);
	}

	private IEnumerator Move_RandomPoint()
	{
		int _rand = 0;
		do
		{
			// Re-rolls until the index differs from the current point, so the boss does not stay
			// where it is.
			_rand = TempSceneController.GetInstance().getRandomRange(0, emptyPoint.Count);
		}
		while (_rand == curPosIndex);
		curPosIndex = _rand;

		Vector2 nextPos = emptyPoint[curPosIndex].position;
		Vector2 startPos = transform.position;
		Vector2 curPos = startPos;

		float dis = Vector2.Distance(startPos, nextPos);
		Vector2 dir = (nextPos - startPos).normalized;

		// The medium circle size constant doubles as the movement speed in units per second.
		var moveUnit = SKILL_RANGE_CIRCLE_M;
		do
		{
			// Steps along the direction every frame until the distance travelled reaches the
			// start-to-target distance; the last step can overshoot, so the position is snapped
			// onto the point afterwards.
			curPos += dir * Time.deltaTime * moveUnit;
			this.transform.position = curPos;
			updateZ();
			yield return 0;
		} while (Vector2.Distance(curPos, startPos) < dis);

		//補正最終位置
		this.transform.position = emptyPoint[curPosIndex].position;
		updateZ();
	}
	//檢查部位是否都消失, 消失則解除狀態
	public void CheckIsRemoveCoralCrabStatus()
	{
		bool _isRemove = true;
		for (int i = 0; i < hunterBossParts.Count; i++)
		{
			// Any part with shape ID 0 keeps the status; all statuses are removed only when no
			// part has that ID.
			if (hunterBossParts[i].GetShapeID() == 0)
			{
				_isRemove = false;
			}
		}
		if (_isRemove)
		{
			removeAllStatus();
		}
	}
	public void CountAttacked()
	{
		// Hits are counted only while the boss lacks its status, that is, in the broken state.
		if (!CheckStatus(status))
		{
			isAttacked = true;
		}
	}
	public void EndSelfRound_CoralCrab()
	{
		if (!CheckStatus(status))
		{
			// Example: with brokenRemain 2, two of the boss's own rounds without the status bring
			// it to 0 and trigger the reset; any round in which it was hit also adds one to
			// hurtCount toward resetCount.
			brokenRemain--;
			if (brokenRemain <= 0)
			{
				_ResetCoralCrab();
			}

			if (isAttacked)
			{
				hurtCount++;
				if (hurtCount >= resetCount)
				{
					_ResetCoralCrab();
				}
				// Cleared every round, so hits add at most one to hurtCount per round.
				isAttacked = false;
			}
		}
	}
	private void _ResetCoralCrab()
	{
		// Restores the break timer from the crab data, resets the parts with shape ID 1, clears
		// the hit tally and reapplies the status with a duration of 99999.
		ResetBrokenRemain(data_CoralCrab);
		//重置部位血量
		for (int i = 0; i < hunterBossParts.Count; i++)
		{
			if (hunterBossParts[i].GetShapeID() == 1)
			{
				hunterBossParts[i].ResetPart();
			}
		}
		hurtCount = 0;
		AddStatus(this, status, 99999);
		isAttacked = false;
	}
	private ObscuredFloat PropsDamage_CoralCrab(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NORMAL, Nature.Element element = Nature.Element.NO, Props from = null, bool countCombo = true, bool ignoreStatus = false)
	{
		// The incoming value is ignored, so any props damage to this boss becomes 1.
		attackPoint = 1;
		return attackPoint;
	}
	public void PlayHurtAnimation_CoralCrabParts()
	{
		for (int i = 0; i < hunterBossParts.Count; i++)
		{
			hunterBossParts[i].PlayHurtAnimation();
		}
	}
	protected override void AfterAttacked()
	{
		base.AfterAttacked();
		// The hit is recorded after the base handling has run.
		CountAttacked();
	}

	public CommonBossData getSave_CoralCrab()
	{
		CommonBossData data = new CommonBossData();
		return data;
	}

	public void loadSave_CoralCrab(CommonBossData data)
	{
	}

}
