/*
 * Runs a boss that waits out its skill setup each turn, then moves toward the hero
 * SearchCloestHero locks on, or otherwise proceeds to its attack. Whenever its remaining-round
 * counter is 1 at the start of its round, it swaps which of two magic circles it shows, attack-up
 * or healing. Two flags track which circle is up, and each circle is created on first use. Save
 * and load store the flags plus each existing circle's own data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoonWoman : Boss {
	
	/// <summary>
	/// Each swap leaves exactly one of these two flags true.
	/// </summary>
	private bool atkMoonShowing = false;
	private bool healingMoonShowing = false;
	public MonsterMagicCircle_MoonWomanAttackUp atkMoon;
	public MonsterMagicCircle_MoonWomanHealing healingMoon;
	
	protected override IEnumerator MonsterAction (bool isActionAgain){
		BattleUIController.getInstance().setMonsterTurn(true);
		yield return new WaitForSeconds(0.5f);
		// Waits the time MonsterSkillSetUp returns, then sets skillInCharge before moving.
		yield return new WaitForSeconds(MonsterSkillSetUp());
		skillInCharge = true;
		SearchCloestHero();
		if(lockon != null){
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
	
	
	protected List<BattleObject> FindMonsterInSkillRange(){
		List<Monster> myList = mBattleScene.monstersList;
		List<BattleObject> retlist = new List<BattleObject> ();
		
		foreach (Monster everyone in myList) {
			if(everyone == null || !everyone.enabled) continue;
			// Collects living, enabled monsters within rangeFactor2 of the boss, allowing for
			// their coinSize.
			if(everyone.surival && Ranger.CheckInRange((float)rangeFactor2 , transform.position, everyone.transform.position, everyone.coinSize)){
				retlist.Add(everyone);
			}
		}
		return retlist;
	}
	
	public override IEnumerator beforeMonsterStartSelfRound(){
		if (!mSurival)
			yield break;
		// Acts only when the counter is exactly 1; it drops to 0 here.
		if (mRemainRound == 1) {
			mRemainRound--;
			mDisplayController.UpdateRemainRound (mRemainRound);
			BattleUIController.getInstance().setMonsterTurn(true);
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this) * 2);
			
			
			yield return new WaitForSeconds(0.2f);
			
			// Shows the attack circle when it is not up, hiding the healing circle first with a
			// 1-second pause. Otherwise, when the healing circle is not up, it does the reverse,
			// so successive swaps alternate, starting with attack.
			if(!atkMoonShowing){
				if(healingMoonShowing){
					healingMoonShowing = false;
					healingMoon.hide();
					yield return new WaitForSeconds(1f);
				}else{
					yield return new WaitForSeconds(0.2f);
				}
				atkMoonShowing = true;
				if(atkMoon == null){
					// Created once, then moved to the boss at z -1 and shown again on later swaps.
					atkMoon = TempSceneController.GetInstance().magicCircleController.addMonsterMagicCircle(Stage.FunctionalAreaType.MOON_WOMAN_ATTACK_UP, transform.position) as MonsterMagicCircle_MoonWomanAttackUp;
				}
				atkMoon.transform.position = new Vector3(transform.position.x, transform.position.y, -1f);
				atkMoon.show();
				
				yield return new WaitForSeconds(1f);
				
			}else if(!healingMoonShowing){
				if(atkMoonShowing){
					atkMoonShowing = false;
					atkMoon.hide();
					yield return new WaitForSeconds(1f);
				}else{
					yield return new WaitForSeconds(0.2f);
				}
				healingMoonShowing = true;
				if(healingMoon == null){
					healingMoon = TempSceneController.GetInstance().magicCircleController.addMonsterMagicCircle(Stage.FunctionalAreaType.MOON_WOMAN_HEALING, transform.position) as MonsterMagicCircle_MoonWomanHealing;
				}
				healingMoon.transform.position = new Vector3(transform.position.x, transform.position.y, -1f);
				healingMoon.show();
				
				yield return new WaitForSeconds(1f);
				
			}
		} 
	}
		

	
	// sc load/save
	public override BattleObjectData save (){
		BattleObjectData ret = base.save ();

		BossData data = ret.bossData[0];
		data.b1 = atkMoonShowing;
		data.b2 = healingMoonShowing;

		// Only circles that exist are saved; load tells them apart by their type.
		data.mmcList = new List<MonsterMagicCircleData>();
		if ( atkMoon != null ){
			data.mmcList.Add( atkMoon.save() );
		}
		if ( healingMoon != null ){
			data.mmcList.Add( healingMoon.save() );
		}

		return ret;
	}
	public override void load ( BattleObjectData data ){
		base.load (data);

		BossData _data = data.bossData[0];
		atkMoonShowing = _data.b1;
		healingMoonShowing = _data.b2;

		if ( _data.mmcList != null ){
			// Each saved entry creates a fresh circle of its type and restores it from the entry;
			// entries of other types are skipped.
			for ( int i = 0 ; i < _data.mmcList.Count ; i++ ){
				if ( _data.mmcList[i].type == Stage.FunctionalAreaType.MOON_WOMAN_ATTACK_UP ){
					atkMoon = TempSceneController.GetInstance().magicCircleController.addMonsterMagicCircle(Stage.FunctionalAreaType.MOON_WOMAN_ATTACK_UP, transform.position) as MonsterMagicCircle_MoonWomanAttackUp;
					atkMoon.load(_data.mmcList[i]);
				}else if ( _data.mmcList[i].type == Stage.FunctionalAreaType.MOON_WOMAN_HEALING ){
					healingMoon = TempSceneController.GetInstance().magicCircleController.addMonsterMagicCircle(Stage.FunctionalAreaType.MOON_WOMAN_HEALING, transform.position) as MonsterMagicCircle_MoonWomanHealing;
					healingMoon.load(_data.mmcList[i]);
				}
			}
		}

	}
}
