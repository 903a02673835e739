/*
 * Decides when a physics-driven turn-based battle has come to rest, and moves the round through
 * its end-of-turn stages. The settle checks stop any body slower than 0.25 units per second and
 * return false while any body is faster, so callers poll them until they pass. The report and
 * coroutine methods move the round forward through UpdateRoundStates with numbered stages. A hero
 * turn ends in HeroEnd, then bombs, burns and end-of-round passives are handled, and the turn
 * either returns to stage 1 for an extra move or goes on to stage 8. On the monster side,
 * MonsterLoop counts the small monsters and ghosts that must act, ReportOneMonsterEndAction counts
 * them down, BossLoop runs the bosses, and stage 10 ends that phase. The methods share turnCombo,
 * moveAgain, moveAgainFactor, currentTurnEnemyToAction, bossActioned and mRoundState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;


public partial class TempSceneController : MonoBehaviour {

	/// <summary>
	/// Returns false as soon as a living NPC moves faster than 0.25, and stops slower ones along
	/// the way, so repeated polling lets them settle. For example, a speed of 0.2 is set to zero
	/// and the loop goes on, while 0.3 returns false at once. Dead NPCs are skipped.
	/// </summary>
	public ObscuredBool checkAllHeroNpcMoved(){
		for(int i = 0; i < heroNpcList.Count; i++){
			if(!heroNpcList[i].isDie()){
				Rigidbody2D r = heroNpcList[i].GetComponent<Rigidbody2D>();
				if(r.velocity.magnitude != 0){
					if(r.velocity.magnitude <= 0.25f){
						r.velocity = new Vector2(0, 0);
					}else
						return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Checks only the current hero. A hero flagged blackHole is never steady. A slow hero is
	/// stopped and reported steady in the same call.
	/// </summary>
	public virtual ObscuredBool CheckSteadyCurrentHeroMove ()
	{
		if(heroesList[currentHeroID].blackHole)
			return false;

		if(heroesList[currentHeroID].GetComponent<Rigidbody2D>().velocity.magnitude != 0){
			if(heroesList[currentHeroID].GetComponent<Rigidbody2D>().velocity.magnitude <= 0.25f){
				heroesList[currentHeroID].GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Monsters that are null, inactive or not surviving are skipped. Bombs are filtered only for
	/// null and inactive, so a bomb's surival flag does not matter here.
	/// </summary>
	public bool CheckAllMonsterSteady ()
	{
		foreach (Monster m in monstersList){
			if (m == null || m.gameObject.activeSelf == false || !m.surival)
				continue;
			
			if (m.GetComponent<Rigidbody2D>().velocity.magnitude != 0){
				if (m.GetComponent<Rigidbody2D>().velocity.magnitude <= 0.25f){
					m.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
				}else
					return false; //バグ防止
			}
		}
		
		foreach (Bomb b in bombList){
			if (b == null || b.gameObject.activeSelf == false)
				continue;
			if (b.GetComponent<Rigidbody2D>().velocity.magnitude != 0){
				if (b.GetComponent<Rigidbody2D>().velocity.magnitude <= 0.25f){
					b.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
				}
				else
					return false; //バグ防止
			}
		}
		return true;
	}
	
	/// <summary>
	/// Puts heroes, monsters, bombs, NPCs and ghosts into one list of Coins, so one loop can apply
	/// the same rule to all of them.
	/// </summary>
	public ObscuredBool CheckAllSteadyMonsterMove() {
		bool result = true;
		List<Coins> tmp = new List<Coins>();
		for(int i = 0; i < heroesList.Count; i++){
			tmp.Add(heroesList[i]);
		}
		
		for(int i = 0; i < monstersList.Count; i++){
			tmp.Add(monstersList[i]);
		}
		for(int i = 0; i < bombList.Count; i++){
			tmp.Add(bombList[i]);
		}
		
		for(int i = 0; i < heroNpcList.Count; i++){
			tmp.Add(heroNpcList[i]);
		}
		
		for(int i = 0; i < ghostList.Count; i++){
			tmp.Add(ghostList[i]);
		}
		
		foreach (Coins m in tmp){
			if (m == null || m.gameObject.activeSelf == false || !m.surival)
				continue;
			// A teleporting body or one caught in a black hole keeps the whole field unsteady,
			// whatever its speed.
			if(m.isTeleporting || m.blackHole)
				return false;
			
			if (m.GetComponent<Rigidbody2D>().velocity.magnitude != 0){
				if (m.GetComponent<Rigidbody2D>().velocity.magnitude <= 0.25f){
					m.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
				}else
					return false; //バグ防止
			}
		}
		return result;
	}
	
	/// <summary>
	/// herosComboList is later compared with totalHeroCount in checkComboBonus to decide the
	/// full-team bonus. It is a List, so a hero that reports twice is counted twice.
	/// </summary>
	public void ReportOneFinishedAttack(Heros theHero, bool attackedSomething = true){
		herosAttackingList.Remove(theHero);
		if(attackedSomething && countCombo){
			StatisticController.GetInstance().AddToBattleStat(BattleStatName.Number_Of_Attacked, 1);
			herosComboList.Add(theHero);
		}
	}
	
	/// <summary>
	/// Waits 0.2 seconds before running the normal end-of-hero sequence.
	/// </summary>
	protected IEnumerator DirectEnd(){
		yield return new WaitForSeconds(0.2f);
		HeroEnd();
	}
	
	/// <summary>
	/// Locks the skills of every living Boss or CommonBoss, tells the UI and the skill state that
	/// the skill has finished, and resumes the hero turn only if checkEnd finds that the wave has
	/// not ended.
	/// </summary>
	public virtual void FinishSkill(){
		if( monstersList != null &&monstersList.Count > 0){
			foreach (Monster m in monstersList){
				if (m == null || m.gameObject.activeSelf == false || !m.surival)
					continue;
				
				if(m is Boss){
					((Boss)m).skillLock();
				}else if(m is CommonBoss){
					((CommonBoss)m).skillLock();
				}
			}
		}
		
		battleUIController.finishUseSkill(heroesList[currentHeroID]);

		useSkillEnd ();
		
		if( !checkEnd()){
			FinishSkill_HeroStart();
		}
	}
	

	/// <summary>
	/// Stage 2 resumes the hero turn after a skill. Subclasses may override this.
	/// </summary>
	protected virtual void FinishSkill_HeroStart ()
	{
		UpdateRoundStates(2);
	}


	/// <summary>
	/// Handles deaths without resetting combo counts. If the wave is over, it starts the wave
	/// ending and returns true. Otherwise it shows the attack indicator on the current hero again.
	/// </summary>
	public bool checkEnd ()
	{
		checkMonsterKilled(false);
		
		if(CheckEndWave()){
			ToEndWave();
			return true;
		}

		heroesList[currentHeroID].displayController.DisplayCanAttack();
		return false;
	}

	/// <summary>
	/// The order matters. Combo statistics are read before checkMonsterKilled(true) clears each
	/// monster's roundComboCount. Input is disabled only after the state becomes HEROEND. Stage 5
	/// comes last.
	/// </summary>
	protected virtual void HeroEnd ()
	{
		beforeHeroEnd ();

		countHitCount = false;

		if(usedItemPerRound != null){
			usedItemPerRound.Clear();
		}

		if(!heroesList[currentHeroID].isDie())
			battleUIController.setIconMoved(heroesList[currentHeroID]);
		heroesList[currentHeroID].SetEndAction();
		
		battleUIController.setHeroTurn (false);
		mMaxChain = CollisionLineControl.GetInstance ().GetMaxChain();
		StatisticController.GetInstance().SetMaxBattleStat(BattleStatName.Max_Number_Of_Combo, turnCombo);

		// A turn that hit nothing gets the all-miss combo reduction.
		if (turnCombo == 0) {
			comboReduce_allMiss ();
		}

		checkMonsterKilled (true);
		
		mRoundState = BattleProcess.RoundStates.HEROEND;
		
		userInputController.SetDisable();

		if (magicCircleController != null)
			magicCircleController.onHeroEnd ();

		UpdateRoundStates(5);
	}
	
	/// <summary>
	/// A move-again that has already been granted stays granted without a new roll. isOp grants it
	/// outright. Otherwise the random value must be below moveAgainFactor: with a factor of 0.5, a
	/// roll of 0.3 grants it and 0.7 refuses it.
	/// </summary>
	public bool ReportMoveAgain (bool isOp)
	{
		if(moveAgain){
			return true;
		}
		
		if(!isOp && getRandomValue() >= moveAgainFactor){
			return false;
		}

		moveAgain = true;
		return true;
	}
	
	/// <summary>
	/// Collects the units standing in lava from mHeroesList and mMonsterList, which are separate
	/// from heroesList and monstersList. It kills heroes that are due to die and sets up the
	/// captain skill after those deaths. It then moves on the hidden coin values of living units,
	/// waits for the camera event only if someone burns, and goes to stage 14.
	/// </summary>
	public IEnumerator BurnStart ()
	{
		List<BattleObject> burningCharacterList = new List<BattleObject>();

		for (int i = 0; i < mHeroesList.Count; i++) {
			if(mHeroesList[i] != null && mHeroesList[i].surival && mHeroesList[i].RoundEndCheckInLava()){
				burningCharacterList.Add(mHeroesList[i]);
			}

		}

		for(int i = 0; i < heroesList.Count;i++){
			if(heroesList[i] != null && heroesList[i].CheckKilled() && heroesList[i].surival){
				heroesList[i].Killed();
			}
		}

		SetUpCaptainSkill ();

		for (int i = 0; i < mMonsterList.Count; i++) {
			if(mMonsterList[i] != null && mMonsterList[i].surival && mMonsterList[i].RoundEndCheckInLava()){
				burningCharacterList.Add(mMonsterList[i]);
			}
		}

		for (int i = 0; i < monstersList.Count; i++) {
			if (monstersList[i] == null || monstersList[i].isDie () || monstersList[i].hiddenCoinValueList == null)
				continue;

			// onEndRound returns the list to keep, and that list replaces the old one.
			monstersList[i].hiddenCoinValueList = HiddenCoinValue.onEndRound(monstersList[i].hiddenCoinValueList);
		}

		for (int i = 0; i < heroesList.Count; i++) {
			if (heroesList[i] == null || heroesList[i].isDie () || heroesList[i].hiddenCoinValueList == null)
				continue;
			heroesList[i].hiddenCoinValueList = HiddenCoinValue.onEndRound(heroesList[i].hiddenCoinValueList);
		}

		if(burningCharacterList.Count > 0){
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().eventAction(burningCharacterList));
		}
		yield return 0;
		UpdateRoundStates(14);
	}
	
	/// <summary>
	/// The stage moves forward by one before bombs are checked. If a bomb explodes, this coroutine
	/// does nothing more, and the bomb's own attack is expected to call BombEnded, which continues
	/// through BombEnd. Otherwise, after one frame, the path depends on which bomb-end stage was
	/// reached.
	/// </summary>
	public IEnumerator BombStart()
	{
		UpdateRoundStates((int)roundState + 1);
		if (!checkBomb()){
			yield return 0;
			if (mRoundState == BattleProcess.RoundStates.HEROBOMBEND){
				
				List<BattleObject> focusTarget = new List<BattleObject>();
				List<BattleObject> focusTarget2 = new List<BattleObject>();
				for (int i = 0; i < heroesList.Count; i++){
					if (heroesList[i] == null || !heroesList[i].surival || !heroesList[i].gameObject.activeSelf)
						continue;
					
					// These totals collect the effects of all of one hero's passives, so each
					// effect is applied once per hero.
					int gainSP = 0;
					float healHp = 0;
					float hpChange = 0;

					// End-of-round passive processing runs before the passive parameters are read.
					heroesList[i].endRoundPassive ();
					foreach(PassiveSkills skill in heroesList[i].passiveList){
						Dictionary<string, object> skillParam = (Dictionary<string, object>)skill.param;
						
						if (skillParam.ContainsKey("aaSPGain"))
						{
							Dictionary<string, object> pSkill = (Dictionary<string, object>)(skillParam["aaSPGain"]);
							if(heroesList[i].checkCanApplyPassive(heroesList[i], pSkill))
							{
								// aaSPGain factors from several passives add together. For
								// example, factors of 2 and 3 give 5 SP.
								int skillFactor = Parser.JsonParse<int>(pSkill["factor"]);
								gainSP += skillFactor;
							}
						}
						if (skillParam.ContainsKey("bothEndReduceHp"))
						{
							Dictionary<string, object> pSkill = (Dictionary<string, object>)(skillParam["bothEndReduceHp"]);
							float param = Parser.JsonParse<float>(pSkill["param"]);

							// A share of max HP is lost, but the hero keeps at least 1 HP. For
							// example, with maxHP 1000 and param 0.1, the loss is 100. If hP is
							// only 80, the loss is cut to 79.
							int reduceHp = (int)(((float)heroesList[i].maxHP) * param);
							if(reduceHp >= (int)(float)heroesList[i].hP)
								reduceHp = (int)(float)heroesList[i].hP - 1;

							hpChange -= reduceHp;
						}
						if (skillParam.ContainsKey("aaHeal"))
						{
							Dictionary<string, object> pSkill = (Dictionary<string, object>)(skillParam["aaHeal"]);
							// The factor is a percentage. A factor of 20 with recover 500 heals
							// 100.
							float param = Parser.JsonParse<float>(pSkill["factor"]) / 100f;

							if(heroesList[i].checkCanApplyPassive(heroesList[i], pSkill))
							{
								healHp += heroesList[i].recover * (param);
							}
						}

						// Only gathers the teammates in range into focusTarget2, without
						// duplicates, for the camera. No healing is applied here.
						if (skillParam.ContainsKey("healInRangeAfterMove")){

							List<BattleObject> TargetObject = new List<BattleObject>();
							TargetObject = heroesList[i].checkTeamInRangeBuffPassiveAfterMove();

							foreach(BattleObject target in TargetObject){
								if(!focusTarget2.Contains(target))
									focusTarget2.Add(target);
							}
						}
					}
					if(gainSP > 0){
						heroesList[i].GainSP(gainSP, true, true);
						focusTarget.Add(heroesList[i]);
					}
					if(healHp > 0){
						heroesList[i].ApplyHeal(healHp, true);
						focusTarget.Add(heroesList[i]);
					}
					// Clamps the total once more so the hero ends at 1 HP or more. With hP 50 and
					// hpChange -60, the change becomes -49. At hP 1 the change becomes 0, so no
					// damage is dealt, but the hero is still focused.
					if(hpChange < 0){
						if((float)heroesList[i].hP + hpChange <= 0)
							hpChange = -((float)heroesList[i].hP - 1);

						if(hpChange < 0)
							heroesList[i].DirectDamage(-hpChange, true, DamageText.DamageType.NORMAL);
						focusTarget.Add(heroesList[i]);
					}
				}
				// The camera focuses on the changed units for one second, and only when some
				// passive had an effect.
				if(focusTarget.Count != 0 || focusTarget2.Count != 0){
					BattleFieldCamera.getInstance().removeAllTarget();
					if(focusTarget.Count != 0)
						BattleFieldCamera.getInstance().addTarget(focusTarget);
					if(focusTarget2.Count != 0)
						BattleFieldCamera.getInstance().addTarget(focusTarget2);
					yield return new WaitForSeconds(1.0f);
				}

				// An extra move is given only if the current hero is alive. The flag is cleared
				// after stage 1 is requested, so the next turn has to earn it again.
				if (moveAgain && !heroesList[currentHeroID].isDie()){
					
					onHeroMoveAgain ();
					
					yield return StartCoroutine(propsController.checkShowHunterPortal());
					
					UpdateRoundStates(1);
					moveAgain = false;
				}else{
					UpdateRoundStates(8);	
				}
			}
			else if (mRoundState == BattleProcess.RoundStates.MONSTERBOMBEND){
				// Monster branch: runs end-of-round passives for living active monsters, then goes
				// to stage 23.
				for (int i = 0; i < monstersList.Count; i++){
					if (monstersList[i] == null || !monstersList[i].surival || !monstersList[i].gameObject.activeSelf)
						continue;
					
					monstersList[i].endRoundPassive();
				}

				UpdateRoundStates(23);
			}
		}
	}

	public void resetHeroHitCount(){
		for (int i = 0; i < heroesList.Count; i++){
			if (heroesList[i] != null && heroesList[i].gameObject.activeSelf && !heroesList[i].isDie() && heroesList[i].surival){
				heroesList[i].resetHitCount();
			}
		}
	}
	
	/// <summary>
	/// Starts every bomb flagged to explode and clears its flag, so a later call will not start it
	/// again. Returns true if at least one bomb started.
	/// </summary>
	public ObscuredBool checkBomb ()
	{
		ObscuredBool result = false;
		if (bombList != null){
			foreach(Bomb b in bombList){
				if (b.explode){
					result = true;
					b.explode = false;
					b.StartCoroutine("ProgressAttack");
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Ignored unless the round is in a bomb-end stage, so a stray report cannot start BombEnd.
	/// </summary>
	public void BombEnded ()
	{
		if (mRoundState == BattleProcess.RoundStates.HEROBOMBEND || mRoundState == BattleProcess.RoundStates.MONSTERBOMBEND){
			StartCoroutine(BombEnd());
		}
	}
	
	/// <summary>
	/// After a one-second pause, it handles deaths and the captain skill, then branches like
	/// BombStart. The hero side repeats the move-again check without the current-hero-alive test.
	/// The monster side goes to stage 14, while BombStart's monster branch goes to 23.
	/// </summary>
	protected IEnumerator BombEnd ()
	{
		yield return new WaitForSeconds(1.0f);

		for (int i = 0; i < heroesList.Count; i++) {
			if (heroesList [i] != null && heroesList [i].CheckKilled () && heroesList [i].surival)
				heroesList [i].Killed ();
		}

		SetUpCaptainSkill ();
		checkMonsterKilled(false);
		yield return 0;
		
		if (mRoundState == BattleProcess.RoundStates.HEROBOMBEND){
			
			if(moveAgain){

				onHeroMoveAgain ();

				yield return StartCoroutine(propsController.checkShowHunterPortal());
				UpdateRoundStates(1);
				moveAgain = false;
			}else{
				UpdateRoundStates(8);	
			}
		}
		else if (mRoundState == BattleProcess.RoundStates.MONSTERBOMBEND){
			UpdateRoundStates(14);
		}
	}
	
	/// <summary>
	/// Unless isOverPowerDamage is set, each extra move halves the chance of another, so the factor
	/// goes 1.0, 0.5, 0.25 within one hero phase. MonsterStart sets it back to 1.0.
	/// </summary>
	private void onHeroMoveAgain ()
	{
		if (!isOverPowerDamage)
			moveAgainFactor *= 0.5f;

		for (int i = 0; i < heroesList.Count; i++) {
			if (heroesList [i] == null || !heroesList [i].surival || !heroesList [i].gameObject.activeSelf)
				continue;
			heroesList [i].resetRoundPassiveBuff ();

			// Status lists are walked from the end, so a status that removes itself during the
			// call does not cause the next one to be skipped.
			for(int j = heroesList[i].statusList.Count - 1; j >= 0; j--){
				heroesList[i].statusList[j].onHeroMoveAgain();
			}
		}

		for (int i = 0; i < monstersList.Count; i++) {
			if (!monstersList [i].surival || !monstersList [i].gameObject.activeSelf)
				continue;
			monstersList [i].resetRoundPassiveBuff ();
			
			for(int j = monstersList[i].statusList.Count - 1; j >= 0; j--){
				monstersList[i].statusList[j].onHeroMoveAgain();
			}
		}
		
		
		if (heroNpcList != null) {
			for(int i = 0; i < heroNpcList.Count; i++){
				if (!heroNpcList [i].surival || !heroNpcList [i].gameObject.activeSelf)
					continue;	
				for(int j = heroNpcList[i].statusList.Count - 1; j >= 0; j--){
					heroNpcList[i].statusList[j].onHeroMoveAgain();
				}
			}
		}

		if(summonsList != null){
			for(int i = 0; i < summonsList.Count; i++){
				if (!summonsList [i].surival || !summonsList [i].gameObject.activeSelf)
					continue;	
				summonsList[i].resetRoundPassiveBuff();
				for(int j = summonsList[i].statusList.Count - 1; j >= 0; j--){
					summonsList[i].statusList[j].onHeroMoveAgain();
				}
			}
		}

		if(ghostList != null){
			for(int i = 0; i < ghostList.Count; i++){
				if (!ghostList [i].surival || !ghostList [i].gameObject.activeSelf)
					continue;	
				
				for(int j = ghostList[i].statusList.Count - 1; j >= 0; j--){
					ghostList[i].statusList[j].onHeroMoveAgain();
				}
			}
		}
	}

	/// <summary>
	/// isNormalAttack also clears roundComboCount on monsters, NPCs and allied props, but not on
	/// enemy props. A unit is killed only if CheckKilled is true and it is still surviving, so a
	/// unit already killed is not killed again.
	/// </summary>
	private void checkMonsterKilled (bool isNormalAttack = false)
	{
		for (int i = 0; i < monstersList.Count; i++) {
			if(isNormalAttack){
				monstersList[i].roundComboCount = 0;
			}
			if (monstersList [i].CheckKilled () && monstersList [i].surival) {
				MonsterKilled (monstersList [i]);
			}
		}

		for (int i = 0; i < heroNpcList.Count; i++) {
			if(isNormalAttack){
				heroNpcList[i].roundComboCount = 0;
			}
			if (heroNpcList [i].CheckKilled () && heroNpcList [i].surival) {
				heroNpcList [i].Killed ();
			}
		}

		if (propsController != null) {

			List<BattleObject> ally = propsController.heroCanAttackList;
			for (int i = 0; i < ally.Count; i++) {
				if(isNormalAttack){
					ally[i].roundComboCount = 0;
				}
				if (ally [i].CheckKilled () && ally [i].surival) {
					ally [i].Killed ();
				}
			}

			List<BattleObject> enemy = propsController.enemyCanAttackList;
			for (int i = 0; i < enemy.Count; i++) {
				if (enemy [i].CheckKilled () && enemy [i].surival) {
					enemy [i].Killed ();
				}
			}
		}
	}

	/// <summary>
	/// A monster is added to the killed list only once. In hunter mode, the user IDs of the heroes
	/// that attacked it are recorded when their player index is inside the hunter user list.
	/// </summary>
	public void MonsterKilled(Monster monster){
		if(!mKilledMonsterList.Contains(monster)){
			mKilledMonsterList.Add(monster);
			if(battleUIController.isHunter){
				if(monster.killMeUserIDList == null)
					monster.killMeUserIDList = new List<int>();
				foreach(KeyValuePair<Heros, int> pair in monster.attackedMeDict){
					int tmpHeroPlayerIndex = (pair.Key == null)?-1:pair.Key.hunterPlayerIndex;
					if(tmpHeroPlayerIndex != -1 && TempSceneController_Hunter.hunterInstance.hunterGameData.users.Count > tmpHeroPlayerIndex){
							int heroUserID = TempSceneController_Hunter.hunterInstance.hunterGameData.users[tmpHeroPlayerIndex].userID;
							monster.killMeUserIDList.Add(heroUserID);
					}
				}
			}
		}
		// A revived monster drops nothing.
		if(!monster.revived)
		for(int i = 0; i < monster.dropReward.Count; i++){
			if(battleUIController.isHunter){
				Stage.GetType dropRewardType = monster.dropReward[i].getType;
				// Only whether the result is -1 matters. It tells whether the local user is among
				// those who attacked the monster.
				int myPlayerIndex = (monster.killMeUserIDList == null)?-1:monster.killMeUserIDList.IndexOf((int)GlobalData.GetInstance().playerProfile.userId);
				// In hunter mode, LAST rewards need the local user among the attackers, LEADER
				// rewards go only to the leader, and MEMBER rewards go only to non-leaders.
				if(dropRewardType == Stage.GetType.LAST && myPlayerIndex == -1)
					continue;
				if(dropRewardType == Stage.GetType.LEADER && !TempSceneController_Hunter.hunterInstance.isLeader)
					continue;
				if(dropRewardType == Stage.GetType.MEMBER && TempSceneController_Hunter.hunterInstance.isLeader)
					continue;
			}

			switch(monster.dropReward[i].reward){
			case Stage.RewardType.HERO:
				// The rarity of the reward decides which seed or chest visual is dropped at the
				// monster's position.
				BagHeroes b = ServerConnection.GetInstance().GetHeroCard(monster.dropReward[i].value, 1);
				GainSeed();
				DropASeed(monster.transform.position, b.rarity); 
				break;
			case Stage.RewardType.COINS:
				GainMoney(monster.dropReward[i].value);
				DropCoin(monster.transform.position, monster.dropReward[i].value);
				break;
			case Stage.RewardType.EQUIPMENT:
				GainChest();
				EquipBagSyncData e = ServerConnection.GetInstance().GetEquipByID(monster.dropReward[i].value);
				DropAChest(monster.transform.position, e.rarity);
				break;
			}
		}
		monster.Killed();
	}

	public void checkHeroKilled ()
	{
		for (int i = 0; i < heroesList.Count; i++) {
			if (heroesList [i] != null && heroesList[i] != null && heroesList [i].CheckKilled () && heroesList [i].surival) {
				heroesList [i].Killed ();
			}
		}
	}

	/// <summary>
	/// A full-team combo doubles turnCombo before the passive bonus is added. For example, 10
	/// becomes 20, and a passive bonus of 5 then gives 25, so the UI receives 20 and 25. The UI
	/// step runs only if at least one bonus applied.
	/// </summary>
	public IEnumerator checkComboBonus()
	{
		bool haveFullTeamCombo = false;
		int fullTeamToCombo = 0;

		bool havePassiveCombo = false;
		int passiveToCombo = 0;

		// Every hero must have reported a finished attack that hit something.
		if (herosComboList.Count == totalHeroCount) {
			StatisticController.GetInstance ().AddToBattleStat (BattleStatName.Team_Bonus, 1);
			turnCombo *= 2;
			haveFullTeamCombo = true;
			fullTeamToCombo = turnCombo;

			for(int j = 0; j < heroesList.Count; j++){
				if(heroesList[j] != null && !heroesList[j].isDie() && heroesList[j].spawned)
				{
					heroesList[j].onFullTeamCombo_hyper((int)totalHeroCount);
					heroesList[j].checkHyperLevel();
				}
			}
		}

		if (passiveBonusCombo > 0){
			turnCombo += passiveBonusCombo;
			havePassiveCombo = true;
			passiveToCombo = turnCombo;
		}

		if (fullTeamToCombo != 0 || passiveToCombo != 0)
			yield return StartCoroutine(battleUIController.addHitBonus(fullTeamToCombo, passiveToCombo));
	}

	/// <summary>
	/// Adds this turn's combo to the running total. The UI works out the returned value from the
	/// old and new totals.
	/// </summary>
	public ObscuredFloat addAccumulateCombo ()
	{
		int oldCombo = accumulateCombo;

		accumulateCombo += turnCombo;
		float result = battleUIController.addHitToCombo(oldCombo, accumulateCombo);

		return result;
	}
	
	/// <summary>
	/// Adds the hits to turnCombo, shows a combo mark on the target if there is one, and refreshes
	/// the hit counter.
	/// </summary>
	public void gainCombo (int hit, BattleObject target = null)
	{
		turnCombo += hit;
		_GainCombo (target);
	}
	
	private void _GainCombo(BattleObject target)
	{
		if (target != null)
		{
			AttackEffectController.getInstance().PlayComboMark(target);
		}
		battleUIController.setHit(turnCombo);
	}

	protected virtual IEnumerator MonsterStart ()
	{
		// Resets the move-again chance so the next hero phase starts at the full value.
		moveAgainFactor = 1.0f;
		yield return 0;
		UpdateRoundStates((int)roundState + 1);
	}

	/// <summary>
	/// Sorts all monsters, including dead ones, into bosses and small monsters. Small monsters act
	/// first, and ghosts act too if at least one monster is alive. Each ReportOneMonsterEndAction
	/// counts one actor down. For example, 3 small monsters and 2 ghosts need 5 reports before the
	/// bosses start.
	/// </summary>
	protected virtual IEnumerator MonsterLoop ()
	{
		mRoundState = BattleProcess.RoundStates.MONSTERLOOP;
		littleMonsterToMove = new List<Monster>();
		bossToMove = new List<Monster>();
		bool allMonsterDie = true;

		for (int i = 0; i < monstersList.Count; i++) {
			if(monstersList[i].isBoss)
				bossToMove.Add (monstersList[i]);
			else
				littleMonsterToMove.Add (monstersList[i]);
			monstersList[i].ResetLinkBuff();
			if(!monstersList[i].isDie()){
				allMonsterDie = false;
			}
		}

		currentTurnEnemyToAction = littleMonsterToMove.Count;
		if (!allMonsterDie && ghostList != null){
			//计算小怪和Ghost的总数
			currentTurnEnemyToAction += ghostList.Count;
		}

		// Each boss runs its own pre-round step, one after another, before any monster acts.
		yield return StartCoroutine(beforeMonsterStartSelfRound());

		BattleFieldCamera.getInstance().removeAllTarget();

		// With no small monsters or ghosts to act, the bosses start at once.
		if (currentTurnEnemyToAction == 0) {
			monsterMoveCount = bossToMove.Count;
			StartCoroutine(BossLoop ());
		} 
		else {
			monsterMoveCount = littleMonsterToMove.Count + ghostList.Count;
			for(int i = 0; i < littleMonsterToMove.Count; i++){
				littleMonsterToMove[i].StartSelfRound();
				yield return 0;
			}

			if(!allMonsterDie && ghostList != null){
				for(int i = 0; i < ghostList.Count; i++){
					ghostList[i].StartSelfRound();
					yield return 0;
				}
			}
		}
	}

	public IEnumerator beforeMonsterStartSelfRound ()
	{
		for(int i = 0; i < bossToMove.Count; i++){
			yield return StartCoroutine(bossToMove[i].beforeMonsterStartSelfRound());
		}
	}

	/// <summary>
	/// Setting bossActioned makes the next time the count reaches zero end the monster phase at
	/// stage 10, instead of starting the bosses again.
	/// </summary>
	protected virtual IEnumerator BossLoop ()
	{
		bossActioned = true;
		currentTurnEnemyToAction = bossToMove.Count;
		BattleFieldCamera.getInstance().removeAllTarget();

		if (bossToMove.Count == 0) {
			UpdateRoundStates(10);
		} else {
			for(int i = 0; i < bossToMove.Count; i++){
				bossToMove[i].StartSelfRound();
				// Bosses start 0.1 seconds apart.
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	/// <summary>
	/// Reports that arrive outside MONSTERLOOP are ignored, so they cannot change the count.
	/// </summary>
	public void ReportOneMonsterEndAction ()
	{
		if(roundState != BattleProcess.RoundStates.MONSTERLOOP){
			return;
		}

		currentTurnEnemyToAction--;
		if (currentTurnEnemyToAction == 0 && !bossActioned) {
			monsterMoveCount = bossToMove.Count;
			StartCoroutine(BossLoop());
		} else if (currentTurnEnemyToAction == 0 && bossActioned) {
			UpdateRoundStates(10);
		}
	}

	/// <summary>
	/// Polls on every physics step until all living NPCs have stopped, then goes to stage 21.
	/// </summary>
	public IEnumerator ReportAllHeroNpcEndAction()
	{
		while(!checkAllHeroNpcMoved()){
			yield return new WaitForFixedUpdate();
		}
		
		UpdateRoundStates(21);
	}
}
