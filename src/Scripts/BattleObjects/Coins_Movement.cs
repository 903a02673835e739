/*
 * Runs the death-time and movement logic shared by heroes and monsters: on-death passive
 * explosions, status clearing, the bind marker, angle-ordered target lists, fire spreading on
 * contact, halting, scripted flight and teleport, and passive stat multipliers. BeforeKilled
 * starts the beforeKilledPassive coroutine first and clears statuses afterwards. Fly and teleport
 * both disable the collider, call propsController.afterDisableCollider, move the coin frame by
 * frame and re-enable the collider at the end. OnCollisionEnter2D, canInfectFire and
 * clearInfectFireList share infectedFireCoinList, which holds the coins this coin set on fire
 * during the current frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public abstract partial class Coins : BattleObject
{
	protected override void BeforeKilled()
	{
		// Unity runs a started coroutine at once up to its first yield, so passives that do not
		// wait (for example ExplodeAfterDie with no targets, or the hits inside MonsterDieBoom)
		// resolve before removeAllStatus runs on the next line.
		StartCoroutine(beforeKilledPassive());
		removeAllStatus();
		mSurival = false;
		// The props controller is told about the death before the position is stored and before
		// the death animation starts.
		PropsController.getInstance().coinsDie(this);
		mWhereIDied = transform.position;

		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_die");
		StartCoroutine("DieAnim");
		// Hides the hit-point bar only if one is attached, so coins without a bar can still die.
		if(HpBar != null)
		{
			HpBar.gameObject.SetActive(false);
			HpBar.HideBugHpBar();
		}

		// The base death handling runs last, after all of this class's cleanup.
		base.BeforeKilled();
	}

	public override ObscuredInt _Damage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NORMAL, Nature.Element fromElement = Nature.Element.NO, Coins from = null, bool countCombo = true, bool ignoreStatus = false)
	{
		// With AttackNoDamage active the hit still goes through the base path at zero power, for
		// example 120 becomes 0, unless the caller set ignoreStatus.
		if(CheckStatus(CoinsStatus.status.AttackNoDamage) && !ignoreStatus)
		{
			attackPoint = 0;
		}

		// ignoreStatus is always passed to the base as false, so the base applies its own status
		// checks whatever the caller asked for here.
		return base._Damage(attackPoint, damageType, fromElement, from, countCombo, false);
	}

	private IEnumerator beforeKilledPassive()
	{
		// One passive can hold several of the keys below, and each one found fires in turn within
		// this loop.
		foreach(PassiveSkills skill in passiveList)
		{
			Dictionary<string, object> skillParam = skill.param as Dictionary<string, object>;

			if(skillParam.ContainsKey("ExplodeAfterDie"))
			{
				var param         = skillParam["ExplodeAfterDie"] as Dictionary<string, object>;	
				// atk is parsed as an integer and widened to float, so a fractional value in the
				// data is not kept.
				float   atk         = Parser.JsonParse<int>(param.ContainsKey("atk") ? param["atk"] : 0);
				List<BattleObject> attackList = getBattleObjectInRange(mBattleScene.getAllActiveCoins());

				if(attackList.Count > 0)
				{
					// Waits for the duration the camera call returns, so the explosion damage
					// lands after the camera move finishes.
					yield return new WaitForSeconds(BattleFieldCamera.getInstance().objectAttack(this, attackList));
				}

				foreach(BattleObject target in attackList)
				{
					// DirectDamage gets the raw atk value; unlike the Boom passives below, it is
					// not scaled by this coin's attack or the target's defence.
					target.DirectDamage(atk);
				}
			}
			if(skillParam.ContainsKey("MonsterDieBoom"))
			{
				var param         = skillParam["MonsterDieBoom"] as Dictionary<string, object>;	
				float   atk         = Parser.JsonParse<int>(param.ContainsKey("atk") ? param["atk"] : 0);
				float   CountRange   = Parser.JsonParse<int>(param.ContainsKey("CRange") ? param["CRange"] : 0);

				List<Heros> H = new List<Heros>();
				List<Heros> HH = new List<Heros>();

				// The effect plays whether or not any hero ends up in range, and for non-Monster
				// coins too.
				attackEffectController.playEffectByPath("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/skillFireCircle5_M", this.transform.position, -1);
					
				// A positive CRange collects targets from every active hero in the scene inside a
				// circle of diameter CRange. Otherwise the monster's own getHeroInRange list is
				// used.
				if(CountRange > 0)
				{
					if(this is Monster)
					{
						H = TempSceneController.GetInstance().getActiveHeroList();
						
						foreach (Heros heo in H)
						{
							// Adds a quarter of the hero's size so larger heroes are caught
							// sooner. Example: CRange 6 gives a limit of 3; a hero 2.5 away with
							// coinSize 2 scores 3.0 and is hit.
							float R = Vector2.Distance(transform.position,heo.transform.position) + heo.coinSize / 4;
							if(R <= CountRange /2 && !HH.Contains(heo))
							{
								HH.Add(heo);
							}
						}
					}
					if(HH!=null)
					{
						foreach (Heros heo in HH)
						{	
							// Damage curve: base = attack * atk, then base squared / (defence *
							// 5), capped at base. Example: attack 100, atk 2 gives 200; defence 50
							// gives 40000/250 = 160; defence 20 gives 400, which is capped to 200.
							float thisDmg = attack * atk;
							thisDmg = thisDmg * thisDmg / (heo.defence * 5);
							if(thisDmg > attack * atk)
								thisDmg = attack * atk;
							
							// The element modifier is applied after the cap, so the final value
							// can exceed attack * atk.
							thisDmg = Nature.elementEffectDamage(element, heo.element,thisDmg);
							
							heo.Attacked(element, thisDmg, false, heo.isBlock(), true);
						}
					}
					
				}
				else
				{
					if(this is Monster)
					{
						// The Contains check below drops duplicates that getHeroInRange might
						// return.
						H = (this as Monster).getHeroInRange(); 
						
						foreach (Heros heo in H)
						{
							
							if(!HH.Contains(heo))
							{
								HH.Add(heo);
							}
						}
					}	
					if(HH!=null)
					{
						foreach (Heros heo in HH)
						{
							float thisDmg = attack * atk;
							thisDmg = thisDmg * thisDmg / (heo.defence * 5);
							if(thisDmg > attack * atk)
								thisDmg = attack * atk;
							
							thisDmg = Nature.elementEffectDamage(element, heo.element,thisDmg);
							
							heo.Attacked(element, thisDmg, false,heo.isBlock(), true);
						}
					}
				}
				// Each MonsterDieBoom passive is followed by a half-second pause, so several such
				// passives go off one after another.
				yield return new WaitForSeconds(0.5f);
			}
			// Mirrors MonsterDieBoom with the roles swapped: only a Heros collects monsters, and
			// for any other coin the list stays empty while the effect still plays.
			if(skillParam.ContainsKey("HeroDieBoom"))
			{
				var param         = skillParam["HeroDieBoom"] as Dictionary<string, object>;	
				float   atk         = Parser.JsonParse<int>(param.ContainsKey("atk") ? param["atk"] : 0);
				float   CountRange   = Parser.JsonParse<int>(param.ContainsKey("CRange") ? param["CRange"] : 0);

				List<Monster> M = new List<Monster>();
				List<Monster> MM = new List<Monster>();

				attackEffectController.playEffectByPath("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/skillFireCircle5_M", this.transform.position, -1);
					
				if(CountRange > 0)
				{
					if(this is Heros)
					{
						M = TempSceneController.GetInstance().getActiveMonsterList();
						
						foreach (Monster mon in M)
						{
							// Same reach test as for heroes: distance plus a quarter of the
							// monster's size must not exceed half of CRange.
							float R = Vector2.Distance(transform.position,mon.transform.position) + mon.coinSize / 4;
							if(R <= CountRange /2 && !MM.Contains(mon))
							{
								MM.Add(mon);
							}
						}
					}
					if(MM!=null)
					{
						foreach (Monster mon in MM)
						{	
							// Same capped quadratic curve as above, using the monster's defence.
							float thisDmg = attack * atk;
							thisDmg = thisDmg * thisDmg / (mon.defence * 5);
							if(thisDmg > attack * atk)
								thisDmg = attack * atk;
							
							thisDmg = Nature.elementEffectDamage(element, mon.element,thisDmg);
							
							mon.Attacked(element, thisDmg, false, mon.isBlock(), true);
						}
					}
					
				}
				else
				{
					if(this is Heros)
					{
						M = (this as Heros).getMonsterInRange(); 
						foreach (Monster mon in M)
						{
							
							if(!MM.Contains(mon))
							{
								MM.Add(mon);
							}
						}
					}	
					if(MM!=null)
					{
						foreach (Monster mon in MM)
						{
							float thisDmg = attack * atk;
							thisDmg = thisDmg * thisDmg / (mon.defence * 5);
							if(thisDmg > attack * atk)
								thisDmg = attack * atk;
							
							thisDmg = Nature.elementEffectDamage(element, mon.element,thisDmg);
							
							mon.Attacked(element, thisDmg, false,mon.isBlock(), true);
						}
					}
				}
				// Same half-second stagger as after MonsterDieBoom.
				yield return new WaitForSeconds(0.5f);
			}
		}
	}

	public void removeAllStatusV2()
	{
		// Walks backwards so the indices still to be visited stay valid if RemoveStatus takes the
		// current entry out of statusList.
		for(int i = statusList.Count - 1; i >= 0; i--)
		{
			// Keeps buff-type and protective statuses (attack, defence, critical and recovery ups,
			// damage reductions, Taunt, SoulLink) and removes every other status.
			if(statusList[i].theStatus != CoinsStatus.status.AtkUp &&
			   statusList[i].theStatus != CoinsStatus.status.DefUp &&
			   statusList[i].theStatus != CoinsStatus.status.AttackNoDamage &&
			   statusList[i].theStatus != CoinsStatus.status.ElementDamageDown &&
			   statusList[i].theStatus != CoinsStatus.status.ElementNoDamage &&
			   statusList[i].theStatus != CoinsStatus.status.AttackTypeDamageDown &&
			   statusList[i].theStatus != CoinsStatus.status.RaceDamageDown &&
			   statusList[i].theStatus != CoinsStatus.status.CriUp &&
			   statusList[i].theStatus != CoinsStatus.status.Taunt && 
			   statusList[i].theStatus != CoinsStatus.status.SoulLink &&
			   statusList[i].theStatus != CoinsStatus.status.RecUp )
			{
				RemoveStatus(statusList[i]);
			}
		}
		// This path refreshes the bar without a null check, unlike removeAllStatus.
		HpBar.UpdateCoinStatus(statusList);
	}

	public void removeAllStatus()
	{
		// RemoveStatus runs for each entry so its per-status teardown happens, from the last entry
		// to the first.
		for(int i = statusList.Count - 1; i >= 0; i--)
		{
			RemoveStatus(statusList[i]);
		}
		// Clearing afterwards leaves the list empty whatever RemoveStatus did with it.
		statusList.Clear();
		if(HpBar != null)
			HpBar.UpdateCoinStatus(statusList);
	}

	public void AddBind()
	{
		// Sets the inAim flag before any visual work, so the flag is set even if no marker is
		// shown yet.
		inAim = true;
		// Reuses a marker left from an earlier bind; RemoveBind only deactivates it, so it is
		// created at most once per coin while it stays under the coin.
		Transform trans = transform.Find("Status_Bind");
		if(trans != null)
		{
			trans.gameObject.SetActive(true);
		}
		else
		{
			trans = SceneResources.GetInstance().GetBindEffect();
			// The fixed name lets later Find calls, here and in RemoveBind, locate this child.
			trans.name = "Status_Bind";
			// Marker scale grows with size: cSize 2 gives 1.0, cSize 3 gives 1.2. The cast
			// truncates cSize to an integer first.
			float size = (int)cSize * 0.2f + 0.6f;

			trans.transform.parent = transform;
			// A local z of -1 places the marker in front of the coin.
			trans.transform.localPosition = new Vector3(0, 0, -1);
			trans.transform.localScale = new Vector3(size, size, 1);
		}
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Flower Skills/boss_skill_flower_green_connect");
	}

	public void RemoveBind()
	{
		inAim = false;
		Transform trans = transform.Find("Status_Bind");
		if(trans != null)
		{
			trans.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Selection sort by the angle (atan2, in degrees, range -180 to 180) of the vector from each
	/// target to Obj, in ascending order. Example with Obj at the origin: a target at (0,1) gives
	/// -90 and comes before a target at (1,0), which gives 180. The sort removes every element from
	/// the list it is given.
	/// </summary>
	protected List<BattleObject> sortTargetAngle(Transform Obj,List<BattleObject> targetList)
	{
		List<BattleObject> tempList = new List<BattleObject>();
		BattleObject first = null;
		float range = 0;
		if(targetList.Count > 0)
		{
			first = targetList[0];
			// range stays at the distance to the list's original first element and is never
			// updated below.
			range = Vector2.Distance(transform.position, targetList[0].transform.position);
		}
		while(targetList.Count > 0)
		{
			// The scan starts from the last element, and <= lets earlier indices win ties, so
			// equal angles resolve to the lowest index.
			BattleObject minCoins = targetList[targetList.Count - 1];
			for(int i = targetList.Count - 1; i >= 0; i--)
			{
				Vector3 relative = (Obj.position - targetList[i].transform.position).normalized;
				float angle = Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg;
				
				Vector3 relativeX = (Obj.position - minCoins.transform.position).normalized;
				float angleX = Mathf.Atan2(relativeX.y, relativeX.x) * Mathf.Rad2Deg;
				
				if(angle <= angleX )
				{
					minCoins = targetList[i];
				}
			}
			// For melee, first ends as the last target in sorted order that is strictly nearer
			// than the original first element, or stays that element if none is nearer.
			if(attackType == AttackType.MELEE) 
			{
				if(Vector2.Distance(transform.position, minCoins.transform.position) < range)
				{
					first = minCoins;
				}
			}
			tempList.Add(minCoins);
			targetList.Remove(minCoins);
		}
		// Melee only: moves the target chosen as first to the head of the result so it is struck
		// first. The loop stops before index 0, so nothing moves when first is already at the
		// head.
		if(tempList.Count > 0 && attackType == AttackType.MELEE)
		{
			List<BattleObject> same = new List<BattleObject>();
			for(int i=tempList.Count - 1;i>0;i--)
			{
				if(tempList[i] == first)
				{		
					same.Add(first);
					tempList.Remove(first);
				}
			}
			tempList.InsertRange(0,same);
		}
		return tempList;
	}
	/// <summary>
	/// Same angle ordering for Coins lists, with no melee reordering; it also empties the input
	/// list.
	/// </summary>
	protected List<Coins> sortTargetAngle(Transform Obj,List<Coins> targetList)
	{
		List<Coins> tempList = new List<Coins>();
		while(targetList.Count > 0)
		{
			Coins minCoins = targetList[targetList.Count - 1];
			for(int i = targetList.Count - 1; i >= 0; i--)
			{
				Vector3 relative = (Obj.position - targetList[i].transform.position).normalized;
				float angle =  Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg;

				Vector3 relativeX = (Obj.position - minCoins.transform.position).normalized;
				float angleX = Mathf.Atan2(relativeX.y, relativeX.x) *Mathf.Rad2Deg;

				if(angle <= angleX ){
					minCoins = targetList[i];
				}
			}

			tempList.Add(minCoins);
			targetList.Remove(minCoins);
		}
		return tempList;
	}
	
	/// <summary>
	/// Same angle ordering for Heros lists; it empties the input list.
	/// </summary>
	protected List<Heros> sortTargetAngle(Transform Obj,List<Heros> targetList)
	{
		List<Heros> tempList = new List<Heros>();
		while(targetList.Count > 0)
		{
			Heros minCoins = targetList[targetList.Count - 1];
			for(int i = targetList.Count - 1; i >= 0; i--)
			{
				Vector3 relative = (Obj.position - targetList[i].transform.position).normalized;
				float angle = Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg;
				
				Vector3 relativeX = (Obj.position - minCoins.transform.position).normalized;
				float angleX = Mathf.Atan2(relativeX.y, relativeX.x) *Mathf.Rad2Deg;
				
				if(angle <= angleX ){
					minCoins = targetList[i];
				}
			}
			
			tempList.Add(minCoins);
			targetList.Remove(minCoins);
		}
		return tempList;
	}
	
	/// <summary>
	/// Same angle ordering for Summon lists; it empties the input list.
	/// </summary>
	protected List<Summon> sortTargetAngle(Transform Obj,List<Summon> targetList)
	{
		List<Summon> tempList = new List<Summon>();
		while(targetList.Count > 0)
		{
			Summon minCoins = targetList[targetList.Count - 1];
			for(int i = targetList.Count - 1; i >= 0; i--)
			{
				Vector3 relative = (Obj.position - targetList[i].transform.position).normalized;
				float angle = Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg;
				
				Vector3 relativeX = (Obj.position - minCoins.transform.position).normalized;
				float angleX = Mathf.Atan2(relativeX.y, relativeX.x) *Mathf.Rad2Deg;
				
				if(angle <= angleX ){
					minCoins = targetList[i];
				}
			}
			
			tempList.Add(minCoins);
			targetList.Remove(minCoins);
		}
		return tempList;
	}

	protected virtual void OnCollisionExit2D(Collision2D coll)
	{
		// Friction tracing runs only while the body still has speed; the scene is told the contact
		// ended in every case.
		if(mRigiBody.velocity.magnitude != 0)
			MoveFrictionTrace();
		mBattleScene.reportCoinsCollisionEnd( this );
	}

	protected override void OnCollisionEnter2D (Collision2D coll)
	{
		// The base call runs first; the coin field read below is the other party of this contact.
		base.OnCollisionEnter2D(coll);
		
		// Fire spreads only from a burning coin to heroes or monsters that are not Ghosts.
		if((coin is Heros || coin is Monster) && !(coin is Ghost) && CheckStatus( CoinsStatus.status.Fire ) )
		{
			if(coin.canInfectFire(this))
			{
				// The new Fire carries an ATKDOWN effect with a value of 3.
				coin.AddStatus( this, CoinsStatus.status.Fire, new SuperSkillStatus(SuperSkillStatusType.ATKDOWN, 3) , Nature.Element.NO, false );
				infectedFireCoinList.Add(coin);
				// Restarting the string-started coroutine means the infected list clears one frame
				// after the latest infection, not after the first.
				StopCoroutine("clearInfectFireList");
				StartCoroutine("clearInfectFireList");
			}
		}
	}

	public void stopMove()
	{
		// Velocity is zeroed now and again one frame later, so motion picked up before the next
		// frame is also cancelled.
		mRigiBody.angularVelocity = 0;
		mRigiBody.velocity = Vector3.zero;
		// StartCoroutine cannot run on an inactive GameObject, so the delayed reset is skipped
		// there.
		if(gameObject.activeSelf)
			StartCoroutine(_stopMove());
	}
	
	private IEnumerator _stopMove()
	{
		yield return 0;
		
		mRigiBody.angularVelocity = 0;
		mRigiBody.velocity = Vector3.zero;
	}

	/// <summary>
	/// Called on the coin being touched, with the burning source as the argument. It refuses if
	/// this coin set the source on fire this frame, which stops fire passing back and forth, or if
	/// this coin's own Fire still has 3 remaining, meaning it was just applied.
	/// </summary>
	public virtual bool canInfectFire(Coins coin)
	{
		bool flag = !infectedFireCoinList.Contains(coin);
		if(flag)
		{
			CoinsStatus cs = getStatus(CoinsStatus.status.Fire);
			if(cs != null)
				flag = cs.remain != 3;
		}
		return flag;
	}

	protected IEnumerator clearInfectFireList()
	{
		// Waits one frame so every collision in the current frame sees the same list before it
		// empties.
		yield return 0;
		infectedFireCoinList.Clear();
	}

	public void sixStarsaim(float flyTime, float scale = 1)
	{
		// Casts to Heros without a check, so callers must only use it on heroes that have the
		// skillFireStraight6star child.
		int ChildNum = (this as Heros).mSuperSkillControl.CheckTransformChild ("skillFireStraight6star");
		Animation motion = transform.GetChild(ChildNum).GetComponent<Animation> ();

		#region start animation
		float _startScale  = motion.transform.localScale.x;
		// The peak scale grows with flight time: flyTime 0.51 gives 2.2 times scale, and 1.02
		// gives 3.0.
		float _aimScale = (flyTime / 0.51f *0.8000001f + 1.4f)*scale;

		float _startZ   = -20;
		float _endZ     = 0;

		float _startAlpha = 1;
		float _endAlpha   = 1;
		
		AnimationCurve aimScaleCurve = new AnimationCurve();
		// Scale rises from the current value to the peak by 40% of the flight, holds until 75%,
		// then settles at 1 on landing.
		aimScaleCurve.AddKey(0, _startScale);
		aimScaleCurve.AddKey(flyTime * 0.4f, _aimScale);
		aimScaleCurve.AddKey(flyTime * 0.75f, _aimScale);
		aimScaleCurve.AddKey(flyTime, 1);
		
		AnimationCurve aimZCurve = new AnimationCurve();
		aimZCurve.AddKey(0, _startZ);
		aimZCurve.AddKey(flyTime, _endZ);
		
		AnimationCurve aimAlphaCurve = new AnimationCurve();
		aimAlphaCurve.AddKey(0, _startAlpha);
		aimAlphaCurve.AddKey(flyTime, _endAlpha);
		
		AnimationClip _clip = new AnimationClip();
		_clip.legacy = true;
		_clip.SetCurve("", typeof(Transform), "localScale.x", aimScaleCurve);
		_clip.SetCurve("", typeof(Transform), "localScale.y", aimScaleCurve);
		// The z scale uses the constant-1 alpha curve, so only x and y actually pulse.
		_clip.SetCurve("", typeof(Transform), "localScale.z", aimAlphaCurve);
		_clip.SetCurve("", typeof(Transform), "localPosition.z", aimZCurve);
		
		_clip.name = "ff";
		motion.AddClip(_clip, "ff");
		#endregion		
		
		motion.Play("ff");
	}
	/// <summary>
	/// Moves in a straight line at a constant rate, totalTime = distance * timePerUnit; for example
	/// 4 units at 0.1 takes 0.4 s. A zero distance skips the loop entirely.
	/// </summary>
	public IEnumerator fly(Vector3 toPos, float timePerUnit, bool checkInSideMap = false, bool removeStatusAfterFly = false, int brokenRemain = 3, IEnumerator callback = null)
	{
		mCollider.enabled = false;
		if(mBattleScene.propsController != null)
		{
			mBattleScene.propsController.afterDisableCollider(this);
		}
		Vector3 fromPos = transform.position;
		float distance  = Vector2.Distance(fromPos, toPos);
		
		float totalTime = distance * timePerUnit;
		
		float time = 0;
		
		float _x   = toPos.x - fromPos.x;
		float _y   = toPos.y - fromPos.y;
		
		// Despite its name, this flag removes AttackNoDamage at the start of the flight, and it
		// also stops the early-stop path from stunning.
		if(removeStatusAfterFly)
		{
			RemoveStatus(CoinsStatus.status.AttackNoDamage);
		}

		if(this is Heros && (this as Heros).mSuperSkillControl.SIXFLY)
		{
			sixStarsaim(totalTime, 1);
		}


		while(time < totalTime)
		{
			// time advances only after the yield, so the first frame places the coin at fromPos.
			// The loop exits before _time reaches 1.
			float _time = time/totalTime;
			
			Vector3 nextPos = new Vector3(fromPos.x + _x * _time, fromPos.y + _y * _time, 0);		

			if(checkInSideMap)
			{
				// Each frame tests a box one sixth of mSize wide; leaving the map edge or coming
				// near props ends the flight where it is.
				Bounds checkSize = new Bounds(nextPos, new Vector3((float)mSize/6, (float)mSize/6, 0));
				if(!TempSceneController.GetInstance().InsideEdge(TempSceneController.GetInstance().mTileMapEdge.points, checkSize) ||
				   TempSceneController.GetInstance().positionCloseToProps(nextPos, 3, true)
				   )
				{
					updateZ();
					mCollider.enabled = true;
					if(!removeStatusAfterFly)
					{
						RemoveStatus(CoinsStatus.status.AttackNoDamage);
						// The stun lasts brokenRemain + 1, which is 4 with the default of 3.
						AddStatus( this, CoinsStatus.status.BossStunned, brokenRemain + 1, 0f );
					}

					if(callback != null)
					{
						// The callback runs only on this early-stop path; a flight that finishes
						// normally never starts it.
						yield return StartCoroutine(callback);
					}
					
					yield break;
				}
			}



			this.transform.position = nextPos;
			updateZ();

			yield return 0;
			
			time += Time.deltaTime;
		}

		if(this is Heros && (this as Heros).mSuperSkillControl.SIXFLY)
		{
			// CheckTransformChild returning 0 is treated as no Beast child, so the effect is
			// spawned the first time and reactivated on later flights.
			if(this is Heros && (this as Heros).mSuperSkillControl.CheckTransformChild("Beast") == 0)
			{(this as Heros).mSuperSkillControl.PlaySkillEffect(
					"EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/Beast",
					gameObject.transform,
					-1);//beast god coming
			}
			else
				gameObject.transform.GetChild((this as Heros).mSuperSkillControl.CheckTransformChild("Beast")).gameObject.SetActive(true);
			
			int ChildNum = (this as Heros).mSuperSkillControl.CheckTransformChild("Beast");
			Transform mon = transform.GetChild (ChildNum);
			mon.transform.position = new Vector3(transform.position.x,transform.position.y+1,transform.position.z);
			
			Animation monster = transform.GetChild (ChildNum).GetComponent<Animation>();
			monster.Play("beastgodown");	
			// Holds for 1.5 s for the beast animation, then hides the child and resets its
			// position to the coin's.
			yield return new WaitForSeconds(1.5f);
			
			if((this as Heros).mSuperSkillControl.CheckTransformChild("Beast") != 0)
			{
				transform.GetChild((this as Heros).mSuperSkillControl.CheckTransformChild("Beast")).gameObject.SetActive(false);
				transform.GetChild((this as Heros).mSuperSkillControl.CheckTransformChild("Beast")).transform.position = 
					new Vector3(transform.position.x,transform.position.y,transform.position.z);
			}
		}
		
		// 檢查是否有飛越目標位置
		if(Vector2.Distance(fromPos, this.transform.position) > distance)
		{
			// Snaps to toPos only when the coin has travelled farther than the planned distance.
			this.transform.position = toPos;
		}
		updateZ();
		// The collider is always turned back on here, whatever its state before the flight.
		mCollider.enabled = true;

	}

	public IEnumerator teleport(Vector3 toPos, bool skipAnim = false)
	{
		// isTeleporting stays true for the whole sequence, including the waits.
		isTeleporting = true;
		// Stores the collider's previous state so it is restored at the end rather than forced on.
		bool colliderEnable = mCollider.enabled;
		mCollider.enabled = false;
		if(mBattleScene.propsController != null)
		{
			mBattleScene.propsController.afterDisableCollider(this);
		}

		if(this.displayController is HeroDisplayControl) {
			(this.displayController as HeroDisplayControl).StopDust();
		} else if(this.displayController is MonsterDisplayControl) {
			(this.displayController as MonsterDisplayControl).StopDust();
		}

		// visual effect
		Animation anim = GetComponent<Animation>();
		if(! skipAnim) {
			if(anim == null) {
				anim = gameObject.AddComponent<Animation>();
			}
			// Clips are built on first use and kept on the Animation component by name, so later
			// teleports reuse them.
			AnimationClip hideClip = anim.GetClip("teleportHide");
			if(hideClip == null)
			{
				AnimationCurve _curveScale = new AnimationCurve();
				AnimationCurve _curveScaleY = new AnimationCurve();
				AnimationCurve _curveScaleZ = new AnimationCurve();
				float hideTime = 0.25f;

				// reduce scale
				_curveScale.AddKey(0, 1);
				_curveScale.AddKey(hideTime, 0);
				
				_curveScaleY.AddKey(0, 1);
				_curveScaleY.AddKey(hideTime, 3);
				
				_curveScaleZ.AddKey(0, 1);
				_curveScaleZ.AddKey(hideTime, 0);
				
				hideClip = new AnimationClip();
				hideClip.legacy = true;
				hideClip.SetCurve("", typeof(RectTransform), "localScale.x", _curveScale);
				hideClip.SetCurve("", typeof(RectTransform), "localScale.y", _curveScaleY);
				hideClip.SetCurve("", typeof(RectTransform), "localScale.z", _curveScale);
				anim.AddClip(hideClip, "teleportHide");
			}
			
			anim.Play("teleportHide");
			AttackEffectController.getInstance().playTeleportEffect(transform.position);
			yield return new WaitForSeconds(hideClip.length);
		}
		// Sets localPosition, so toPos is read relative to the parent.
		transform.localPosition = toPos;
		updateZ();
		
		// second visual effect
		yield return new WaitForSeconds(0.1f);
		if(! skipAnim) {
			AttackEffectController.getInstance().playTeleportEffect(transform.position);

			yield return new WaitForSeconds(0.4f);
			AnimationClip showClip = anim.GetClip("teleportShow");
			if(showClip == null)
			{
				AnimationCurve _curveScale = new AnimationCurve();
				AnimationCurve _curveScaleY = new AnimationCurve();
				AnimationCurve _curveScaleZ = new AnimationCurve();
				float showTime = 0.25f;
				// increase scale
				_curveScale.AddKey(0, 0);
				_curveScale.AddKey(showTime, 1);
				
				_curveScaleY.AddKey(0, 3);
				_curveScaleY.AddKey(showTime, 1);
				
				_curveScaleZ.AddKey(0, 0);
				_curveScaleZ.AddKey(showTime, 1);
				
				showClip = new AnimationClip();
				showClip.legacy = true;
				showClip.SetCurve("", typeof(RectTransform), "localScale.x", _curveScale);
				showClip.SetCurve("", typeof(RectTransform), "localScale.y", _curveScaleY);
				showClip.SetCurve("", typeof(RectTransform), "localScale.z", _curveScale);
				anim.AddClip(showClip, "teleportShow");
			}
			anim.Play("teleportShow");
			yield return new WaitForSeconds(showClip.length);
		}
		mCollider.enabled = colliderEnable;

		if(this.displayController is HeroDisplayControl) {
			(this.displayController as HeroDisplayControl).StartDust();
		} else if(this.displayController is MonsterDisplayControl) {
			(this.displayController as MonsterDisplayControl).StartDust();
		}
		isTeleporting = false;
	}

	public override bool forceKill()
	{
		// The hurt animation plays only when the base kill succeeds.
		if(base.forceKill())
		{
			PlayHurtAnimation();
			return true;
		}
		return false;
	}

	private float inStatusValueUp(string key)
	{
		// Starts at a neutral multiplier of 1 and adds each bonus whose required status is
		// currently on this coin. Example: two matching passives with atkp 0.2 and 0.3 give 1.5;
		// with none it stays 1.0.
		float value = 1.0f;
		if(passiveList != null)
		{
			foreach(PassiveSkills skill in passiveList)
			{
				Dictionary<string, object> skillParam = skill.param as Dictionary<string, object>;
				
				if(skillParam.ContainsKey("inStatusValueUp"))
				{
					var _param = skillParam["inStatusValueUp"] as Dictionary<string, object>;
					// The status entry is read without a ContainsKey check, so every
					// inStatusValueUp block must define it.
					var _status = (CoinsStatus.status)Parser.JsonParse<int>(_param["status"]);
					if(this.CheckStatus(_status))
					{
						if(_param.ContainsKey(key))
						{
							value += Parser.JsonParse<float>(_param[key]);
						}
					}
				}
			}
		}
		return value;
	}

	protected float inStatusValueUp_atkp()
	{
		return inStatusValueUp("atkp");
	}

	protected float inStatusValueUp_defp()
	{
		return inStatusValueUp("defp");
	}
	
	protected float inStatusValueUp_rcvp()
	{
		return inStatusValueUp("rcvp");
	}
	
	protected float inStatusValueUp_hpp()
	{
		return inStatusValueUp("hpp");
	}
	
	protected float inStatusValueUp_cri()
	{
		return inStatusValueUp("cri");
	}
	
	protected float inStatusValueUp_criDamage()
	{
		return inStatusValueUp("criDamage");
	}
	
	protected float inStatusValueUp_rangep()
	{
		return inStatusValueUp("rangep");
	}

	protected float hyperPassive_wild(BattleObject target, float factor1, float factor2)
	{
		// Both factors grow as health drops. Example: attacker at 25/100 with factor1 0.4 gives
		// 1.3, target at 50/100 with factor2 0.2 gives 1.1, result 1.43; both at full health gives
		// 1.0.
		float factor_attacker = (1.0f - (float)(this.hP) / (float)(this.maxHP)) * factor1 + 1.0f;
		float factor_target = (1.0f - (float)(target.hP) / (float)(target.maxHP)) * factor2 + 1.0f;
		return factor_attacker * factor_target;
	}

	// 連續物理攻擊被動技能
	public void muithitbuff(Coins C)
	{
		// For each BuffEndRoundpassive that passes checkCanApplyPassive, the double and triple
		// flags each add Atk and Cri*100 while their hit counter is below Max, so one passive with
		// both flags can apply twice. Example: Atk 0.1 and Cri 0.05 with both flags give BuffAtk
		// 0.2 and BuffCri 10.
		float BuffAtk = 0;
		float BuffCri = 0;
		foreach (PassiveSkills P in passiveList)
		{
			Dictionary<string, object> passive = (Dictionary<string, object>)P.param;
			if( passive.ContainsKey("BuffEndRoundpassive"))
			{
				var comboPassive = passive["BuffEndRoundpassive"] as Dictionary<string, object>;
				float Max = Parser.JsonParse<float>(comboPassive.ContainsKey("Max") ? comboPassive["Max"] : 0);
				float Atk = Parser.JsonParse<float>(comboPassive.ContainsKey("Atk") ? comboPassive["Atk"] : 0);
				float Cri = Parser.JsonParse<float>(comboPassive.ContainsKey("Cri") ? comboPassive["Cri"] : 0);
				bool  isdo = Parser.JsonParse<bool>(comboPassive.ContainsKey("double") ? comboPassive["double"] : false);
				bool  ist =  Parser.JsonParse<bool>(comboPassive.ContainsKey("truble") ? comboPassive["truble"] : false);

				if(checkCanApplyPassive(this, comboPassive))
				{
					if(isdo && doubleHittimes < Max)
					{
						BuffAtk += Atk;
						BuffCri += Cri*100;
					}
					if(ist && threeHittimes < Max)
					{
						BuffAtk += Atk;
						BuffCri += Cri*100;
					}
				}
			}
		}
		
		// The totals are added on top of the existing buffs and nothing here resets them, so
		// repeated calls keep stacking.
		if(BuffAtk > 0 || BuffCri > 0)
		{
			mPassiveBuffAtkPercent = mPassiveBuffAtkPercent + BuffAtk;
			mPassiveBuffCriticalChance = mPassiveBuffCriticalChance + BuffCri;
		}
	}
}
