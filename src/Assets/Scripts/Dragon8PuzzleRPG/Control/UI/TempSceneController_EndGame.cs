/*
 * Runs the battle's round state machine and decides how a match ends. UpdateRoundStates records
 * the new round state and hands it to the matching handler, running some handlers directly and
 * others as coroutines. CheckEndGame tests for a win before a loss and passes the result to
 * EndGame, which clears the battle cache, marks the match finished and switches the battle state.
 * A win first goes through submitToServer, which builds a MatchResultServerData from stage data,
 * heroes, monsters, limits and statistics and stores it in GlobalData. The rest builds captain
 * skills from JSON, handles flick input, revives units on a continue and plays drops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class TempSceneController : MonoBehaviour
{
	/// <summary>
	/// The state is stored before the switch, so every handler already sees the new mRoundState. A
	/// value with no case, such as ENDSTAGEHEROWAVE, only updates mRoundState and starts nothing.
	/// </summary>
	public virtual void UpdateRoundStates(int targetState)
	{
		mRoundState = (BattleProcess.RoundStates)targetState;
		switch ((BattleProcess.RoundStates)targetState)
		{
		case BattleProcess.RoundStates.STARTTURN:
			StartCoroutine(StartTurn());
			break;
		case BattleProcess.RoundStates.STARTROUND:
			StartRound();
			break;
		case BattleProcess.RoundStates.HEROSTART:
			HeroStart();
			break;
		case BattleProcess.RoundStates.HEROINACTION:
			HeroAction();
			break;
		case BattleProcess.RoundStates.HEROEND:
			HeroEnd();
			break;
		case BattleProcess.RoundStates.HERONPC:
			heroNpcStart();
			break;
		case BattleProcess.RoundStates.HERO_PROPS:
			heroPropsStart();
			break;
		// Both the hero and the monster bomb states run the same BombStart coroutine. What differs
		// is the mRoundState value stored above.
		case BattleProcess.RoundStates.HEROBOMBSTART:
			StartCoroutine(BombStart());
			break;
		case BattleProcess.RoundStates.MONSTERSTART:
			StartCoroutine(MonsterStart());
			break;
		case BattleProcess.RoundStates.MONSTERLOOP:
			StartCoroutine(MonsterLoop());
			break;
		case BattleProcess.RoundStates.MONSTEREND:
			StartCoroutine(MonsterEnd());
			break;
		case BattleProcess.RoundStates.MONSTER_PROPS:
			monsterPropsStart();
			break;
		case BattleProcess.RoundStates.MONSTERBOMBSTART:
			StartCoroutine(BombStart());
			break;
		case BattleProcess.RoundStates.NORMAL_PROPS:
			normalPropsStart();
			break;
		case BattleProcess.RoundStates.ENDROUNDBURNSTART:
			StartCoroutine(BurnStart());
			break;
		case BattleProcess.RoundStates.ENDROUND:
			StartCoroutine(_BeforeRoundEnd());
			break;
		case BattleProcess.RoundStates.ENDTURN:
			TurnEnd();
			break;
		case BattleProcess.RoundStates.HEROSKILLUSE:
			HeroUseSuperSkill();
			break;
		case BattleProcess.RoundStates.HEROSKILLAIMING:
			StartCoroutine(HeroAimingSuperSkill());
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// The win check runs first, so if the win and loss conditions hold at the same time,
	/// EndGame(true) is called. Returns true when the match has ended either way.
	/// </summary>
	protected virtual CodeStage.AntiCheat.ObscuredTypes.ObscuredBool CheckEndGame()
	{
		// check win first
		if (CheckWinGame())
		{
			EndGame(true);
			return true;
		}
		
		// so check lost
		if (CheckLostGame())
		{
			EndGame(false);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Only main objectives count, and the first main objective that is not yet won returns false.
	/// With no main objectives the loop does nothing and the method returns true. Because done
	/// starts as true, the AND gives exactly the result of ObjectiveLookUp.CheckWin.
	/// </summary>
	protected virtual CodeStage.AntiCheat.ObscuredTypes.ObscuredBool CheckWinGame()
	{
		foreach(StageObjectiveServerData objective in gd.objectives)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredBool done = true;
			
			if (objective.isMain)
			{
				done = done & ObjectiveLookUp.CheckWin(objective.type, objective);
				
				if (!done)
				{
					return false;
				}
			}
		}
		
		return true; 
	}
	
	/// <summary>
	/// Null slots are skipped in both counts. Example: slots [A alive, null, B dead] give num 2 and
	/// numDie 1, so the result is false. With no non-null heroes both counts are 0, and 0 &gt;= 0
	/// gives true.
	/// </summary>
	protected virtual bool CheckLostGame_allHeroDie(List<Heros> heroesList)
	{
		// loop hero
		int num = 0;
		int numDie = 0;
		foreach(Heros h in heroesList)
		{
			if(h != null)
			{
				num++;
				if(!h.surival)
				{
					numDie++;
				}
			}
		}
		
		return (numDie >= num);
	}

	protected virtual CodeStage.AntiCheat.ObscuredTypes.ObscuredBool CheckLostGame()
	{
		bool allHeroDie = CheckLostGame_allHeroDie(heroesList);
		
		// A fresh list is made on every call, so mLoseObjective holds only the main objectives
		// that fail on this check. The loop keeps going after the first loss, so every failing
		// main objective is recorded even when all heroes are dead.
		mLoseObjective = new List<ObjectiveLookUp.ObjectiveType>();
		bool _anyTime = false;
		foreach(StageObjectiveServerData objective in gd.objectives)
		{
			if (objective.isMain && ObjectiveLookUp.CheckLose(objective.type, objective))
			{
				mLoseObjective.Add(objective.type);
				_anyTime = true;
			}
		}
		
		return _anyTime || allHeroDie;
	}
	
	protected virtual void EndGame(bool isWin)
	{
		// Only a win calls submitToServer here. A loss just marks the match finished and changes
		// the battle state, with no result built.
		battleCache.ClearCache();

		if (isWin)
		{
			submitToServer(isWin, false);
			GlobalData.GetInstance().finishedMatch = true;
			UpdateBattleStates((int)BattleProcess.BattleStates.WINGAME);
		}
		else
		{
			GlobalData.GetInstance().finishedMatch = true;
			UpdateBattleStates((int)BattleProcess.BattleStates.LOSTGAME);
		}
	}

	/// <summary>
	/// Clears the cache and plays the lose sequence without calling EndGame, so the battle state is
	/// not set to LOSTGAME and no match result is stored here.
	/// </summary>
	public void GameOver()
	{
		battleCache.ClearCache();
		StartCoroutine(ShowLose());
	}

	/// <summary>
	/// Builds and stores the match result with isWin set to true and marks the match finished. It
	/// does not change the battle state.
	/// </summary>
	public void loseHunterMode()
	{
		battleCache.ClearCache();
		submitToServer(true);
		GlobalData.GetInstance().finishedMatch = true;
	}

	#region Monster Interaction
	public void KillMonster(Monster monster)
	{
		// The Contains check keeps each monster in the list at most once, even when it is reported
		// killed more than once.
		if (!mKilledMonsterList.Contains(monster))
		{
			mKilledMonsterList.Add(monster);
		}
	}
	#endregion

	public virtual void submitToServer(bool isWin, bool isGiveup = false)
	{
		List<StageObjectiveServerData> _result_objects = new List<StageObjectiveServerData>();
		List<MatchResultMonsterServerData> _result_monsters = new List<MatchResultMonsterServerData>();
		List<MatchResultHeroServerData> _result_heroes = new List<MatchResultHeroServerData>();
		List<StagePropsServerData> _result_props = new List<StagePropsServerData>();
		List<StageLimitServerData> _result_limit = new List<StageLimitServerData>();

		// This local gd is read fresh from StageDataLoader and hides the gd that CheckWinGame and
		// CheckLostGame use.
		GameData gd = StageDataLoader.GetInstance().GetGameData();
		
		foreach (StageObjectiveServerData so in gd.objectives)
		{
			// Main objectives take the overall match result. Side objectives are judged on their
			// own through ObjectiveLookUp.CheckWin, so a lost match can still report a side
			// objective as won.
			ObscuredBool win = isWin;
			if (!so.isMain)
			{
				win = ObjectiveLookUp.CheckWin(so.type, so);
			}
			
			StageObjectiveServerData _object = new StageObjectiveServerData(so.stageObjectiveID, so.name, so.description, so.type, so.isMain, (int)so.value1, (int)so.value2, win ? BattleDefine.BattleResultType.WIN : BattleDefine.BattleResultType.LOSE);
			_result_objects.Add(_object);
		}
		
		// ADD MONSTER
		for (int wave = 0; wave < gd.waves.Count; wave++)
		{
			for (int ii = 0; ii < gd.waves[wave].enermyList.Count; ii++)
			{
				// Each stage-defined enemy is matched by id, compared as int, and the first match
				// wins. A killed entry takes priority and supplies the final hp. Otherwise a live
				// entry in monstersList supplies hp. If neither list has the id, the hp from the
				// stage data is sent and the status is ALIVE.
				ObscuredBool killed = false;
				ObscuredFloat hp = gd.waves[wave].enermyList[ii].hp;
				
				for (int jj = 0; jj < killedMonsterList.Count; jj++)
				{
					if ((int)killedMonsterList[jj].id == (int)gd.waves[wave].enermyList[ii].id)
					{
						killed = true;
						hp = killedMonsterList[jj].hP;
						break;
					}
				}

				if (!killed)
				{
					for (int jj = 0; jj < monstersList.Count; jj++)
					{
						if ((int)monstersList[jj].id == (int)gd.waves[wave].enermyList[ii].id)
						{
							hp = monstersList[jj].hP;
							break;
						}
					}
				}
				
				MatchResultMonsterServerData _mon = new MatchResultMonsterServerData
					(
					 (int)gd.waves[wave].enermyList[ii].id
					 , hp
					 , (int)gd.waves[wave].enermyList[ii].def
					 , (int)gd.waves[wave].enermyList[ii].attack
					 , gd.waves[wave].enermyList[ii].cooldown
					 , gd.waves[wave].enermyList[ii].attackRange.attackRange
					 , gd.waves[wave].enermyList[ii].monsterID
					 , gd.waves[wave].enermyList[ii].element
					 , killed ? MatchResultMonsterServerData.MonsterStatus.DEAD : MatchResultMonsterServerData.MonsterStatus.ALIVE
					 );
				
				_result_monsters.Add(_mon);
			}
		}
		
		// ADD HERO
		ObscuredInt deathCount = 0;
		for (int ii = 0; ii < heroesList.Count; ii++)
		{
			// Null slots are skipped, but ii still counts positions, so the friend check below
			// depends on the slot index and not on how many heroes exist.
			if (heroesList[ii] != null)
			{
				if (!heroesList[ii].surival)
				{
					deathCount++;
				}

				ObscuredInt bagid = heroesList[ii].bagID;
				ObscuredInt heroid = heroesList[ii].id;
				Nature.Element element = heroesList[ii].element;
				ObscuredInt friendUserID = ii == 4 ? StageDataLoader.GetInstance().GetGameData().friendUserID : 0; //friend slot gets the friend's user id, all others zero
				ObscuredFloat hP = heroesList[ii].hP;
				ObscuredFloat maxHP = heroesList[ii].maxHP;
				ObscuredFloat attack = heroesList[ii].attack;
				ObscuredFloat defence = heroesList[ii].defence;
				ObscuredFloat recover = heroesList[ii].recover;
				// The reported position is the hero's world-space transform position at the moment
				// of submission.
				ObscuredFloat position_x = heroesList[ii].transform.position.x;
				ObscuredFloat position_y = heroesList[ii].transform.position.y;
				
				MatchResultHeroServerData _hero = new MatchResultHeroServerData(
					bagid,
					heroid,
					element,
					friendUserID,
					hP,
					maxHP,
					attack,
					defence,
					recover,
					position_x,
					position_y);
				
				_result_heroes.Add(_hero);
			}
		}

		StatisticController.GetInstance().SetBattleStat(BattleStatName.Number_Of_Died, deathCount);
		StatisticController.GetInstance().SetBattleStat(BattleStatName.Max_Chain, (int)maxChain);
		
		// ADD LIMIT LEFT
		for (int ii = 0; ii < gd.limitList.Count; ii++)
		{
			// Only COIN limits report a value, which is the current mMoney. Limits of any other
			// type report 0.
			ObscuredFloat value = 0;
			
			switch (gd.limitList[ii].type)
			{
			case (StageLimitServerData.LimitType.COIN):
				value = mMoney;
				break;
			}
			
			StageLimitServerData _limit = new StageLimitServerData(gd.limitList[ii].stageLimitID, gd.limitList[ii].type, (float)value);
			_result_limit.Add(_limit);
		}

		// Number_Of_Move, Number_Of_Died and Max_Chain overwrite their stats. Total_Combo and
		// Total_Wave are added to existing totals, and the max stat keeps the larger of the old
		// value and accumulateCombo.
		StatisticController.GetInstance().SetBattleStat(BattleStatName.Number_Of_Move, moveCount);
		StatisticController.GetInstance().AddToBattleStat(BattleStatName.Total_Combo, (int)accumulateCombo);
		StatisticController.GetInstance().AddToBattleStat(BattleStatName.Total_Wave, (int)wave);
		StatisticController.GetInstance().SetMaxBattleStat(BattleStatName.Max_Number_Of_Accumulated_Combo, (int)accumulateCombo);

		//-------------- NPC Died --------------------
		int numberOfDead = 0;
		// Unlike the hero loop, this loop has no null check, so every entry in heroNpcList must be
		// non-null.
		for(int i=0;i<heroNpcList.Count;i++){
			if(!heroNpcList[i].surival){
				numberOfDead++;
			}
		}
		StatisticController.GetInstance().SetBattleStat(BattleStatName.Number_Of_NPC_Died, numberOfDead);

		//------------- Hit Object --------------------
		StatisticController.GetInstance().SetBattleStat(BattleStatName.Hero_Hp_Object_Killed  , numOfHeroHpObjectDie());
		StatisticController.GetInstance().SetBattleStat(BattleStatName.Enemy_Hp_Object_Killed , numOfEnemyHpObjectDie());
		StatisticController.GetInstance().SetBattleStat(BattleStatName.Destroy_Object         , numOfEnemyHpObjectDie());

		//------------ Monster On Hit Target --------------------
		StatisticController.GetInstance().SetBattleStat(BattleStatName.Enemy_Land_On_Circle   , numOfEnemyReachedCircle());
		
		// CREATE MATCH RESULT CLASS
		MatchResultServerData _match_result = new MatchResultServerData((int)GlobalData.GetInstance().currentStage, (int)GlobalData.GetInstance().currentTeamId, gd.stageInfo.userStageID, (int)mMoney, (int)mCurrentTurn, moveCount, (List<StagePropsServerData>)_result_props, _result_objects, _result_monsters, _result_heroes, _result_limit);
		//--------------- SAVE GOLD POINT ----------------------
		if(gd.stageGameRewardData !=null && gd.stageGameRewardData.Count > 0){
			// The base getGamePoint returns an empty list, so unless a subclass overrides it,
			// gamePoint is an empty list whenever reward data exists. It stays unset when there is
			// no reward data.
			_match_result.gamePoint = new List<int>();
			foreach(ObscuredInt _gamePoint in getGamePoint())
				_match_result.gamePoint.Add((int)_gamePoint);
		}
		// The finished result is only stored in GlobalData here. Nothing in this method sends it
		// anywhere.
		GlobalData.GetInstance().matchResultServerData = _match_result;

		Analytics.GetInstance().TrackFinishedBattle(isWin,isGiveup,gd.stageInfo.stageID ,gd.stageInfo.stageNo , gd.stageInfo.worldType);
	}
	/// <summary>
	/// Hook for subclasses to supply game points. The base version returns an empty list.
	/// </summary>
	protected virtual List<ObscuredInt> getGamePoint(){
		return new List<ObscuredInt>();
	}
	
	/// <summary>
	/// A successful reply with status 1 leads to WINGAME, and any other status leads to LOSTGAME. A
	/// failed request only shows the error popup and leaves the battle state unchanged.
	/// </summary>
	private void ServerSubmitCallback(ServerEvent e)
	{
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			int _result = ((MatchResultReturnServerData)e.arguments["result"]).serverReturnResultData.status;
			
			if (_result == 1/*normal*/)
				UpdateBattleStates((int)BattleProcess.BattleStates.WINGAME);
			else
				UpdateBattleStates((int)BattleProcess.BattleStates.LOSTGAME);
		}
		else
		{
			battleUIController.showErrorPopup(e.error);
		}
	}
	
	#region Battle End
	protected IEnumerator ShowWin()
	{
		// Mini games skip both one-second waits and the win effect and go straight to
		// checkSkipWin.
		if(!battleUIController.isMiniGame){
			yield return new WaitForSeconds(1.0f);
			battleUIController.showWinEffect();
			yield return new WaitForSeconds(1.0f);
		}
		battleUIController.StartCoroutine("checkSkipWin");
		yield return 0;
	}
	
	protected virtual IEnumerator ShowLose()
	{
		yield return new WaitForSeconds(1.0f);

		// Starting the coroutine by its name string means it resolves to this class's _ShowLose or
		// a subclass override, because the method is virtual.
		StartCoroutine("_ShowLose");
	}

	protected virtual IEnumerator _ShowLose()
	{
		battleUIController.showLoseEffect();
		yield return new WaitForSeconds(1.0f);
		battleUIController.StartCoroutine("checkSkipLose");
	}
	
	#endregion

	protected CaptainSkills AssignCaptainSkill(int captainSkillID, int userIndex)
	{
		// The param string is either a JSON array, which becomes a CommonCaptainSkill, or a JSON
		// object whose keys are checked in the order elementBuff, typeBuff, raceBuff,
		// elementShield. The first key found decides the skill type. An object with none of these
		// keys gives a plain CaptainSkills.
		SkillServerData ssd = ServerConnection.GetInstance().GetSkillById(captainSkillID, 0);
		object json_obj = MiniJSON.Json.Deserialize(ssd.param);
		CaptainSkills cs = null;

		if(json_obj is List<object>){
			List<object> _json_arr = json_obj as List<object>;
			cs = new CommonCaptainSkill(_json_arr);
		}else{
			Dictionary<string, object> json_skillParam = MiniJSON.Json.Deserialize(ssd.param) as Dictionary<string, object>;
			
			if (json_skillParam.ContainsKey("elementBuff"))
			{
				Dictionary<string, object> tmp_skillParam = (Dictionary<string, object>)json_skillParam["elementBuff"];
				
				float multipleHp = 0;
				float multipleAtk = 0;
				float multipleDef = 0;
				float multipleRev = 0;
				float multipleRan = 0;
				float multipleCrit = 0;
				float multipleCritDmg = 0;
				List<int> passiveID = null;
				// Values arrive as percentages and are divided by 100. For example, "atk": 50
				// becomes 0.5. A missing key leaves the multiplier at 0.
				if (tmp_skillParam.ContainsKey("hp"))       multipleHp      += (float)Parser.JsonParse<float>(tmp_skillParam["hp"]) / 100; // if 0 then no buff
				if (tmp_skillParam.ContainsKey("atk"))      multipleAtk     += (float)Parser.JsonParse<float>(tmp_skillParam["atk"]) / 100;
				if (tmp_skillParam.ContainsKey("def"))      multipleDef     += (float)Parser.JsonParse<float>(tmp_skillParam["def"]) / 100;
				if (tmp_skillParam.ContainsKey("rcv"))      multipleRev     += (float)Parser.JsonParse<float>(tmp_skillParam["rcv"]) / 100;
				if (tmp_skillParam.ContainsKey("range"))    multipleRan     += (float)Parser.JsonParse<float>(tmp_skillParam["range"]) / 100;
				if (tmp_skillParam.ContainsKey("critical")) multipleCrit    += (float)Parser.JsonParse<float>(tmp_skillParam["critical"]) / 100;
				if (tmp_skillParam.ContainsKey("criticalDamage")) multipleCritDmg    += (float)Parser.JsonParse<float>(tmp_skillParam["criticalDamage"]) / 100;
				
				// passiveID stays null when there is no "passive" key, and becomes a list of ints,
				// possibly empty, when the key is present.
				if (tmp_skillParam.ContainsKey("passive"))
				{
					passiveID = new List<int>();
					List<object> jOA = Parser.JsonParse<List<object>>(tmp_skillParam["passive"]);
					for (int i = 0; i < jOA.Count; i++)
					{
						passiveID.Add(Parser.JsonParse<int>(jOA[i]));
					}
				}
					
				// A missing param1 parses 0 and casts it to the enum, so the skill targets
				// whichever element has value 0.
				Nature.Element elem = (Nature.Element)Parser.JsonParse<int>(tmp_skillParam.ContainsKey("param1") ? tmp_skillParam["param1"] : 0);			
				
				cs = new ElementBuff(
					elem
					, multipleHp
					, multipleAtk
					, multipleDef
					, multipleRev
					, multipleRan
					, multipleCrit
					, multipleCritDmg
					, passiveID
				);
			}
			else if (json_skillParam.ContainsKey("typeBuff"))
			{
				Dictionary<string, object> tmp_skillParam = (Dictionary<string, object>)json_skillParam["typeBuff"];
				
				float multipleHp = 0;
				float multipleAtk = 0;
				float multipleDef = 0;
				float multipleRev = 0;
				float multipleRan = 0;
				float multipleCrit = 0;
				float multipleCritDmg = 0;

				List<int> passiveID = null;
				
				if (tmp_skillParam.ContainsKey("hp"))       multipleHp      += (float)Parser.JsonParse<float>(tmp_skillParam["hp"]) / 100; // if 0 then no buff
				if (tmp_skillParam.ContainsKey("atk"))      multipleAtk     += (float)Parser.JsonParse<float>(tmp_skillParam["atk"]) / 100;
				if (tmp_skillParam.ContainsKey("def"))      multipleDef     += (float)Parser.JsonParse<float>(tmp_skillParam["def"]) / 100;
				if (tmp_skillParam.ContainsKey("rcv"))      multipleRev     += (float)Parser.JsonParse<float>(tmp_skillParam["rcv"]) / 100;
				if (tmp_skillParam.ContainsKey("range"))    multipleRan     += (float)Parser.JsonParse<float>(tmp_skillParam["range"]) / 100;
				if (tmp_skillParam.ContainsKey("critical")) multipleCrit    += (float)Parser.JsonParse<float>(tmp_skillParam["critical"]) / 100;
				if (tmp_skillParam.ContainsKey("criticalDamage")) multipleCritDmg    += (float)Parser.JsonParse<float>(tmp_skillParam["criticalDamage"]) / 100;

				if (tmp_skillParam.ContainsKey("passive"))
				{
					passiveID = new List<int>();
					List<object> jOA = Parser.JsonParse<List<object>>(tmp_skillParam["passive"]);
					for (int i = 0; i < jOA.Count; i++)
					{
						passiveID.Add(Parser.JsonParse<int>(jOA[i]));
					}
				}
				
				// Same parsing as elementBuff, but param1 is read as an attack type instead of an
				// element.
				Coins.AttackType type = (Coins.AttackType)Parser.JsonParse<int>(tmp_skillParam.ContainsKey("param1") ? tmp_skillParam["param1"] : 0);
					
				cs = new AttackTypeBuff(
					type
					, multipleHp
					, multipleAtk
					, multipleDef
					, multipleRev
					, multipleRan
					, multipleCrit
					, multipleCritDmg
					, passiveID
				);
			}
			else if (json_skillParam.ContainsKey("raceBuff"))
			{
				Dictionary<string, object> tmp_skillParam = (Dictionary<string, object>)json_skillParam["raceBuff"];
				
				float multipleHp = 0;
				float multipleAtk = 0;
				float multipleDef = 0;
				float multipleRev = 0;
				float multipleRan = 0;
				float multipleCrit = 0;
				float multipleCritDmg = 0;

				List<int> passiveID = null;
				
				if (tmp_skillParam.ContainsKey("hp"))       multipleHp      += (float)Parser.JsonParse<float>(tmp_skillParam["hp"]) / 100; // if 0 then no buff
				if (tmp_skillParam.ContainsKey("atk"))      multipleAtk     += (float)Parser.JsonParse<float>(tmp_skillParam["atk"]) / 100;
				if (tmp_skillParam.ContainsKey("def"))      multipleDef     += (float)Parser.JsonParse<float>(tmp_skillParam["def"]) / 100;
				if (tmp_skillParam.ContainsKey("rcv"))      multipleRev     += (float)Parser.JsonParse<float>(tmp_skillParam["rcv"]) / 100;
				if (tmp_skillParam.ContainsKey("range"))    multipleRan     += (float)Parser.JsonParse<float>(tmp_skillParam["range"]) / 100;
				if (tmp_skillParam.ContainsKey("critical")) multipleCrit    += (float)Parser.JsonParse<float>(tmp_skillParam["critical"]) / 100;
				if (tmp_skillParam.ContainsKey("criticalDamage")) multipleCritDmg    += (float)Parser.JsonParse<float>(tmp_skillParam["criticalDamage"]) / 100;

				if (tmp_skillParam.ContainsKey("passive"))
				{
					passiveID = new List<int>();
					List<object> jOA = Parser.JsonParse<List<object>>(tmp_skillParam["passive"]);
					for (int i = 0; i < jOA.Count; i++)
					{
						passiveID.Add(Parser.JsonParse<int>(jOA[i]));
					}
				}

				// Same parsing again, with param1 read as a race.
				Coins.Race race = (Coins.Race)Parser.JsonParse<int>(tmp_skillParam.ContainsKey("param1") ? tmp_skillParam["param1"] : 0);
					
				cs = new RaceBuff(
					race
					, multipleHp
					, multipleAtk
					, multipleDef
					, multipleRev
					, multipleRan
					, multipleCrit
					, multipleCritDmg
					, passiveID
				);
			}
			else if (json_skillParam.ContainsKey("elementShield"))
			{
				Dictionary<string, object> tmp_skillParam = (Dictionary<string, object>)json_skillParam["elementShield"];
				
				List<int> passiveID = null;
				
				if (tmp_skillParam.ContainsKey("passive"))
				{
					passiveID = new List<int>();
					List<object> jOA = Parser.JsonParse<List<object>>(tmp_skillParam["passive"]);
					for (int i = 0; i < jOA.Count; i++)
					{
						passiveID.Add(Parser.JsonParse<int>(jOA[i]));
					}
				}
				
				Nature.Element elem = (Nature.Element)Parser.JsonParse<int>(tmp_skillParam.ContainsKey("param1") ? tmp_skillParam["param1"] : 0);
				// A shield has only a factor, given as a percentage. For example, "factor": 30 is
				// passed as 0.3, and a missing factor gives 0.
				float factor = (float)Parser.JsonParse<float>(tmp_skillParam.ContainsKey("factor")? tmp_skillParam["factor"] : 0);
				
				cs = new ElementShield(
					elem
					, factor / 100
					, passiveID
				);
			}
			else
			{
				cs = new CaptainSkills();
			}
		}

		// userIndex is set on every path, including the array form and the plain fallback.
		cs.userIndex = userIndex;
		
		return cs;
	}
	
	public virtual void GetFlick(ObscuredVector2 dir, ObscuredFloat speed, ObscuredFloat flickTime, ObscuredBool leftUp, bool holdFlick = false)
	{
		// A hero under Confusion or heartControl cannot hold a flick, so the move always goes
		// through as a normal flick.
		if (heroesList[(int)currentHeroID].CheckStatus(CoinsStatus.status.Confusion) || heroesList[(int)currentHeroID].CheckStatus(CoinsStatus.status.heartControl))
		{
			holdFlick = false;
		}
		
		// afterFlick runs before the hero starts moving, and the flick values are saved after
		// ToMove so that they describe the flick just made.
		afterFlick(dir, speed, flickTime, leftUp, holdFlick);
		
		heroesList[(int)currentHeroID].selfAction = true;
		heroesList[(int)currentHeroID].ToMove(dir, speed, flickTime, leftUp, holdFlick);
		savedDir = dir;
		savedSpeed = speed;
		savedFlickTime = flickTime;
		savedLeftUp = leftUp;
		
		// Switching to HEROINACTION runs HeroAction. The steady check coroutine is started right
		// after, with argument 0.
		UpdateRoundStates((int)BattleProcess.RoundStates.HEROINACTION);
		
		StartCoroutine(SteadyCheckThread(0));
		
		//Update Turn Icon
		battleUIController.setHeroTurn(true);
		battleUIController.beforeHeroMove();
	}
	
	public void ItemReportBuff(Item _item, Heros _hero)
	{
		// The coin and buff components are looked up but not used. Only a heart item has an
		// effect, healing the hero by 100.
		ItemCoin _coinBase = _item.gameObject.GetComponent<ItemCoin>();
		ItemBuff _itemBuff = _item.gameObject.GetComponent<ItemBuff>();
		ItemHeart _itemHeart = _item.gameObject.GetComponent<ItemHeart>();
		
		
		
		if (_itemHeart != null)
		{
			_hero.ApplyHeal(100);
		}
	}
	
	public ObscuredFloat GetDepth(Transform theObject)
	{
		// mapHeight is converted to float and then to int, so any fraction is cut off before
		// Common.GetDepth is called.
		return Common.GetDepth(theObject, (int)(float)mapHeight);
	}

	public ObscuredFloat GetDepth(Vector3 thePos)
	{
		return Common.GetDepth(thePos, (int)(float)mapHeight);
	}
	
	public void GainMoney(int inCome)
	{
		// mMoney is read as int before adding. A negative inCome lowers the total.
		mMoney = (int)mMoney + inCome;
	}

	public void GainSeed()
	{
		mSeed = mSeed + 1;
	}

	public void GainChest()
	{
		mChest = mChest + 1;
	}
	
	#region HeroUseSuperSkill
	public void HeroUseSuperSkill()
	{
		// UpdateRoundStates has already set this same value before calling here, so the assignment
		// only matters when the method is called directly.
		mRoundState = BattleProcess.RoundStates.HEROSKILLUSE;
	}
	
	public IEnumerator HeroAimingSuperSkill()
	{
		mRoundState = BattleProcess.RoundStates.HEROSKILLAIMING;
		yield return 0;
	}
	
	public virtual void UseSkill(int heroID, SuperSkills superSkill)
	{
		userInputController.ResetHeroMoveInput();
		// Hero move input is reset before the skill runs, so a half-finished drag does not carry
		// into the skill.
		mSuperSkillController.UseSkill(heroID, superSkill);
	}

	public virtual void TapedUseSkill()
	{
		if(BattleUIController.getInstance().tutor_block_canvas.activeSelf){ //in tutorial
			BattleUIController.getInstance().TapedUseSkill();
		}
	}
	
	public virtual void TapedCancelSkill()
	{
	}

	public virtual void TapedConfirmSkill()
	{
		if(battleUIController.tutorTipsTap_Icon != null)
			battleUIController.tutorTipsTap_Icon.SetActive(false);
	}
	#endregion
	
	public virtual void Continue(bool yes)
	{
		if (yes)
		{
			// Accepting the continue returns the battle to ROUNDLOOP and takes 10 off moveCount,
			// never going below 0. For example, 7 becomes -3 and is clamped to 0. NPCs, houses and
			// heroes are then revived in that order.
			mBattleState = BattleProcess.BattleStates.ROUNDLOOP;
			
			moveCount = moveCount - 10;
			if(moveCount<0){
				moveCount = 0;
			}
			
			ReviveAllHeroNpc();
			ReviveAllHeroHouse();
			ReviveAllHeroes();

            //check BGM play
            if ((int)wave == (int)totalWave)
            {
                AudioController.PlayBGM(gameData.stageInfo, true, true);
            }
            else
            {
                AudioController.PlayBGM(gameData.stageInfo, false, true);
            }
		}
		else
		{
			// Declining the continue hands the loss to the UI controller, and no state change is
			// made here.
			battleUIController.loseGame();
		}
	}

	public void reviveOneHero(Heros hero){
		if(hero != null){
			ReviveHero(hero);
			hero.SetCanAction();
		}
		// The captain skill is set up again even when hero is null. The full heal comes after the
		// revive, so it starts from the revived hp.
		SetUpCaptainSkill();
		
		//after revive all hero's hp
		if(hero != null)
			hero.Heal(hero.maxHP);
		
		SaveData();
	}

	public void ReviveAllHeroNpc()
	{
		if(heroNpcList == null) return;
		// Revive and heal are done in two separate passes, so every NPC is revived before any is
		// healed to maxHP.
		for (int ii = 0; ii < heroNpcList.Count; ii++)
		{
			if (heroNpcList[ii] != null)
			{
				heroNpcList[ii].Revive(0);
			}
		}
		for (int ii = 0; ii < heroNpcList.Count; ii++)
		{
			//after revive all hero's hp
			if(heroNpcList[ii] != null)
				heroNpcList[ii].Heal(heroNpcList[ii].maxHP);
		}

	}
	public void ReviveAllHeroHouse()
	{
		if(propsController == null)return;
		// Houses are the objects in propsController.enemyCanAttackList. A null controller or a
		// null list makes this a no-op.
		List<BattleObject> listHouse = propsController.enemyCanAttackList;
		if(listHouse == null)return;
		
		for (int ii = 0; ii < listHouse.Count; ii++)
		{
			if (listHouse[ii] != null)
			{
				listHouse[ii].Revive(0);
			}
		}
		for (int ii = 0; ii < listHouse.Count; ii++)
		{
			//after revive all hero's hp
			if(listHouse[ii] != null)
				listHouse[ii].Heal(listHouse[ii].maxHP);
		}
	}

	public virtual void ReviveAllHeroes()
	{
		// Revival comes first, then captain skills are set up again, then every hero is healed to
		// maxHP. One second later afterReviveAllHeroes runs through TimerController.
		ReviveAllHeroes(heroesList);
		SetUpCaptainSkill();
		
		//after revive all hero's hp
		for (int ii = 0; ii < heroesList.Count; ii++)
		{
			if(heroesList[ii] != null)
				heroesList[ii].Heal(heroesList[ii].maxHP);
		}
		
		TimerController.getInstance().StartCoroutine(TimerController.getInstance().setCallbackInSecond(1, afterReviveAllHeroes));
	}
	
	/// <summary>
	/// The parameter hides the heroesList field. Dead heroes are revived, made able to act, and
	/// have their icon reset to normal, while living heroes get ApplyHealFullHp(true). Null slots
	/// are skipped.
	/// </summary>
	public void ReviveAllHeroes(List<Heros> heroesList)
	{
		// revive the dead heroes, fully heal the living ones
		for (int ii = 0; ii < heroesList.Count; ii++)
		{
			if (heroesList[ii] != null)
			{
				if (heroesList[ii].isDie())
				{
					ReviveHero(heroesList[ii]);
					heroesList[ii].SetCanAction();

					battleUIController.setIconNormal(heroesList[ii]);
				}
				else
				{
					heroesList[ii].ApplyHealFullHp(true);
				}
			}
		}
	}

	protected virtual void afterReviveAllHeroes(){
		// ENDSTAGEHEROWAVE has no case in this class's UpdateRoundStates, so here it only records
		// the state.
		UpdateRoundStates((int)BattleProcess.RoundStates.ENDSTAGEHEROWAVE);
	}

	public void ReviveHero(Heros hero)
	{
		hero.Revive(0);
	}

	/// <summary>
	/// Waits the given number of seconds and then moves to the target state. It must be started
	/// with StartCoroutine to have any effect.
	/// </summary>
	protected IEnumerator DelayEnterABattleState(BattleProcess.BattleStates targetProcess, ObscuredFloat time)
	{
		yield return new WaitForSeconds((float)time);
		
		UpdateBattleStates((int)targetProcess);
	}

	protected IEnumerator DelayEnterARoundState(BattleProcess.RoundStates targetProcess, ObscuredFloat time)
	{
		yield return new WaitForSeconds((float)time);
		
		UpdateRoundStates((int)targetProcess);
	}

	public void DropASeed(Vector3 thePos, ObscuredInt rarity)
	{
		// The seed is played at thePos with rarity converted to int, and then the drop sound
		// plays.
		Transform _seed = BattleFieldUICamera.GetInstance().GetDropSeed();
		DropSeed _component = _seed.GetComponent<DropSeed>();
		_component.GoSeed(thePos, (int)rarity);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/enemy_seed_drop");
	}
	
	public void DropAChest(Vector3 thePos, ObscuredInt rarity)
	{
		// The chest drop uses a DropChest component with the same GoSeed call shape as the seed
		// drop.
		Transform _seed = BattleFieldUICamera.GetInstance().GetChestDrop();
		DropChest _component = _seed.GetComponent<DropChest>();
		_component.GoSeed(thePos, (int)rarity);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/enemy_chest_drop_on_ground");
	}
	
	public void DropCoin(Vector3 thePos, ObscuredInt value)
	{
		// DropCoin plays the coin at thePos with the given value. Unlike the other drops, no sound
		// is played here.
		Transform _coin = BattleFieldUICamera.GetInstance().GetCoinDrop();
		DropCoin _component = _coin.GetComponent<DropCoin>();
		_component.Play(thePos, (int)value);
	}
	
	public bool InsideEdge(Vector2[] edgePoints, Bounds bound)
	{
		
		Boolean result = false;
		
		// Tests all four corners of the bounds in x and y and stops at the first corner found
		// outside. The result is true only when every corner lies inside the edge polygon, as
		// judged by the Vector2 overload.
		foreach (Vector2 corner in new List<Vector2>()
		         {
			new Vector2(bound.min.x, bound.min.y)
			, new Vector2(bound.min.x, bound.max.y)
			, new Vector2(bound.max.x, bound.min.y)
			, new Vector2(bound.max.x, bound.max.y)
		})
		{
			result = InsideEdge(edgePoints, corner);
			
			if (result == false)
			{
				break;
			}
			
		}
		
		
		return result;
	}
}
