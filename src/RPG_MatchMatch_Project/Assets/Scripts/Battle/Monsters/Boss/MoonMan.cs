/*
 * Runs a boss that alternates turns. On one turn it moves toward the locked-on hero and, after all
 * monsters settle, aims and charges a fan skill, then ends its round. On the next turn it fires
 * that fan at whichever heroes are inside. skillInCharge decides which turn it is, and
 * MonsterAttack is redirected to the charge so the move leads straight into it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class MoonMan : Boss {
	
	protected override IEnumerator MonsterAction (bool isActionAgain){
		BattleUIController.getInstance().setMonsterTurn(true);
		
		// skillInCharge is set before the move starts, so the following turn fires the charged
		// fan.
		if(skillInCharge){
			BossSkillCharge.gameObject.SetActive(false);
			StartCoroutine(BurstSkill());
			skillInCharge = false;
		}else if(!skillInCharge){
			skillInCharge = true;
			//normal
			SearchCloestHero();
			
			if(lockon != null){
				BattleUIController.getInstance().setMonsterTurn(true);
				
				yield return new WaitForSeconds(0.2f);
				Vector3 moveDir = lockon.transform.position - transform.position;
				Vector2 moveDir2 = new Vector2(moveDir.x,moveDir.y);
				StartCoroutine(MonsterMove(0f,moveDir2));
			}else{
				yield return new WaitForSeconds(0.2f);
				StartCoroutine(ProgressMonsterAttack());
			}
		}
	}
	
	public override void MonsterAttack (){
		MonsterSkillSetUp();
	}
	
	
	protected override IEnumerator MonsterMove (float startCheck, Vector2 moveDir2, bool isActionAgain = false){
		//cam move
		BattleFieldCamera.getInstance().objectMove(this);
		
		yield return new WaitForSeconds(startCheck);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_swipe");
		
		// Let r = max(0,distance-1)/max(0,searchDistance-1). Power is (0.6r²+0.4r)·drag·10.2, so
		// with drag 2, r=1 gives 20.4 and r=0.5 gives 7.14. Anything above 24 is clamped.
		float movePower = (Mathf.Pow((Mathf.Max(0f,moveDir2.magnitude-1) / Mathf.Max(0f,searchDistance-1)),2f) * 0.6f
		                   + Mathf.Max(0f,moveDir2.magnitude-1) / Mathf.Max(0f,searchDistance-1) * 0.4f
		                   )*mRigiBody.drag * 0.3f * 40 * 0.85f;
		if(movePower > 24f){movePower = 24;}
		
		ToMove(moveDir2.normalized,movePower);
		
		
		yield return new WaitForSeconds(0.1f);
		
		// Waits until every monster stops, so the charge aims from the boss's resting position.
		while(!mBattleScene.CheckAllSteadyMonsterMove()){
			yield return new WaitForSeconds(0.1f);
		}
		
		moveEndUpdate( true );
		
		//move end
		//attack!
		
		MonsterAttack();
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
		
		float angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg - 90;
		if (angle > 360)
		{
			angle -= 360;
		}	
		else if (angle < 0)
		{
			angle += 360;
		}
		// Same direction math as a fan aim: up is 0, right is 270, left is 90, snapped down to
		// tens.
		angle = (int)(angle/10)*10;
		SetUpRangeDisplay(SuperSkillRangeType.FAN,60,angle);
		showSkillRange(false);
		
		
		List<BattleObject> heroList = new List<BattleObject>();
		heroList = CheckObjectInRange_Fan(GetHeroInBattleObject ());
		// Unlike the burst, the camera call's duration is not waited on here; the charge effect
		// starts at once.
		BattleFieldCamera.getInstance().monsterUseSkill(this,heroList);
		
		
		BossSkillCharge.gameObject.SetActive(true);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Character Charge/charge_fire_v02");
		
		yield return new WaitForSeconds(0.7f);
		showSkillRange(true);
		BossSkillCharge.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(0.25f);
		// The round ends here on the move turn, about 0.95 seconds after the charge began.
		EndSelfRound();
	}
	protected override IEnumerator BurstSkill(){
		List<BattleObject> attackList = CheckObjectInRange_Fan(GetHeroInBattleObject ());
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this,attackList));
		
		// 增放魔法陣
		if ( mBattleScene.magicCircleController != null ){
			mBattleScene.magicCircleController.beforeBossUseSkill( this );
		}

		showSkillRange(false);
		
		BossSkillAction.localRotation = Quaternion.Euler (0f, 0f, currentAngle);
		BossSkillAction.gameObject.SetActive(true);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/FireFan5_M");
		
		
		// Damage lands 1 second in, and the round ends about 2 seconds after the fan appears.
		StartCoroutine(DamageHero(1f,attackList));
		
		yield return new WaitForSeconds(0.5f);
		
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/combo_exploded");
		
		yield return new WaitForSeconds(1.5f);
		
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
				// Squares the elemental damage over five times defence, e.g. 60 against defence 30
				// gives 3600/150 = 24; Coins targets then take half.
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
	protected override ObscuredBool FindHeroInSkillRange(BattleObject theObject){
		return CheckObjectInRange_Fan(theObject);
	}
}
