/*
 * Runs a set of boss skills on the partial CommonBoss class. Each setup_ method stores its skill
 * data and builds its range indicators, and each action_ coroutine plays the timed sequence for
 * that skill: charge effect, a camera delay from monsterUseSkill, hit tests against heroes, then
 * damage. The random-circle and rush skills work in two phases tied to a charging flag. The first
 * call aims and shows the indicators, and it stops there while mRemainRound is at least 1, so a
 * later call releases the attack. The getSave_/loadSave_ pairs keep that charging state and the
 * indicator placement across a reload, and skipHero ends listed heroes' actions and passes the
 * turn on or ends the round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class CommonBoss : Monster {

	/// <summary>
	/// Collects the BattleObject component of every collider that a 2D ray of length dis passes
	/// through; colliders without a BattleObject are skipped, so the result can be empty.
	/// </summary>
	List<BattleObject> raycastObject(Vector2 from, Vector2 dir, float dis) {
		List<BattleObject> list = new List<BattleObject>();
		RaycastHit2D[] hits = Physics2D.RaycastAll(from, dir, dis);
		if (hits != null) {
			for (int i = 0; i < hits.Length; i++) {
				BattleObject obj = hits[i].transform.GetComponent<BattleObject>();
				if (obj != null)
					list.Add(obj);
			}
		}
		return list;
	}

	//   Action type - Push

	protected void setup_SkillPush(CommonBoss_SkillData data) {
		data_SkillPush = data;
		// The circle is built only when no range exists yet, so an existing skillRange is reused
		// as is and data.size does not resize it.
		if (skillRange == null) {
			skillRange = getSkillRange_Circle(data.size);
		}
	}

	protected IEnumerator action_SkillPush(object data) {
		// The stored data is replaced on every call; the cast yields null when the argument is not
		// a CommonBoss_SkillData.
		data_SkillPush = data as CommonBoss_SkillData;
		yield return new WaitForSeconds(0.5f);

		List<BattleObject> attackList = new List<BattleObject>();

		showSkillRange(skillRange);
		// Targets are captured before the camera wait, so the checks at the damage loop filter
		// heroes that died, were disabled or deactivated during that wait.
		attackList = checkObjectInRange_Circle(skillRange, GetHeroInBattleObject());
		// monsterUseSkill returns a duration in seconds; one extra second is added before the push
		// lands.
		yield return new WaitForSeconds(
			BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1);

		foreach (BattleObject hero in attackList) {
			if (hero != null && hero.enabled == true && hero.surival == true && hero.gameObject.activeSelf) {
				// The push points from the boss to the hero and weakens with distance: a hero 10
				// units away gets 25 - 10/5 = 23, one 50 units away gets 15.
				Vector3 target = hero.transform.position - transform.position;
				float distance = Vector3.Distance(transform.position, hero.transform.position);
				(hero as Coins).ToMove(target.normalized,
				                       25 - distance / 5, false);

				// Damage is applied after the push has been started, for each hero that passed the
				// checks.
				damageHero(hero, data_SkillPush.damage, data_SkillPush);
			}
		}
		showSkillRange(skillRange, false);

		yield return new WaitForSeconds(1.5f);
	}

	//   Action type - Add extra attack status randomly

	protected void setup_SkillRandom(CommonBoss_SkillData data) {
		data_SkillRandom = data;
		// Copies the status and its factor onto the boss so later hits carry them.
		attackStatus = data.attackStatus;
		attackStatusFactor = data.attackStatusFactor;
	}

	protected IEnumerator action_SkillRandom(object data) {
		data_SkillRandom = data as CommonBoss_SkillData;
		// The boss is added as a camera target before the charge effect plays.
		BattleFieldCamera.getInstance().addTarget(transform);

		yield return new WaitForSeconds(0.3f);

		attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), this.transform);

		yield return new WaitForSeconds(0.5f);

		List<BattleObject> attackList = getTarget_SkillRandom(data_SkillRandom);

		yield return new WaitForSeconds(
			BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 0.2f);

		// Targets are hit one after another, 0.3 s apart, each with its own sound, effect and
		// damage; n targets take 0.3n s plus the final one-second wait.
		for (int i = 0; i < attackList.Count; i++) {
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/bugDragon/Bug_dragon_attack");
			attackEffectController.playBossAttackEffect(element, new Vector3(0, 0, 0), attackList[i].transform);
			List<BattleObject> list = new List<BattleObject>();
			list.Add(attackList[i]);
			damageHero(attackList[i], data_SkillRandom.damage, data_SkillRandom);
			yield return new WaitForSeconds(0.3f);
		}

		yield return new WaitForSeconds(1);
	}

	//   Action type - Add extra attack status radius randomly

	protected void setup_SkillRandomCircle(CommonBoss_SkillData data) {
		data_SkillRandomCircle = data;
		// Builds an indicator pool: a hidden template plus clones up to data.count, e.g. count 3
		// gives the template and two clones; a count of 0 or 1 leaves only the template.
		skillRangeList = new List<Transform>();
		tempSkillRange = getSkillRange_Circle(data.size, false);
		tempSkillRange.gameObject.SetActive(false);
		skillRangeList.Add(tempSkillRange);
		for (int i = skillRangeList.Count; i < data.count; i++)
		{
			Transform range = (Transform)Instantiate(tempSkillRange);
			range.gameObject.SetActive(false);
			skillRangeList.Add(range);
		}
		// baseCount is the fixed part of the circle count; extraCount is recomputed from lost HP
		// when the skill charges.
		baseCount = data.count;
		extraCount = 0;
		charging_SkillRandomCircle = false;
	}

	/// <summary>
	/// The first call (not charging) places the circles; if rounds remain it ends there, and the
	/// next call takes the else branch and detonates them.
	/// </summary>
	protected IEnumerator action_SkillRandomCircle(object data) {
		data_SkillRandomCircle = data as CommonBoss_SkillData;

		yield return new WaitForSeconds(0.5f);

		if (!charging_SkillRandomCircle) {
			charging_SkillRandomCircle = true;

			attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), this.transform);

			yield return new WaitForSeconds(
				BattleFieldCamera.getInstance().monsterUseSkill(this, GetHeroInBattleObject()));
			yield return new WaitForSeconds(1.5f);
			
			// Extra circles grow with lost HP as a share of param1: maxHP 1000, hP 600, param1 0.2
			// gives 400 / 200 = 2, so two more circles; the cast truncates 2.9 to 2.
			unitHpAddCircle = ((float)maxHP - (float)hP) / ((float)maxHP * data_SkillRandomCircle.param1);
			extraCount = (int)unitHpAddCircle;
			// The pool only grows, so after a big HP loss every later cast uses at least that many
			// circles.
			if (skillRangeList.Count < baseCount + extraCount) {
				for (int i = skillRangeList.Count; i < baseCount + extraCount; i++) {
					Transform range = (Transform)Instantiate(tempSkillRange);
					range.gameObject.SetActive(false);
					skillRangeList.Add(range);
				}
			}

			Vector3 pos = Vector3.zero;
			// Every pooled circle, old or new, gets a fresh random position from the magic circle
			// controller, with half the skill size passed in.
			for (int i = 0; i < skillRangeList.Count; i++) {
				pos = TempSceneController.GetInstance().magicCircleController.getCircleRandomPos(
					data_SkillRandomCircle.size / 2);
				skillRangeList[i].position = pos;
				showSkillRange(skillRangeList[i], charging_SkillRandomCircle);
			}

			// The cooldown is reset before mRemainRound is read, so the deferral check sees the
			// new value.
			ResetRemainSkillCD();

			// With one or more remaining rounds the coroutine ends here, leaving the circles shown
			// and charging true.
			if ((int)mRemainRound >= 1) {
			}
			else {
				// Charging is cleared first so that showSkillRange at the end of the branch hides
				// the circles.
				charging_SkillRandomCircle = false;

				yield return new WaitForSeconds(0.5f);
				ReleaseAllAim();

				// Hits are gathered per circle, so a hero inside two overlapping circles is added
				// once for each circle.
				List<BattleObject> attackList = new List<BattleObject>();
				for (int i = 0; i < skillRangeList.Count; i++) {
					attackList.AddRange(checkObjectInRange_Circle(skillRangeList[i], GetHeroInBattleObject()));
				}
				yield return new WaitForSeconds(
					BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1);

				for (int i = 0; i < skillRangeList.Count; i++) {
					attackEffectController.playBossAttackCircleEffect(element, skillRangeList[i].position);
					showSkillRange(skillRangeList[i], charging_SkillRandomCircle);
				}
				damageHero(attackList, data_SkillRandomCircle.damage, data_SkillRandomCircle);
			}
		}
		else {
			// Release phase of a charge made on an earlier call, using the circle positions placed
			// (or loaded) then.
			charging_SkillRandomCircle = false;

			ReleaseAllAim();

			List<BattleObject> attackList = new List<BattleObject>();
			for (int i = 0; i < skillRangeList.Count; i++) {
				attackList.AddRange(checkObjectInRange_Circle(skillRangeList[i], GetHeroInBattleObject()));
			}
			yield return new WaitForSeconds(
				BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1);
			
			for (int i = 0; i < skillRangeList.Count; i++) {
				attackEffectController.playBossAttackCircleEffect(element, skillRangeList[i].position);
				showSkillRange(skillRangeList[i], charging_SkillRandomCircle);
			}
			damageHero(attackList, data_SkillRandomCircle.damage, data_SkillRandomCircle);
		}
	}

	/// <summary>
	/// Positions are split into three parallel lists for x, y and z; index i in each list belongs
	/// to skillRangeList[i].
	/// </summary>
	public CommonBossData getSave_SkillRandomCircle() {
		CommonBossData data = new CommonBossData();
		data.b1 = charging_SkillRandomCircle;
		data.fList1 = new List<float>();
		data.fList2 = new List<float>();
		data.fList3 = new List<float>();
		for (int i = 0; i < skillRangeList.Count; i ++) {
			data.fList1.Add(skillRangeList[i].position.x);
			data.fList2.Add(skillRangeList[i].position.y);
			data.fList3.Add(skillRangeList[i].position.z);
		}
		return data;
	}

	/// <summary>
	/// Walks the current pool, so setup must have built it and the saved lists need at least that
	/// many entries; circles are shown only when the saved charging flag is true.
	/// </summary>
	public void loadSave_SkillRandomCircle(CommonBossData data) {
		charging_SkillRandomCircle = data.b1;
		for (int i = 0; i < skillRangeList.Count; i ++) {
			Transform range = skillRangeList[i];
			range.position = new Vector3(data.fList1[i], data.fList2[i], data.fList3[i]);
			range.gameObject.SetActive(charging_SkillRandomCircle);
		}
	}

	//   Action type - Rush

	protected void setup_SkillRush(CommonBoss_SkillData data) {
		data_SkillRush = data;

		// Configures the boss for the rush: rectangular aim range, hunter mode, fixed speed per
		// unit, no attack status, and a broken status with its counter reset.
		status = CoinsStatus.status.AttackNoDamage;
		charging_HunterSkill = false;
		rangeAngle = data.rangeAngle;
		skillRange = getSkillRange_Rect(data.size, data.rangeAngle);
		theAngle = 0;
		isHunterBoss = true;
		damage = data.damage;
		action1 = data.action1;
        timePerUnit = 0.05f;
		attackStatus = (int)CoinsStatus.status.no;
		brokenStatus = (CoinsStatus.status)data.brokenStatus;
		ResetBrokenRemain(data_SkillRush);
		// Clearing rushEffect makes the first rush create the effect; later rushes reuse it.
		rushEffect = null;
		autoAddStatus = true;
	}

	/// <summary>
	/// Reads data_SkillRush set by setup_SkillRush rather than taking data as a parameter.
	/// </summary>
	protected IEnumerator action_SkillRush() {
		yield return new WaitForSeconds(0.5f);

		List<BattleObject> rushAttackList = new List<BattleObject>();

		if (!charging_HunterSkill) {
			// With no target found the skill ends before charging, and nothing is shown.
			BattleObject SearchTarget = getSearchTarget(action1);
			if (SearchTarget == null) {
				yield break;
			}
			attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), this.transform);

			yield return new WaitForSeconds(
				BattleFieldCamera.getInstance().monsterUseSkill(this, SearchTarget.transform));
			yield return new WaitForSeconds(1.5f);

			Transform target = SearchTarget.transform;
			// The range is stretched past the target by disExtra so the rush ends beyond it.
			float dis = Vector2.Distance(transform.position, target.position) + disExtra;

			getSkillRange(skillRange, dis, true, data_SkillRush.rangeAngle);

			Vector2 dir = (target.position - transform.position).normalized;
			// Atan2 gives the heading from +x; subtracting 90 makes 0 point along +y. Direction
			// (0,1) gives 0, and (1,0) gives -90, which becomes 270 below.
			theAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90;

			if (theAngle > 360)
				theAngle -= 360;
			else if (theAngle < 0)
				theAngle += 360;
			skillRange.rotation = Quaternion.Euler(0, 0, theAngle);

			// Charging is set before showing, and it also makes getRushAttackTarget keep this
			// angle and apply damage.
			charging_HunterSkill = true;
			showSkillRange(skillRange, charging_HunterSkill);
			
			ResetRemainSkillCD();
			ResetBrokenRemain(data_SkillRush);

			// Same deferral as the circle skill: with rounds remaining the rush is only aimed this
			// call.
			if ((int)mRemainRound >= 1) {
			}
			else {
				yield return new WaitForSeconds(0.5f);

				ReleaseAllAim();

				showSkillRange(skillRange, false);

				// The effect is created lazily; the poison variant is used when attackStatus is
				// Posion.
				if (rushEffect == null) {
					if (attackStatus == (int)CoinsStatus.status.Posion) {
						rushEffect = attackEffectController.playBossRushPoison(new Vector3(0, 0, 0), this.transform);
					}
					else {
						rushEffect = attackEffectController.playBossRush(element, new Vector3(0, 0, 0), this.transform);
					}
				}
				else {
					rushEffect.gameObject.SetActive(true);
				}

				// Because charging_HunterSkill is true here, this call also schedules the delayed
				// damage through useSkill and clears the flag.
				rushAttackList = getRushAttackTarget(skillRange, data_SkillRush);
                // Statuses are removed only when someone is hit and no prop with a collider lies
                // closer than the nearest hero in the range.
                bool removeAllStatus = false;
				if (rushAttackList.Count > 0) {
					removeAllStatus = true;
				}
				// The range's first grandchild marks the far end of the rush and is the flight
				// destination.
				dir = (skillRange.GetChild(0).GetChild(0).position
					- this.transform.position).normalized;
				if (CheckPropsFrontHero(this.transform.position, dir, skillRange.localScale.y)) {
					removeAllStatus = false;
				}
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_element01_run");
				// The boss flies to the end point and the coroutine waits for the flight to
				// finish.
				yield return StartCoroutine(fly(
					skillRange.GetChild(0).GetChild(0).position, timePerUnit, true, removeAllStatus, (int)brokenRemain));

				rushEffect.gameObject.SetActive(false);
                yield return new WaitForSeconds(
                    BattleFieldCamera.getInstance().monsterUseSkill(this, rushAttackList) + 1);
            }
		}
		else {
			// Release of a charge made on an earlier call; theAngle and the range size from that
			// call (or from loadSave_SkillRush) are used unchanged.
			ReleaseAllAim();

			showSkillRange(skillRange, false);

			if (rushEffect == null) {
				if (attackStatus == (int)CoinsStatus.status.Posion) {
					rushEffect = attackEffectController.playBossRushPoison(new Vector3(0, 0, 0), this.transform);
				}
				else {
					rushEffect = attackEffectController.playBossRush(element, new Vector3(0, 0, 0), this.transform);
				}
			}
			else {
				rushEffect.gameObject.SetActive(true);
			}

			rushAttackList = getRushAttackTarget(skillRange, data_SkillRush);
            bool removeAllStatus = false;
			if (rushAttackList.Count > 0) {
				removeAllStatus = true;
			}

			Vector2 dir = (skillRange.GetChild(0).GetChild(0).position
				- this.transform.position).normalized;
			if (CheckPropsFrontHero(this.transform.position, dir, skillRange.localScale.y)) {
				removeAllStatus = false;
			}
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_element01_run");
			yield return StartCoroutine(fly(
					skillRange.GetChild(0).GetChild(0).position, timePerUnit, true, removeAllStatus, (int)brokenRemain));
			
			rushEffect.gameObject.SetActive(false);
            yield return new WaitForSeconds(
                BattleFieldCamera.getInstance().monsterUseSkill(this, rushAttackList) + 1);
        }
	}

	/// <summary>
	/// Resets the range under the boss with z set to the negative of the coin's world z, aims it,
	/// and returns the heroes inside the rectangle. An empty list is returned whenever no search
	/// target exists, even while charged.
	/// </summary>
	public List<BattleObject> getRushAttackTarget(Transform range, CommonBoss_SkillData data, bool action = true)
	{
		range.localPosition = new Vector3(0, 0, this.coin.transform.position.z * -1);

		BattleObject SearchTarget = getSearchTarget(data.action1);
		if (SearchTarget == null) {
			return new List<BattleObject>();
		}

		List<BattleObject> targetList = GetHeroInBattleObject();
		List<BattleObject> rushAttackList = new List<BattleObject>();

		// The charge effect and fresh aiming happen only while neither charge flag is set; a
		// charged rush keeps the stored theAngle.
		if (!charging_HunterSkill && !charging_RushExplode) {
			attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), this.transform);
		}

		Vector2 dir = SearchTarget.transform.position - transform.position;
		dir = dir.normalized;

		if (!charging_HunterSkill && !charging_RushExplode) {
			theAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90;

			if (theAngle > 360)
				theAngle -= 360;
			else if (theAngle < 0)
				theAngle += 360;
		}
		range.rotation = Quaternion.Euler(new Vector3(0, 0, theAngle));

		rushAttackList = CheckObjectInRange_Rectangle(range, targetList, theAngle, data.rangeAngle, false);

		// Damage is scheduled only for a charged rush, and only when action is true, so callers
		// can pass false to just read targets.
		if (charging_HunterSkill || charging_RushExplode) {
			if (action) {
				useSkill(rushAttackList, range, data);
			}
		}

		return rushAttackList;
	}

	/// <summary>
	/// Schedules one damage coroutine per target, timed by how far along the rush the target
	/// stands. With timePerUnit 0.05 and an end point 20 units away, baseTime is 1 s, and a target
	/// 8 units out gets factor 0.4 and a 0.4 s delay.
	/// </summary>
	public void useSkill(List<BattleObject> rushAttackList, Transform range, CommonBoss_SkillData data = null)
	{
		float distance = Vector2.Distance(range.GetChild(0).GetChild(0).position, transform.position);
		float baseTime = timePerUnit * distance;

		int count = rushAttackList.Count;
		for (int i = 0; i < count; i++) {
			float dis = Vector2.Distance(transform.position, rushAttackList[i].transform.position);
			// The factor is clamped to 0..1, so targets past the end point still land at baseTime.
			float factor = dis / distance;
			if (factor < 0) {
				factor = 0;
			}
			else if (factor > 1) {
				factor = 1;
			}
			float delay = baseTime * factor;
			bool lastTarget = false;
			// The last target is last by list order, not by distance; its coroutine stops the run
			// sound.
			if (i == count - 1) {
				lastTarget = true;
			}
			// The coroutines are not awaited; charging_HunterSkill is cleared right after they are
			// started.
			StartCoroutine(rushDamage(rushAttackList[i], delay, range, lastTarget, data));
		}
		charging_HunterSkill = false;
	}

	/// <summary>
	/// Waits slightly less than the delay, then stops the run sound of whichever skill data is set
	/// if this is the last target. data must be non-null when the hit goes through, since its
	/// damage is read.
	/// </summary>
	IEnumerator rushDamage(BattleObject target, float delay, Transform range, bool lastTarget = false, CommonBoss_SkillData data = null)
	{
		yield return new WaitForSeconds(delay - 0.01f);
		if (lastTarget) {
			if (data_SkillRush != null) {
				AudioController.StopSound("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_element01_run");
			}
			if (data_SkillTransform != null) {
				AudioController.StopSound("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_crustacean01_run");
			}
		}
		// While the boss's mCollider is enabled, no effect or damage is applied for this target.
		if (mCollider.enabled == true) {
			yield break;
		}

		attackEffectController.playBossAttackCircleEffect(element, range.position);
		if (data_SkillRush != null) {
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_element01_Hit");
		}
		if (data_SkillTransform != null) {
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Skill_crustacean01_hit");
		}
		damageHero(target, data.damage, data);
		// The boss's attackStatus is added to the target only when it is not the no status.
		if (attackStatus != (int)CoinsStatus.status.no) {
			(target as Coins).AddStatus(this,
				(CoinsStatus.status)attackStatus, 3);
		}
	}

	/// <summary>
	/// Tests whether a prop lies closer to the boss than the nearest hero inside skillRange at
	/// theAngle. It returns true only when both exist and the prop is strictly closer, so equal
	/// distances give false.
	/// </summary>
	bool CheckPropsFrontHero(Vector2 from, Vector2 dir, float dis) {
		List<Transform> propAndHero = new List<Transform>();
		List<Transform> list1 = Common.convertPropsToTransform(mBattleScene.propsController.propsList);
		List<Transform> list2 = Common.convertHerosToTransform (mBattleScene.heroesList);
		propAndHero.AddRange(list1);
		propAndHero.AddRange(list2);
		List<Transform> list = CheckObjectInRange_Rectangle(
			skillRange, propAndHero, theAngle, rangeAngle, false);
		Transform nearestPropWithCollider = null;
		Transform nearestHero = null;
		for (int i = 0; i < list.Count; i ++) {
			// The boss's own transform is excluded from every check.
			if (list[i] != transform) {
				if (list1.Contains(list[i])
					&& list[i].GetComponent<Collider2D>() != null) {
					if (nearestPropWithCollider == null)
						nearestPropWithCollider = list[i];
					else {
						float dis1 = Vector2.Distance(nearestPropWithCollider.position, transform.position);
						float dis2 = Vector2.Distance(list[i].position, transform.position);
						if (dis2 < dis1)
							nearestPropWithCollider = list[i];
					}
				}
				// A child of a prop counts as that prop, with the parent's position used for
				// distance.
				if (list[i].parent != null
					&& list1.Contains(list[i].parent)) {
					if (nearestPropWithCollider == null)
						nearestPropWithCollider = list[i].parent;
					else {
						float dis1 = Vector2.Distance(nearestPropWithCollider.position, transform.position);
						float dis2 = Vector2.Distance(list[i].parent.position, transform.position);
						if (dis2 < dis1)
							nearestPropWithCollider = list[i].parent;
					}
				}
				// Only members of the battle's heroesList count as heroes here.
				if (mBattleScene.heroesList.Contains(list[i].GetComponent<Heros>())) {
					if (nearestHero == null)
						nearestHero = list[i];
					else {
						float dis1 = Vector2.Distance(nearestHero.position, transform.position);
						float dis2 = Vector2.Distance(list[i].position, transform.position);
						if (dis2 < dis1)
							nearestHero = list[i];
					}
				}
			}
		}
		if (nearestPropWithCollider == null || nearestHero == null) {
            return false;
        }
        float dis3 = Vector2.Distance(nearestPropWithCollider.position, transform.position);
        float dis4 = Vector2.Distance(nearestHero.position, transform.position);
        if (dis3 < dis4) {
            return true;
        }
        return false;
	}

	/// <summary>
	/// fList1 holds the aim angle at index 0 and the range length (localScale.y) at index 1.
	/// </summary>
	public CommonBossData getSave_SkillRush() {
		CommonBossData data = new CommonBossData();
		data.b1 = charging_HunterSkill;
		data.fList1 = new List<float>();
		data.fList1.Add(theAngle);
		data.fList1.Add(skillRange.localScale.y);
		return data;
	}

	/// <summary>
	/// Requires skillRange from setup; the saved length is applied only while charging, and
	/// visibility follows the saved flag.
	/// </summary>
	public void loadSave_SkillRush(CommonBossData data) {
		charging_HunterSkill = data.b1;
		theAngle = data.fList1[0];
		skillRange.rotation = Quaternion.Euler(new Vector3(0, 0, theAngle));
		if (charging_HunterSkill) {
			getSkillRange(skillRange, data.fList1[1], true, rangeAngle);
		}
		showSkillRange(skillRange, charging_HunterSkill);
	}

	//   Action type - Skip hero action

	protected void setup_SkillSkipAction(CommonBoss_SkillData data) {
		data_SkillSkipAction = data;
	}

	/// <summary>
	/// Plays the charge effect, then starts randomDamage with the skip-action type without waiting
	/// for it.
	/// </summary>
	protected IEnumerator action_SkillSkipAction(object data) {
		data_SkillSkipAction = data as CommonBoss_SkillData;
		attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), this.transform);

		yield return new WaitForSeconds(0.5f);
		StartCoroutine(randomDamage(CommonBoss_ActionType.SkillSkipAction));
		yield return new WaitForSeconds(1);
	}

	/// <summary>
	/// Ends the action of each listed hero that is not a Summon and has not acted, marking its icon
	/// as moved or dead. The turn then passes to the first eligible hero, or the round ends.
	/// </summary>
	public void skipHero(List<BattleObject> skipList) {
		for (int i = 0; i < skipList.Count; i ++) {
			if (skipList[i] is Heros && !(skipList[i] is Summon)
				&& !(skipList[i] as Heros).actioned) {
				if (skipList[i].hP > 0) {
					BattleUIController.getInstance().setIconMoved(skipList[i] as Heros);
				}
				else {
					BattleUIController.getInstance().setIconDie(skipList[i] as Heros);
				}
				(skipList[i] as Heros).EndAction(false);
				(skipList[i] as Heros).SetEndAction();
                (skipList[i] as Heros).StopSelfRound();
				continue;
			}
		}
        mBattleScene.checkHeroKilled();
        List<BattleObject> heroList = GetHeroInBattleObject();
        for (int i = 0; i < heroList.Count; i ++) {
            // The next hero must be a non-Summon Heros not in skipList, alive, not Stunned or
            // Frozen and not yet acted; the first one found takes the turn.
            if (heroList[i] is Heros && !(heroList[i] is Summon)
				&& !skipList.Contains(heroList[i])
                && heroList[i].surival == true
				&& !(heroList[i] as Heros).CheckStatus(CoinsStatus.status.Stunned)
				&& !(heroList[i] as Heros).CheckStatus(CoinsStatus.status.Frozen)
				&& !(heroList[i] as Heros).actioned ) {

                mBattleScene.setCurrentHeroID((heroList[i] as Heros).teamID);
                mBattleScene.battleUIController.setIconCurrent(heroList[i] as Heros);
                mBattleScene.battleCamera.heroReadyMove(heroList[i] as Heros);
                (heroList[i] as Heros).StartSelfRound();
                mBattleScene.userInputController.SetEnable();
                mBattleScene.mHeroStart();
                return;
            }
        }
        // The round ends only when no Heros at all is left unacted; a stunned or skipped hero that
        // has not acted keeps it open.
        for (int i = 0; i < heroList.Count; i ++) {
            if (heroList[i] is Heros
                    && !(heroList[i] as Heros).actioned) {
                return;
            }
        }
        mBattleScene.mRoundEnd();
    }

	//   Action type - Transform

	protected void setup_SkillTransform(CommonBoss_SkillData data) {
		// Parses the two version tables into skill data and reads underHP from version2,
		// defaulting to 0. It builds a rectangle range from version1's angle plus a hidden middle
		// circle, and fixes action1 to kuanggai and attackStatus to Posion, so rushes use the
		// poison effect and add Posion on hit.
		data_SkillTransform = data;
		status = CoinsStatus.status.AttackNoDamage;
		version1 = data.version1;
		version2 = data.version2;
		data_version1 = CommonBoss_SkillData.parse(version1);
		data_version2 = CommonBoss_SkillData.parse(version2);
		underHP = Parser.JsonParse<float>(version2.ContainsKey("underHP") ? version2["underHP"] : 0);
		charging_HunterSkill = false;
		skillRange = getSkillRange_Rect(data.size, data_version1.rangeAngle);
		skillRange2 = getSkillRange_Circle(SuperSkillDefine.GetSuperSkillRange(SuperSkillRangeType.CIRCLE, SuperSkillRange.MIDDLE));
		skillRange2.gameObject.SetActive(false);
		theAngle = 0;
		isHunterBoss = true;
		action1 = (int)CoinsLocateRuleInBossSkill.kuanggai;
		timePerUnit = 0.05f;
		attackStatus = (int)CoinsStatus.status.Posion;
		translatePointController = null;
		brokenStatus = (CoinsStatus.status)data.brokenStatus;
		ResetBrokenRemain(data);
		// Each renderer in animPartical switches to the Sprites/Default shader.
		foreach (GameObject obj in animPartical) {
			obj.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Default");
		}
		autoAddStatus = true;
		// A boss that is already broken has all its statuses removed during setup.
		if (isBroke) {
			removeAllStatus();
		}
		objectDisplay.GetComponent<SpriteRenderer>().enabled = false;
		SetShapeMaterial();
	}
}
