/*
 * Drives the round and turn cycle of a battle through coroutines and numbered state changes.
 * Monster phase ends, then round ends, then the next hero is chosen. Once every hero has acted,
 * the turn closes and optional bomb and wind events may run before the next step. Start registers
 * for the stage-asset download event and loads stage settings. The download callback then builds
 * the map and starts BattleStart, which enters the battle state machine. The static instance set
 * in Awake, the hero and monster lists, and the bomb and wind countdowns are shared by all these
 * steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.GZip;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class TempSceneController : MonoBehaviour
{
	/// <summary>
	/// Closes the monster phase. Kills are resolved first, then monster status timers tick, then
	/// heroes whose CheckKilled is true but are still marked alive get Killed, and then captain
	/// skills are set up again. Monsters and ghosts that are still alive then re-aim at the closest
	/// hero. A remainRound of 0 is reset so the countdown restarts. After one frame, round state 22
	/// is sent and the UI leaves the monster turn.
	/// </summary>
	protected IEnumerator MonsterEnd()
	{

		beforeMonsterEnd();
		mRoundState = BattleProcess.RoundStates.MONSTEREND;
		// Kills are checked before status hooks run, so dissolved monsters are skipped by the
		// surival test below.
		checkMonsterKilled();//can be turn dissolve many monster if moster attack self with bomb
		foreach (Monster monster in monstersList)
		{
			if (monster != null && monster.surival && monster.gameObject.activeSelf)
			{
				foreach (CoinsStatus status in monster.statusList)
				{
					status.OnEndMonsterRound ();
				}
			}
		}
		bossActioned = false;
		
		for (int index = 0; index < heroesList.Count; index++)
		{
			if (heroesList[index] != null && heroesList[index].CheckKilled() && heroesList[index].surival)
			{
				heroesList[index].Killed();
			}
		}

		SetUpCaptainSkill();
		
		for (int index = 0; index < monstersList.Count; index++)
		{
			if (monstersList[index].surival)
			{
				monstersList[index].SearchCloestHero();
				// A countdown at 0 is restored here rather than left at 0 into the next phase.
				if (monstersList[index].remainRound == 0)
				{
					monstersList[index].ResetRemainRound();
				}
			}
		}
		if (ghostList != null)
		{
			for (int index = 0; index < ghostList.Count; index++)
			{
				ghostList[index].SearchCloestHero();
				if (ghostList[index].remainRound == 0)
				{
					ghostList[index].ResetRemainRound();
				}
			}
		}

		// Waits one frame before the state change below.
		yield return 0;

		UpdateRoundStates(22);
		battleUIController.setMonsterTurn(false);
	}

	/// <summary>
	/// Waits until the props controller's own round-end coroutine finishes, so prop effects apply
	/// before the round is closed.
	/// </summary>
	IEnumerator _BeforeRoundEnd ()
	{
		yield return StartCoroutine(propsController.beforeRoundEnd());
		BeforeRoundEnd();
	}

	/// <summary>
	/// Counts the all-hero block down by one per round and never below 0. It also clears the flag
	/// that LoadData sets after restoring a save.
	/// </summary>
	protected virtual void BeforeRoundEnd()
	{
		if (allHeroBlockRemain > 0)
		{
			allHeroBlockRemain--;
		}
		if (hasSave)
		{
			hasSave = false;
		}
		RoundEnd();
	}

	public void mRoundEnd ()
	{
		RoundEnd ();
	}

	/// <summary>
	/// Ends one hero's round and picks the next hero to act. If CheckEndGame reports the battle
	/// over, nothing else runs. Otherwise obstacles, the magic circle and every alive, active
	/// unit's statuses tick, and expired summons are removed. The hero index then advances, and a
	/// pass past the last hero marks the turn as passed. Finally either a bomb drop or EndRound
	/// decides the next state.
	/// </summary>
	protected virtual void RoundEnd()
	{

		if (CheckEndGame())
		{
			return;
		}

		if (heroesList[mCurrentHeroID] != null)//if current hero in hero list same not null, since it already selected;
		{
			mCurrentHeroID = -1;
		}

		bool passedTurn = false;

		// Obstacle round-end effects can kill units, so kills are resolved and captain skills set
		// up again only when obstacles exist.
		if (responseObstacleList.Count > 0)
		{
			foreach (ResponseObstacleBase obstacle in responseObstacleList)
			{
				obstacle.onEndRound ();
			}
			checkMonsterKilled();
			bossActioned = false;
			for (int index = 0; index < heroesList.Count; index++)
			{
				if (heroesList[index] != null && heroesList[index].CheckKilled() && heroesList[index].surival)
				{
					heroesList[index].Killed();
				}
			}

			SetUpCaptainSkill();
		}

		if(magicCircleController != null)
		{
			magicCircleController.onRoundEnd ();
		}
		//if status round end
		for (int index = 0; index < heroesList.Count; index++)
		{
			if (heroesList[index] != null && heroesList[index].surival && heroesList[index].gameObject.activeSelf)//if the hero is exist(only when hero is alive)
			{
				// Runs from the last status down, so a status that removes itself during
				// OnEndRound does not shift entries not yet visited.
				for (int i = heroesList[index].statusList.Count -1; i >=0; i--)
				{
					heroesList[index].statusList[i].OnEndRound();
				}
				heroesList[index].resetRoundPassiveBuff ();
			}
		}
		for (int index = 0; index < monstersList.Count; index++)
		{
			//if the monster is exist(only when monster is alive)
			if(monstersList[index].surival && monstersList[index].gameObject.activeSelf)
			{
				for (int i = monstersList[index].statusList.Count -1; i >=0; i--)
				{
					monstersList[index].statusList[i].OnEndRound();
				}
				monstersList[index].resetRoundPassiveBuff ();
			}
		}
		if (heroNpcList != null)
		{
			for (int index = 0; index < heroNpcList.Count; index++)
			{
				//if the npc is exist(only when npc is alive)
				if(heroNpcList[index].surival && heroNpcList[index].gameObject.activeSelf)
				{
					for (int i = heroNpcList[index].statusList.Count -1; i >=0; i--)
					{
						heroNpcList[index].statusList[i].OnEndRound();
					}
					heroNpcList[index].resetRoundPassiveBuff ();

				}
			}
		}
		if (summonsList != null && summonsList.Count > 0)
		{
			// Runs backward because entries are removed inside the loop. A summon goes when its
			// cooldown reaches zero or it is killed.
			for (int index = summonsList.Count - 1; index >= 0; index--)
			{
				if (summonsList[index].checkCdIsZero () || summonsList[index].CheckKilled ())
				{
					summonsList[index].Killed();
					summonsList.Remove(summonsList[index]);
				}
			}
		}
		if (ghostList != null)
		{
			for (int index = 0; index < ghostList.Count; index++)
			{
				//if the ghost is exist(only when ghost is alive)
				if(ghostList[index].surival && ghostList[index].gameObject.activeSelf)
				{
					for (int i = ghostList[index].statusList.Count -1; i >=0; i--)
					{
						ghostList[index].statusList[i].OnEndRound();
					}
					ghostList[index].resetRoundPassiveBuff ();
				}
			}
		}
		//adjust new round current hero
		do
		{
			mCurrentHeroID++;
			if (currentHeroID >= numberOfHero)
			{
				passedTurn = true;
				for (int index = 0; index < heroesList.Count; index++)
				{
					if (heroesList[index] != null && heroesList[index].surival)
					{
						mCurrentHeroID = index;
						break;
					}
				}
				
				mCurrentTurn++;
				break;
			}
		}while(heroesList[mCurrentHeroID]==null || !heroesList[mCurrentHeroID].surival || heroesList[mCurrentHeroID].actioned || heroesList[mCurrentHeroID].CheckStatus(CoinsStatus.status.Stunned) || heroesList[mCurrentHeroID].CheckStatus(CoinsStatus.status.Frozen));

		// The bomb countdown drops once per hero round while the bomb theme is on.
		if (bombState)
		{
			mBombRoundNext--;
		}
		// On a passed turn, each of the first five hero slots that has not acted is made current
		// in turn and has its round ended. This leaves mCurrentHeroID on the last such slot.
		if (passedTurn)
		{
			for (int index = 0; index < 5; index++)
			{
				if (heroesList[index] != null)
				{
					if(!heroesList[index].actioned)
					{
						mCurrentHeroID = index;
						heroesList[index].EndSelfRound();
					}
				}
			}
		}
		// With bombRound 3, the countdown goes 3, 2, 1, 0, and the third round triggers a drop and
		// reloads the counter. The return skips EndRound, because RandomBomb calls _EndRound
		// itself after the drop.
		if (bombState && bombRoundNext <= 0)
		{
			mBombRoundNext = bombRound;
			UpdateRoundStates(20);
			StartCoroutine(RandomBomb(passedTurn));
			return;
		}

		EndRound(passedTurn);

	}

	protected virtual void EndRound (bool passedTurn)
	{
		_EndRound (passedTurn);
	}

	/// <summary>
	/// A passed turn moves to round state 15. Otherwise state 1 is sent, which continues the same
	/// turn.
	/// </summary>
	protected virtual void _EndRound (bool passedTurn)
	{

		if (passedTurn)
		{
			UpdateRoundStates(15);
		}
		else
		{
			UpdateRoundStates(1);
		}
	}

	/// <summary>
	/// Closes a whole turn. Every unit from getAllCanApplyStatusCoin gets its status turn hook.
	/// Then the wind countdown steps, working like the bomb one in RoundEnd. Both the wind branch
	/// and the plain branch end in setTurnEnd.
	/// </summary>
	protected void TurnEnd ()
	{
		List<Coins> heroAndMonster = getAllCanApplyStatusCoin ();

		for (int index = 0; index < heroAndMonster.Count; index++)
		{
			List<CoinsStatus> statusList = heroAndMonster[index].statusList;
			for (int i = 0; i < statusList.Count; i++)
			{
				statusList[i].onEndTurn();
			}
		}

		if (windState)
		{
			mWindRoundNext--;
		}
		if (windState && windRoundNext <= 0)
		{
			mWindRoundNext = windRound;
			StartCoroutine(WindBlow(windForceX, windForceY));
		}
		else
		{
			StartCoroutine(setTurnEnd());
		}
		
	}

	/// <summary>
	/// Shows the turn-end banner for two seconds, then marks the round ENDTURN. It makes every
	/// surviving hero able to act again before sending round state 0.
	/// </summary>
	protected IEnumerator setTurnEnd ()
	{
		battleUIController.showTurnEnd();
		yield return new WaitForSeconds(2f);
		mRoundState = BattleProcess.RoundStates.ENDTURN;
		SetAllHeroCanAction();
		UpdateRoundStates(0);
	}

	/// <summary>
	/// Plays the wind event. The wind object is placed at the map centre. The camera frames every
	/// alive, active monster, hero and, with bombs on, bomb. After the camera's returned time plus
	/// 0.5 s, each unit is pushed. After 1.5 s the dust effects stop and the turn end runs.
	/// </summary>
	protected IEnumerator WindBlow (float x, ObscuredFloat y)
	{
		GameObject wind = SceneResources.GetInstance().GetWind().gameObject;
		// z -5 sets the wind effect at a different depth from the units at the map centre.
		wind.transform.position = new Vector3(mTileMap.width/2, mTileMap.height/2, -5f);

		List<BattleObject> moveList = new List<BattleObject>();
		foreach (Monster monster in monstersList)
		{
			if (monster == null || !monster.surival || !monster.gameObject.activeSelf)
			{
				continue;
			}
			else
			{
				moveList.Add(monster);
			}
		}

		foreach (Heros hero in heroesList)
		{
			if (hero == null || !hero.surival || !hero.gameObject.activeSelf)
			{
				continue;
			}
			else
			{
				moveList.Add(hero);
			}
		}

		if (bombState)
		{
			foreach (Bomb bomb in bombList)
			{
				if (bomb == null || !bomb.surival || !bomb.gameObject.activeSelf)
				{
					continue;
				}
				else
				{
					moveList.Add(bomb);
				}
			}
		}

		//camera action use target to move instead
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/Wind and Bomb/wind");
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().eventAction(moveList));
		yield return new WaitForSeconds(0.5f);

		foreach (Monster monster in monstersList)
		{
			if (monster == null || !monster.surival || !monster.gameObject.activeSelf)
			{
				continue;
			}
			else
			{
				// The push scales with (32 - mass) / 16, floored at 0. Mass 16 gives factor 1,
				// mass 8 gives 1.5, and mass 32 or more gives 0, so no push. With wind (2, 0) and
				// mass 16, the vector is (2, 0), so the unit moves distance 2 in direction (1, 0).
				float checkX =(32f - monster.mMass)/16f;
				if(checkX<0)
				{
					checkX =0f;
				}
				// Both axes use the same factor, so the push keeps the wind's direction and only
				// its length changes with mass.
				float newX = x*(checkX);
				float checkY = (32f - monster.mMass)/16f;
				if(checkY<0)
				{
					checkY =0f;
				}
				float newY = (float)y*(checkY);
				Vector2 vec = new Vector2(newX, newY);
				monster.ToMove(vec.normalized, vec.magnitude);
				monster.monsterDisplayController.StartDust();
			}
		}

		foreach (Heros hero in heroesList)
		{
			if (hero == null || !hero.surival || !hero.gameObject.activeSelf)
			{
				continue;
			}
			else
			{
				float checkX =(32f - hero.mMass)/16f;
				if(checkX<0)
				{
					checkX =0f;
				}
				float newX = x*(checkX);
				float checkY = (32f - hero.mMass)/16f;
				if(checkY<0)
				{
					checkY =0f;
				}
				float newY = (float)y*(checkY);
				Vector2 vec = new Vector2(newX, newY);
				hero.ToMove(vec.normalized, vec.magnitude);
				hero.heroDisplayController.StartDust();
			}
		}

		if (bombState)
		{
			foreach (Bomb bomb in bombList)
			{
				if (bomb == null || !bomb.surival || !bomb.gameObject.activeSelf)
				{
					continue;
				}
				else
				{
					// Bombs use the same mass scaling as monsters and heroes.
					float checkX =(32f - bomb.mMass)/16f;
					if(checkX<0)
					{
						checkX =0f;
					}
					float newX = x*(checkX);
					float checkY = (32f - bomb.mMass)/16f;
					if(checkY<0)
					{
						checkY =0f;
					}
					float newY = (float)y*(checkY);
					Vector2 vec = new Vector2(newX, newY);
					bomb.ToMove(vec.normalized, vec.magnitude);
					bomb.bombDisplayController.StartDust();
				}
			}
		}

		yield return new WaitForSeconds(1.5f);
		// The wind object is destroyed only after the 1.5 s push window.
		Destroy(wind);
		foreach (Monster monster in monstersList)
		{
			if (monster == null || !monster.surival || !monster.gameObject.activeSelf)
			{
				continue;
			}
			else
			{
				monster.monsterDisplayController.StopDust();
			}
		}
		
		foreach (Heros hero in heroesList)
		{
			if (hero == null || !hero.surival || !hero.gameObject.activeSelf)
			{
				continue;
			}
			else
			{
				hero.heroDisplayController.StopDust();
			}
		}

		if (bombState)
		{
			foreach (Bomb bomb in bombList)
			{
				if (bomb == null || !bomb.surival || !bomb.gameObject.activeSelf)
				{
					continue;
				}
				else
				{
					bomb.bombDisplayController.StopDust();
				}
			}
		}

		StartCoroutine(setTurnEnd());
	}
	
	/// <summary>
	/// spawnBomb stays true for the 1.5 s window while RandBomb runs. Then the round ends through
	/// _EndRound directly, so an override of EndRound is not called on this path.
	/// </summary>
	protected IEnumerator RandomBomb (bool passedTurn)
	{
		spawnBomb = true;
		StartCoroutine(RandBomb(true));
		yield return new WaitForSeconds(1.5f);
		spawnBomb = false;
		_EndRound (passedTurn);
	}

	protected virtual IEnumerator LoadDataFromFile()
	{
		yield return null;
	}

	/// <summary>
	/// Restores a saved battle only when saving is allowed for this world, data exists, and it
	/// loads as non-null. hasSave is set first, so it stays true until BeforeRoundEnd clears it.
	/// </summary>
	protected virtual void LoadData()
	{
		if(!isCanSave)
		{
			return;
		}
		if(!LevelSerializer.HasBattleData())
		{
			return;
		}
		TempSceneControllerData tempSceneData = LevelSerializer.LoadBattleData();
		if(tempSceneData == null)
		{
			return;
		}
		hasSave = true;
		load (tempSceneData);
	}

	/// <summary>
	/// Writes the current save() snapshot, but only where LoadData would also be allowed to read
	/// one back.
	/// </summary>
	protected virtual void SaveData ()
	{
		if(!isCanSave)
		{
			return;
		}
		LevelSerializer.SaveBattleData (save());
	}
	/// <summary>
	/// Clears the acted state of every surviving hero and resets its UI icon. setTurnEnd calls it
	/// before a new turn starts.
	/// </summary>
	public virtual void SetAllHeroCanAction ()
	{
		for (int index = 0; index < heroesList.Count; index++)
		{
			if (heroesList[index] != null && heroesList[index].surival)
			{
				heroesList[index].SetCanAction();
				battleUIController.setIconNormal(heroesList[index]);
			}
		}
	}

	/// <summary>
	/// Starts the allied NPC phase. Only NPCs with hP above 0 that are not dead join, and their
	/// link buffs are reset. Their count is stored as the number of units still to act this phase.
	/// Camera targets are cleared before any NPC starts its round. With no NPC list, an empty list,
	/// or no living NPC, round state 21 is sent straight away.
	/// </summary>
	void heroNpcStart()
	{
		if (heroNpcList != null && heroNpcList.Count > 0) 
		{
			heroNpcToMove = new List<HeroNpc>();
			for (int j = 0; j < heroNpcList.Count; j++) 
			{
				if(heroNpcList[j].hP > 0 && !heroNpcList[j].isDie())
				{
					heroNpcToMove.Add(heroNpcList[j]);
					heroNpcList[j].ResetLinkBuff();
				}
			}

			currentTurnEnemyToAction = heroNpcToMove.Count;

			BattleFieldCamera.getInstance().removeAllTarget ();//have to remove first to sure not move to all enemy

			if (heroNpcToMove.Count > 0)
			{
				for (int i = 0; i < heroNpcToMove.Count; i++)
				{
					heroNpcToMove[i].StartSelfRound();
				}
			}
			else 
			{
				UpdateRoundStates(21);
			}
		}
		else
		{
			UpdateRoundStates(21);
		}
	}

	private void heroPropsStart()
	{
		propsController.heroPropStart();
	}

	/// <summary>
	/// Prop effects may kill units, so kills are resolved before round state 6. The monster and
	/// normal prop phases below do the same with states 11 and 13.
	/// </summary>
	public void heroPropsEnd()
	{
		checkHeroKilled();
		checkMonsterKilled();
		UpdateRoundStates(6);
	}

	private void monsterPropsStart()
	{
		propsController.monsterPropsStart();
	}

	public void monsterPropsEnd()
	{
		checkHeroKilled();
		checkMonsterKilled();
		UpdateRoundStates(11);
	}

	private void normalPropsStart()
	{
		propsController.normalPropsStart();
	}
	
	public void normalPropsEnd()
	{
		checkHeroKilled();
		checkMonsterKilled();
		UpdateRoundStates(13);
	}

	/// <summary>
	/// Each monster is recorded at most once, however many times an overkill is reported.
	/// </summary>
	public void reportOverKillMonster(Monster monster)
	{
		if(!overKillMonsterList.Contains(monster))
		{
			overKillMonsterList.Add(monster);
		}
	}

	protected virtual void useSkillEnd ()
	{
	}

	protected virtual bool propsBeforeAllHeroAttack ()
	{
		propsController.beforeAllHeroAttack ();
		return true;
	}

	protected virtual void propsAfterAllHeroAttack ()
	{
		propsController.afterAllHeroAttack ();
	}

	//properties
	public GameData gameData { get { return gd; } }
	public ObscuredInt wave { get { return mCurrentWave; } }
	public ObscuredInt totalWave {get { return mTotalWave; }}
	public int moveCount
	{
		get{ return mMoveCount; } 
		set
		{
			// Negative values are stored as 0, so -3 becomes 0. The HUD is updated only if the UI
			// controller exists yet.
			mMoveCount = value<0?0:value;
			if (battleUIController != null)
			battleUIController.hud.SetMove(mMoveCount);
		}
	}

	public ObscuredInt turn { get { return mCurrentTurn; } }
	public ObscuredInt money { get { return mMoney;} }
	public ObscuredInt chest { get { return mChest;} }
	public ObscuredInt seed { get { return mSeed;} }
	
	//map
	public ObscuredFloat mapHeight { get { return mMapHeight; } }
	public ObscuredFloat mapWidth { get { return mMapWidth; } }

	//heroes
	public ObscuredInt numberOfHero { get { return mNumberOfHero; } }
	public ObscuredInt currentHeroID { get { return mCurrentHeroID; } }
	public List<Heros> heroesList { get { return mHeroesList; } }
	public List<Summon> summonsList { get { return mSummonsList; } }
	public List<List<Heros>> myHunterHeroesList { get { return mHunterHeroesList; } } 

	//monsters
	public List<List<Vector3>> monsterSpawnPosition { get { return mMonsterSpawnPosition; } }
	public List<Monster> monstersList { get { return mMonsterList; } }
	public List<Monster> killedMonsterList { get { return mKilledMonsterList; } }

	//battlefield theme
	public ObscuredBool bombState { get { return mBombState; } }
	public ObscuredInt bombAtk { get { return mBombAtk; } }
	public ObscuredInt bombRange { get { return mBombRange; } }
	public ObscuredInt bombRound { get { return mBombRound; } }
	public ObscuredInt bombRoundNext { get { return mBombRoundNext; } }
	public List<Bomb> bombList { get { return mBombList; } }
	public ObscuredBool windState { get { return mWindState; } }
	public ObscuredFloat windForceX { get { return mWindForceX; } }
	public ObscuredFloat windForceY { get { return mWindForceY; } }
	public ObscuredInt windRound { get { return mWindRound; } }
	public ObscuredInt windRoundNext { get { return mWindRoundNext; } }

	public ObscuredInt maxChain { get { return mMaxChain; } }
	public BattleProcess.BattleStates battleState { get { return mBattleState; } }
	public BattleProcess.RoundStates roundState { get { return mRoundState; } }

	//trigger boss
	public Dictionary<int, List<Monster>> pendingMonsterList { get { return mPendingMonsterList; } }

	/// <summary>
	/// Reads the obstacle singleton's list on every access, so callers always see its current
	/// contents.
	/// </summary>
	private List<ResponseObstacleBase> responseObstacleList { get { return ObstacleControl.getInstance().responseObstacleList; } }
	
	//concat
	public List<float> comboDamage 
	{ 
		get 
		{
			return mComboDamage;
		} 
		set
		{
			mComboDamage = value;
		}
	}

	/// <summary>
	/// Adds both linked units to the chain, each at most once. The target is not added when it is a
	/// Summon.
	/// </summary>
	public void UpdateChainLink (Transform me, Transform target)
	{
		Coins meChoins = me.gameObject.GetComponent<Coins>();
		Coins targetChoins = target.gameObject.GetComponent<Coins>();
		if (!ChainLink.Contains(meChoins as Heros))
		{
			ChainLink.Add(meChoins as Heros);
		}
		if (!ChainLink.Contains(targetChoins as Heros) && !(targetChoins is Summon))
		{
			ChainLink.Add(targetChoins as Heros);
		}
	}

	public void RemoveChainLink ()
	{
		ChainLink.Clear();
	}

	/// <summary>
	/// Sets the static instance that GetInstance returns. Until Awake runs, GetInstance gives null.
	/// It also attaches the input, super-skill and magic-circle components to this object.
	/// </summary>
	protected virtual void Awake()
	{
		me = this;
		collPropsCanApplyEffect = false;
		itemLimitedUseTime = Game.GetConfigValue<int>("itemUsePerBattle",0);
		userInputController = gameObject.AddComponent<FingerGestureForBattle>();
		mSuperSkillController = gameObject.AddComponent<SuperSkillsController>();
		magicCircleController = gameObject.AddComponent<MagicCircleController>();
	}

	/// <summary>
	/// Walks the transform tree depth first and swaps each renderer's shader for the one
	/// Shader.Find returns under the same name.
	/// </summary>
	private void reloadShader(Transform t)
	{
		Renderer component = t.GetComponent<Renderer>();

		if (component != null)
		{
			component.material.shader = Shader.Find(component.material.shader.name);

		}
		
		for (int y = 0; y < t.childCount; y++)
		{
			reloadShader(t.GetChild(y));
		}
	}

	
	/// <summary>
	/// Runs once when the stage asset download reports back, because the listener is removed at
	/// once. On success with a prefab, the prefab is instantiated, the map is set up, and the
	/// battle starts. On success with no prefab, nothing further happens. On failure, a download
	/// error is shown.
	/// </summary>
	protected void  FinishedLoadStagePrefab(ServerEvent e)
	{
		UIController.getInstance().hideLoading();
		EventManager.GetInstance().removeEventListener(ServerEvent.DL_STAGE_ASSET, gameObject);

		if(e.result==ServerEvent.ServerResultCode.SUCCESS)
		{
			if(StageDataLoader.GetInstance().getStagePrefab()!=null)
			{
				setupStagePrefab((GameObject)Instantiate(StageDataLoader.GetInstance().getStagePrefab()));
				StartCoroutine(GetInstance().BattleStart());
			}
		}
		else
		{
			battleUIController.PromptDownloadError();
		}
	}

	protected void setupStagePrefab(GameObject stagePrefab)
	{
		this.stagePrefab = stagePrefab;
		mTileMap = stagePrefab.transform.GetComponentInChildren<tk2dTileMap>();
		mMapHeight = mTileMap.height;
		mMapWidth = mTileMap.width;
		mTileMapEdge = stagePrefab.transform.GetComponentInChildren<EdgeCollider2D>();
		// The playable bounds come from the edge collider's bounds, while width and height come
		// from the tile map.
		mapLeft = mTileMapEdge.bounds.min.x;
		mapRight = mTileMapEdge.bounds.max.x;
		mapBottom = mTileMapEdge.bounds.min.y;
		mapTop = mTileMapEdge.bounds.max.y;
	}

	protected void setupBossPrefab(GameObject bossPrefab)
	{
		this.bossPrefab = bossPrefab;
	}

	protected void setupResponseObstacleList ()
	{
		for (int index = 0; index < responseObstacleList.Count; index++)
		{
			responseObstacleList[index].setup();
		}
	}

	/// <summary>
	/// The listener is registered before LoadInGameData starts the prefab load, so the completion
	/// event can be received. The handler is looked up by the method name string, so renaming
	/// FinishedLoadStagePrefab means changing this string too.
	/// </summary>
	private void Start ()
	{
		EventManager.GetInstance().addEventListener(ServerEvent.DL_STAGE_ASSET, gameObject, "FinishedLoadStagePrefab");
		battleUIController = BattleUIController.getInstance();
		statisticController = StatisticController.GetInstance();
		LoadInGameData();
		AttackEffectController.getInstance ();
		this.isCanSave = LevelSerializer.IsCanSave(ServerConnection.GetInstance().GetWorld(gd.stageInfo.worldID).type);
	}

	/// <summary>
	/// Reads the stage's theme settings. The bomb and wind countdowns are initialised to their full
	/// round counts. Spiked and thunder values are read only when their parameters are present.
	/// </summary>
	public virtual void LoadInGameData ()
	{
		gd = StageDataLoader.GetInstance().GetGameData();
		StageDataLoader.GetInstance().canSelfDestroy = true;

		if (gd.stageInfo.theParams.bomb != null)
		{
			mBombState = true;
			// The attack and range are cast through float to int, which drops the fraction, so 2.7
			// becomes 2.
			mBombAtk = (int)(float)gd.stageInfo.theParams.bomb.atk;
			mBombRange = (int)(float)gd.stageInfo.theParams.bomb.range;
			mBombRound = gd.stageInfo.theParams.bomb.round;
			mBombRoundNext = mBombRound;
		}
		if (gd.stageInfo.theParams.wind != null)
		{
			mWindState = true;
			mWindForceX = gd.stageInfo.theParams.wind.x;
			mWindForceY = gd.stageInfo.theParams.wind.y;
			mWindRound = gd.stageInfo.theParams.wind.round;
			mWindRoundNext = mWindRound;
		}
		if (gd.stageInfo.theParams.spiked != null)
		{
			spikedDamage = (float)gd.stageInfo.theParams.spiked.damage;
			spikedAlwaysShow = (bool)gd.stageInfo.theParams.spiked.isAlwaysShow;
		}
		if (gd.stageInfo.theParams.thurder != null)
		{
			thurderDamage = (float)gd.stageInfo.theParams.thurder.damage;
		}

		//load prefab
		if(loadPrefab(false, getCurrentMapPrefabName()))
		{
			Debug.Log("Prefab not completed");
		}
	}

	/// <summary>
	/// Starts the prefab load through the stage loader and returns false, so the caller's log line
	/// does not run here.
	/// </summary>
	protected virtual bool loadPrefab(bool shouldDownload, string mapPrefabName)
	{
		StageDataLoader.GetInstance().LoadPrefab(mapPrefabName, shouldDownload);
		return false;
	}
	
	/// <summary>
	/// Turns both battle cameras off for one frame and back on before the battle state machine
	/// starts at state 0.
	/// </summary>
	public IEnumerator BattleStart ()
	{
		battleCamera.battleFieldCamera.enabled = false;
		battleCamera.battleFieldUICamera.enabled = false;
		yield return 0;
		battleCamera.battleFieldCamera.enabled = true;
		battleCamera.battleFieldUICamera.enabled = true;
		UpdateBattleStates(0);
	}
	
	/// <summary>
	/// Stores the new state before running its handler, so handlers already see it in battleState.
	/// Values with no case are only stored.
	/// </summary>
	protected virtual void UpdateBattleStates (int targetState)
	{
		mBattleState = (BattleProcess.BattleStates)targetState;
		switch ((BattleProcess.BattleStates)targetState)
		{
			case BattleProcess.BattleStates.STARTGAME:
				StartGame();
				break;
			case BattleProcess.BattleStates.HEROESSETUP:
				SetUpHeroes();
				break;
			case BattleProcess.BattleStates.HEROESSETUPEND:
				EndSetUpHeroes();
				break;
			case BattleProcess.BattleStates.MONSTERSSETUP:
				SetUpMonsters();
				break;
			case BattleProcess.BattleStates.PROPS_SETUP:
				setupProps(true);
				break;
			case BattleProcess.BattleStates.NPCSETUP:
				setupNpc();
				break;
			case BattleProcess.BattleStates.MONSTERSSETUPEND:
				EndSetUpMonsters();
				break;
			case BattleProcess.BattleStates.MONSTERSPAWN:
				battleUIController.hidePreloading();
				StartCoroutine(MonsterSpawn());
				break;
			case BattleProcess.BattleStates.SHOWOBJECTIVE:
				StartCoroutine(DisplayObjective());
				break;
			case BattleProcess.BattleStates.WAVESTART:
				StartCoroutine(EnterWave());
				break;
			case BattleProcess.BattleStates.ROUNDLOOP:
				EnterRoundLoop();
				break;
			case BattleProcess.BattleStates.WAVEEND:
				EndWave();
				break;
			case BattleProcess.BattleStates.WINGAME:
				StartCoroutine(ShowWin());
				break;
			case BattleProcess.BattleStates.LOSTGAME:
				StartCoroutine(ShowLose());
				break;
		}
	}

	public static TempSceneController GetInstance () { return me; }
}
