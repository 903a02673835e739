/*
 * Implements several skills of the shared boss, each as a setup method that reads skill data and
 * builds hidden range markers, an action coroutine that plays one turn, and, for most skills, a
 * getSave/loadSave pair that packs turn state into CommonBossData in a fixed order. The pool skill
 * is a cycle: while protectCount is above zero the boss hops between inside points and blasts a
 * circle around a random hero. PropsAttack counts protectCount down, and at zero the boss jumps to
 * an outside point and takes brokenStatus. From outside it charges a rush back to an inside point,
 * which restores protectCount. The pool and rush-explode setups write the same shared fields
 * (skillRange, skillRange2, theAngle, version1/2, data_version1/2, rushEffect, timePerUnit), so
 * whichever setup runs last owns them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using static Stage;
// [BossData Version2.0] 共用型Boss程式碼
public partial class CommonBoss : Monster {

	#region Version2.0 Area
	/// <summary>
	/// Knockback happens only when the normal attack's param1 is exactly 1; 25 is passed to
	/// knockBackHero together with the crit and block flags of the hit.
	/// </summary>
	private void afterReportDoDamageOn_NormalAttack(BattleObject target, bool isCri, bool isBlock) {
		//1為是否可以擊退
		if(data_NormalAttack.param1 == 1) {
			knockBackHero(25, isCri, isBlock, target);
		}
	}

	#region Fish Boss - 魚池囚籠 20190514
	/// <summary>
	/// Starts the pool cycle inside and protected (AttackNoDamage). The circle range is used for
	/// the inside blast and the rectangle for the rush; both start hidden.
	/// </summary>
	protected void setup_PoolMaster(CommonBoss_SkillData data) {
		data_PoolMaster = data;
		status = CoinsStatus.status.AttackNoDamage;
		version1 = data_PoolMaster.version1;
		version2 = data_PoolMaster.version2;
		data_version1 = CommonBoss_SkillData.parse(version1);
		data_version2 = CommonBoss_SkillData.parse(version2);
		// A missing "protectCount" key gives 0, so the first action skips the inside phase and
		// jumps straight out.
		protectCount = Parser.JsonParse<int>(version1.ContainsKey("protectCount") ? version1["protectCount"] : 0);
		// _protectCount keeps the configured value so each finished rush can refill protectCount.
		_protectCount = protectCount;
		skillRange = getSkillRange_Circle(SKILL_RANGE_CIRCLE_L, true);
		skillRange2 = getSkillRange_Rect(data_PoolMaster.size, rangeAngle, true);
		skillRange.gameObject.SetActive(false);
		skillRange2.gameObject.SetActive(false);
		timePerUnit = 0.05f;
		theAngle = 0;
		isHunterBoss = true;
		inSidePoint = new List<Transform>();
		outSidePoint = new List<Transform>();
		// -1 matches no list index, so the first random pick is never rerolled.
		curPosIndex = -1;
		inSide = true;
		autoAddStatus = true;
		ResetBrokenRemain(data_PoolMaster);
	}

	/// <summary>
	/// Picks one of three branches each turn: inside and protected (hop and blast), inside with
	/// protection gone (jump out), or outside (charge or run the rush back in).
	/// </summary>
	protected IEnumerator action_PoolMaster() {
		yield return new WaitForSeconds(0.5f);



		// The point lists are filled from the props only while inSidePoint is empty, so the scan
		// normally runs once and later turns reuse the cached transforms.
		if (inSidePoint.Count == 0) {
			foreach (var item in mBattleScene.propsController.propsList) {
				if (item.propsType == Stage.PropsType.EMPTY_POINT) {
					if ((item as Props_EmptyPoint).GetPointType() == Props_EmptyPoint.PointType.POOL_INSIDE) {
						inSidePoint.Add(item.transform);
					}
					if ((item as Props_EmptyPoint).GetPointType() == Props_EmptyPoint.PointType.POOL_OUTSIDE) {
						outSidePoint.Add(item.transform);
					}
				}
			}

		}

		float dis = 0;

		int rand = 0;
		if (inSide) {
			List<Transform> pointList = new List<Transform>();
			if (protectCount > 0) {
				pointList = inSidePoint;
			} else {
				pointList = outSidePoint;
			}

			// Rerolls until the index differs from the previous one, so the boss never lands on
			// the same slot twice in a row. curPosIndex is one shared index for whichever list is
			// in use.
			do {
				rand = TempSceneController.GetInstance().getRandomRange(0, pointList.Count);
			} while (rand == curPosIndex);
			curPosIndex = rand;

			targetPoint = pointList[rand];

			dis = Vector3.Distance(transform.position, pointList[rand].position);
			float time = 0;
			float TotalTime = 0;
			// Travel time grows with distance: 0.1 s per unit while protected and 0.05 s when
			// jumping out. A 20-unit hop takes 2 s, a 20-unit jump-out takes 1 s.
			if (protectCount > 0) {
				TotalTime = dis * 0.1f;
			} else
				TotalTime = dis * 0.05f;


			Vector3 fromPos = transform.position;
			float _x = pointList[rand].position.x - fromPos.x;
			float _y = pointList[rand].position.y - fromPos.y;
			// The jump-out uses a half-scale jump animation and shape 1, or shape 2 once the shell
			// is broken. The hunter part is shown only while not broken.
			if (protectCount == 0) {
				JumpAnimation(TotalTime, 0.5f);
				if (!isBroke) {
					shapeID = 1;
					setBossShape(shapeID);
				} else {
					shapeID = 2;
					setBossShape(shapeID);
				}
				if (!isBroke)
					getHunterBossPart().gameObject.SetActive(true);
			}
			BattleFieldCamera.getInstance().monsterUseSkill(this);
			// Moves linearly from fromPos by the elapsed fraction of TotalTime, one step per
			// frame. Only x and y are interpolated; updateZ sets depth from the new position.
			while (time < TotalTime) {
				float _time = time / TotalTime;
				transform.position = new Vector3(fromPos.x + (_x * _time), fromPos.y + (_y * _time));
				updateZ();
				time += Time.deltaTime;
				yield return 0;
			}

			// Landing outside swaps the protective status for brokenStatus lasting brokenRemain
			// rounds and ends the round. The next action then takes the outside branch.
			if (protectCount == 0) {
				RemoveStatus(status);
				AddStatus(this, brokenStatus, (int)brokenRemain);
				inSide = false;
				ResetRemainSkillCD();
				UpdateRemainSkillCD();
				ResetBrokenRemain(data_PoolMaster);
				EndSelfRound();
				yield break;
			} else {
				// Protected blast: charge for 1.5 s, then aim a circle at a random hero. Heroes
				// are gathered when the circle is placed, so anyone inside then is hit after the
				// delays even if they move.
				ReleaseAllAim();
				attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), transform);
				yield return new WaitForSeconds(1.5f);
				// Rerolls until it lands on a hero that is non-null, spawned and alive.
				do {
					rand = TempSceneController.GetInstance().getRandomRange(0, mBattleScene.heroesList.Count);
				} while (mBattleScene.heroesList[rand] == null || !mBattleScene.heroesList[rand].spawned || mBattleScene.heroesList[rand].isDie());
				Transform hero = mBattleScene.heroesList[rand].transform;
				skillRange.position = hero.position;
				showSkillRange(skillRange, true);
				List<BattleObject> targetList = checkObjectInRange_Circle(skillRange, Common.convertHeroToBattleObject(mBattleScene.heroesList));
				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList) + 1);
				showSkillRange(skillRange, false);
				attackEffectController.playBossAttackCircleEffect_L(element, skillRange.position);
				yield return new WaitForSeconds(0.5f);
				damage = data_version1.damage;
				foreach (var _hero in targetList) {
					damageHero(_hero, damage, data_version1);
				}
				ResetRemainSkillCD();
				UpdateRemainSkillCD();
				ResetBrokenRemain(data_PoolMaster);
				EndSelfRound();
			}
		} else {
			// First outside turn: aim a rectangle from the boss to a random inside point, with its
			// length set to the distance. If rounds remain (mRemainRound >= 1) the turn ends with
			// the charge shown. Otherwise the rush runs at once.
			if (!charging_HunterSkill) {
				attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), transform);
				yield return new WaitForSeconds(1.5f);
				rand = TempSceneController.GetInstance().getRandomRange(0, inSidePoint.Count);
				targetPoint = inSidePoint[rand];
				dis = Vector2.Distance(transform.position, inSidePoint[rand].position);
				getSkillRange(skillRange2, dis, true, rangeAngle);

				Vector2 dir = (inSidePoint[rand].position - transform.position).normalized;
				// Atan2 measures from +x, and subtracting 90 measures from +y. Negative results
				// wrap by adding 360, so the result is in [0, 360). For example, dir (1,0) gives
				// -90, which becomes 270. This local theAngle hides the field of the same name.
				float theAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90f;
				if (theAngle > 360)
					theAngle = theAngle - 360f;
				else if (theAngle < 0)
					theAngle = theAngle + 360f;


				skillRange2.rotation = Quaternion.Euler(0, 0, theAngle);
				charging_HunterSkill = true;
				showSkillRange(skillRange2, charging_HunterSkill);
				ResetRemainSkillCD();
				ResetBrokenRemain(data_PoolMaster);
				if (mRemainRound >= 1)
					yield break;

				// Runs the rush: clear brokenStatus, hide the marker, reuse or create the rush
				// effect, resolve targets, fly to targetPoint, then refill protectCount and go
				// back inside with shape 0.
				charging_HunterSkill = false;
				yield return new WaitForSeconds(0.5f);
				RemoveStatus(brokenStatus);
				ReleaseAllAim();
				showSkillRange(skillRange2, charging_HunterSkill);
				if (rushEffect == null)
					rushEffect = attackEffectController.playBossRush(element, Vector3.zero, transform);
				else
					rushEffect.gameObject.SetActive(true);


				List<BattleObject> rushTarget = getRushAttackTarget_PoolMaster(skillRange2);
				yield return StartCoroutine(fly(targetPoint.position, timePerUnit, false, false, 3));
				rushEffect.gameObject.SetActive(false);
				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, rushTarget) + 1);
				protectCount = _protectCount;
				inSide = true;
				shapeID = 0;
				setBossShape(shapeID);
				if (!isBroke)
					getHunterBossPart().gameObject.SetActive(false);
			} else {
				// A charge left from an earlier turn is run here, using the targetPoint stored
				// then (or restored by loadSave_PoolMaster).
				charging_HunterSkill = false;
				RemoveStatus(brokenStatus);
				ResetBrokenRemain(data_PoolMaster);
				ReleaseAllAim();
				showSkillRange(skillRange2, charging_HunterSkill);
				if (rushEffect == null)
					rushEffect = attackEffectController.playBossRush(element, Vector3.zero, transform);
				else
					rushEffect.gameObject.SetActive(true);


				List<BattleObject> rushTarget = getRushAttackTarget_PoolMaster(skillRange2);
				yield return StartCoroutine(fly(targetPoint.position, timePerUnit, false, false, 3));
				rushEffect.gameObject.SetActive(false);
				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, rushTarget) + 1);
				protectCount = _protectCount;
				inSide = true;
				shapeID = 0;
				setBossShape(shapeID);
				if (!isBroke)
					getHunterBossPart().gameObject.SetActive(false);
			}
		}

	}

	/// <summary>
	/// Recomputes the field theAngle from the boss's current position to targetPoint, rotates the
	/// rectangle to match, and collects heroes inside it. Targets are fixed before the boss moves.
	/// When action is true, damage is set from version2 and the targets go to useSkill.
	/// </summary>
	public List<BattleObject> getRushAttackTarget_PoolMaster(Transform range, bool action = true) {
		BattleFieldCamera.getInstance().addTarget(transform);
		List<BattleObject> heroInRange = GetHeroInBattleObject();
		List<BattleObject> targetList = new List<BattleObject>();

		Vector2 dir = (targetPoint.position - transform.position).normalized;
		theAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90f;
		if (theAngle > 360)
			theAngle = theAngle - 360f;
		else if (theAngle < 0)
			theAngle = theAngle + 360f;
		range.rotation = Quaternion.Euler(new Vector3(0, 0, theAngle));
		targetList = CheckObjectInRange_Rectangle(range, heroInRange, theAngle, rangeAngle, false);
		if (action) {
			damage = data_version2.damage;
			useSkill(targetList, range, null);
		}
		return targetList;
	}

	/// <summary>
	/// Builds a legacy clip named "ff" at runtime and plays it on the actor. X/Y scale rises from
	/// the current value to upScale by 40% of flyTime, holds until 75%, then returns to 1. Z scale
	/// stays 1, and local z goes from -20 to 0.
	/// </summary>
	public void JumpAnimation(float flyTime, float scale = 1) {
		float curScale = tempAttackAnimator.actor.transform.localScale.x;
		// upScale grows with flight time: flyTime 1.02 gives 1.02/0.51*0.8+1.4 = 3.0, and with
		// scale 0.5 that becomes 1.5.
		float upScale = flyTime / 0.51f * 0.8000001f + 1.4f;
		upScale *= scale;
		float normalScale = 1;
		float downScale = 0;

		AnimationCurve curveScale = new AnimationCurve();
		AnimationCurve curvePos = new AnimationCurve();
		AnimationCurve curveRot = new AnimationCurve();
		curveScale.AddKey(0, curScale);
		curveScale.AddKey(flyTime * 0.4f, upScale);
		curveScale.AddKey(flyTime * 0.75f, upScale);
		curveScale.AddKey(flyTime, 1);
		curvePos.AddKey(0, -20);
		curvePos.AddKey(flyTime, downScale);
		curveRot.AddKey(0, normalScale);
		curveRot.AddKey(flyTime, normalScale);

		AnimationClip clip = new AnimationClip();
		clip.legacy = true;
		clip.SetCurve("", typeof(Transform), "localScale.x", curveScale);
		clip.SetCurve("", typeof(Transform), "localScale.y", curveScale);
		clip.SetCurve("", typeof(Transform), "localScale.z", curveRot);
		clip.SetCurve("", typeof(Transform), "localPosition.z", curvePos);
		clip.name = "ff";
		tempAttackAnimator.actor.AddClip(clip, "ff");
		tempAttackAnimator.actor.Play("ff");
	}

	/// <summary>
	/// Each prop hit removes one protection point, never going below zero. At zero the next pool
	/// action jumps out.
	/// </summary>
	public void PropsAttack() {
		if (protectCount > 0)
			protectCount--;
	}

	/// <summary>
	/// Save layout: b1 is the charging flag; b2 is [isVersion2, inSide, isBroke]; fList1 is
	/// [theAngle, curPosIndex, shapeID, index of targetPoint in propsList]. The last entry is -1
	/// when targetPoint is not found. loadSave_PoolMaster reads the same positions.
	/// </summary>
	public CommonBossData getSave_PoolMaster() {
		var save = new CommonBossData();
		save.b1 = charging_HunterSkill;
		save.b2 = new List<bool>();
		save.b2.Add(isVersion2);
		save.b2.Add(inSide);
		save.b2.Add(isBroke);
		save.fList1 = new List<float>();
		save.fList1.Add(theAngle);
		save.fList1.Add((float)curPosIndex);
		save.fList1.Add(shapeID);
		save.fList1.Add(mBattleScene.propsController.propsList.FindIndex(p => p.transform == targetPoint));
		return save;
	}

	public void loadSave_PoolMaster(CommonBossData data) {
		charging_HunterSkill = data.b1;
		isVersion2 = data.b2[0];
		inSide = data.b2[1];
		isBroke = data.b2[2];
		theAngle = data.fList1[0];
		curPosIndex = (int)data.fList1[1];
		shapeID = (int)data.fList1[2];
		// The stored index is resolved against the current propsList, so that list must be in the
		// same order as when saved. -1 maps back to null.
		targetPoint = data.fList1[3] < 0 ? null : mBattleScene.propsController.propsList[(int)data.fList1[3]].transform;
		skillRange.rotation = Quaternion.Euler(new Vector3(0, 0, theAngle));
		skillRange.gameObject.SetActive(charging_HunterSkill);
	}
	#endregion

	#region Fish Boss - 海底硬殼 20190513
	/// <summary>
	/// brokenCount is the number of cannon hits needed to break the shell; it is reloaded from
	/// data_Protection after each break.
	/// </summary>
	protected void setup_Protection(CommonBoss_SkillData data) {
		data_Protection = data;
		brokenCount = data.brokenCount;
		status = CoinsStatus.status.AttackNoDamage;
		brokenStatus = (CoinsStatus.status)data.brokenStatus;
		isBroke = false;
		isHunterBoss = true;
		autoAddStatus = true;
	}

	//取得冰塊控制器
	IEnumerator getIceBlockController() {
		// Scans after a one-second delay. If several controller props exist, the last one in the
		// list wins; if none exist, iceBlockController keeps its previous value.
		yield return new WaitForSeconds(1.0f);
		foreach (var item in PropsController.getInstance().propsList) {
			if (item.propsType == Stage.PropsType.ICE_BLOCK_CONTROLLER) {
				iceBlockController = item.gameObject.GetComponent<Props_IceBlockController>();
			}
		}
	}

	/// <summary>
	/// This skill's turn only waits one second; the shell behaviour lives in the damage filter
	/// below.
	/// </summary>
	protected IEnumerator action_Protection() {
		yield return new WaitForSeconds(1.0f);
	}

	/// <summary>
	/// Damage filter for prop hits. A cannon hit while brokenStatus is absent passes through
	/// unchanged and counts down brokenCount. Any other hit, including any hit while broken, is
	/// reduced to 1.
	/// </summary>
	ObscuredFloat PropsDamage_Proptection(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NORMAL, Nature.Element element = Nature.Element.NO, Props from = null, bool countCombo = true, bool ignoreStatus = false) {
		if (!CheckContainStatus(brokenStatus) && from.propsType == PropsType.CANNON) {
			brokenCount--;
			// With brokenCount 3, the third cannon hit triggers this: the counter refills, all
			// statuses are cleared, brokenStatus is applied for 3, and the ice blocks are hidden.
			if (brokenCount == 0) {
				brokenCount = data_Protection.brokenCount;
				removeAllStatus();
				AddStatus(this, brokenStatus, 3);
				isBroke = true;
				iceBlockController.AllHide();
			}
		} else {
			attackPoint = 1;
		}


		return attackPoint;
	}

	/// <summary>
	/// Stores isBroke in b1 and brokenCount in fList1[0].
	/// </summary>
	public CommonBossData getSave_Protection() {
		var save = new CommonBossData();
		save.b1 = isBroke;
		save.fList1 = new List<float>();
		save.fList1.Add(brokenCount);
		return save;
	}

	public void loadSave_Protection(CommonBossData data) {
		isBroke = data.b1;
		brokenCount = (int)data.fList1[0];
		// A restored broken state reapplies brokenStatus for a full 3, whatever was left when
		// saved.
		if (isBroke) {
			AddStatus(this, brokenStatus, 3);
		}
	}
	#endregion

	#region BOSS Revive - 召喚怪物 20190726
	protected void setup_ReviveMonster(CommonBoss_GroupData data)
	{
		data_ReviveMonster = data;
	}

	/// <summary>
	/// Collects dead monsters, other than this boss, whose paramData lists this group under
	/// "BossReviveMonster" or "BRM". If at least one is found, it plays the effect and revives them
	/// at their spawn slots. If none qualify, the turn ends without effect or delay.
	/// </summary>
	protected IEnumerator action_ReviveMonster(object data)
	{
		data_ReviveMonster = data as CommonBoss_GroupData;
		bool revive = false;
		List<Monster> reviveList = new List<Monster>();
		List<Monster> monsterList = TempSceneController.GetInstance().monstersList;
		for (int i = 0; i < monsterList.Count; i++)
		{
			if (monsterList[i] != this && monsterList[i].isDie() && monsterList[i].paramData != null)
			{
				if(monsterList[i].paramData.ContainsKey("BossReviveMonster") && 
					Parser.JsonParse<List<object> > (monsterList[i].paramData["BossReviveMonster"]).Contains(data_ReviveMonster.group))
				{
					reviveList.Add(monsterList[i]);
					revive = true;
			     }
				else if (monsterList[i].paramData.ContainsKey("BRM") &&
					Parser.JsonParse<List<object> >(monsterList[i].paramData["BRM"]).Contains(data_ReviveMonster.group))
				{
					reviveList.Add(monsterList[i]);
					revive = true;
				}
			}
		}

		if (revive)
		{
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/MagicCircle/red_moon_show");
			attackEffectController.playEffectByPath("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttackRevive", transform.position, 2);
			yield return new WaitForSeconds(1.0f);
			for (int i = 0; i < reviveList.Count; i++)
			{
				int index = monsterList.IndexOf(reviveList[i]);
				// The spawn slot is picked by the monster's index in monstersList and the 1-based
				// wave, so monstersList order must match monsterSpawnPosition for that wave.
				Vector3 pos = mBattleScene.monsterSpawnPosition[(int)mBattleScene.wave - 1][index];
				reviveList[i].setPosition(pos.x, pos.y);
				// The position is set both before and after Revive(0).
				reviveList[i].Revive(0);
				reviveList[i].setPosition(pos.x, pos.y);
				BattleFieldCamera.getInstance().addTarget(reviveList[i]);
			}
			yield return new WaitForSeconds(2.0f);
		}
	}
	#endregion

	#endregion


	#region Boss技能 - 衝撞再爆炸
	/// <summary>
	/// 初始化技能資料
	/// </summary>
	/// <param name="data">技能所需使用到的參數</param>
	protected void setup_RushExplode(CommonBoss_SkillData data)
	{
		// Configures the rectangle from the skill size and version1's angle. The explosion circle
		// exists only when version2 is present, and data_version2 stays null otherwise, which
		// later selects a rush without explosion.
		data_RushExplode = data;
		charging_RushExplode = false;
		version1 = data_RushExplode.version1;
		version2 = data_RushExplode.version2;
		data_version1 = CommonBoss_SkillData.parse(version1);
		skillRange = getSkillRange_Rect(data.size, data_version1.rangeAngle, true);
		if (version2 != null)
		{
			data_version2 = CommonBoss_SkillData.parse(version2);
			skillRange2 = getSkillRange_Circle(data_version2.size, true);
			skillRange2.gameObject.SetActive(false);
		}
		else {
			data_version2 = null;
		}
		theAngle = 0;
		timePerUnit = 0.05f;
		// disExtra lengthens the rush past the target.
		disExtra = 7.0f;
		rushEffect = null;
	}

	/// <summary>
	/// 執行技能的動作
	/// </summary>
	/// <param name="data">技能所需使用到的參數</param>
	protected IEnumerator action_RushExplode(object data)
	{
		// Two-turn skill: the first turn picks a target via action1, aims and shows the rectangle.
		// If rounds remain (mRemainRound >= 1) it stops there; otherwise it rushes at once. A
		// later turn with charging_RushExplode set runs the stored rush.
		data_RushExplode = data as CommonBoss_SkillData;
		yield return new WaitForSeconds(0.5f);
		List<BattleObject> rushAttackList = new List<BattleObject>();

		if (!charging_RushExplode)
		{
			BattleObject SearchTarget = getSearchTarget(data_RushExplode.action1);
			// With no valid target the turn ends before any charge is shown.
			if (SearchTarget == null)
				yield break;
			attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), transform);
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, SearchTarget.transform));
			yield return new WaitForSeconds(1.5f);
			Transform target = SearchTarget.transform;
			// A target 10 units away gives a 17-unit range, so the boss overshoots the target by
			// 7.
			float dis = Vector2.Distance(transform.position, target.position) + disExtra;
			getSkillRange(skillRange, dis, true, data_version1.rangeAngle);
			Vector2 dir = (target.position - transform.position).normalized;
			theAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90f;
			if (theAngle > 360)
				theAngle = theAngle - 360f;
			else if (theAngle < 0)
				theAngle = theAngle + 360f;
			skillRange.rotation = Quaternion.Euler(0, 0, theAngle);
			charging_RushExplode = true;
			showSkillRange(skillRange, charging_RushExplode);
			ResetRemainSkillCD();
			if (mRemainRound >= 1)
				yield break;

			yield return new WaitForSeconds(0.5f);
			ReleaseAllAim();
			showSkillRange(skillRange, false);
			if (rushEffect == null)
			{
				// The effect is picked only when rushEffect is first created, using attackStatus
				// as it stands at that moment. Later rushes reactivate the same object.
				if (attackStatus == 1)
					rushEffect = attackEffectController.playBossRushPoison(Vector3.zero, transform);
				else
					rushEffect = attackEffectController.playBossRush(element, Vector3.zero, transform);
			}
			else
				rushEffect.gameObject.SetActive(true);

			attackStatus = data_version1.attackStatus;
			attackStatusFactor = data_version1.attackStatusFactor;
			// Targets are taken from the rectangle before the boss moves, with version1 status
			// settings already applied.
			rushAttackList = getRushAttackTarget(skillRange, data_version1);

			Vector2 newDir = (skillRange.GetChild(0).GetChild(0).position - transform.position).normalized;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_element01_run");

			// The rush flies to the far end marker of the range (its first grandchild). With
			// version2, the ExplodeCircle coroutine is handed to fly.
			if (data_version2 != null)
				yield return StartCoroutine(fly(skillRange.GetChild(0).GetChild(0).position, timePerUnit, true, true, 0, ExplodeCircle()));
			else
				yield return StartCoroutine(fly(skillRange.GetChild(0).GetChild(0).position, timePerUnit, true, false));
			rushEffect.gameObject.SetActive(false);
			charging_RushExplode = false;
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, rushAttackList) + 1);
		}
		else
		{
			ReleaseAllAim();
			showSkillRange(skillRange, false);
			if (rushEffect == null)
			{
				if (attackStatus == 1)
					rushEffect = attackEffectController.playBossRushPoison(Vector3.zero, transform);
				else
					rushEffect = attackEffectController.playBossRush(element, Vector3.zero, transform);
			}
			else
				rushEffect.gameObject.SetActive(true);

			attackStatus = data_version1.attackStatus;
			attackStatusFactor = data_version1.attackStatusFactor;
			rushAttackList = getRushAttackTarget(skillRange, data_version1);

			Vector2 newDir = (skillRange.GetChild(0).GetChild(0).position - transform.position).normalized;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_element01_run");

			if (data_version2 != null)
				yield return StartCoroutine(fly(skillRange.GetChild(0).GetChild(0).position, timePerUnit, true, true, 0, ExplodeCircle()));
			else
				yield return StartCoroutine(fly(skillRange.GetChild(0).GetChild(0).position, timePerUnit, true, true));
			rushEffect.gameObject.SetActive(false);
			charging_RushExplode = false;
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, rushAttackList) + 1);
		}
	}

	/// <summary>
	/// 衝撞後的爆炸傷害
	/// </summary>
	IEnumerator ExplodeCircle()
	{
		// Shows the circle for half a second and collects heroes as it hides. It then applies
		// version2 status settings and deals damage after another half second, so heroes caught at
		// the check are hit even if they move away.
		yield return new WaitForSeconds(0.1f);
		showSkillRange(skillRange2, true);
		yield return new WaitForSeconds(0.5f);
		showSkillRange(skillRange2, false);
		List<BattleObject> attackList = checkObjectInRange_Circle(skillRange2, GetHeroInBattleObject());
		attackStatus = data_version2.attackStatus;
		attackStatusFactor = data_version2.attackStatusFactor;
		attackEffectController.playBossAttackCircleEffect(element, skillRange2.position);
		yield return new WaitForSeconds(0.5f);
		damageHero(attackList, data_version2.damage, data_version2);
	}

	/// <summary>
	/// 取得同步資料
	/// </summary>
	public CommonBossData getSave_RushExplode()
	{
		// Only the charging flag and angle are saved. On load, the rectangle is re-rotated and
		// shown again if a charge was pending.
		var save = new CommonBossData();
		save.b1 = charging_RushExplode;
		save.fList1 = new List<float>();
		save.fList1.Add(theAngle);
		return save;
	}

	/// <summary>
	/// 還原同步資料
	/// </summary>
	/// <param name="data">欲還原的資料</param>
	public void loadSave_RushExplode(CommonBossData data)
	{
		charging_RushExplode = data.b1;
		theAngle = data.fList1[0];
		skillRange.rotation = Quaternion.Euler(new Vector3(0, 0, theAngle));
		skillRange.gameObject.SetActive(charging_RushExplode);
	}
	#endregion

	#region Skill Circle
	/// <summary>
	/// The circle range is created once here and shown only while a charge is pending.
	/// </summary>
	protected void setup_SkillCircle(CommonBoss_SkillData data) {
		data_SkillCircle = data;
		charging_SkillCircle = false;
		skillRange_SkillCircle = getSkillRange_Circle(data.size, true);
	}

	/// <summary>
	/// Alternates by turn: a turn without a charge plays charge() and shows the circle. The next
	/// turn hits heroes inside it, hides it and clears the flag. Targets are gathered before the
	/// camera wait.
	/// </summary>
	protected IEnumerator action_SkillCircle(object data) {
		data_SkillCircle = data as CommonBoss_SkillData;
		BattleFieldCamera.getInstance().addTarget(transform);
		if (charging_SkillCircle) {
			charging_SkillCircle = false;
			List<BattleObject> attackList = checkObjectInRange_Circle(skillRange_SkillCircle, GetHeroInBattleObject());
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 0.2f);
			skillRange_SkillCircle.gameObject.SetActive(false);
			ReleaseAllAim();
			attackEffectController.playBossAttackCircleEffect(element, skillRange_SkillCircle.position);
			yield return new WaitForSeconds(0.5f);
			damageHero(attackList, data_SkillCircle.damage, data_SkillCircle);
			yield return new WaitForSeconds(1f);
		} else {
			yield return new WaitForSeconds(0.5f);
			charging_SkillCircle = true;
			yield return StartCoroutine(charge());
			yield return new WaitForSeconds(0.5f);
			skillRange_SkillCircle.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.5f);
		}
	}
	/// <summary>
	/// Only the pending-charge flag is saved; loading it also restores the circle's visibility.
	/// </summary>
	public CommonBossData getSave_SkillCircle() {
		var save = new CommonBossData();

		save.b1 = charging_SkillCircle;
		return save;
	}

	public void loadSave_SkillCircle(CommonBossData data) {
		charging_SkillCircle = data.b1;
		skillRange_SkillCircle.gameObject.SetActive(charging_SkillCircle);
	}
	#endregion

	#region Skill Clear SP
	protected void setup_SkillClearSP(CommonBoss_SkillData data) {
		data_SkillClearSP = data;
	}

	/// <summary>
	/// randomDamage is started without waiting for it, so this coroutine's own length is a fixed
	/// 1.5 s.
	/// </summary>
	protected IEnumerator action_SkillClearSP(object data) {
		data_SkillClearSP = data as CommonBoss_SkillData;
		attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), transform);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(randomDamage(CommonBoss_ActionType.SkillClearSP));
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Resets SP only for living Heros that are not Summon. Other BattleObjects in the list are
	/// skipped.
	/// </summary>
	public void clearHeroSP(List<BattleObject> heroList) {
		for (int i = 0; i < heroList.Count; i++) {
			if (heroList[i] is Heros && !(heroList[i] is Summon) && heroList[i] != null && heroList[i].surival) {
				(heroList[i] as Heros).mSuperSkillControl.ResetSP();
			}
		}
	}
	#endregion

	#region Skill Closely

	protected void setup_SkillClosely(CommonBoss_SkillData data) {
		data_SkillClosely = data;
	}

	/// <summary>
	/// Hits the nearest heroes one by one, 0.3 s apart, with a sound and effect for each hit.
	/// </summary>
	protected IEnumerator action_SkillClosely(object data) {
		data_SkillClosely = data as CommonBoss_SkillData;
		BattleFieldCamera.getInstance().addTarget(transform);
		yield return new WaitForSeconds(0.3f);
		attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), transform);
		yield return new WaitForSeconds(0.5f);
		List<BattleObject> attackList = getTarget_SkillClosely();
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 0.2f);
		for (int i = 0; i < attackList.Count; i++) {
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/bugDragon/Bug_dragon_attack");
			attackEffectController.playBossAttackEffect(element, new Vector3(0, 0, 0), attackList[i].transform);
			List<BattleObject> target = new List<BattleObject>();
			target.Add(attackList[i]);
			damageHero(attackList[i], data_SkillClosely.damage, data_SkillClosely);
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// When there are no more heroes than count, all of them are returned. Otherwise it repeats a
	/// minimum search, removing each pick from both parallel lists so their indices stay aligned.
	/// For example, distances [5, 2, 8] with count 2 pick 2, then 5. On ties the earlier hero wins.
	/// </summary>
	List<BattleObject> getTarget_SkillClosely() {
		List<BattleObject> heroList = GetHeroInBattleObject();
		if (heroList.Count <= data_SkillClosely.count) {
			return heroList;
		}
		List<float> disList = new List<float>();
		List<BattleObject> backList = new List<BattleObject>();
		for (int i = 0; i < heroList.Count; i++) {
			disList.Add(Vector2.Distance(new Vector2(transform.position.x, transform.position.y), new Vector2(heroList[i].transform.position.x, heroList[i].transform.position.y)));
		}

		for (int i = 0; i < data_SkillClosely.count; i++) {
			BattleObject target = null;
			float curDis = 99999;
			int index = -1;
			for (int j = 0; j < disList.Count; j++) {
				if (disList[j] < curDis) {
					curDis = disList[j];
					target = heroList[j];
					index = j;
				}
			}
			disList.RemoveAt(index);
			heroList.RemoveAt(index);
			backList.Add(target);
		}
		return backList;
	}
	#endregion

	#region Skill Confusion
	protected void setup_SkillConfusion(CommonBoss_SkillData data) {
		data_SkillConfusion = data;
	}

	/// <summary>
	/// Like SkillClearSP, randomDamage runs alongside, and this turn lasts a fixed 1.5 s.
	/// </summary>
	protected IEnumerator action_SkillConfusion(object data) {
		data_SkillConfusion = data as CommonBoss_SkillData;
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(randomDamage(CommonBoss_ActionType.SkillConfusion));
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Gives each non-null, surviving entry a StatusConfusion whose second argument is the skill's
	/// count, then refreshes its HP bar status icons.
	/// </summary>
	public void confusionHero(List<BattleObject> heroList) {
		for (int i = 0; i < heroList.Count; i++) {
			if (heroList[i] != null && heroList[i].surival) {
				CoinsStatus status = new StatusConfusion(heroList[i] as Coins, data_SkillConfusion.count);
				(heroList[i] as Coins).InstallStatus(status);
				(heroList[i] as Coins).HpBar.UpdateCoinStatus((heroList[i] as Coins).statusList);
			}
		}
	}
	#endregion
}
