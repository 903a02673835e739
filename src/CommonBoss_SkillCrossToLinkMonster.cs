/*
 * Runs six boss skills: a four-arm cross, a position swap that may first revive dead
 * Fairy_ProtectBoss monsters, a fan, a straight line, a full-screen blast, and beams to other
 * monsters. Each skill has a setup_ method that stores its skill data (and, for aimed skills,
 * builds range indicators) and an action_ coroutine. Cross, Fan, Line and the swap's follow-up
 * work in two phases. One call aims, shows the indicator and sets a charging flag; a later call
 * hits whoever stands inside, or the hit comes at once when mRemainRound is below 1.
 * getSave_/loadSave_ pairs carry the flags and angles through CommonBossData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CommonBoss : Monster
{
	/// <summary>
	/// Builds the four hidden rectangle indicators that form the cross. They are appended to
	/// skillRangeList, so calling this twice leaves eight, and action_SkillCross would then space
	/// them 45 degrees apart.
	/// </summary>
	protected void setup_SkillCross(CommonBoss.CommonBoss_SkillData data)
	{
		this.data_SkillCross = data;
		for (int i = 0; i < 4; i++)
		{
			Transform skillRange_Rect = this.getSkillRange_Rect(this.data_SkillCross.size, this.data_SkillCross.rangeAngle, true);
			skillRange_Rect.gameObject.SetActive(false);
			this.skillRangeList.Add(skillRange_Rect);
		}
		// disExtra is added to the distance to the target, so each arm reaches 3 units past it.
		this.disExtra = 3f;
	}

	/// <summary>
	/// Two-phase cast. When not charging, it aims at a searched target, lays out four arms, and
	/// either ends charged or, when mRemainRound is below 1, strikes in the same call. When already
	/// charging, it strikes with the layout left by the earlier call or restored by
	/// loadSave_SkillCross.
	/// </summary>
	protected IEnumerator action_SkillCross(object data)
	{
		this.data_SkillCross = (data as CommonBoss.CommonBoss_SkillData);
		yield return new WaitForSeconds(0.5f);
		List<BattleObject> attackList = new List<BattleObject>();
		if (!this.charging_HunterSkill)
		{
			BattleObject searchTarget = this.getSearchTarget(this.data_SkillCross.action1, null);
			// With no target the skill ends without aiming, leaving charging_HunterSkill false so
			// the next call tries again.
			if (searchTarget == null)
			{
				yield break;
			}
			Transform target = searchTarget.transform;
			Vector2 dir = (target.position - base.transform.position).normalized;
			// Atan2 gives the direction in radians, 57.29578 converts it to degrees, and
			// subtracting 90 makes a Z rotation of theAngle turn the indicator's local +Y toward
			// the target. Example: a target straight right, (1,0), gives 0 − 90 = −90, wrapped to
			// 270 below; a target straight up, (0,1), gives 0.
			this.theAngle = Mathf.Atan2(dir.y, dir.x) * 57.29578f - 90f;
			if (this.theAngle > 360f)
			{
				this.theAngle -= 360f;
			}
			else if (this.theAngle < 0f)
			{
				this.theAngle += 360f;
			}
			// Waits as long as the camera's skill focus takes, then for the charge coroutine,
			// before laying out the arms.
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, target));
			yield return base.StartCoroutine(this.charge());
			for (int i = 0; i < this.skillRangeList.Count; i++)
			{
				// Arm length depends only on the target. Example: a target 5 units away gives 5 +
				// 3 = 8.
				float dis = Vector2.Distance(base.transform.position, target.position) + this.disExtra;
				this.getSkillRange(this.skillRangeList[i], dis, true, this.data_SkillCross.rangeAngle);
				// 360 / Count is integer division, so with four arms the offsets are 0, 90, 180
				// and 270. Example: theAngle 270 gives 270, 360, 450→90 and 540→180. 360 stays as
				// it is because only values above 360 wrap.
				float angle = this.theAngle + (float)(360 / this.skillRangeList.Count * i);
				if (angle > 360f)
				{
					angle -= 360f;
				}
				else if (angle < 0f)
				{
					angle += 360f;
				}
				this.skillRangeList[i].rotation = Quaternion.Euler(0f, 0f, angle);
				this.showSkillRange(this.skillRangeList[i], true);
			}
			// The cooldown resets when the arms appear, before any damage.
			base.ResetRemainSkillCD();
			this.charging_HunterSkill = true;
			// With no rounds left to wait, the strike follows after half a second instead of on a
			// later call.
			if (this.mRemainRound < 1)
			{
				this.charging_HunterSkill = false;
				yield return new WaitForSeconds(0.5f);
				attackList = this.CheckObjectInRange_SkillCross();
				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1f);
				// ReleaseAllAim runs and the arms hide before damageHero applies damage to the
				// gathered list.
				this.ReleaseAllAim();
				foreach (Transform hitBox in this.skillRangeList)
				{
					this.showSkillRange(hitBox, false);
				}
				this.damageHero(attackList, this.data_SkillCross.damage, this.data_SkillCross);
			}
		}
		else
		{
			// Second phase: clears the flag first, then hits with the arms exactly as the first
			// phase or a loaded save left them.
			this.charging_HunterSkill = false;
			attackList = this.CheckObjectInRange_SkillCross();
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1f);
			this.ReleaseAllAim();
			foreach (Transform hitBox2 in this.skillRangeList)
			{
				this.showSkillRange(hitBox2, false);
			}
			this.damageHero(attackList, this.data_SkillCross.damage, this.data_SkillCross);
		}
		yield return new WaitForSeconds(0.5f);
		yield break;
	}

	/// <summary>
	/// Concatenates each arm's rectangle hits over all heroes, using each arm's current world Z
	/// angle. A hero where arms overlap, such as close to the boss, is listed once per arm it lies
	/// in.
	/// </summary>
	private List<BattleObject> CheckObjectInRange_SkillCross()
	{
		List<BattleObject> list = new List<BattleObject>();
		foreach (Transform trans in this.skillRangeList)
		{
			List<BattleObject> list2 = this.CheckObjectInRange_Rectangle(trans, base.GetHeroInBattleObject(), trans.transform.eulerAngles.z, this.data_SkillCross.rangeAngle, false);
			list.AddRange(list2);
		}
		return list;
	}

	/// <summary>
	/// Saves the charging flag, the first arm's local Y scale as the one shared length, and every
	/// arm's world Z angle in list order. Needs skillRangeList to hold at least one arm, as it does
	/// after setup_SkillCross.
	/// </summary>
	public CommonBossData getSave_SkillCross()
	{
		CommonBossData commonBossData = new CommonBossData
		{
			b1 = this.charging_HunterSkill,
			fList1 = new List<float>
			{
				this.skillRangeList[0].localScale.y
			},
			fList2 = new List<float>()
		};
		for (int i = 0; i < this.skillRangeList.Count; i++)
		{
			commonBossData.fList2.Add(this.skillRangeList[i].eulerAngles.z);
		}
		return commonBossData;
	}

	/// <summary>
	/// Only a charged save redraws the arms. fList2 must hold an angle for each arm in
	/// skillRangeList, and data_SkillCross must already be set by setup_SkillCross. An uncharged
	/// save leaves the arms as they are.
	/// </summary>
	public void loadSave_SkillCross(CommonBossData data)
	{
		this.charging_HunterSkill = data.b1;
		if (this.charging_HunterSkill)
		{
			for (int i = 0; i < this.skillRangeList.Count; i++)
			{
				float dis = data.fList1[0];
				this.getSkillRange(this.skillRangeList[i], dis, true, this.data_SkillCross.rangeAngle);
				this.skillRangeList[i].rotation = Quaternion.Euler(0f, 0f, data.fList2[i]);
				this.showSkillRange(this.skillRangeList[i], true);
			}
		}
	}

	/// <summary>
	/// The numeric action2 code picks the indicator shape: 2 or 3 a circle, 4 or 5 a fan, 6 or 7 a
	/// rectangle. Any other code leaves skillRange unchanged. param1 becomes the revive threshold
	/// read by action_SkillExchange, and damageDeduction starts at 1, which getSave_SkillExchange
	/// stores.
	/// </summary>
	protected void setup_SkillExchange(CommonBoss.CommonBoss_SkillData data)
	{
		this.data_SkillExchange = data;
		if (data.action2 == 2 || data.action2 == 3)
		{
			this.skillRange = this.getSkillRange_Circle(data.size, true);
		}
		if (data.action2 == 4 || data.action2 == 5)
		{
			this.skillRange = this.getSkillRange_Fan(data.size, data.rangeAngle, true);
		}
		if (data.action2 == 6 || data.action2 == 7)
		{
			this.skillRange = this.getSkillRange_Rect(data.size, data.rangeAngle, true);
		}
		this.isHunterBoss = true;
		this.reviveParam = data.param1;
		this.charging_SkillExchange = false;
		this.theAngle = 0f;
		this.damageDeduction = 1f;
	}

	/// <summary>
	/// Order of steps: an optional revive, then either the follow-up strike (when charged from an
	/// earlier call) or the swap followed by the follow-up aim. When mRemainRound is below 1, a
	/// second follow-up runs so the strike lands in the same call.
	/// </summary>
	protected IEnumerator action_SkillExchange()
	{
		yield return new WaitForSeconds(0.5f);
		// Counts the Fairy_ProtectBoss monsters, gathering the dead ones for revival.
		List<Monster> monsterList = this.mBattleScene.monstersList;
		List<Monster> reviveList = new List<Monster>();
		int aliveCount = 0;
		for (int i = 0; i < monsterList.Count; i++)
		{
			if (monsterList[i] is Fairy_ProtectBoss)
			{
				if (monsterList[i].isDie())
				{
					reviveList.Add(monsterList[i]);
				}
				else
				{
					aliveCount++;
				}
			}
		}
		// Revival happens when the living count is at or below reviveParam. Example: reviveParam 1
		// with three such monsters, two of them dead, gives 1 ≤ 1, so both dead ones revive at
		// their StayPosition. If the count qualifies but none is dead, the sound and effect still
		// play and nobody is revived.
		if ((float)aliveCount <= this.reviveParam)
		{
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/MagicCircle/red_moon_show", 0f, false);
			this.attackEffectController.playEffectByPath("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttackRevive", base.transform.position, 2f, null, 0f);
			yield return new WaitForSeconds(1f);
			for (int i = 0; i < reviveList.Count; i++)
			{
				reviveList[i].Revive(0);
				reviveList[i].transform.position = reviveList[i].StayPosition;
				BattleFieldCamera.getInstance().addTarget(reviveList[i]);
			}
			yield return new WaitForSeconds(2f);
		}
		// A charged follow-up resolves here; the swap itself happens only when not charging.
		if (this.charging_SkillExchange)
		{
			yield return base.StartCoroutine(this.afterExchangeAction(this.data_SkillExchange.action2));
		}
		else if (!this.charging_SkillExchange)
		{
			BattleObject exchangeTarget = this.getSearchTarget(this.data_SkillExchange.action1, null);
			// With no target the skill ends without resetting the cooldown or swapping.
			if (exchangeTarget == null)
			{
				yield break;
			}
			base.ResetRemainSkillCD();
			this.attackEffectController.playChargeEffect(this.element, new Vector3(0f, 0f, 0f), base.transform);
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, exchangeTarget.transform) + 1f);
			// The boss's teleport is started without waiting, while the target's is awaited, so
			// both moves run together and the coroutine resumes when the target's finishes. The
			// cast requires the searched target to be a Coins.
			base.StartCoroutine(base.teleport(exchangeTarget.transform.position, false));
			yield return base.StartCoroutine((exchangeTarget as Coins).teleport(base.transform.position, false));
			this.attackEffectController.playBossAttackEffect(this.element, Vector3.zero, exchangeTarget.transform);
			this.damageHero(exchangeTarget, this.data_SkillExchange.damage, this.data_SkillExchange);
			yield return new WaitForSeconds(0.5f);
			// This first follow-up runs with charging false. For shape codes it aims, shows the
			// indicator and sets charging_SkillExchange; the normal-attack code attacks at once
			// instead.
			yield return base.StartCoroutine(this.afterExchangeAction(this.data_SkillExchange.action2));
			// With no rounds left, a second call finds the flag set and strikes immediately.
			if (this.mRemainRound < 1)
			{
				yield return base.StartCoroutine(this.afterExchangeAction(this.data_SkillExchange.action2));
			}
		}
		yield return new WaitForSeconds(1.5f);
		yield break;
	}

	/// <summary>
	/// Runs the post-swap action named by action2. For shape codes it alternates on
	/// charging_SkillExchange. An uncharged call only aims and shows the indicator. A charged call
	/// damages heroes inside it, adds the status for the STATUS variants, then hides it. The
	/// normal-attack code never changes the flag.
	/// </summary>
	public IEnumerator afterExchangeAction(int action2)
	{
		BattleFieldCamera.getInstance().addTarget(base.transform);
		List<BattleObject> allkList = base.GetHeroInBattleObject();
		List<BattleObject> exchangeAttackList = new List<BattleObject>();
		bool addStatus = false;
		// The status is built up front from the skill data but applied only when a STATUS case
		// sets addStatus.
		SuperSkillStatus skillStatus = new SuperSkillStatus((SuperSkillStatusType)this.data_SkillExchange.attackStatus, this.data_SkillExchange.attackStatusRemain, 0.1f, this.element, 0.1f, string.Empty, 0f, 0f, 0, 0, 0, 0);
		bool isNormalAttack = false;
		// getExchangeTarget also aims skillRange and may update theAngle. Every case below
		// recomputes the list, so its value is kept only when action2 matches no case, and then it
		// is empty.
		exchangeAttackList = this.getExchangeTarget(action2);
		switch ((CommonBoss.exchangeActionType)action2)
		{
		case CommonBoss.exchangeActionType.NORMAL_ATTACK:
			// Normal attack: shows the coin's can-attack display and starts ProgressMonsterAttack
			// without waiting. After 0.2 s it takes whatever attackHerosList holds at that moment
			// as the hit list.
			this.coin.displayController.DisplayCanAttack();
			yield return new WaitForSeconds(0.2f);
			base.StartCoroutine(this.ProgressMonsterAttack(true));
			yield return new WaitForSeconds(0.2f);
			exchangeAttackList = this.attackHerosList;
			isNormalAttack = true;
			break;
		case CommonBoss.exchangeActionType.CIRCLE_DAMAGE:
			exchangeAttackList = this.checkObjectInRange_Circle(this.skillRange, allkList);
			break;
		case CommonBoss.exchangeActionType.CIRCLE_DAMAGE_STATUS:
			exchangeAttackList = this.checkObjectInRange_Circle(this.skillRange, allkList);
			addStatus = true;
			break;
		case CommonBoss.exchangeActionType.FAN_DAMGAE:
		{
			// Aims at getSearchTarget(11), so this path expects that search to return a target.
			// While charging, theAngle is kept from the aiming call so the strike lands where the
			// indicator was shown; only the uncharged call re-aims.
			BattleObject closeTarget = this.getSearchTarget(11, null);
			Vector2 setTo = (closeTarget.transform.position - base.transform.position).normalized;
			if (!this.charging_SkillExchange)
			{
				this.theAngle = Mathf.Atan2(setTo.y, setTo.x) * 57.29578f - 90f;
			}
			if (this.theAngle > 360f)
			{
				this.theAngle -= 360f;
			}
			else if (this.theAngle < 0f)
			{
				this.theAngle += 360f;
			}
			this.skillRange.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.theAngle));
			exchangeAttackList = this.CheckObjectInRange_Fan(this.skillRange, allkList, this.theAngle, this.data_SkillExchange.rangeAngle);
			break;
		}
		case CommonBoss.exchangeActionType.FAN_DAMGAE_STATUS:
		{
			BattleObject closeTarget = this.getSearchTarget(11, null);
			Vector2 setTo = (closeTarget.transform.position - base.transform.position).normalized;
			if (!this.charging_SkillExchange)
			{
				this.theAngle = Mathf.Atan2(setTo.y, setTo.x) * 57.29578f - 90f;
			}
			if (this.theAngle > 360f)
			{
				this.theAngle -= 360f;
			}
			else if (this.theAngle < 0f)
			{
				this.theAngle += 360f;
			}
			this.skillRange.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.theAngle));
			exchangeAttackList = this.CheckObjectInRange_Fan(this.skillRange, allkList, this.theAngle, this.data_SkillExchange.rangeAngle);
			addStatus = true;
			break;
		}
		case CommonBoss.exchangeActionType.RECT_DAMAGE:
		{
			// Same aiming as the fan cases, but hits are taken from a rectangle at theAngle.
			BattleObject closeTarget = this.getSearchTarget(11, null);
			Vector2 setTo = (closeTarget.transform.position - base.transform.position).normalized;
			if (!this.charging_SkillExchange)
			{
				this.theAngle = Mathf.Atan2(setTo.y, setTo.x) * 57.29578f - 90f;
			}
			if (this.theAngle > 360f)
			{
				this.theAngle -= 360f;
			}
			else if (this.theAngle < 0f)
			{
				this.theAngle += 360f;
			}
			this.skillRange.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.theAngle));
			exchangeAttackList = this.CheckObjectInRange_Rectangle(this.skillRange, allkList, this.theAngle, this.data_SkillExchange.rangeAngle, false);
			break;
		}
		case CommonBoss.exchangeActionType.RECT_DAMAGE_STATUS:
		{
			BattleObject closeTarget = this.getSearchTarget(11, null);
			Vector2 setTo = (closeTarget.transform.position - base.transform.position).normalized;
			if (!this.charging_SkillExchange)
			{
				this.theAngle = Mathf.Atan2(setTo.y, setTo.x) * 57.29578f - 90f;
			}
			if (this.theAngle > 360f)
			{
				this.theAngle -= 360f;
			}
			else if (this.theAngle < 0f)
			{
				this.theAngle += 360f;
			}
			this.skillRange.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.theAngle));
			exchangeAttackList = this.CheckObjectInRange_Rectangle(this.skillRange, allkList, this.theAngle, this.data_SkillExchange.rangeAngle, false);
			addStatus = true;
			break;
		}
		}
		// Runs for every case after the hit lists are taken. It centres the indicator on the boss
		// locally, with its Z set to the negated world Z of coin.
		this.skillRange.localPosition = new Vector3(0f, 0f, this.coin.transform.position.z * -1f);
		// The wait covers the camera's focus on the hit list plus 0.2 s.
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, exchangeAttackList) + 0.2f);
		if (isNormalAttack)
		{
			this.coin.displayController.HideCanAttack();
		}
		else
		{
			// Uncharged call: only sets the flag, with no damage this call.
			if (!this.charging_SkillExchange)
			{
				this.charging_SkillExchange = true;
			}
			else
			{
				// Charged call: strikes, then clears the flag so the next call aims anew.
				this.ReleaseAllAim();
				this.attackEffectController.playBossAttackCircleEffect_L(this.element, Vector3.zero, base.transform);
				this.damageHero(exchangeAttackList, this.data_SkillExchange.damage, this.data_SkillExchange);
				if (addStatus)
				{
					foreach (BattleObject hero in exchangeAttackList)
					{
						// The status goes only to entries of type HERO, since they are cast to
						// Heros.
						if (hero.battleObjectType == BattleObject.BattleObjectType.HERO)
						{
							(hero as Heros).AddStatus(this.coin, (CoinsStatus.status)this.data_SkillExchange.attackStatus, skillStatus, this.element, false);
						}
					}
				}
				this.charging_SkillExchange = false;
			}
			// Shows the indicator after aiming and hides it after striking.
			this.showSkillRange(this.skillRange, this.charging_SkillExchange);
		}
		yield break;
	}

	public CommonBoss.CommonBoss_SkillData getData_SkillExchange()
	{
		return this.data_SkillExchange;
	}

	/// <summary>
	/// Returns the heroes inside skillRange for the shape code. For the fan and rectangle codes it
	/// first aims at getSearchTarget(11) when not charging. Other codes, including normal attack,
	/// give an empty list. It writes theAngle and skillRange.rotation as a side effect.
	/// </summary>
	public List<BattleObject> getExchangeTarget(int action2)
	{
		List<BattleObject> list = new List<BattleObject>();
		List<BattleObject> heroInBattleObject = base.GetHeroInBattleObject();
		switch ((CommonBoss.exchangeActionType)action2)
		{
		case CommonBoss.exchangeActionType.CIRCLE_DAMAGE:
		case CommonBoss.exchangeActionType.CIRCLE_DAMAGE_STATUS:
			list = this.checkObjectInRange_Circle(this.skillRange, heroInBattleObject);
			break;
		case CommonBoss.exchangeActionType.FAN_DAMGAE:
		case CommonBoss.exchangeActionType.FAN_DAMGAE_STATUS:
		{
			BattleObject searchTarget = this.getSearchTarget(11, null);
			Vector2 vector = (searchTarget.transform.position - base.transform.position).normalized;
			if (!this.charging_SkillExchange)
			{
				this.theAngle = Mathf.Atan2(vector.y, vector.x) * 57.29578f - 90f;
			}
			if (this.theAngle > 360f)
			{
				this.theAngle -= 360f;
			}
			else if (this.theAngle < 0f)
			{
				this.theAngle += 360f;
			}
			this.skillRange.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.theAngle));
			list = this.CheckObjectInRange_Fan(this.skillRange, heroInBattleObject, this.theAngle, this.data_SkillExchange.rangeAngle);
			break;
		}
		case CommonBoss.exchangeActionType.RECT_DAMAGE:
		case CommonBoss.exchangeActionType.RECT_DAMAGE_STATUS:
		{
			BattleObject searchTarget = this.getSearchTarget(11, null);
			Vector2 vector = (searchTarget.transform.position - base.transform.position).normalized;
			if (!this.charging_SkillExchange)
			{
				this.theAngle = Mathf.Atan2(vector.y, vector.x) * 57.29578f - 90f;
			}
			if (this.theAngle > 360f)
			{
				this.theAngle -= 360f;
			}
			else if (this.theAngle < 0f)
			{
				this.theAngle += 360f;
			}
			this.skillRange.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.theAngle));
			list = this.CheckObjectInRange_Rectangle(this.skillRange, heroInBattleObject, this.theAngle, this.data_SkillExchange.rangeAngle, false);
			break;
		}
		}
		return list;
	}

	/// <summary>
	/// fList1 holds theAngle then damageDeduction; loadSave_SkillExchange reads them back by those
	/// indexes.
	/// </summary>
	public CommonBossData getSave_SkillExchange()
	{
		return new CommonBossData
		{
			b1 = this.charging_SkillExchange,
			fList1 = new List<float>
			{
				this.theAngle,
				this.damageDeduction
			}
		};
	}

	/// <summary>
	/// Restores the flag, the aim and damageDeduction, and shows or hides skillRange to match.
	/// skillRange must already exist from setup_SkillExchange.
	/// </summary>
	public void loadSave_SkillExchange(CommonBossData data)
	{
		this.charging_SkillExchange = data.b1;
		this.theAngle = data.fList1[0];
		this.damageDeduction = data.fList1[1];
		this.skillRange.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.theAngle));
		this.showSkillRange(this.skillRange, this.charging_SkillExchange);
	}

	/// <summary>
	/// Fan, Line and SkillExchange all assign skillRange and theAngle, so whichever setup_ runs
	/// last owns the indicator those fields hold.
	/// </summary>
	protected void setup_SkillFan(CommonBoss.CommonBoss_SkillData data)
	{
		this.data_SkillFan = data;
		this.charging_SkillFan = false;
		this.skillRange = this.getSkillRange_Fan(data.size, data.rangeAngle, true);
		this.rangeAngle = data.rangeAngle;
		this.theAngle = 0f;
	}

	/// <summary>
	/// Same two-phase flow as the cross, with one fan indicator. The aim is taken after the camera
	/// wait and a further 1.5 s, from where the target is at that moment.
	/// </summary>
	protected IEnumerator action_SkillFan(object data)
	{
		this.data_SkillFan = (data as CommonBoss.CommonBoss_SkillData);
		yield return new WaitForSeconds(0.5f);
		List<BattleObject> attackList = new List<BattleObject>();
		if (!this.charging_SkillFan)
		{
			BattleObject SearchTarget = this.getSearchTarget(this.data_SkillFan.action1, null);
			if (SearchTarget == null)
			{
				yield break;
			}
			this.attackEffectController.playChargeEffect(this.element, new Vector3(0f, 0f, 0f), base.transform);
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, SearchTarget.transform));
			yield return new WaitForSeconds(1.5f);
			Transform target = SearchTarget.transform;
			Vector2 dir = (target.position - base.transform.position).normalized;
			this.theAngle = Mathf.Atan2(dir.y, dir.x) * 57.29578f - 90f;
			if (this.theAngle > 360f)
			{
				this.theAngle -= 360f;
			}
			else if (this.theAngle < 0f)
			{
				this.theAngle += 360f;
			}
			this.skillRange.rotation = Quaternion.Euler(0f, 0f, this.theAngle);
			this.charging_SkillFan = true;
			this.showSkillRange(this.skillRange, this.charging_SkillFan);
			base.ResetRemainSkillCD();
			// With rounds remaining, it stops charged with the fan shown, and the next call
			// strikes.
			if (this.mRemainRound >= 1)
			{
				yield break;
			}
			this.charging_SkillFan = false;
			yield return new WaitForSeconds(0.5f);
			// Strike: hits are gathered after a 0.5 s wait, using the aim fixed above.
			attackList = this.CheckObjectInRange_Fan(this.skillRange, base.GetHeroInBattleObject(), this.theAngle, this.data_SkillFan.rangeAngle);
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1f);
			this.ReleaseAllAim();
			this.showSkillRange(this.skillRange, false);
			Quaternion quater = Quaternion.Euler(0f, 0f, this.theAngle);
			this.attackEffectController.PlayEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Fan/skillFireFan5_L", 3f, base.transform.position, quater);
			this.damageHero(attackList, this.data_SkillFan.damage, this.data_SkillFan);
		}
		else
		{
			// Charged call: strikes with the stored theAngle without re-aiming at any target.
			this.charging_SkillFan = false;
			attackList = this.CheckObjectInRange_Fan(this.skillRange, base.GetHeroInBattleObject(), this.theAngle, this.data_SkillFan.rangeAngle);
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1f);
			this.ReleaseAllAim();
			this.showSkillRange(this.skillRange, false);
			Quaternion quater = Quaternion.Euler(0f, 0f, this.theAngle);
			this.attackEffectController.PlayEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Fan/skillFireFan5_L", 3f, base.transform.position, quater);
			this.damageHero(attackList, this.data_SkillFan.damage, this.data_SkillFan);
		}
		yield break;
	}

	/// <summary>
	/// Saves only the flag and the aim; the fan's size comes back from setup_SkillFan.
	/// </summary>
	public CommonBossData getSave_SkillFan()
	{
		return new CommonBossData
		{
			b1 = this.charging_SkillFan,
			fList1 = new List<float>
			{
				this.theAngle
			}
		};
	}

	/// <summary>
	/// Shows or hides the fan by toggling its GameObject to match the saved flag.
	/// </summary>
	public void loadSave_SkillFan(CommonBossData data)
	{
		this.charging_SkillFan = data.b1;
		this.theAngle = data.fList1[0];
		this.skillRange.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.theAngle));
		this.skillRange.gameObject.SetActive(this.charging_SkillFan);
	}

	protected void setup_SkillFullscreen(CommonBoss.CommonBoss_SkillData data)
	{
		this.data_SkillFullscreen = data;
		this.attackStatus = data.attackStatus;
		this.attackStatusFactor = data.attackStatusFactor;
	}

	/// <summary>
	/// No aiming or charging. Each call hits every hero, plus every monster when fixMonsterHp is
	/// zero or more, after the camera focus and a one-second pause.
	/// </summary>
	protected IEnumerator action_SkillFullscreen(object data)
	{
		this.data_SkillFullscreen = (data as CommonBoss.CommonBoss_SkillData);
		yield return new WaitForSeconds(0.5f);
		this.attackEffectController.playChargeEffect(this.element, new Vector3(0f, 0f, 0f), base.transform);
		List<BattleObject> attackList = this.getTarget_SkillFullscreen();
		// The monsters are appended after the heroes, so damageHero receives both in one list.
		if (this.data_SkillFullscreen.fixMonsterHp >= 0f)
		{
			attackList.AddRange(this.getMonster_SkillFullscreen());
		}
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1f);
		this.attackEffectController.playBossFullScreenEffect(this.element);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/bugDragon/Bug_dragon_attack", 0f, false);
		this.damageHero(attackList, this.data_SkillFullscreen.damage, this.data_SkillFullscreen);
		yield return new WaitForSeconds(1f);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_bullet_hurt", 0f, false);
		yield return new WaitForSeconds(1f);
		yield break;
	}

	private List<BattleObject> getTarget_SkillFullscreen()
	{
		List<BattleObject> heroInBattleObject = base.GetHeroInBattleObject();
		return heroInBattleObject;
	}

	private List<BattleObject> getMonster_SkillFullscreen()
	{
		List<BattleObject> monsterInBattleObject = base.GetMonsterInBattleObject();
		return monsterInBattleObject;
	}

	/// <summary>
	/// Builds a rectangle of data.size. Like setup_SkillFan it replaces skillRange and resets
	/// theAngle. It also stores rangeAngle, which action_SkillLine reads for every range check.
	/// </summary>
	protected void setup_SkillLine(CommonBoss.CommonBoss_SkillData data)
	{
		this.data_SkillLine = data;
		this.charging_SkillLine = false;
		this.skillRange = this.getSkillRange_Rect(data.size, data.rangeAngle, true);
		this.rangeAngle = data.rangeAngle;
		this.theAngle = 0f;
	}

	/// <summary>
	/// Same two-phase flow as action_SkillFan, with a rectangle. The rectangle is resized to
	/// data_SkillLine.size each time it is aimed.
	/// </summary>
	protected IEnumerator action_SkillLine(object data)
	{
		this.data_SkillLine = (data as CommonBoss.CommonBoss_SkillData);
		yield return new WaitForSeconds(0.5f);
		List<BattleObject> attackList = new List<BattleObject>();
		if (!this.charging_SkillLine)
		{
			BattleObject SearchTarget = this.getSearchTarget(this.data_SkillLine.action1, null);
			if (SearchTarget == null)
			{
				yield break;
			}
			this.attackEffectController.playChargeEffect(this.element, new Vector3(0f, 0f, 0f), base.transform);
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, SearchTarget.transform));
			yield return new WaitForSeconds(1.5f);
			Transform target = SearchTarget.transform;
			this.getSkillRange(this.skillRange, this.data_SkillLine.size, true, this.rangeAngle);
			Vector2 dir = (target.position - base.transform.position).normalized;
			this.theAngle = Mathf.Atan2(dir.y, dir.x) * 57.29578f - 90f;
			if (this.theAngle > 360f)
			{
				this.theAngle -= 360f;
			}
			else if (this.theAngle < 0f)
			{
				this.theAngle += 360f;
			}
			this.skillRange.rotation = Quaternion.Euler(0f, 0f, this.theAngle);
			this.charging_SkillLine = true;
			this.showSkillRange(this.skillRange, this.charging_SkillLine);
			base.ResetRemainSkillCD();
			if (this.mRemainRound >= 1)
			{
				yield break;
			}
			this.charging_SkillLine = false;
			yield return new WaitForSeconds(0.5f);
			attackList = this.CheckObjectInRange_Rectangle(this.skillRange, base.GetHeroInBattleObject(), this.theAngle, this.rangeAngle, false);
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1f);
			this.ReleaseAllAim();
			this.showSkillRange(this.skillRange, false);
			Quaternion quater = Quaternion.Euler(0f, 0f, this.theAngle);
			this.attackEffectController.PlayEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Straight/skillFireStraight_L", 3f, base.transform.position, quater);
			this.damageHero(attackList, this.data_SkillLine.damage, this.data_SkillLine);
		}
		else
		{
			// Charged call: strikes along the stored theAngle.
			this.charging_SkillLine = false;
			attackList = this.CheckObjectInRange_Rectangle(this.skillRange, base.GetHeroInBattleObject(), this.theAngle, this.rangeAngle, false);
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1f);
			this.ReleaseAllAim();
			this.showSkillRange(this.skillRange, false);
			Quaternion quater = Quaternion.Euler(0f, 0f, this.theAngle);
			this.attackEffectController.PlayEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Straight/skillFireStraight_L", 3f, base.transform.position, quater);
			this.damageHero(attackList, this.data_SkillLine.damage, this.data_SkillLine);
		}
		yield break;
	}

	/// <summary>
	/// Saves the flag and the aim only; the rectangle's size is not stored.
	/// </summary>
	public CommonBossData getSave_SkillLine()
	{
		return new CommonBossData
		{
			b1 = this.charging_SkillLine,
			fList1 = new List<float>
			{
				this.theAngle
			}
		};
	}

	/// <summary>
	/// Toggles the rectangle's GameObject to match the saved flag.
	/// </summary>
	public void loadSave_SkillLine(CommonBossData data)
	{
		this.charging_SkillLine = data.b1;
		this.theAngle = data.fList1[0];
		this.skillRange.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.theAngle));
		this.skillRange.gameObject.SetActive(this.charging_SkillLine);
	}

	protected void setup_SkillLinkMonster(CommonBoss.CommonBoss_SkillData data)
	{
		this.data_SkillLinkMonster = data;
	}

	/// <summary>
	/// Draws a line effect from the boss to each other living monster, then damages the attackable
	/// heroes the lines cross. There is no aim or charge, and it resolves within one call.
	/// </summary>
	protected IEnumerator action_SkillLinkMonster(object data)
	{
		this.data_SkillLinkMonster = (data as CommonBoss.CommonBoss_SkillData);
		// Works on a copy, so removing entries leaves the scene's list untouched. The loop runs
		// backwards so RemoveAt does not skip the next entry.
		List<Monster> monsterList = new List<Monster>(this.mBattleScene.monstersList);
		int i = monsterList.Count - 1;
		while (i >= 0)
		{
			if (monsterList[i] == null || monsterList[i].isDie() || monsterList[i] == this)
			{
				monsterList.RemoveAt(i);
			}
			i--;
		}
		// With no other living monster, the skill ends before any effect or wait.
		if (monsterList.Count == 0)
		{
			monsterList.Add(this);
			yield break;
		}
		yield return new WaitForSeconds(0.5f);
		this.attackEffectController.playChargeEffect(this.element, new Vector3(0f, 0f, 0f), base.transform);
		BattleFieldCamera.getInstance().addTarget(monsterList);
		yield return new WaitForSeconds(0.5f);
		List<BossSkill_WoodLine> lineList = new List<BossSkill_WoodLine>();
		for (int j = 0; j < monsterList.Count; j++)
		{
			// One line effect per remaining monster. lineList[j] pairs with monsterList[j], which
			// the hit loop below relies on.
			lineList.Add(this.attackEffectController.GetEffect("EffectsFX/Prefabs/BossSkill_woodline").GetComponent<BossSkill_WoodLine>());
			lineList[j].setup(base.transform, monsterList[j].transform);
			(lineList[j]).gameObject.SetActive(true);
		}
		yield return new WaitForSeconds(1f);
		List<BattleObject> allTargetList = this.mBattleScene.getCanAttackHeroList();
		// Each line is tested with two rays offset by half of laserWidth to either side. Example:
		// boss at (0,0) and monster at (4,0) give dir (1,0), so the rays start at (0,0.5) and
		// (0,-0.5) and run 4 units.
		float laserWidth = 1f;
		List<BattleObject> list = new List<BattleObject>();
		for (int j = 0; j < lineList.Count; j++)
		{
			Vector2 dir = (monsterList[j].transform.position - base.transform.position).normalized;
			Vector3 from = base.transform.position + Quaternion.Euler(0f, 0f, 90f) * dir * laserWidth / 2f;
			Vector3 from2 = base.transform.position + Quaternion.Euler(0f, 0f, -90f) * dir * laserWidth / 2f;
			float dis = Vector2.Distance(base.transform.position, monsterList[j].transform.position);
			List<BattleObject> list2 = new List<BattleObject>();
			list2.AddRange(this.raycastObject(from, dir, dis));
			list2.AddRange(this.raycastObject(from2, dir, dis));
			for (int k = 0; k < list2.Count; k++)
			{
				// Only objects in getCanAttackHeroList count. A hero crossed by both rays, or by
				// several lines, is added once per hit.
				if (allTargetList.Contains(list2[k]))
				{
					list.Add(list2[k]);
				}
			}
		}
		// Damage lands while the lines are still shown; they hide a second later.
		this.damageHero(list, this.data_SkillLinkMonster.damage, this.data_SkillLinkMonster);
		yield return new WaitForSeconds(1f);
		for (int j = 0; j < lineList.Count; j++)
		{
			(lineList[j]).gameObject.SetActive(false);
		}
		monsterList.Add(this);
		yield break;
	}
}
