/*
 * Runs boss skills as coroutines: a two-phase transform skill, area strikes dropped under the
 * nearest or random heroes, and a teleport skill whose mode comes from param1. Most of these
 * skills span two calls. The first call charges, shows a range and sets a charging flag, and the
 * next call resolves the damage or movement; some paths resolve in the same call when mRemainRound
 * is below 1. The getSave/loadSave pairs persist the charging flags, angles and marker positions
 * so an interrupted charge resumes. skillRange is shared by the transform skill and teleport mode
 * 2, and teleportPos is reused as scratch by every teleport mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CommonBoss : Monster
{
	/// <summary>
	/// Picks one of three paths from isVersion2 and the HP ratio: the switch to phase two, a
	/// phase-one rush, or a phase-two circle strike followed by a burrow teleport.
	/// </summary>
	protected IEnumerator action_SkillTransform()
	{
		yield return new WaitForSeconds(0.5f);
		// Looks up the translate-point controller on first use; if several props match, the last
		// one in propsList is kept.
		if (translatePointController == null)
		{
			for (int i = 0; i < mBattleScene.propsController.propsList.Count; i++)
			{
				if (mBattleScene.propsController.propsList[i].propsType == Stage.PropsType.TRANSLATE_POINT_CONTROLLER)
				{
					translatePointController = mBattleScene.propsController.propsList[i] as Props_TranslatePointController;
				}
			}
		}
		// Phase switch happens once, because isVersion2 becomes true. For example, with mMaxHP
		// 1000 and underHP 0.5 it fires as soon as mHP drops below 500.
		if (!isVersion2 && (float)mHP < (float)mMaxHP * underHP)
		{
			shapeID = 0;
			setBossShape(shapeID);
			ResetRemainSkillCD();
			ResetBrokenRemain(data_SkillTransform);
			isVersion2 = true;
			// Clearing aims and hiding the rush range discards any phase-one rush that was being
			// charged.
			ReleaseAllAim();
			showSkillRange(skillRange, false);
			// The status is added with a 99999-turn duration only when absent, so repeated casts
			// do not stack it.
			if (!CheckContainStatus(status))
			{
				AddStatus(this, status, 99999);
			}
			CoinsAnimationController animCointroller = GetComponent<CoinsAnimationController>();
			animCointroller.actor.Play("hunting_area2-04_boss");
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_digging_down");
			yield return new WaitForSeconds(1f);
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_digging_up");
			// The teleport is started but not awaited, so the come-out animation plays while the
			// boss moves.
			StartCoroutine(teleport(translatePointController.GetRandomTranslatePoint().transform.position, true));
			animCointroller.actor.Play("hunting_area2-04_boss_comeout");
			yield return new WaitForSeconds(1f);
			// When no rounds remain, the circle strike also runs in this same call instead of
			// waiting for a later one.
			if ((int)mRemainRound < 1)
			{
				yield return new WaitForSeconds(0.5f);
				showSkillRange(skillRange2, true);
				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this) + 1f);
				// Targets are fixed when the range is read, before the 1.5 s charge effect, so
				// heroes that move afterwards are still hit.
				List<BattleObject> attackList = checkObjectInRange_Circle(skillRange2.transform, GetHeroInBattleObject());
				ReleaseAllAim();
				attackEffectController.playChargeEffect(element, new Vector3(0f, 0f, 0f), base.transform);
				yield return new WaitForSeconds(1.5f);
				showSkillRange(skillRange2, false);
				attackEffectController.playBossAttackCirclePoison(base.transform.position);
				damageHero(attackList, data_version2.damage, data_version2);
				yield return new WaitForSeconds(1f);
			}
		}
		else if (!isVersion2)
		{
			List<BattleObject> rushAttackList = new List<BattleObject>();
			// A first call aims the rush. A later call with charging_HunterSkill set goes to the
			// else branch and fires at the stored aim.
			if (!charging_HunterSkill)
			{
				shapeID = 0;
				setBossShape(shapeID);
				BattleObject SearchTarget = getSearchTarget(action1);
				if (SearchTarget == null)
				{
					// No target aborts the skill before any cooldown or broken counter is reset.
					yield break;
				}
				attackEffectController.playChargeEffect(element, new Vector3(0f, 0f, 0f), base.transform);
				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, SearchTarget.transform));
				yield return new WaitForSeconds(1.5f);
				Transform target = SearchTarget.transform;
				// Length reaches the far edge of the target coin. For example, a distance of 3
				// with coinSize 2 gives 3 + 1 = 4.
				float dis = Vector2.Distance(base.transform.position, target.position) + (float)SearchTarget.coinSize / 2f;
				getSkillRange(skillRange, dis, true, data_version1.rangeAngle);
				Vector2 dir = (target.position - base.transform.position).normalized;
				// Converts radians to degrees and subtracts 90 so the range's local up axis faces
				// the target. A target straight to the right gives atan2 = 0, then −90, which the
				// check below wraps to 270.
				theAngle = Mathf.Atan2(dir.y, dir.x) * 57.29578f - 90f;
				// Atan2 yields −180..180, so after the −90 shift the value lies in −270..90 and
				// only the "add 360" branch can actually change it.
				if (theAngle > 360f)
				{
					theAngle -= 360f;
				}
				else if (theAngle < 0f)
				{
					theAngle += 360f;
				}
				skillRange.rotation = Quaternion.Euler(0f, 0f, theAngle);
				charging_HunterSkill = true;
				showSkillRange(skillRange, charging_HunterSkill);
				ResetRemainSkillCD();
				ResetBrokenRemain(data_SkillTransform);
				if (!CheckContainStatus(status))
				{
					AddStatus(this, status, 99999);
				}
				// mRemainRound is read after ResetRemainSkillCD; below 1 the rush fires now,
				// otherwise it waits for the charged branch on a later call.
				if ((int)mRemainRound < 1)
				{
					yield return new WaitForSeconds(0.5f);
					ReleaseAllAim();
					showSkillRange(skillRange, false);
					// Hit targets are collected from the range before the boss moves, not along
					// the path actually flown.
					rushAttackList = getRushAttackTarget(skillRange, data_version1);
					// The rush effect is created once and then reused by toggling it active.
					if (rushEffect == null)
					{
						rushEffect = attackEffectController.playBossRushPoison(Vector3.zero, base.transform);
					}
					else
					{
						rushEffect.gameObject.SetActive(true);
					}
					AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_crustacean01_run");
					// Flies to the grandchild of skillRange, the far end of the aimed range, and
					// waits until arrival.
					yield return StartCoroutine(fly(skillRange.GetChild(0).GetChild(0).position, timePerUnit));
					rushEffect.gameObject.SetActive(false);
					yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, rushAttackList));
					// After a rush the boss is left broken for brokenRemain + 1 turns and shows
					// shape 1.
					AddStatus(this, (CoinsStatus.status)data_SkillTransform.brokenStatus, (int)brokenRemain + 1);
					shapeID = 1;
					setBossShape(shapeID);
				}
			}
			else
			{
				// Resolves a rush aimed on an earlier call, using the skillRange rotation stored
				// then or restored by loadSave_SkillTransform.
				ReleaseAllAim();
				showSkillRange(skillRange, false);
				rushAttackList = getRushAttackTarget(skillRange, data_version1);
				if (rushEffect == null)
				{
					rushEffect = attackEffectController.playBossRushPoison(Vector3.zero, base.transform);
				}
				else
				{
					rushEffect.gameObject.SetActive(true);
				}
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_crustacean01_run");
				yield return StartCoroutine(fly(skillRange.GetChild(0).GetChild(0).position, timePerUnit));
				rushEffect.gameObject.SetActive(false);
				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, rushAttackList));
				AddStatus(this, (CoinsStatus.status)data_SkillTransform.brokenStatus, (int)brokenRemain + 1);
				shapeID = 1;
				setBossShape(shapeID);
			}
		}
		else if (isVersion2)
		{
			// In phase two a broken boss loses all statuses and takes shape 2; otherwise it
			// returns to shape 0.
			if (isBroke)
			{
				removeAllStatus();
				shapeID = 2;
				setBossShape(shapeID);
			}
			else
			{
				shapeID = 0;
				setBossShape(shapeID);
			}
			showSkillRange(skillRange2, true);
			ResetRemainSkillCD();
			ResetBrokenRemain(data_SkillTransform);
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this) + 1f);
			// As in the phase switch, hit heroes are fixed before the charge effect and its delay.
			List<BattleObject> attackList = checkObjectInRange_Circle(skillRange2.transform, GetHeroInBattleObject());
			ReleaseAllAim();
			attackEffectController.playChargeEffect(element, new Vector3(0f, 0f, 0f), base.transform);
			yield return new WaitForSeconds(1.5f);
			showSkillRange(skillRange2, false);
			attackEffectController.playBossAttackCirclePoison(base.transform.position);
			damageHero(attackList, data_version2.damage, data_version2);
			yield return new WaitForSeconds(1f);
			CoinsAnimationController animCointroller = GetComponent<CoinsAnimationController>();
			animCointroller.actor.Play("hunting_area2-04_boss");
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_digging_down");
			yield return new WaitForSeconds(1f);
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_digging_up");
			// After the strike the boss burrows and reappears at a random translate point, again
			// without awaiting the teleport.
			StartCoroutine(teleport(translatePointController.GetRandomTranslatePoint().transform.position, true));
			animCointroller.actor.Play("hunting_area2-04_boss_comeout");
			yield return new WaitForSeconds(0.5f);
		}
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Save layout is b1 = charging flag, b2 = [isVersion2, isBroke], fList1 = [theAngle, shapeID].
	/// loadSave_SkillTransform reads it by these indices, so the order must match.
	/// </summary>
	public CommonBossData getSave_SkillTransform()
	{
		CommonBossData data = new CommonBossData();
		data.b1 = charging_HunterSkill;
		data.b2 = new List<bool>();
		data.b2.Add(isVersion2);
		data.b2.Add(isBroke);
		data.fList1 = new List<float>();
		data.fList1.Add(theAngle);
		data.fList1.Add(shapeID);
		return data;
	}

	public void loadSave_SkillTransform(CommonBossData data)
	{
		charging_HunterSkill = data.b1;
		isVersion2 = data.b2[0];
		isBroke = data.b2[1];
		theAngle = data.fList1[0];
		// Rebuilds the rush range's rotation from the saved angle and shows it only while a charge
		// is pending.
		skillRange.rotation = Quaternion.Euler(new Vector3(0f, 0f, theAngle));
		skillRange.gameObject.SetActive(charging_HunterSkill);
		// setBossShape runs only when the saved shape differs from the current one.
		if (shapeID != (int)data.fList1[1])
		{
			shapeID = (int)data.fList1[1];
			setBossShape(shapeID);
		}
	}

	/// <summary>
	/// Creates the first circle marker, which later serves as the template for clones. attackStatus
	/// and attackStatusFactor are shared with setup_SkillUnderHeroRandom, so whichever setup runs
	/// last sets them.
	/// </summary>
	protected void setup_SkillUnderHeroClosely(CommonBoss_SkillData data)
	{
		data_SkillUnderHeroClosely = data;
		charging_SkillUnderHeroClosely = false;
		skillRange_SkillUnderHeroClosely = new List<Transform>();
		skillRange_SkillUnderHeroClosely.Add(getSkillRange_Circle(data.size, false));
		attackStatus = data.attackStatus;
		attackStatusFactor = data.attackStatusFactor;
	}

	/// <summary>
	/// A first call charges and places one marker on each target hero. The next call strikes every
	/// active marker and clears the charging flag.
	/// </summary>
	protected IEnumerator action_SkillUnderHeroClosely(object data)
	{
		data_SkillUnderHeroClosely = data as CommonBoss_SkillData;
		BattleFieldCamera.getInstance().addTarget(base.transform);
		if (charging_SkillUnderHeroClosely)
		{
			charging_SkillUnderHeroClosely = false;
			List<BattleObject> attackList = new List<BattleObject>();
			// Only the first currentAttackCount markers belong to this strike; extra pooled clones
			// are ignored.
			for (int i = 0; i < currentAttackCount_SkillUnderHeroClosely; i++)
			{
				if (skillRange_SkillUnderHeroClosely[i].gameObject.activeSelf)
				{
					// Lists are appended per marker, so a hero inside two overlapping markers is
					// added once for each.
					attackList.AddRange(checkObjectInRange_Circle(skillRange_SkillUnderHeroClosely[i], GetHeroInBattleObject()));
				}
			}
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 0.2f);
			for (int j = 0; j < currentAttackCount_SkillUnderHeroClosely; j++)
			{
				skillRange_SkillUnderHeroClosely[j].gameObject.SetActive(false);
			}
			ReleaseAllAim();
			for (int k = 0; k < currentAttackCount_SkillUnderHeroClosely; k++)
			{
				attackEffectController.playBossAttackCircleEffect(element, skillRange_SkillUnderHeroClosely[k].position);
			}
			yield return new WaitForSeconds(0.5f);
			damageHero(attackList, data_SkillUnderHeroClosely.damage, data_SkillUnderHeroClosely);
			yield return new WaitForSeconds(1f);
			yield break;
		}
		yield return new WaitForSeconds(0.5f);
		// The flag is set before the charge wait, so a save taken from this point records the
		// skill as charging.
		charging_SkillUnderHeroClosely = true;
		yield return StartCoroutine(charge());
		yield return new WaitForSeconds(0.5f);
		List<BattleObject> targetList = getTarget_SkillUnderHeroClosely();
		currentAttackCount_SkillUnderHeroClosely = targetList.Count;
		for (int l = 0; l < currentAttackCount_SkillUnderHeroClosely; l++)
		{
			// Grows the marker pool by cloning marker 0; clones stay in the list and are reused on
			// later casts.
			if (skillRange_SkillUnderHeroClosely.Count <= l)
			{
				skillRange_SkillUnderHeroClosely.Add(UnityEngine.Object.Instantiate(skillRange_SkillUnderHeroClosely[0]));
			}
			Vector3 pos = targetList[l].transform.position;
			skillRange_SkillUnderHeroClosely[l].transform.position = pos;
			skillRange_SkillUnderHeroClosely[l].gameObject.SetActive(true);
			BattleFieldCamera.getInstance().addTarget(skillRange_SkillUnderHeroClosely[l]);
		}
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Returns the count heroes nearest to the boss by repeatedly taking the minimum and removing
	/// it. If there are no more heroes than count, the full hero list is returned unchanged.
	/// </summary>
	private List<BattleObject> getTarget_SkillUnderHeroClosely()
	{
		List<BattleObject> heroList = GetHeroInBattleObject();
		if (heroList.Count <= data_SkillUnderHeroClosely.count)
		{
			return heroList;
		}
		List<float> distanceList = new List<float>();
		List<BattleObject> targetHeroList = new List<BattleObject>();
		for (int k = 0; k < heroList.Count; k++)
		{
			// Distance uses only x and y, so depth differences are ignored.
			distanceList.Add(Vector2.Distance(new Vector2(base.transform.position.x, base.transform.position.y), new Vector2(heroList[k].transform.position.x, heroList[k].transform.position.y)));
		}
		for (int j = 0; j < data_SkillUnderHeroClosely.count; j++)
		{
			BattleObject target = null;
			// With a strict "<", ties go to the earlier hero. For example, distances [4, 2, 2]
			// with count 2 pick index 1 first, then the remaining 2.
			float d = 99999f;
			int remove = -1;
			for (int i = 0; i < distanceList.Count; i++)
			{
				if (distanceList[i] < d)
				{
					d = distanceList[i];
					target = heroList[i];
					remove = i;
				}
			}
			// Both lists drop the same index so their positions stay aligned for the next pass.
			distanceList.RemoveAt(remove);
			heroList.RemoveAt(remove);
			targetHeroList.Add(target);
		}
		return targetHeroList;
	}

	/// <summary>
	/// Stores only active markers, as three parallel lists of x, y and z coordinates.
	/// </summary>
	public CommonBossData getSave_SkillUnderHeroClosely()
	{
		CommonBossData data = new CommonBossData();
		data.b1 = charging_SkillUnderHeroClosely;
		if (charging_SkillUnderHeroClosely)
		{
			data.fList1 = new List<float>();
			data.fList2 = new List<float>();
			data.fList3 = new List<float>();
			for (int i = 0; i < skillRange_SkillUnderHeroClosely.Count; i++)
			{
				if (skillRange_SkillUnderHeroClosely[i].gameObject.activeSelf)
				{
					data.fList1.Add(skillRange_SkillUnderHeroClosely[i].transform.position.x);
					data.fList2.Add(skillRange_SkillUnderHeroClosely[i].transform.position.y);
					data.fList3.Add(skillRange_SkillUnderHeroClosely[i].transform.position.z);
				}
			}
		}
		return data;
	}

	/// <summary>
	/// Recreates one active marker per saved position, cloning marker 0 when the pool is short, and
	/// sets the strike count to the number restored.
	/// </summary>
	public void loadSave_SkillUnderHeroClosely(CommonBossData data)
	{
		charging_SkillUnderHeroClosely = data.b1;
		if (charging_SkillUnderHeroClosely)
		{
			if (data.fList1 != null)
			{
				for (int i = 0; i < data.fList1.Count; i++)
				{
					Vector3 p = new Vector3(data.fList1[i], data.fList2[i], data.fList3[i]);
					if (skillRange_SkillUnderHeroClosely.Count <= i)
					{
						skillRange_SkillUnderHeroClosely.Add(UnityEngine.Object.Instantiate(skillRange_SkillUnderHeroClosely[0]));
					}
					skillRange_SkillUnderHeroClosely[i].transform.position = p;
					skillRange_SkillUnderHeroClosely[i].gameObject.SetActive(true);
				}
				currentAttackCount_SkillUnderHeroClosely = data.fList1.Count;
			}
			else
			{
				// A charging save without positions restores a charge that will strike nothing.
				currentAttackCount_SkillUnderHeroClosely = 0;
			}
		}
	}

	/// <summary>
	/// Hides every pooled marker, clones included, so none remains visible while the boss is
	/// disabled.
	/// </summary>
	protected void OnDisable_SkillUnderHeroClosely()
	{
		if (skillRange_SkillUnderHeroClosely != null)
		{
			for (int i = 0; i < skillRange_SkillUnderHeroClosely.Count; i++)
			{
				skillRange_SkillUnderHeroClosely[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Same setup as the nearest-hero variant, including overwriting the shared attackStatus
	/// fields.
	/// </summary>
	protected void setup_SkillUnderHeroRandom(CommonBoss_SkillData data)
	{
		data_SkillUnderHeroRandom = data;
		charging_SkillUnderHeroRandom = false;
		skillRange_SkillUnderHeroRandom = new List<Transform>();
		skillRange_SkillUnderHeroRandom.Add(getSkillRange_Circle(data.size, false));
		attackStatus = data.attackStatus;
		attackStatusFactor = data.attackStatusFactor;
	}

	/// <summary>
	/// Same two-call charge-then-strike flow as action_SkillUnderHeroClosely, but the targets are
	/// chosen at random.
	/// </summary>
	protected IEnumerator action_SkillUnderHeroRandom(object data)
	{
		data_SkillUnderHeroRandom = data as CommonBoss_SkillData;
		BattleFieldCamera.getInstance().addTarget(base.transform);
		if (charging_SkillUnderHeroRandom)
		{
			charging_SkillUnderHeroRandom = false;
			List<BattleObject> attackList = new List<BattleObject>();
			for (int i = 0; i < currentAttackCount_SkillUnderHeroRandom; i++)
			{
				if (skillRange_SkillUnderHeroRandom[i].gameObject.activeSelf)
				{
					attackList.AddRange(checkObjectInRange_Circle(skillRange_SkillUnderHeroRandom[i], GetHeroInBattleObject()));
				}
			}
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 0.2f);
			for (int j = 0; j < currentAttackCount_SkillUnderHeroRandom; j++)
			{
				skillRange_SkillUnderHeroRandom[j].gameObject.SetActive(false);
			}
			ReleaseAllAim();
			for (int k = 0; k < currentAttackCount_SkillUnderHeroRandom; k++)
			{
				attackEffectController.playBossAttackCircleEffect(element, skillRange_SkillUnderHeroRandom[k].position);
			}
			yield return new WaitForSeconds(0.5f);
			damageHero(attackList, data_SkillUnderHeroRandom.damage, data_SkillUnderHeroRandom);
			yield return new WaitForSeconds(1f);
			yield break;
		}
		yield return new WaitForSeconds(0.5f);
		charging_SkillUnderHeroRandom = true;
		yield return StartCoroutine(charge());
		yield return new WaitForSeconds(0.5f);
		List<BattleObject> targetList = getTarget_SkillUnderHeroRandom();
		currentAttackCount_SkillUnderHeroRandom = targetList.Count;
		for (int l = 0; l < currentAttackCount_SkillUnderHeroRandom; l++)
		{
			if (skillRange_SkillUnderHeroRandom.Count <= l)
			{
				skillRange_SkillUnderHeroRandom.Add(UnityEngine.Object.Instantiate(skillRange_SkillUnderHeroRandom[0]));
			}
			Vector3 pos = targetList[l].transform.position;
			skillRange_SkillUnderHeroRandom[l].transform.position = pos;
			skillRange_SkillUnderHeroRandom[l].gameObject.SetActive(true);
			BattleFieldCamera.getInstance().addTarget(skillRange_SkillUnderHeroRandom[l]);
		}
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Draws count heroes without replacement, removing each pick so no hero is chosen twice. For
	/// example, 5 heroes with count 2 yield two distinct heroes.
	/// </summary>
	private List<BattleObject> getTarget_SkillUnderHeroRandom()
	{
		List<BattleObject> heroList = GetHeroInBattleObject();
		if (heroList.Count <= data_SkillUnderHeroRandom.count)
		{
			return heroList;
		}
		List<BattleObject> targetHeroList = new List<BattleObject>();
		for (int j = 0; j < data_SkillUnderHeroRandom.count; j++)
		{
			int sel = mBattleScene.getRandomRange(0, heroList.Count);
			targetHeroList.Add(heroList[sel]);
			heroList.RemoveAt(sel);
		}
		return targetHeroList;
	}

	public CommonBossData getSave_SkillUnderHeroRandom()
	{
		CommonBossData data = new CommonBossData();
		data.b1 = charging_SkillUnderHeroRandom;
		if (charging_SkillUnderHeroRandom)
		{
			data.fList1 = new List<float>();
			data.fList2 = new List<float>();
			data.fList3 = new List<float>();
			for (int i = 0; i < skillRange_SkillUnderHeroRandom.Count; i++)
			{
				if (skillRange_SkillUnderHeroRandom[i].gameObject.activeSelf)
				{
					data.fList1.Add(skillRange_SkillUnderHeroRandom[i].transform.position.x);
					data.fList2.Add(skillRange_SkillUnderHeroRandom[i].transform.position.y);
					data.fList3.Add(skillRange_SkillUnderHeroRandom[i].transform.position.z);
				}
			}
		}
		return data;
	}

	/// <summary>
	/// fList1 is read without a null check. getSave_SkillUnderHeroRandom creates the lists whenever
	/// the flag is set, so a charging save carries them.
	/// </summary>
	public void loadSave_SkillUnderHeroRandom(CommonBossData data)
	{
		charging_SkillUnderHeroRandom = data.b1;
		if (charging_SkillUnderHeroRandom)
		{
			for (int i = 0; i < data.fList1.Count; i++)
			{
				Vector3 p = new Vector3(data.fList1[i], data.fList2[i], data.fList3[i]);
				if (skillRange_SkillUnderHeroRandom.Count <= i)
				{
					skillRange_SkillUnderHeroRandom.Add(UnityEngine.Object.Instantiate(skillRange_SkillUnderHeroRandom[0]));
				}
				skillRange_SkillUnderHeroRandom[i].transform.position = p;
				skillRange_SkillUnderHeroRandom[i].gameObject.SetActive(true);
			}
			currentAttackCount_SkillUnderHeroRandom = data.fList1.Count;
		}
		else
		{
			currentAttackCount_SkillUnderHeroRandom = 0;
		}
	}

	protected void OnDisable_SkillUnderHeroRandom()
	{
		if (skillRange_SkillUnderHeroRandom != null)
		{
			for (int i = 0; i < skillRange_SkillUnderHeroRandom.Count; i++)
			{
				skillRange_SkillUnderHeroRandom[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// teleportPos starts at the boss's position; only mode 2 builds the circular range.
	/// </summary>
	protected void setup_Teleport(CommonBoss_TeleportData data)
	{
		data_Teleport = data;
		teleportPos = base.transform.position;
		if (data.param1 == 2f)
		{
			skillRange = getSkillRange_Circle(data.size);
		}
	}

	/// <summary>
	/// Behaviour depends on param1. In mode 0 the boss moves next to a target, in mode 1 the target
	/// moves next to the boss, and in mode 3 grouped monsters are pulled to the boss. Mode 4 swaps
	/// places with a monster, and mode 2 marks a circle and, when resolved, moves every hero inside
	/// it next to the boss.
	/// </summary>
	protected IEnumerator action_Teleport(object data)
	{
		data_Teleport = data as CommonBoss_TeleportData;
		if (data_Teleport.param1 != 2f)
		{
			// Outside mode 2 the turn is skipped while skillRange exists and is shown.
			if (skillRange != null && skillRange.gameObject.activeSelf)
			{
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
			if (data_Teleport.param1 != 3f)
			{
				BattleObject exchangeTarget = new BattleObject();
				// Mode 4 searches among monsters; the other modes search the default target pool.
				exchangeTarget = ((data_Teleport.param1 != 4f) ? getSearchTarget(data_Teleport.action1) : getSearchTarget(data_Teleport.action1, GetMonsterInBattleObject()));
				if (exchangeTarget == null)
				{
					yield break;
				}
				if (data_Teleport.param1 == 0f)
				{
					teleportPos = _GetRandomTeleportPos(exchangeTarget, this);
				}
				else if (data_Teleport.param1 == 1f)
				{
					teleportPos = _GetRandomTeleportPos(this, exchangeTarget);
				}
				yield return StartCoroutine(charge());
				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, exchangeTarget.transform) + 0.5f);
				if (data_Teleport.param1 == 0f)
				{
					yield return StartCoroutine(teleport(teleportPos));
				}
				else if (data_Teleport.param1 == 1f)
				{
					yield return StartCoroutine((exchangeTarget as Coins).teleport(teleportPos));
				}
				else if (data_Teleport.param1 == 4f)
				{
					// The target's position is captured first and the target is sent to the boss's
					// current spot before the boss moves, which completes the swap.
					teleportPos = exchangeTarget.transform.position;
					StartCoroutine((exchangeTarget as Coins).teleport(base.transform.position));
					yield return StartCoroutine(teleport(teleportPos));
				}
			}
			else
			{
				List<BattleObject> targetList = new List<BattleObject>();
				List<Monster> monsterList = TempSceneController.GetInstance().monstersList;
				for (int i = 0; i < monsterList.Count; i++)
				{
					// A monster qualifies only if it is alive, is not this boss, and its
					// "TeleportToBoss" parameter parses to a JSON list containing this skill's
					// group.
					if (monsterList[i] == null || monsterList[i] == this || monsterList[i].isDie() || monsterList[i].paramData == null || !monsterList[i].paramData.ContainsKey("TeleportToBoss") || !Parser.JsonParse<List<object>>(monsterList[i].paramData["TeleportToBoss"]).Contains(data_Teleport.group))
					{
						continue;
					}
					targetList.Add(monsterList[i]);
				}
				if (targetList.Count == 0)
				{
					yield break;
				}
				yield return StartCoroutine(charge());
				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList));
				yield return new WaitForSeconds(1.5f);
				foreach (BattleObject target in targetList)
				{
					teleportPos = _GetRandomTeleportPos(this, target);
					// These teleports are not awaited, so all summoned monsters move together
					// during the 1 s wait.
					StartCoroutine((target as Coins).teleport(teleportPos));
				}
				yield return new WaitForSeconds(1f);
			}
		}
		else
		{
			List<BattleObject> targetList2 = new List<BattleObject>();
			if (!charging_Teleport)
			{
				BattleObject exchangeTarget = getSearchTarget(data_Teleport.action1);
				if (exchangeTarget == null)
				{
					yield break;
				}
				charging_Teleport = true;
				yield return StartCoroutine(charge());
				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, exchangeTarget.transform));
				yield return new WaitForSeconds(1.5f);
				// The circle is centred on the target's x and y, with z set to −1.
				skillRange.transform.position = new Vector3(exchangeTarget.transform.position.x, exchangeTarget.transform.position.y, -1f);
				showSkillRange(skillRange, charging_Teleport);
				ResetRemainSkillCD();
				// With no rounds remaining, the pull resolves in this same call and the charging
				// flag is cleared.
				if ((int)mRemainRound < 1)
				{
					charging_Teleport = false;
					yield return new WaitForSeconds(0.5f);
					targetList2 = checkObjectInRange_Circle(skillRange, GetHeroInBattleObject());
					yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList2) + 1f);
					ReleaseAllAim();
					showSkillRange(skillRange, false);
					foreach (BattleObject target2 in targetList2)
					{
						teleportPos = _GetRandomTeleportPos(this, target2);
						// Here each teleport is awaited in turn, whereas the charged branch below
						// starts them all at once.
						yield return StartCoroutine((target2 as Coins).teleport(teleportPos));
					}
				}
			}
			else
			{
				// Resolves a circle marked on an earlier call, reading heroes inside it now and
				// hiding it, since the flag is now false.
				charging_Teleport = false;
				targetList2 = checkObjectInRange_Circle(skillRange, GetHeroInBattleObject());
				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList2) + 1f);
				ReleaseAllAim();
				showSkillRange(skillRange, charging_Teleport);
				foreach (BattleObject target3 in targetList2)
				{
					teleportPos = _GetRandomTeleportPos(this, target3);
					StartCoroutine((target3 as Coins).teleport(teleportPos));
				}
				yield return new WaitForSeconds(1f);
			}
		}
		yield return new WaitForSeconds(0.5f);
	}
}
