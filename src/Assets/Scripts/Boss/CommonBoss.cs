/*
 * Extends the shared boss behaviour with checks that run over the boss's configured action list.
 * Each entry in actionDataList carries a type and a condition (actionFactor.accord), and the
 * status, damage, collision and attack overrides scan that list so matching entries can block or
 * alter a call before it reaches the Monster base. skillLock turns the flags of whichever skills
 * are charging into a set of heroes and tells each hero whether this boss has it locked. Skill
 * targeting goes through getSearchTarget and its filter. Saving and loading map the same action
 * list to a parallel list of CommonBossData, so the list must have the same length and order on
 * both sides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class CommonBoss:Monster{

	/// <summary>
	/// Builds the target set from every charging flag that is set, then marks each hero in the set
	/// as locked and every other hero as unlocked. The circle, line, fan and multi-circle skills
	/// append to the set, but RushExplode, SkillExchange and the rush, transform and pool hunter
	/// branches replace it, so anything added before them is dropped. Nothing runs once the boss is
	/// dead.
	/// </summary>
	public virtual void skillLock(){
		if(!isDie()){
			List<BattleObject> heros = GetHeroInBattleObject();
			List<BattleObject> targetList = new List<BattleObject>();

			//飛彈
			if(charging_SkillCircle){
				targetList.AddRange(checkObjectInRange_Circle(skillRange_SkillCircle,heros));
			}
			//傳送技
			if(charging_Teleport){
				targetList.AddRange(checkObjectInRange_Circle(skillRange,heros));
			}
			//泰勒(line)
			if(charging_SkillLine){
				targetList.AddRange(CheckObjectInRange_Rectangle(skillRange,heros,theAngle,rangeAngle,false));
			}
			//愛可拉
			if(charging_SkillFan){
				targetList.AddRange(CheckObjectInRange_Fan(skillRange,heros,theAngle,rangeAngle));
			}
			//自爆
			if(charging_RushExplode){
				// Replaces rather than appends, so targets collected by the circle, teleport, line
				// and fan checks above are discarded.
				targetList = getRushAttackTarget(skillRange,data_version1,false);
			}
			//近身指定單攻擊
			if(charging_SkillUnderHeroClosely){
				for(int i=0;i<skillRange_SkillUnderHeroClosely.Count;i++){
					targetList.AddRange(checkObjectInRange_Circle(skillRange_SkillUnderHeroClosely[i],heros));
				}
			}
			//指定單攻擊
			if(charging_SkillUnderHeroRandom){
				for(int i=0;i<skillRange_SkillUnderHeroRandom.Count;i++){
					targetList.AddRange(checkObjectInRange_Circle(skillRange_SkillUnderHeroRandom[i],heros));
				}
			}
			//換位置
			if(charging_SkillExchange){
				// Also replaces the set, this time with the exchange target chosen from action2 of
				// the exchange data.
				targetList = getExchangeTarget(getData_SkillExchange().action2);
			}
			//指定範圍
			if(charging_SkillRandomCircle){
				for(int i=0;i<skillRangeList.Count;i++){
					// Only range markers whose GameObject is active count; inactive markers in
					// skillRangeList are skipped.
					if(skillRangeList[i].gameObject.activeSelf)
						targetList.AddRange(checkObjectInRange_Circle(skillRangeList[i],heros));
				}
			}

			// Hunter bosses pick one branch by which data_ field is set, tested in this order, and
			// the first non-null one wins. Transform and rush are an exception: both are tested,
			// and rush, tested last, overwrites the transform result.
			if(charging_HunterSkill){
				if(data_CoralCrab!=null){
					for(int i=0;i<skillRangeList.Count;i++){
						// Unlike the random circle branch, every marker in skillRangeList is
						// checked here, whether it is active or not.
						targetList.AddRange(checkObjectInRange_Circle(skillRangeList[i],heros));
					}
				}else if(data_PoolMaster!=null){
					targetList = getRushAttackTarget_PoolMaster(skillRange2, false);
				}else if(data_SkillTransform!=null || data_SkillRush!=null){
					if(data_SkillTransform!=null){
						targetList = getRushAttackTarget(skillRange,data_SkillTransform,false);
					}
					if(data_SkillRush!=null){
						targetList = getRushAttackTarget(skillRange,data_SkillRush,false);
					}
				}else if(data_FireDragon!=null){
					targetList.AddRange(CheckObjectInRange_Fan(skillRange2,heros,theAngle,data_version2.rangeAngle));
				}else if(data_LavaBabu!=null){
					targetList.AddRange(CheckObjectInRange_Fan(skillRange,heros,theAngle,data_LavaBabu.rangeAngle));
				}else if(data_SkillCross!=null){
					targetList.AddRange(CheckObjectInRange_SkillCross());
				}else{
					// Falls back to CheckObjectInRange, which subclasses override; the version
					// here returns null.
					targetList.AddRange(CheckObjectInRange());
				}
			}

			// A replacing call can leave targetList null, and in that case every hero keeps its
			// current lock state.
			if(targetList==null){
				return;
			}
			for(int i=0;i<heros.Count;i++){
				// Only membership is tested, so a hero caught by several overlapping ranges is
				// still locked once.
				if(targetList.Contains(heros[i])){
					heros[i].TargetLockMe(this);
				}else{
					heros[i].TargetUnlockMe(this);
				}
			}
		}
	}

	/// <summary>
	/// Hook for subclass-specific range checks used by the hunter-skill fallback in skillLock.
	/// </summary>
	protected virtual List<BattleObject> CheckObjectInRange(){
		return null;
	}

	// =============== vv跟存檔有關vv ===============
	public List<CommonBossData> getSave(){
		// Produces exactly one entry per action, in actionDataList order, so that loadSave can
		// match entries by index. Action types without their own case go to GetSave, which returns
		// null unless a subclass overrides it.
		List<CommonBossData> l = new List<CommonBossData>();
		for(int i=0;i<actionDataList.Count;i++){
			switch(actionDataList[i].actionType){
			case CommonBoss_ActionType.SkillCircle:
				l.Add(getSave_SkillCircle());
				break;
			case CommonBoss_ActionType.SkillUnderHeroClosely:
				l.Add(getSave_SkillUnderHeroClosely());
				break;
			case CommonBoss_ActionType.SkillUnderHeroRandom:
				l.Add(getSave_SkillUnderHeroRandom());
				break;
			case CommonBoss_ActionType.SkillExchange:
				l.Add(getSave_SkillExchange());
				break;
			case CommonBoss_ActionType.SkillRush:
				l.Add(getSave_SkillRush());
				break;
			case CommonBoss_ActionType.Protection:
				l.Add(getSave_Protection());
				break;
			case CommonBoss_ActionType.SkillTransform:
				l.Add(getSave_SkillTransform());
				break;
			case CommonBoss_ActionType.PoolMaster:
				l.Add(getSave_PoolMaster());
				break;
			case CommonBoss_ActionType.CoralCrab:
				l.Add(getSave_CoralCrab());
				break;
			case CommonBoss_ActionType.SkillLine:
				l.Add(getSave_SkillLine());
				break;
			case CommonBoss_ActionType.SkillFan:
				l.Add(getSave_SkillFan());
				break;
			case CommonBoss_ActionType.RushExplode:
				l.Add(getSave_RushExplode());
				break;
			case CommonBoss_ActionType.CountingShield:
				l.Add(getSave_CountingShield());
				break;
			case CommonBoss_ActionType.SkillRandomCircle:
				l.Add(getSave_SkillRandomCircle());
				break;
			case CommonBoss_ActionType.FireDragon:
				l.Add(getSave_FireDragon());
				break;
			case CommonBoss_ActionType.LavaBabu:
				l.Add(getSave_LavaBabu());
				break;
			case CommonBoss_ActionType.SkillCross:
				l.Add(getSave_SkillCross());
				break;
			case CommonBoss_ActionType.CallMonster:
				l.Add(getSave_CallMonster());
				break;
			default:
				l.Add(GetSave());
				break;
			}
		}		
		return l;
	}

	/// <summary>
	/// Default save for action types without their own case; loadSave skips the null entries this
	/// returns.
	/// </summary>
	protected virtual CommonBossData GetSave(){
		return null;
	}

	/// <summary>
	/// Expects the list built by getSave: entry i belongs to action i, and data must hold at least
	/// as many entries as actionDataList. A null entry leaves that action's state untouched.
	/// </summary>
	public void loadSave(List<CommonBossData> data){
		for(int i=0;i<actionDataList.Count;i++){
			if(data[i]==null){
				continue;
			}
			switch(actionDataList[i].actionType){
			case CommonBoss_ActionType.SkillCircle:
				loadSave_SkillCircle(data[i]);
				break;
			case CommonBoss_ActionType.SkillUnderHeroClosely:
				loadSave_SkillUnderHeroClosely(data[i]);
				break;
			case CommonBoss_ActionType.SkillUnderHeroRandom:
				loadSave_SkillUnderHeroRandom(data[i]);
				break;
			case CommonBoss_ActionType.SkillExchange:
				loadSave_SkillExchange(data[i]);
				break;
			case CommonBoss_ActionType.SkillRush:
				loadSave_SkillRush(data[i]);
				break;
			case CommonBoss_ActionType.Protection:
				loadSave_Protection(data[i]);
				break;
			case CommonBoss_ActionType.SkillTransform:
				loadSave_SkillTransform(data[i]);
				break;
			case CommonBoss_ActionType.PoolMaster:
				loadSave_PoolMaster(data[i]);
				break;
			case CommonBoss_ActionType.CoralCrab:
				loadSave_CoralCrab(data[i]);
				break;
			case CommonBoss_ActionType.SkillLine:
				loadSave_SkillLine(data[i]);
				break;
			case CommonBoss_ActionType.SkillFan:
				loadSave_SkillFan(data[i]);
				break;
			case CommonBoss_ActionType.RushExplode:
				loadSave_RushExplode(data[i]);
				break;
			case CommonBoss_ActionType.CountingShield:
				loadSave_CountingShield(data[i]);
				break;
			case CommonBoss_ActionType.SkillRandomCircle:
				loadSave_SkillRandomCircle(data[i]);
				break;
			case CommonBoss_ActionType.FireDragon:
				loadSave_FireDragon(data[i]);
				break;
			case CommonBoss_ActionType.LavaBabu:
				loadSave_LavaBabu(data[i]);
				break;
			case CommonBoss_ActionType.SkillCross:
				loadSave_SkillCross(data[i]);
				break;
			case CommonBoss_ActionType.CallMonster:
				loadSave_CallMonster(data[i]);
				break;
			default:
				LoadSave(data[i]);
				break;
			}
		}
	}

	protected virtual void LoadSave(CommonBossData data){
	}
	// =============== ^^跟存檔有關^^ ===============

	protected override void OnColiEffect(Collision2D coll){
		// Base collision handling runs first. Then each LinkFire entry whose condition holds adds
		// its own collision effect, once per such entry.
		base.OnColiEffect(coll);

		for(int i=0;i<actionDataList.Count;i++){
			if(!actionDataList[i].actionFactor.accord(this)){
				continue;
			}
			switch(actionDataList[i].actionType){
			case CommonBoss_ActionType.LinkFire:
				OnColiEffect_LinkFire(coll);
				break;
			}
		}
	}
		
	/// <summary>
	/// Each early return skips the base call, so the status is dropped entirely. A hunter boss only
	/// accepts statuses it applies to itself. An active IgnoreStatus entry drops any status that
	/// canApplyStatus rejects, and an active SkillExchange entry also limits statuses to
	/// self-applied ones.
	/// </summary>
	public override void AddStatus(Coins Adder, CoinsStatus.status statuID, int remain = 3, float param = 0){
		if(isHunterBoss && Adder != this){
			return;
		}
		for(int i=0;i<actionDataList.Count;i++){
			if(!actionDataList[i].actionFactor.accord(this)){
				continue;
			}
			switch(actionDataList[i].actionType){
			case CommonBoss_ActionType.IgnoreStatus:
				if(!canApplyStatus(statuID)){
					return;
				}
				break;
			case CommonBoss_ActionType.SkillExchange:
				if(Adder != this){
					return;
				}
				break;
			}
		}
		switch (statuID) {
		// For a boss with Immunity AI that is not already immune, a StatusImmunity with the given
		// remain is installed here. The same request then still goes on to the base AddStatus
		// below.
		case CoinsStatus.status.Immunity:
			if (AI == AItype.Immunity) {
				if (CheckStatus (CoinsStatus.status.Immunity)) {
					return;
				}
				StatusImmunity s = new StatusImmunity (this, remain);
				InstallStatus (s, false, -1);
			}
			break;
		}
		//else go to Coins.AddStatus()
		base.AddStatus(Adder, statuID, remain, param);
	}

	/// <summary>
	/// This data-driven overload checks only IgnoreStatus; the hunter-boss and SkillExchange rules
	/// of the other overloads are not applied here.
	/// </summary>
	public override void AddStatus(CoinsStatusData data, int index = -1){
		for(int i=0;i<actionDataList.Count;i++){
			if(!actionDataList[i].actionFactor.accord(this)){
				continue;
			}
			switch(actionDataList[i].actionType){
			case CommonBoss_ActionType.IgnoreStatus:
				if(!canApplyStatus(data.mStatus)){
					return;
				}
				break;
			}
		}
		//else go to Coins.AddStatus()
		base.AddStatus(data,-1);
	}

	/// <summary>
	/// Super-skill overload with the same hunter-boss and IgnoreStatus gates as the first overload,
	/// but without the SkillExchange or Immunity handling.
	/// </summary>
	public override void AddStatus(Coins Adder, CoinsStatus.status statuID, SuperSkillStatus superSkillStatus, Nature.Element element = Nature.Element.NO, bool ignoreEffect = false){
		if(isHunterBoss && Adder != this){
			return;
		}
		for(int i=0;i<actionDataList.Count;i++){
			if(!actionDataList[i].actionFactor.accord(this)){
				continue;
			}
			switch(actionDataList[i].actionType){
			case CommonBoss_ActionType.IgnoreStatus:
				if(!canApplyStatus(statuID)){
					return;
				}
				break;
			}
		}
		//else go to Coins.AddStatus()
		base.AddStatus (Adder,statuID,superSkillStatus,element,ignoreEffect);
	}

	/// <summary>
	/// While canAttack() is false, each active DamageOne entry cuts the hit to 1 point before the
	/// base applies it and plays the guard effect and sound. For example, an 850-point hit becomes
	/// 1. With two such entries the value is still 1, but the effect and sound play twice.
	/// </summary>
	public override ObscuredInt Damage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NORMAL_ATTACK, Nature.Element element = Nature.Element.NO, 
		Coins from = null, bool countCombo = true, bool fixDamage=false){

		//單次傷害保護，如果可以扣血，則彈怪不能扣血
		for(int i=0;i<actionDataList.Count;i++){
			if(!actionDataList[i].actionFactor.accord(this)){
				continue;
			}
			switch(actionDataList[i].actionType){
			case CommonBoss_ActionType.DamageOne:
				if(!canAttack()){
					attackPoint = 1;
					attackEffectController.playEffectByPath ("EffectsFX/Prefabs/BattleStatus/Status_boss_Guard", transform.position, 1.5f, null,0);
					AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/fx_guard");
				}
				break;
			}
		}
		return base.Damage(attackPoint, damageType, element, from, countCombo,fixDamage);
	}

	/// <summary>
	/// Applies the same DamageOne rule to direct damage, without the guard effect or sound.
	/// </summary>
	public override float DirectDamage(float attackPoint, bool gainSp = true, DamageText.DamageType damageType = DamageText.DamageType.NORMAL_ATTACK){
		//單次傷害保護，如果可以扣血，則彈怪不能扣血
		for(int i=0;i<actionDataList.Count;i++){
			if(!actionDataList[i].actionFactor.accord(this)){
				continue;
			}
			switch(actionDataList[i].actionType){
			case CommonBoss_ActionType.DamageOne:
				if(!canAttack()){
					attackPoint = 1;
				}
				break;
			}
		}
		return base.DirectDamage (attackPoint, gainSp, damageType);
	}

	public override ObscuredInt PropsDamage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NORMAL_ATTACK, Nature.Element element = Nature.Element.NO, Props from = null, bool countCombo = true,  bool ignoreStatus=false){
		// The Protection and CoralCrab adjustments chain, so the CoralCrab step receives the value
		// already reduced by Protection. Both helpers are called with no element, no source and
		// countCombo true, whatever the arguments were; the original element and source reach only
		// the base call.
		if(data_Protection!=null){
			attackPoint = PropsDamage_Proptection(attackPoint, damageType, Nature.Element.NO, null, true, false);
		}
		if(data_CoralCrab!=null){
			attackPoint = PropsDamage_CoralCrab(attackPoint, damageType, Nature.Element.NO, null, true, false);
		}
		return base.PropsDamage(attackPoint, damageType, element, from, countCombo, ignoreStatus);
	}

	/// <summary>
	/// Adds incoming damage to roundHurtHp and does not call the base method.
	/// </summary>
	public override void beforeDamage (int damage)  {
		roundHurtHp += damage;
	}

	protected override void BeforeKilled()
	{
		// Base kill handling runs first. Then the single linked hunter part and every part in
		// hunterBossParts are told the boss was killed, and both can be set at once.
		base.BeforeKilled();
		if (hunterBossPart != null) 
		{
			hunterBossPart.Killed();
		}

		if (hunterBossParts != null && hunterBossParts.Count> 0) 
		{
			foreach(HunterBossPart boss in hunterBossParts)
			   boss.Killed();
		}
	}

	/// <summary>
	/// Starts from the attacker's attack value and multiplies in the damage factor of each active
	/// NormalAttack entry. For example, attack 200 with entries of 1.5 and 2 gives 600. With no
	/// such entry, the attack value is used unchanged.
	/// </summary>
	protected override float getAtk(Coins source){
		float atk =  source.attack;
		for(int i=0;i<actionDataList.Count;i++){
			if(!actionDataList[i].actionFactor.accord(this)){
				continue;
			}
			CommonBoss_SkillData skillData;
			switch(actionDataList[i].actionType){
			case CommonBoss_ActionType.NormalAttack:
				skillData = actionDataList[i].data as CommonBoss_SkillData;
				atk *= skillData.damage;
				break;
			}
		}
		return atk;
	}

	/// <summary>
	/// Picks data.count heroes at random through the battle scene's random source, so the same hero
	/// can be picked several times. An empty hero list gives an empty result.
	/// </summary>
	public List<BattleObject> getTarget_SkillRandom(CommonBoss_SkillData data_SkillRandom){
		List<BattleObject> allHero = GetHeroInBattleObject();
		List<BattleObject> attackList = new List<BattleObject>();
		if(allHero.Count==0){
			return attackList;
		}
 		for(int i = 0; i < data_SkillRandom.count; i++){
			int j = 0;
			do{
				j = mBattleScene.getRandomRange(0, allHero.Count);
			}while(!allHero.Contains(allHero[j]));
			attackList.Add(allHero[j]);
		}
		return attackList;
	}
	/// <summary>
	/// Coroutine shared by the skip-action, clear-SP and confusion skills. It picks targets, waits
	/// for the camera focus plus 0.2 s, and hits each target 0.3 s apart. Only after every hit does
	/// it apply the skill's effect to the whole list.
	/// </summary>
	public IEnumerator randomDamage(CommonBoss_ActionType actionType){
		CommonBoss_SkillData skillData = null;
		if(actionType == CommonBoss_ActionType.SkillSkipAction)
			skillData = data_SkillSkipAction;
		else if(actionType == CommonBoss_ActionType.SkillClearSP)
			skillData = data_SkillClearSP;
		else if(actionType == CommonBoss_ActionType.SkillConfusion)
			skillData = data_SkillConfusion;

		List<BattleObject> attackList = getTarget_SkillRandom(skillData);
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this,attackList)+0.2f);
		for(int i=0;i<attackList.Count;i++){
			// Null entries are skipped but still cost the 0.3 s pause.
			if(attackList[i]!= null){
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/bugDragon/Bug_dragon_attack");
				if(actionType == CommonBoss_ActionType.SkillSkipAction)
					attackEffectController.playBossSkipActionEffect(new Vector3(0, 0, 0), attackList[i].transform);
				else if(actionType == CommonBoss_ActionType.SkillClearSP)
					attackEffectController.playBossClearSpEffect(new Vector3(0, 0, 0), attackList[i].transform);
				// Confusion gets no hit effect here; its targets only take the damage and, after
				// the loop, the confusion effect.
				damageHero(attackList[i], skillData.damage, skillData);
			}
			yield return new WaitForSeconds(0.3f);
		}
		if(actionType == CommonBoss_ActionType.SkillSkipAction)
			skipHero(attackList);
		else if(actionType == CommonBoss_ActionType.SkillClearSP)
			clearHeroSP(attackList);
		else if(actionType == CommonBoss_ActionType.SkillConfusion)
			confusionHero(attackList);
	}

	/// <summary>
	/// Chooses one living, non-prop candidate by the rule coded in action1 (cast to searchType),
	/// taken from _allList or, when that is null, from all heroes. Returns null when no candidate
	/// passes the filter. Comparisons are strict, so on a tie the earliest candidate in list order
	/// wins: with HP 300, 120, 120, LOWEST_HP picks the second.
	/// </summary>
	public BattleObject getSearchTarget(int action1, List<BattleObject> _allList = null) {
		List<BattleObject> allList;
		if (_allList == null) {
			allList = GetHeroInBattleObject ();
		} else {
			allList = _allList;
		}

		List<BattleObject> searchList = new List<BattleObject> ();
		foreach (BattleObject bo in allList) {
			//取抓人過濾門檻:1.玩家，2.有存活
			if (bo.battleObjectType != BattleObjectType.PROPS &&
				bo.surival == true
			) {
				searchList.Add (bo);
			}
		}
		if (searchList.Count == 0) {
			return null;
		}

		//過濾：強制取抓特定目標:TAUNT,MARK
		searchList = SearchTargetFilter (searchList);

		// Because the search starts from the first candidate, an action1 value with no matching
		// case returns that first candidate.
		BattleObject result = searchList [0];
		switch ((searchType)action1) {
		case searchType.LOWEST_HP:
			for(int i =0;i< searchList.Count;i++){
				if (searchList [i].hP < result.hP) {
					result = searchList [i];
				}
			}
			break;
		case searchType.HIGHEST_HP:
			for(int i =0;i< searchList.Count;i++){
				if (searchList [i].hP > result.hP) {
					result = searchList [i];
				}
			}
			break;
		case searchType.LOWEST_MAX_HP:
			for(int i =0;i< searchList.Count;i++){
				if (searchList [i].maxHP < result.maxHP) {
					result = searchList [i];
				}
			}
			break;
		case searchType.HIGHEST_MAX_HP:
			for(int i =0;i< searchList.Count;i++){
				if (searchList [i].maxHP > result.maxHP) {
					result = searchList [i];
				}
			}
			break;
		case searchType.LOWEST_ATK:
			for(int i =0;i< searchList.Count;i++){
				// Attack and recover are read through a Coins cast, so every candidate must be a
				// Coins for these rules.
				if (((Coins)searchList [i]).attack < ((Coins)result).attack) {
					result = searchList [i];
				}
			}
			break;
		case searchType.HIGHEST_ATK:
			for(int i =0;i< searchList.Count;i++){
				if (((Coins)searchList [i]).attack > ((Coins)result).attack) {
					result = searchList [i];
				}
			}
			break;
		case searchType.LOWEST_DEF:
			for(int i =0;i< searchList.Count;i++){
				if (searchList [i].defence < result.defence) {
					result = searchList [i];
				}
			}
			break;
		case searchType.HIGHEST_DEF:
			for(int i =0;i< searchList.Count;i++){
				if (searchList [i].defence > result.defence) {
					result = searchList [i];
				}
			}
			break;
		case searchType.LOWEST_RCV:
			for(int i =0;i< searchList.Count;i++){
				if (((Coins)searchList [i]).recover < ((Coins)result).recover) {
					result = searchList [i];
				}
			}
			break;
		case searchType.HIGHEST_RCV:
			for(int i =0;i< searchList.Count;i++){
				if (((Coins)searchList [i]).recover > ((Coins)result).recover) {
					result = searchList [i];
				}
			}
			break;
		case searchType.CLOSE:	//距離近
			for(int i =0;i< searchList.Count;i++){
				// Distances are measured in 2D from the boss's position, and a tie keeps the
				// earlier candidate.
				float currentDis = Vector2.Distance (searchList[i].transform.position, this.transform.position);
				float targetDis = Vector2.Distance (result.transform.position, this.transform.position);
				if (currentDis < targetDis) {
					result = searchList [i];
				}
			}
			break;
		case searchType.FAR:
			for(int i =0;i< searchList.Count;i++){
				float currentDis = Vector2.Distance (searchList[i].transform.position, this.transform.position);
				float targetDis = Vector2.Distance (result.transform.position, this.transform.position);
				if (currentDis > targetDis) {
					result = searchList [i];
				}
			}
			break;
		case searchType.RANDOM:
			int j = 0;
			do{
				// Redraws from the scene controller's random source until it lands on a candidate
				// that is alive, active and enabled.
				j = TempSceneController.GetInstance().getRandomRange(0, searchList.Count);
			}
			while (searchList[j].surival == false || !searchList[j].isActiveAndEnabled);
			result = searchList [j];
			break;
		}

		return result;
	}
	/// <summary>
	/// Changes the list it is given in place. Heroes with a passive whose param has lastTarget set
	/// to true are removed, unless the flagged count equals the list size (for example, all three
	/// heroes flagged once), so the list is not emptied. If the boss itself has Taunt and a
	/// linktarget, the result becomes that single target.
	/// </summary>
	private List<BattleObject> SearchTargetFilter(List<BattleObject> heroList){
		List<BattleObject> lastTargetList = new List<BattleObject> ();
		foreach(BattleObject bo in heroList){
			List<PassiveSkills> passives = ((Coins)bo).passiveList;
			foreach (PassiveSkills ps in passives) {
				// Every passive's param must be a string-keyed dictionary, and lastTarget is
				// parsed as a JSON bool.
				Dictionary<string, object> param = (Dictionary<string, object>)ps.param;
				if(param.ContainsKey("lastTarget")){
					bool isLastTarget = Parser.JsonParse<bool> (param ["lastTarget"]);
					if (isLastTarget) {
						lastTargetList.Add (bo);
					}
				}
			}
		}
		if (lastTargetList.Count != heroList.Count) {
			for(int i = 0;i<lastTargetList.Count;i++) {
				heroList.Remove (lastTargetList[i]);
			}
		}
		// Taunt is applied after the lastTarget removal, so the linked target is chosen even if it
		// was flagged or is not among the candidates.
		if (CheckStatus (CoinsStatus.status.Taunt) && linktarget != null) {
			heroList.Clear ();
			heroList.Add (linktarget);
		}
		return heroList;
	}
	// =============== vv跟存檔有關vv ===============	
	public override BattleObjectData save(){
		// Boss action state is stored inside the base save data as commonBossData, built by
		// getSave.
		BattleObjectData data = base.save();
		data.commonBossData = getSave();
		
		return data;
	}
		
	public override void load(BattleObjectData data){
		// Base state loads before the action state. Afterwards, a hunter boss has its display
		// sprite hidden again.
		base.load(data);
		loadSave(data.commonBossData);
		if(isHunterBoss && (objectDisplay).GetComponent<SpriteRenderer>().enabled){
			(objectDisplay).GetComponent<SpriteRenderer>().enabled = false;
		}
	}

	public bool getCanAttack(){
		// True only while canAttack() holds and the boss has no AttackNoDamage status.
		return canAttack () && !CheckContainStatus (CoinsStatus.status.AttackNoDamage);
	}

	/// <summary>
	/// Resets monsterCalled so a freshly set-up call skill can summon once.
	/// </summary>
	protected void setup_CallMonster(CommonBoss_SkillData data){
		data_CallMonster = data;
		monsterCalled = false;
	}

	/// <summary>
	/// Summons the waiting monsters for the current wave whose callMonsterID matches param1 and
	/// that are not already in the battle; wave is read as 1-based, hence the minus one.
	/// monsterCalled becomes true only after the final wait, so the summon happens at most once per
	/// setup or loaded save, and a save taken mid-coroutine still records false.
	/// </summary>
	protected IEnumerator action_CallMonster(System.Object data) {
		data_CallMonster = data as CommonBoss_SkillData;
		if (!monsterCalled) {
			List<Monster> monsterList = new List<Monster> ();
			TempSceneController tempSceneController = TempSceneController.GetInstance ();
			int checkWave = (int)tempSceneController.wave - 1;
			for (int i = 0; i < tempSceneController.conditionMonsterList[checkWave].Count; i++) {
				Monster m = tempSceneController.conditionMonsterList [checkWave] [i];
				print ("m.callMonsterID: " + m.callMonsterID + "  data_CallMonster.param1: " + data_CallMonster.param1);
				if (m.callMonsterID != -1 && 
					m.callMonsterID == data_CallMonster.param1 && 
					!mBattleScene.monstersList.Contains (m)) {
					monsterList.Add (m);
				}
			}
			attackEffectController.playEffectByPath ("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttackCallMonster", transform.position, 3f);
			yield return new WaitForSeconds (1.5f);
			// Matches are collected first and removed from conditionMonsterList only here, so that
			// list is not modified while it is being scanned.
			for (int i = 0; i < monsterList.Count; i++) {
				attackEffectController.playCallMonsterEffect (transform.position);
				// Each summoned monster is activated, its Monster component is enabled and its
				// start effect is run before it joins monstersList.
				monsterList [i].gameObject.SetActive (true);
				monsterList [i].GetComponent<Monster> ().enabled = true;
				StartCoroutine (monsterList [i].StartEffect (false));
				mBattleScene.monstersList.Add (monsterList [i]);
				tempSceneController.conditionMonsterList [checkWave].Remove (monsterList [i]);
			}
			yield return new WaitForSeconds (1.2f);
			monsterCalled = true;
		}
	}
	/// <summary>
	/// Only the summoned flag is saved, in b1.
	/// </summary>
	public CommonBossData getSave_CallMonster(){
		return new CommonBossData{
			b1 = monsterCalled
		};
	}
	public void loadSave_CallMonster(CommonBossData data){
		monsterCalled = data.b1;
	}

	protected void setup_ClearStatus(CommonBoss_SkillData data){
		data_ClearStatus = data;
	}
	/// <summary>
	/// Charges, focuses the camera on all heroes, then removes every status from each hero, reading
	/// each hero as a Coins.
	/// </summary>
	protected IEnumerator action_ClearStatus(System.Object data){
		data_ClearStatus = data as CommonBoss_SkillData;
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(charge ());
		List<BattleObject> targetList = GetHeroInBattleObject ();
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this,targetList));
		foreach (BattleObject target in targetList) {
			((Coins)target).removeAllStatus ();
		}
		yield return new WaitForSeconds(0.5f);
	}

	protected void setup_CommonSkill(CommonBoss_SkillData data){
		data_CommonSkill = data;
	}

	/// <summary>
	/// Picks data.count targets with getSearchTarget using data.action1, and stops early when no
	/// candidates remain. Unless the boss field action1 is 13, each pick is removed from the
	/// candidates so later picks go to different heroes; with 13, the same hero can be chosen
	/// repeatedly. Each target then takes data.damage, 0.3 s apart.
	/// </summary>
	protected IEnumerator action_CommonSkill(System.Object data){
		data_CommonSkill = data as CommonBoss_SkillData;
		yield return new WaitForSeconds(0.3f);
		List<BattleObject> attackList = new List<BattleObject>();
		List<BattleObject> herolist = GetHeroInBattleObject ();
		for(int i = 0; i < data_CommonSkill.count; i++){
			if (herolist.Count == 0) {
				break;
			}
			BattleObject target = getSearchTarget (data_CommonSkill.action1,herolist);
			attackList.Add (target);
			if (action1 != 13) {
				herolist.Remove (target);
			}
		}
		attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), transform);
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this,attackList) + 0.7f);
		for(int i=0;i<attackList.Count;i++){
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/bugDragon/Bug_dragon_attack");
			attackEffectController.playBossAttackEffect(element, new Vector3(0, 0, 0), attackList[i].transform);
			damageHero(attackList[i], data_CommonSkill.damage,data_CommonSkill);
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(1f);
	}


	/// <summary>
	/// Turns the boss into the CoralCrab hunter boss. It marks the boss as a hunter boss, so
	/// statuses from others are refused, and loads the damage and attack-status settings. It zeroes
	/// the hurt counter, with param1 as its reset count, and prepares a hidden medium circle range
	/// and an empty range list. Setting action1 to 13 also stops action_CommonSkill from removing
	/// picked targets.
	/// </summary>
	protected void setup_CoralCrab(CommonBoss_SkillData data){
		data_CoralCrab = data;
		status = CoinsStatus.status.AttackNoDamage;
		attackStatus = data_CoralCrab.attackStatus;
		attackStatusRemain = data_CoralCrab.attackStatusRemain;
		isHunterBoss = true;
		damage = data_CoralCrab.damage;
		resetCount = data_CoralCrab.param1;
		hurtCount = 0;
		emptyPoint = new List<Transform> ();
		curPosIndex = -1;
		targetCount = 2;
		skillRange = getSkillRange_Circle (SKILL_RANGE_CIRCLE_M,false);
		skillRange.gameObject.SetActive (false);
		skillRangeList = new List<Transform> ();
		action1 = 13;
		ResetBrokenRemain (data_CoralCrab);
	}
}
