/*
 * Runs a boss on a three-turn cycle: a normal move-and-attack toward the closest hero, a turn
 * charging a fan skill aimed at the closest hero, and a turn firing it. MonsterAction picks the
 * step from useSkill and skillInCharge, and BurstSkill runs HitHero and DamageHero together before
 * ending the round. useSkill is saved so the cycle resumes after a load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Isabella : Boss {

	/// <summary>
	/// False means the next turn is a normal attack; true means the next turn charges or fires,
	/// depending on skillInCharge.
	/// </summary>
	public bool useSkill;

	protected override IEnumerator MonsterAction (bool isActionAgain){
		BattleUIController.getInstance().setMonsterTurn(true);

		yield return new WaitForSeconds(0.5f);

		if (useSkill){
			if(skillInCharge){
				BossSkillCharge.gameObject.SetActive(false);
				StartCoroutine(BurstSkill());
				skillInCharge = false;
				useSkill = false;
			}else if(!skillInCharge){
				// Waits the 2.5 seconds MonsterSkillSetUp returns while ReadySkill runs, then ends
				// the round without attacking.
				yield return new WaitForSeconds(MonsterSkillSetUp());
				skillInCharge = true;
				EndSelfRound();
			}
		}else{
			useSkill = true;
			//normal
			SearchCloestHero();
			
			if(lockon != null){
				BattleUIController.getInstance().setMonsterTurn(true);
				
				mDisplayController.DisplayCanAttack();
				yield return new WaitForSeconds(0.2f);
				Vector3 moveDir = lockon.transform.position - transform.position;
				Vector2 moveDir2 = new Vector2(moveDir.x,moveDir.y);
				StartCoroutine(MonsterMove(0.1f,moveDir2));
			}else{
				yield return new WaitForSeconds(0.2f);
				StartCoroutine(ProgressMonsterAttack());
			}
		}
	}

	protected override void afterReportDoDamageOn (BattleObject target, bool isCri, bool isBlock)
	{
		knockBackHero( 25f, isCri, isBlock, target );
	}
	
	
	protected override ObscuredFloat MonsterSkillSetUp(){
		skillLockHero = true;
		StartCoroutine(ReadySkill());
		return 2.5f;
	}
	protected IEnumerator ReadySkill(){
		Heros aimHero = FindClosetHero();
		Vector3 dir = Vector3.zero;
		
		if(aimHero != null){
			dir = (aimHero.transform.position - transform.position).normalized;
		}
		
		// Straight up gives 0. A hero to the right gives 0-90=-90, which wraps to 270. A hero to
		// the left gives 180-90=90. With no hero, dir stays zero and the result is 270.
		float angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg - 90;
		if (angle > 360)
		{
			angle -= 360;
		}	
		else if (angle < 0)
		{
			angle += 360;
		}
		// Snaps down to a multiple of 10, e.g. 137.6 becomes 130.
		angle = (int)(angle/10)*10;
		SetUpRangeDisplay(SuperSkillRangeType.FAN,45,angle);
		showSkillRange(false);
		
		
		List<BattleObject> heroList = new List<BattleObject>();
		heroList = CheckObjectInRange_Fan(GetHeroInBattleObject ());
		yield return new WaitForSeconds(BattleFieldCamera.getInstance ().monsterUseSkill (this, heroList) * 2);
		
		
		BossSkillCharge.gameObject.SetActive(true);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Character Charge/charge_water");
		yield return new WaitForSeconds(1.5f);
		
		showSkillRange(true);
		BossSkillCharge.gameObject.SetActive(false);
	}
	protected override IEnumerator BurstSkill(){
		// Targets are gathered again instead of reused from ReadySkill, so they match hero
		// positions at burst time.
		List<BattleObject> attackList = CheckObjectInRange_Fan(GetHeroInBattleObject ());
		yield return new WaitForSeconds(BattleFieldCamera.getInstance ().monsterUseSkill (this, attackList));
		
		showSkillRange(false);
		
		BossSkillAction.localRotation = Quaternion.Euler (0f, 0f, currentAngle);
		BossSkillAction.gameObject.SetActive(true);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/waterFan_5_L");
		
		
		// Both coroutines wait 1 second, so the hit effects and the damage start together.
		StartCoroutine(HitHero(1f,attackList));
		StartCoroutine(DamageHero(1f,attackList));
		yield return new WaitForSeconds(1f);
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_bullet_hurt");
		
		yield return new WaitForSeconds(1f);
		
		BossSkillCharge.gameObject.SetActive(false);
		BossSkillAction.gameObject.SetActive(false);
		
		ReleaseAllAim();
		yield return 0;
		EndSelfRound();
	}
	protected override IEnumerator DamageHero(float delayTime, List<BattleObject> targetList){
		yield return new WaitForSeconds(delayTime);
		for(int i = 0;i < targetList.Count;i++){
			float doDamage = Nature.ElementEffectDamage (this, targetList[i], attack);
			if (!ignoreDef) {
				// Squares the damage over five times defence: 100 against defence 40 gives
				// 10000/200 = 50, and against defence 10 gives 200. Coins targets then take half
				// and may block.
				doDamage = doDamage * doDamage / (5f * (float)targetList [i].defence);
			}
			if (targetList [i].surival) {
				bool isBlock = false;
				if (targetList [i] is Coins) {
					isBlock = (targetList [i] as Coins).isBlock ();
					doDamage *= 0.5f;
				}
				targetList [i].Attacked (this, (float)doDamage, isBlock: isBlock, countCombo: true);
			}
		}
	}
	
	protected IEnumerator HitHero(float delayTime, List<BattleObject> targetList){
		yield return new WaitForSeconds(delayTime);
		// The foreach casts each target to Heros, so the list must hold only Heros; the effects
		// appear 0.1 seconds apart.
		foreach(Heros hero in targetList){
			Transform hit = hero.transform.Find("Bullet_Hit");
			if(hit != null){
				hit.gameObject.SetActive(true);
			}else{
				hit = SceneResources.GetInstance().GetBulletHitEffect();
				hit.name = "Bullet_Hit";
				hit.transform.parent = hero.transform;
				hit.localPosition = new Vector3(0f,0f,0f);
			}
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds(1f);
		// Finds the effect by the name the first loop gave it.
		foreach(Heros hero in targetList){
			Transform hit = hero.transform.Find("Bullet_Hit");
			hit.gameObject.SetActive(false);
		}
	}
	
	protected override ObscuredBool FindHeroInSkillRange(BattleObject theObject){
		return CheckObjectInRange_Fan(theObject);
	}


	// sc load/save
	public override BattleObjectData save (){
		BattleObjectData ret = base.save ();

		// useSkill lives in b1 of the first BossData entry, and load reads the same slot.
		BossData data = ret.bossData[0];
		data.b1 = useSkill;

		return ret;
	}
	public override void load ( BattleObjectData data ){
		base.load (data);

		BossData _data = data.bossData[0];
		useSkill = _data.b1;
	}
}
