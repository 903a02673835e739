/*
 * Runs one coin's attack in battle by building legacy Animation clips from keyframe curves at
 * runtime and timing damage reports, sounds and effects against them. SetUp must run before an
 * attack: it records the actor's scale, from which the ready and end clips are built, and Start
 * caches the effect controller. Gogogo stores the target list, clears the complete flag and chains
 * PrepareAttack, StartAttack and EndHitAll, so a caller can either yield on it or poll
 * GetFinishAnimationAttack. StartAttack branches on attack type and consumes or walks the shared
 * target list, in which repeated consecutive entries mean multi-hits on the same target.
 * FlyAnimation and PlayHurtAnim play standalone clips outside that chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoinsAnimationController:MonoBehaviour
{
	/// <summary>
	/// Built by PrepareReadyAnimation and registered on the actor under the name "pp".
	/// </summary>
	private AnimationClip	prepareAttack;
	/// <summary>
	/// Its length sets the wait in EndHitAll, so SetUp must have run before any attack finishes or
	/// this is null.
	/// </summary>
	private AnimationClip	endAttack;
	
	/// <summary>
	/// Ordered attack targets in which the same object in consecutive slots means a double or
	/// triple hit; Gogogo stores the caller's list itself, which StartAttack shrinks and EndHitAll
	/// clears.
	/// </summary>
	public List<BattleObject>		targetList;
	public	Coins			mMaster;														//serving as observer
	public	Animation		actor;
	public	Animation		CoinSprite;
	/// <summary>
	/// Set false by Gogogo and true only as the last step of EndHitAll.
	/// </summary>
	protected bool			complete  = false;												//to know whether it is done
	
	/// <summary>
	/// The actor's x scale, captured in SetUp; tranScale is 1.5 times it, so 2 gives 3.
	/// </summary>
	protected float			origScale;
	protected float			tranScale;
	
	protected AttackEffectController	attackEffectController;
	
	/////////////////////////////////////////////
	//
	//	Start method
	//
	/////////////////////////////////////////////
	private void Start()
	{
		// Start runs before the first frame, so an attack begun earlier would reach StartAttack
		// with no effect controller.
		attackEffectController = AttackEffectController.getInstance();
	}
	/////////////////////////////////////////////
	//
	//	setup method for coin	
	//
	/////////////////////////////////////////////
	public	void	SetUp()
	{		
		targetList	= new List<BattleObject>();
		origScale	= actor.transform.localScale.x;
		tranScale	= origScale * 1.5f;
		
		// Both clip builders read origScale and tranScale, so those must be set first.
		PrepareReadyAnimation();		
		PrepareEndAnimation();
	}
	
	/////////////////////////////////////////////
	//
	//	begin frm here	
	//
	/////////////////////////////////////////////
	public	IEnumerator Gogogo(Coins from, List<BattleObject> attackMonsterList)
	{
		// Keeps the reference, not a copy: the caller's list is emptied as the attack runs.
		targetList	= attackMonsterList;
		
		complete	= false;
		
		// Yields until the whole chain, including EndHitAll, is done, so complete is true when
		// this resumes.
		yield return StartCoroutine(PrepareAttack(from));
	}
	
	/////////////////////////////////////////////
	//
	//	Prepare the readying animation
	//
	/////////////////////////////////////////////
	protected	virtual void	PrepareReadyAnimation()
	{
		// The z scale is held at the current y scale for the clip, while x and y both follow the
		// growing curve below.
		float			origZ			= actor.transform.localScale.y;
		AnimationCurve	animationCurveX	= new AnimationCurve();
		
		// Over 0.21 s the coin grows from origScale to tranScale and sinks to local z -5.
		animationCurveX.AddKey(0.0f, origScale);
		animationCurveX.AddKey(0.21f, tranScale);

		AnimationCurve	animationCurveZ	= new AnimationCurve();
		animationCurveZ.AddKey(0.0f, origZ);
		animationCurveZ.AddKey(0.21f, origZ);

		AnimationCurve	animationCurveUpDown	= new AnimationCurve();
		animationCurveUpDown.AddKey(0.0f, 0.0f);
		animationCurveUpDown.AddKey(0.21f, -5.0f);
		
		AnimationCurve	animationCurveLeftRight	= new AnimationCurve();
		animationCurveLeftRight.AddKey(0.0f, 0.0f);
		animationCurveLeftRight.AddKey(0.21f, 0.0f);
		
		prepareAttack	= new AnimationClip();	
		prepareAttack.legacy	= true;
		
		// An empty path animates the actor's own transform; legacy is set so the Animation
		// component can play the clip.
		prepareAttack.SetCurve(string.Empty, typeof(Transform), "localScale.x", animationCurveX);
		prepareAttack.SetCurve(string.Empty, typeof(Transform), "localScale.y", animationCurveX);
		prepareAttack.SetCurve(string.Empty, typeof(Transform), "localScale.z", animationCurveZ);
		prepareAttack.SetCurve(string.Empty, typeof(Transform), "localPosition.x", animationCurveLeftRight);
		prepareAttack.SetCurve(string.Empty, typeof(Transform), "localPosition.y", animationCurveLeftRight);
		prepareAttack.SetCurve(string.Empty, typeof(Transform), "localPosition.z", animationCurveUpDown);
		prepareAttack.name	= "pp";
		
		actor.AddClip(prepareAttack, "pp");
	}

	/////////////////////////////////////////////
	//
	//	Prepare the ending animation
	//
	/////////////////////////////////////////////
	protected	virtual void	PrepareEndAnimation()
	{
		float			origZ			= actor.transform.localScale.y;
		AnimationCurve	animationCurveX	= new AnimationCurve();
		// Mirror of the ready clip: shrinks from tranScale back to origScale and rises from z -5
		// to 0 in 0.21 s.
		animationCurveX.AddKey(0.0f, tranScale);
		animationCurveX.AddKey(0.21f, origScale);

		AnimationCurve	animationCurveZ	= new AnimationCurve();
		animationCurveZ.AddKey(0.0f, origZ);
		animationCurveZ.AddKey(0.21f, origZ);
		
		
		AnimationCurve	animationCurveUpDown	= new AnimationCurve();
		animationCurveUpDown.AddKey(0.0f, -5.0f);
		animationCurveUpDown.AddKey(0.21f, 0.0f);
		
		AnimationCurve	animationCurveLeftRight	= new AnimationCurve();
		animationCurveLeftRight.AddKey(0.0f, 0.0f);
		animationCurveLeftRight.AddKey(0.21f, 0.0f);

		endAttack	= new AnimationClip();	
		endAttack.legacy	= true;
		
		endAttack.SetCurve(string.Empty, typeof(Transform), "localScale.x", animationCurveX);
		endAttack.SetCurve(string.Empty, typeof(Transform), "localScale.y", animationCurveX);
		endAttack.SetCurve(string.Empty, typeof(Transform), "localScale.z", animationCurveZ);
		
		endAttack.SetCurve(string.Empty, typeof(Transform), "localPosition.x", animationCurveLeftRight);
		endAttack.SetCurve(string.Empty, typeof(Transform), "localPosition.y", animationCurveLeftRight);
		endAttack.SetCurve(string.Empty, typeof(Transform), "localPosition.z", animationCurveUpDown);		
		
		endAttack.name	= "ee";
		
		actor.AddClip(endAttack, "ee");
	}

	/////////////////////////////////////////////
	//
	//	Prepare for the Attack	
	//
	/////////////////////////////////////////////
	protected	virtual	IEnumerator		PrepareAttack(Coins from)
	{
		// Starts the sprite attack clip and then runs the target sequence.
		CoinSprite.Play("Char_Attack");

		yield return StartCoroutine(StartAttack(from));
	}
	/////////////////////////////////////////////
	//
	//	Charging the attack
	//	
	/////////////////////////////////////////////
	protected	virtual	IEnumerator		ChargeAttack(Coins from)
	{
		yield break;
	}
	
	
	/////////////////////////////////////////////
	//
	//	Charging the attack for melee hit
	//	return final attack animation
	/////////////////////////////////////////////
	protected	AnimationClip	playMeleeAttackAnim(BattleObject from, BattleObject to, bool isDoubleHit)
	{
		Animation 	normalAttack = actor;
		AnimationClip clip = null;
		
		// A wind-up point 1.5 units back from the target direction; a target 10 units along +x
		// gives (-1.5, 0, 0).
		Vector3 charge  = ((to.transform.position) - from.transform.position ).normalized * -1.5f; 	
		Vector3 target = ((to.transform.position) - from.transform.position);
			
		// The strike point stops half a coin short: 10 units away with coinSize 2 gives 9 along x.
		target = target - target.normalized * mMaster.coinSize / 2.0f;
		
		AnimationCurve	apxCurve	= new AnimationCurve();
		AnimationCurve	apyCurve	= new AnimationCurve();
		AnimationCurve	apzCurve	= new AnimationCurve();
		AnimationCurve	atxCurve	= new AnimationCurve();
		
		clip	= new AnimationClip();
		
		//**********************************************************
		//	create position curve
		//**********************************************************
		if (isDoubleHit)
		{
			// Double hit on x and y: hold to 0.08 s, back off at 0.16, strike at 0.20, back off at
			// 0.26, strike again at 0.30, return by 0.46 and hold to 0.52.
			apxCurve.AddKey(0.00f, 0.0f);
			apxCurve.AddKey(0.08f, 0.0f);
			apxCurve.AddKey(0.16f, charge.x);
			apxCurve.AddKey(0.20f, target.x);
			apxCurve.AddKey(0.26f, charge.x);
			apxCurve.AddKey(0.3f,  target.x);
			apxCurve.AddKey(0.46f, 0.0f);
			apxCurve.AddKey(0.52f, 0.0f);
			
			
			apyCurve.AddKey(0.00f, 0.0f);
			apyCurve.AddKey(0.08f, 0.0f);
			apyCurve.AddKey(0.16f, charge.y);
			apyCurve.AddKey(0.20f, target.y);
			apyCurve.AddKey(0.26f, charge.y);
			apyCurve.AddKey(0.30f, target.y);
			apyCurve.AddKey(0.46f, 0.0f);
			apyCurve.AddKey(0.52f, 0.0f);
				
			// Z stays at -5 until 0.42 s and snaps to 0 at 0.43, so a double clip lasts 0.52 s.
			apzCurve.AddKey(0.00f, -5.0f);
			apzCurve.AddKey(0.42f, -5.0f);
			apzCurve.AddKey(0.43f, 0.0f);

			apyCurve.AddKey(0.26f,	tranScale);
			apyCurve.AddKey(0.30f,	origScale * 1.3f);
			apyCurve.AddKey(0.46f,	tranScale);
			apyCurve.AddKey(0.52f,	tranScale);
		}
		else
		{
			// Single hit: back off at 0.16 s, strike at 0.20, return by 0.36 and hold to 0.42; the
			// z curve's 0.43 key makes the clip 0.43 s long.
			apxCurve.AddKey(0.00f, 0.0f);
			apxCurve.AddKey(0.08f, 0.0f);
			apxCurve.AddKey(0.16f, charge.x);
			apxCurve.AddKey(0.20f, target.x);			
			apxCurve.AddKey(0.36f, 0.0f);
			apxCurve.AddKey(0.42f, 0.0f);			

			apyCurve.AddKey(0.00f, 0.0f);
			apyCurve.AddKey(0.08f, 0.0f);
			apyCurve.AddKey(0.16f, charge.y);
			apyCurve.AddKey(0.20f, target.y);
			apyCurve.AddKey(0.36f, 0.0f);
			apyCurve.AddKey(0.42f, 0.0f);			
				
			apzCurve.AddKey(0.00f, -5.0f);
			apzCurve.AddKey(0.42f, -5.0f);
			apzCurve.AddKey(0.43f, 0.0f);
		
			atxCurve.AddKey(0.00f, tranScale);
			atxCurve.AddKey(0.08f, tranScale);
			atxCurve.AddKey(0.16f, tranScale);
			atxCurve.AddKey(0.20f, origScale * 1.3f);
			atxCurve.AddKey(0.36f, tranScale);
			atxCurve.AddKey(0.42f, tranScale);
		}
						
		clip.legacy	= true;
		// Only position is keyed, so the scale set by earlier clips is left as it is.
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", apxCurve);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", apyCurve);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", apzCurve);
		
		// Registered and played under the fixed name "attackAnim"; the returned clip's length
		// times the waits in StartAttack.
		normalAttack.AddClip(clip, "attackAnim");
		normalAttack.Play("attackAnim");
		return clip;
	}
	
	protected void playRandomAttackEffect()
	{
		AttackEffectController.getInstance().playHeroRandomAttackEffect(mMaster);
	}
	
	/////////////////////////////////////////////
	//
	//	Attack the monster in sequence	
	//
	/////////////////////////////////////////////
	protected	virtual	IEnumerator		StartAttack(Coins from)
	{						
		// Same list object as the field, so removals here and through this.targetList both shrink
		// it.
		List<BattleObject> targetList = this.targetList;
		// An empty list throws here, so every attack needs at least one target.
		BattleObject firstTarget	=  targetList[0];
		bool isFirst = true;
		switch(from.attackType)
		{
		case Coins.AttackType.MELEE:
			// Each pass removes one entry at the end, and a double hit removes one more: [A, A, B]
			// is a double on A and then a single on B.
			while (targetList.Count > 0)
			{
				BattleObject	target	= targetList[0];					
	
				bool isDouble = targetList.Count > 1 && targetList[0] == targetList[1];
				
				if (isDouble)
				{
					attackEffectController.playDoubleHitEffect(mMaster.transform);
					// The double-hit effect gets 0.2 s before the lunge starts.
					yield return new WaitForSeconds(0.2f);
				}
				CoinSprite.Play("Char_Attack");
				AnimationClip clip = playMeleeAttackAnim(from, target, isDouble);	
				
				
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_tackle", 0, false);		
				// 0.2 s matches the strike key at 0.20 s, so the first damage report lands on
				// contact.
				yield return new WaitForSeconds(0.2f);
				
				
				bool isDoubleHit = targetList.Count > 1 && targetList[0] == targetList[1];
				int hitCount = 1;
				// A double hit counts as two hits, and a Heros attacker also gets Hittime and one
				// perfect-hit stat per double.
				if (targetList.Count > 1 && targetList[0] == targetList[1])
				{
					hitCount = 2;
					if(mMaster is Heros){
					(mMaster as Heros).Hittime++;
					StatisticController.GetInstance().AddToBattleStat(mMaster.attackType == Coins.AttackType.MELEE ? BattleStatName.Perfect_Melee : BattleStatName.Perfect_Range, 1);	
					}
				}
				// Compared by reference, so every hit on the same object as the original first
				// entry counts as a first hit.
				if(target == firstTarget)
				{
					isFirst = true;					
				}
				else
				{
					isFirst = false; 
				}
				mMaster.ReportDoDamageOn(target, from, hitCount, isDoubleHit, true, isFirst);					
				
				if (isDoubleHit)
				{
					AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_tackle", 0, false);
					// The second report comes 0.1 s after the first with the double flag off;
					// removing the duplicate here leaves RemoveAt below to drop the remaining
					// entry.
					yield return new WaitForSeconds(0.1f);
					
					mMaster.ReportDoDamageOn(target, from, hitCount, false, true, isFirst);
					this.targetList.RemoveAt(0);				
				}
				
				bool randomAtk = false;
				// Only HERO attackers can get a follow-up attack, when the target is in the hero's
				// random attack list.
				if (from.battleObjectType == BattleObject.BattleObjectType.HERO)
				{
					Heros hero = from as Heros;
					if (hero.randomAttackList.Contains(target))
					{
						randomAtk = true;
						
						playRandomAttackEffect();
						
						from.weinrandatk = true;	
						
						if (isDoubleHit)
						{
							// Waits out the rest of the lunge: 0.52 - 0.3 = 0.22 s for a double,
							// 0.43 - 0.2 = 0.23 s for a single.
							yield return new WaitForSeconds(clip.length - 0.3f);
						}
						else
						{
							yield return new WaitForSeconds(clip.length - 0.2f);
						}
						yield return 	new WaitForSeconds(0.1f);						
						// The follow-up is a fresh single lunge whose damage is reported 0.2 s in,
						// at its strike key, with the first-hit flag off.
						clip 			= playMeleeAttackAnim(from, target, false);
						yield return 	new WaitForSeconds(0.2f);						
						mMaster.ReportDoDamageOn(target, from, hitCount, false, true, false);						
						yield return new WaitForSeconds(0.3f);
					}
					else
					{
						from.weinrandatk = false;
					}
				}			
				
				if (!randomAtk)
				{
					if (isDoubleHit)
					{
						yield	return	new WaitForSeconds(clip.length - 0.3f);
					}
					else
					{
						yield	return	new WaitForSeconds(clip.length - 0.2f);
					}
				}
				targetList.RemoveAt(0);
			}
			break;
			
		case Coins.AttackType.RANGE:			
			// turpleHitList holds every index claimed by a triple, and the other list holds only
			// each triple's third index.
			List<int>		turpleHitList		= new List<int>();
			List<int>		turpleHitList_lastHit		= new List<int>();
			// Overwritten by each shot's returned time, so only the last shot's time, plus any
			// follow-up, is waited after the loop.
			float 			waitTime 			= 0.15f;
			
			for(int i=0;i<targetList.Count;i++)
			{
				int isTrupleHit = 1;
				bool isFirstHit = false;
				if(turpleHitList.Contains(i))
				{
					isTrupleHit = 3;
				}
				else
				{
					// Count - i >= 3 is checked first so i+2 stays in range; [A, A, A, B] makes
					// indices 0 to 2 a triple with 0 as first hit, and index 3 a single.
					isTrupleHit = targetList.Count-i >= 3 && targetList[i] == targetList[i+1] && targetList[i+1] == targetList[i+2] ? 3:1;
					isFirstHit = true;
					
					if(isTrupleHit == 3)
					{
						turpleHitList.Add(i);
						turpleHitList.Add(i+1);
						turpleHitList.Add(i+2);
						
						turpleHitList_lastHit.Add(i+2);
						
						attackEffectController.playTrupleHitEffect(mMaster.transform);
						yield return new WaitForSeconds(0.2f);
					}
				}
				
				// The last argument is true only for the opening shot of a triple.
				waitTime = attackEffectController.PlayRangeNormalAttackEffect(from, targetList[i],isTrupleHit,(isTrupleHit >1&&isFirstHit)? true:false);
				
				bool randomAtk = false;
				if(from.battleObjectType == BattleObject.BattleObjectType.HERO || from.battleObjectType == BattleObject.BattleObjectType.SUMMON)
				{
					Heros hero = from as Heros;
					// && binds tighter than ||, so a follow-up can come only after a single shot
					// or after the third shot of a triple.
					if(isTrupleHit == 1 || isTrupleHit == 3 && turpleHitList_lastHit.Contains(i))
					{
						if (hero.randomAttackList.Contains(targetList[i]))
						{			
							randomAtk = true;
							
							playRandomAttackEffect();
							
							// 0.59 s in all passes before the follow-up shot, whose effect time is
							// added to the final wait.
							yield return new WaitForSeconds(0.12f);
							yield return new WaitForSeconds(0.35f);
							yield return new WaitForSeconds(0.12f);
							
							from.weinrandatk = true;								
							
							waitTime += attackEffectController.PlayRangeNormalAttackEffect(from,targetList[i],1,false);	

							yield return new WaitForSeconds(0.2f);
						}
					}
				}
				
				if (!randomAtk)
				{
					// Shots without a follow-up are spaced 0.12 s apart.
					yield return new WaitForSeconds(0.12f);
				}
			}
			yield return new WaitForSeconds(waitTime);
			break;
		case Coins.AttackType.MAGE:
			// The mage multi-hit effect plays only when the list is exactly two entries of the
			// same object.
			if(targetList.Count == 2 && targetList[0] == targetList[1]){
				// Takes the largest hittimes over all passive skills with a muiAtkHit entry, a
				// missing hittimes counting as 0; with no such skill it stays -1 and the next loop
				// plays nothing.
				int Muihitcount = -1;
					foreach(PassiveSkills skill in from.passiveList)
					{
				  		 var skillParam = (Dictionary<string, object>)skill.param;
										if (skillParam.ContainsKey("muiAtkHit"))
										{
												var pSkill = (Dictionary<string, object>)skillParam["muiAtkHit"];
												int hittimes = Parser.JsonParse<int>(pSkill.ContainsKey("hittimes")? pSkill["hittimes"] : 0);
												if (Muihitcount < hittimes)
												{
													Muihitcount = hittimes;
												}
										}
					}
				// Acts on the first skill with muiAtkHit and then breaks: 3 plays the triple
				// effect and sets IsThreeHit, 4 quadra, 5 penta, and any other value the double
				// effect plus a 0.2 s wait.
				foreach(PassiveSkills skill in from.passiveList)
				{
					var skillParam = (Dictionary<string, object>)skill.param;
															if (skillParam.ContainsKey("muiAtkHit"))
															{
																	var pSkill = (Dictionary<string, object>)skillParam["muiAtkHit"];
																	
																
																	from.IsThreeHit = false;
																	if (Muihitcount == 3)
																	{
																			attackEffectController.playTrupleHitEffect(mMaster.transform);
																			from.IsThreeHit = true;
																				
																	}
																	else if (Muihitcount == 4)
																	{
																			attackEffectController.playQuadraHitEffect(mMaster.transform);
																					
																	}
																	else if (Muihitcount == 5)
																	{
																			attackEffectController.playPentaHitEffect(mMaster.transform);
																					
																	}
																	else
																	{
																		attackEffectController.playDoubleHitEffect(mMaster.transform);
																			yield return new WaitForSeconds(0.2f);
																	}
																			
															}
															if (skillParam.ContainsKey("muiAtkHit")) break;
				}
			}
			// Mage damage and timing are left to the effect controller, which gets the whole
			// target list.
			yield return StartCoroutine(attackEffectController.PlayMageNormalAttackEffect(from, targetList));
			break;
		}		

		// Every attack type ends here, and the wait below finishes with complete set.
		yield return StartCoroutine(EndHitAll());
	}
	protected	virtual	IEnumerator		EndHitAll()
	{
		// Waits for endAttack's length, 0.21 s from its last keys.
		yield return new WaitForSeconds(endAttack.length);
		
		// Puts the actor back at its local origin, in case a lunge left it offset.
		actor.transform.localPosition = new Vector3(0f, 0f, 0f);
		
		// Clears the shared list, which is the same list Gogogo received.
		targetList.Clear();
		
		complete	= true;
	}
	
	
	/////////////////////////////////////////////
	//
	//	Check if the animatino complete
	//	
	/////////////////////////////////////////////
	public	bool	GetFinishAnimationAttack()
	{
		return complete;
	}
	
	/////////////////////////////////////////////
	//
	//	play sttack animation
	//
	/////////////////////////////////////////////
	public void FlyAnimation(float flyTime, float scale = 1)
	{
		// Reads the current x scale into a local that hides the field of the same name.
		float origScale = actor.transform.localScale.x;
		// Peak scale grows with flight time: flyTime 0.51 and scale 1 give 0.8 + 1.4 = 2.2, and
		// flyTime 0 gives 1.4.
		float finalScale = (flyTime / 0.51f * 0.8f + 1.4f) * scale;
		float finalScaleZ = 1;
		float finalZ = 0;
		
		
		AnimationCurve	animationCurveX	= new AnimationCurve();
		animationCurveX.AddKey(0.0f, origScale);
		// Peaks at three quarters of the flight, then ends at x and y scale 1 whatever the start
		// scale was.
		animationCurveX.AddKey(flyTime * 0.75f, finalScale);
		animationCurveX.AddKey(flyTime, 1f);
		
		AnimationCurve	animationCurveZ1	= new AnimationCurve();
		// The coin drops from local z -20 to 0 over the flight, with z scale held at 1.
		animationCurveZ1.AddKey(0.0f, -20);
		animationCurveZ1.AddKey(flyTime, finalZ); 
		
		AnimationCurve	animationCurveZ2	= new AnimationCurve();
		animationCurveZ2.AddKey(0.0f, finalScaleZ);
		animationCurveZ2.AddKey(flyTime, finalScaleZ);
		 
		AnimationClip 	flyAnimationClip		= new AnimationClip();	
		flyAnimationClip.legacy	= true;
		
		flyAnimationClip.SetCurve(string.Empty, typeof(Transform), "localScale.x", animationCurveX);
		flyAnimationClip.SetCurve(string.Empty, typeof(Transform), "localScale.y", animationCurveX);
		flyAnimationClip.SetCurve(string.Empty, typeof(Transform), "localScale.z", animationCurveZ2);
		flyAnimationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", animationCurveZ1);
		flyAnimationClip.name	= "ff";
				
		actor.AddClip(flyAnimationClip, "ff");
		actor.Play("ff");
	}	
	
	public void PlayHurtAnim()
	{
		// Stopping first makes the hurt clip start over even if a sprite clip is still playing.
		CoinSprite.Stop();
		CoinSprite.Play("Char_Hurt");
	}
}
