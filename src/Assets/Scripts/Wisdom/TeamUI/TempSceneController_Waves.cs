/*
 * Sets up heroes' super skills, monsters, ghosts, NPCs, props and tutorials for a battle, then
 * runs each wave's entry, end and hand-off to the next wave. Most setup steps finish by calling
 * UpdateBattleStates((int)mBattleState + 1), so each step must finish before the next state runs.
 * Spawn positions are indexed [wave][rank] to match gd.waves[wave].enermyList[rank]. Monsters are
 * created hidden first and shown later by MonsterSpawn or MonsterSpawnEnterWar. When every
 * entering monster has reported in, EnterWave runs; EndWave then either ends the game or calls
 * NextWave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class TempSceneController : MonoBehaviour
{
	protected virtual void setupSuperSkill(Heros hero)
	{
		// Wraps the single hero in a one-element list so both overloads share one path.
		setupSuperSkill(new List<Heros>() { hero });
	}

	protected virtual void setupSuperSkill(List<Heros> heroList)
	{
		preloadSkill(heroList);
		// Null heroes still add a -1 id and -1 level, so cdList from the server stays
		// index-aligned with heroList; for [A, null, B], cdList[2] belongs to B.
		List<int> heroIdList = new List<int>();
		List<int> heroLevelList = new List<int>();
		foreach (Heros hero in heroList)
		{
			if (hero != null)
			{
				heroIdList.Add(hero.superSkill);
				heroLevelList.Add(hero.superSkillLevel);
			}
			else
			{
				heroIdList.Add(-1);
				heroLevelList.Add(-1);
			}
		}

		List<int> cdList = ServerConnection.GetInstance().GetSkillCd(heroIdList, heroLevelList);

		// Only non-null heroes get a skill, and each one reads its cooldown by its own index in
		// heroList.
		for (var index = 0; index < heroList.Count; index++)
		{
			if (heroList[index] != null)
			{
				SuperSkills superSkill = mSuperSkillController.AddSkill(heroList[index], cdList[index]);
				heroList[index].AssignSuperSkill(superSkill);
			}
		}
	}

	protected virtual void SetUpSuperSkill()
	{
		// Fetches the controller lazily, so it only has to be on the same GameObject before this
		// first call.
		if (mSuperSkillController == null)
		{
			mSuperSkillController = this.GetComponent<SuperSkillsController>();
		}

		var list = SetupSuperSkill_heroList();

		setupSuperSkill(list);

	}

	//prepare AttackEffect vfx
	protected virtual void preloadSkill(List<global::Heros> heroesList)
	{
		AttackEffectController.getInstance().PreloadSkill(heroesList);
	}

	protected virtual void EndSetUpHeroes()
	{
		setupUI();
		// gd.heroesList and heroesList are read in parallel by index, so both must hold the heroes
		// in the same order.
		for (var index = 0; index < numberOfHero; index++)
		{
			if (gd.heroesList[index].teamParam == null)
			{
				continue;
			}


			if (gd.heroesList[index].teamParam.isActioned)
			{
				battleUIController.setIconMoved(heroesList[index]);
			}
			// startSP is a fraction of maxSP and only (0, 1] is used; with maxSP 100 and startSP
			// 0.35 the hero gains (int)35 SP, and 0 or values above 1 give nothing.
			if (gd.heroesList[index].teamParam.startSP > 0 && gd.heroesList[index].teamParam.startSP <= 1)
			{
				heroesList[index].GainSP((int)(heroesList[index].mSuperSkillControl.maxSP * gd.heroesList[index].teamParam.startSP), false);
			}
		}

		AttackEffectController.getInstance().Preload(heroesList);
		UpdateBattleStates((int)mBattleState + 1);
	}

	protected virtual void setupUI()
	{
		battleUIController.setup(gd);
	}

	protected virtual void SetUpMonsters()
	{
		mMonsterList = new List<Monster>();
		mPendingMonsterList = new Dictionary<int, List<Monster>>();
		mMonsterSpawnPosition = new List<List<Vector3>>();
		mKilledMonsterList = new List<Monster>();
		// Copies each enemy's spawn point into mMonsterSpawnPosition[wave][rank] before the spawn
		// coroutine reads that list.
		for (var wave = 0; wave < gd.waves.Count; wave++)
		{
			var waveVector3 = new List<Vector3>();
			for (var rank = 0; rank < gd.waves[wave].enermyList.Count; rank++)
			{
				waveVector3.Add(gd.waves[wave].enermyList[rank].spawnpoint.position);
			}
			mMonsterSpawnPosition.Add(waveVector3);
		}
		SetupMonsterAllSpawn();
	}

	/// <summary>
	/// NPC 道具的出現
	/// </summary>
	protected void setupNpc()
	{
		heroNpcList = new List<HeroNpc>();
		List<PropsServerData> propsSpawnpointList = gameData.propsSpawnpoint;
		if (propsSpawnpointList != null)
		{
			for (var index = 0; index < propsSpawnpointList.Count; index++)
			{
				// Each HERO_NPC prop gets its own instance, kept hidden and disabled until
				// MonsterSpawn turns it on.
				if (propsSpawnpointList[index].type == Stage.PropsType.HERO_NPC)
				{
					heroNpcList.Add(UnityEngine.Object.Instantiate(BattleResources.instance.heroNpc).GetComponent<HeroNpc>());
					heroNpcList[heroNpcList.Count - 1].setup(propsSpawnpointList[index]);
					heroNpcList[heroNpcList.Count - 1].MonsterObject.gameObject.SetActive(false);
					heroNpcList[heroNpcList.Count - 1].gameObject.SetActive(false);
					heroNpcList[heroNpcList.Count - 1].enabled = false;
				}
			}
		}

		UpdateBattleStates((int)mBattleState + 1);
	}

	/// <summary>
	/// 一般道具的出現
	/// </summary>
	protected void setupProps(bool updateBattleStates = true)
	{
		propsController = PropsController.getInstance();
		propsController.setup(gameData.propsSpawnpoint);
		propsController.onStartGame();
		// Callers that pass false run the props setup without moving the battle state on.
		if (updateBattleStates)
		{
			UpdateBattleStates((int)mBattleState + 1);
		}

	}

	protected virtual void showMagicCircle(bool randomMagicCircle = true)
	{
		magicCircleController.showMagicCircle(randomMagicCircle);
	}

	/// <summary>
	///0 check if have to load battle data
	/// </summary>
	protected virtual void EndSetUpMonsters()
	{
		LoadData();
		// StartCoroutine is given the method name as a string here, so renaming afterLoadData
		// breaks this call with no compile error.
		if (hasSave)
		{
			StartCoroutine("afterLoadData");
		}
		else
		{
			EndSetUpMonsters_UpdateBattleStates();
		}
	}

	protected virtual void EndSetUpMonsters_UpdateBattleStates()
	{
		UpdateBattleStates((int)mBattleState + 1);
	}

	/// <summary>
	/// 玩家選擇以前儲存的紀錄回來
	/// </summary>
	/// <returns>The load data.</returns>
	protected virtual IEnumerator afterLoadData()
	{
		// Jumps straight to ROUNDLOOP instead of stepping through the other battle states, because
		// a saved battle resumes mid-loop.
		mBattleState = BattleProcess.BattleStates.ROUNDLOOP;
		battleUIController.hidePreloading();
		yield return StartCoroutine(LoadData_battleItem());
		UpdateRoundStates(2);
	}

	private IEnumerator LoadData_battleItem()
	{
		// Only the first set flag in the order SP, HP, block, bomb is replayed, and each replay
		// waits 2 seconds before the round resumes.
		if (usingSp)
		{
			useSpItem(true);
			yield return new WaitForSeconds(2f);
		}
		else if (usingHp)
		{
			useHpItem(true);
			yield return new WaitForSeconds(2f);
		}
		else if (usingBlock)
		{
			useBlockItem(true);
			yield return new WaitForSeconds(2f);
		}
		else if (usingBomb)
		{
			useBombItem(true);
			yield return new WaitForSeconds(2f);
		}
	}

	protected void SetUpBombList()
	{
		mBombList = new List<Bomb>();
	}

	protected virtual void SetupMonsterAllSpawn()
	{
		StartCoroutine(_setupMonsterAllSpawn());
	}
	private IEnumerator _setupMonsterAllSpawn()
	{
		for (var wave = 0; wave < mMonsterSpawnPosition.Count; wave++)
		{
			for (var rank = 0; rank < mMonsterSpawnPosition[wave].Count; rank++)
			{
				List<Vector3> waveMonster = mMonsterSpawnPosition[wave];

				EnermyServerData mD = StageDataLoader.GetInstance().GetGameData().waves[wave].enermyList[rank];
				// A boss or boss part is only created when its configured map id, compared as a
				// string, equals the current map; on other maps it is skipped.
				if (mD.prefab == gameData.stageInfo.theParams.boss)
				{
					if (gameData.stageInfo.theParams.bossMapId == getCurrentMapId().ToString())
					{
						yield return StartCoroutine(setUpDownloadMonster(rank, wave, getCurrentMapId()));
					}
				}
				else if (gameData.stageInfo.theParams.bossPart != null && gameData.stageInfo.theParams.bossPart.Contains(mD.prefab))
				{
					if (gameData.stageInfo.theParams.bossPartMapId == getCurrentMapId().ToString())
					{
						yield return StartCoroutine(setUpDownloadMonster(rank, wave, getCurrentMapId()));
					}
				}
				else if (gameData is HunterGameData)
				{
					// Ordinary enemies are created up front with their body, object and component
					// all off, so the spawn step can decide which to show.
					Monster monster = CreateMonster(rank, wave);
					monster.MonsterObject.gameObject.SetActive(false);
					monster.gameObject.SetActive(false);
					monster.enabled = false;
				}
				else
				{
					Monster monster = CreateMonster(rank, wave);
					monster.MonsterObject.gameObject.SetActive(false);
					monster.gameObject.SetActive(false);
					monster.enabled = false;
				}
			}
		}

		//產生幽靈
		ghostList = new List<Ghost>();
		// One Ghost is created for each entry in the stage's ghost list, all hidden until
		// MonsterSpawn.
		if (gd.stageInfo.theParams.ghost != null)
		{
			Ghost tempGhost = Resources.Load<Ghost>("Prefabs/Ghost");
			for (var index = 0; index < gd.stageInfo.theParams.ghost.Count; index++)
			{
				Ghost newGhost = Instantiate(tempGhost) as Ghost;
				newGhost.setup(gd.stageInfo.theParams.ghost[index]);
				newGhost.gameObject.SetActive(false);
				ghostList.Add(newGhost);
			}
		}

		// Hunter scenes run at 1.5x time scale from here on; MonsterSpawn sets the same value
		// again later.
		if (this is TempSceneController_Hunter)
		{
			Time.timeScale = 1.5f;
		}

		UpdateBattleStates((int)mBattleState + 1);
		yield break;
	}

	/// <summary>
	/// Takes ObscuredInt, so plain int indices convert implicitly at the call sites.
	/// </summary>
	private IEnumerator setUpDownloadMonster(ObscuredInt i, ObscuredInt wave, int mapId = 0)
	{
		yield return StartCoroutine(CreateDownloadMonster(i, wave, mapId));
	}

	protected Ghost getNewGhost()
	{
		Ghost tempGhost = Resources.Load<Ghost>("Prefabs/Ghost");
		return Instantiate(tempGhost) as Ghost;
	}

	/// <summary>
	/// 讀入 LOAD 前存的怪物資料給怪物初始資料
	/// </summary>
	/// <param name="i">怪物</param>
	/// <param name="wave">波</param>
	protected void SetupMonsterInitParam(ObscuredInt i, ObscuredInt wave)
	{
		//防止怪物還沒創好就要存檔
		if (mPendingMonsterList.ContainsKey(wave) && mPendingMonsterList[wave].Count > i)
		{
			var thisMonster = mPendingMonsterList[wave][i];
			if (thisMonster.paramData.ContainsKey("startHP"))
			{
				float startHp = Convert.ToSingle(thisMonster.paramData["startHP"]);
				// startHP scales current HP; mHP 200 with startHP 0.25 gives 50, and mHP 3 with
				// 0.2 gives 0.6, which is raised to 1 so a loaded monster is never left at zero.
				if (startHp > 0f && startHp <= 1f)
				{
					thisMonster.mHP = thisMonster.mHP * startHp;
					if (thisMonster.mHP < 1.0f)
					{
						thisMonster.mHP = 1.0f;
					}

					thisMonster.HpBar.UpdateHpBarWithoutAnim(thisMonster);
				}
			}
		}

	}

	protected virtual IEnumerator MonsterSpawn()  //HunterSpawn
	{
		yield return new WaitForSeconds(0.2f);
		// The spawn loop is skipped when wave is past the last configured wave, but ghosts and
		// NPCs are still shown.
		if (mMonsterSpawnPosition.Count > wave)
		{
			for (var i = 0; i < mMonsterSpawnPosition[wave].Count; i++)
			{
				Monster monster = SpawnSingleMonster(i, wave);
				if (monster != null)
				{
					SetupMonsterInitParam(i, wave);

					monster.MonsterObject.gameObject.SetActive(false);
					// Monsters that are not auto-spawned stay inactive; MonsterObject, the visible
					// body, stays off until its start effect runs.
					monster.gameObject.SetActive(monster.isAutoSpawn);
					monster.enabled = monster.isAutoSpawn;
				}
			}
		}

		//產生幽靈和NPC
		for (var index = 0; index < ghostList.Count; index++)
		{
			ghostList[index].MonsterObject.gameObject.SetActive(false);
			ghostList[index].gameObject.SetActive(true);
			ghostList[index].enabled = true;
		}

		for (var index = 0; index < heroNpcList.Count; index++)
		{
			heroNpcList[index].MonsterObject.gameObject.SetActive(false);
			heroNpcList[index].gameObject.SetActive(true);
			heroNpcList[index].enabled = true;
		}

		yield return new WaitForSeconds(0.4f);
		BattleFieldCamera.getInstance().removeAllTarget();
		BattleFieldCamera.getInstance().spawnMonster(null);  //show spawn monster first
		List<Monster> spawnMonsterList = new List<Monster>();
		// Walks backwards so RemoveAt does not shift entries not yet visited. Non-auto-spawn
		// monsters are added to spawnMonsterList before they are removed, so the camera pass still
		// covers them; HunterBossPart pieces are left out.
		for (int i = monstersList.Count - 1; i >= 0; i--)
		{
			if (!(monstersList[i] is HunterBossPart))
			{
				spawnMonsterList.Add(monstersList[i]);
			}

			if (!monstersList[i].isAutoSpawn)
			{
				monstersList.RemoveAt(i);  //remove wait monster
			}
		}

		int bossCount = 0;
		List<Monster> bossList = new List<Monster>();
		for (int i = 0; i < monstersList.Count; i++)
		{
			if (monstersList[i].isBoss)
			{
				BattleFieldCamera.getInstance().addTarget(monstersList[i]);
				bossList.Add(monstersList[i]);
			}
		}

		if (bossList.Count > 0)
		{
			// spawnMonster returns the length of the camera move, and the coroutine waits exactly
			// that long before boss effects start.
			yield return new WaitForSeconds(battleCamera.spawnMonster(bossList));
		}

		// The time scale is set after the boss camera pan: 1.5 for Hunter scenes, 2 when the
		// effect controller reports speed-up, otherwise 1.
		if (this is TempSceneController_Hunter)
		{
			Time.timeScale = 1.5f;
		}
		else if (AttackEffectController.getInstance().getIsTimeScaleUp())
		{
			Time.timeScale = 2;
		}
		else
		{
			Time.timeScale = 1.0f;
		}

		// Boss start effects run one after another, each waiting for the last to finish, so
		// bossCount ends equal to bossList.Count.
		for (int i = 0; i < bossList.Count; i++)
		{
			bossCount++;
			yield return new WaitForSeconds(0.2f);

			yield return StartCoroutine(bossList[i].StartEffect());
		}

		// The second camera pass only runs if some non-boss monster, ghost or NPC is left to show.
		if (bossCount < monstersList.Count || ghostList.Count > 0 || heroNpcList.Count > 0)
		{
			yield return new WaitForSeconds(battleCamera.spawnMonster(spawnMonsterList));
			yield return new WaitForSeconds(battleCamera.spawnNpc(heroNpcList));

			for (int i = 0; i < monstersList.Count; i++)
			{
				if (!monstersList[i].isBoss)
				{
					// Non-boss effects are started without waiting, staggered 0.2 seconds apart,
					// so they overlap.
					StartCoroutine(monstersList[i].StartEffect());
					yield return new WaitForSeconds(0.2f);
				}
			}

			//幽靈不需要出生
			for (int i = 0; i < ghostList.Count; i++)
			{
				StartCoroutine(ghostList[i].StartEffect());
				yield return new WaitForSeconds(0.2f);
			}

			//NPC
			for (int i = 0; i < heroNpcList.Count; i++)
			{
				StartCoroutine(heroNpcList[i].StartEffect());
				yield return new WaitForSeconds(0.2f);
			}

		}

		UpdateBattleStates((int)mBattleState + 1);
		yield break;
	}

	protected virtual IEnumerator MonsterSpawnEnterWar(int mapId = 0) //HunterEnter
	{
		// Unlike MonsterSpawn, this indexes mMonsterSpawnPosition[wave] with no bounds check, so
		// wave must be a valid index.
		List<Vector3> waveMonster = mMonsterSpawnPosition[wave];
		for (var i = 0; i < mMonsterSpawnPosition[wave].Count; i++)
		{
			Vector3 flyFrom;
			if (waveMonster[i].y >= mapHeight)
			{
				flyFrom = new Vector3(waveMonster[i].x, waveMonster[i].y + mapHeight / 2f + 2f, waveMonster[i].z);
			}
			else
			{
				flyFrom = new Vector3(waveMonster[i].x, waveMonster[i].y - mapHeight / 2f - 2f, waveMonster[i].z);
			}

			EnermyServerData mD = StageDataLoader.GetInstance().GetGameData().waves[wave].enermyList[i];
			HunterGameData hunterGameData = null;

			Dictionary<string, object> data = null;
			Dictionary<string, object> bossPart = null;
			string prefabName = string.Empty;
			string partName = string.Empty;
			if (gameData is HunterGameData)
			{
				hunterGameData = gameData as HunterGameData;
				// Hunter boss and bossPart tables are keyed by the map id as a string, for example
				// "3" for mapId 3.
				if (hunterGameData.boss != null && hunterGameData.boss.ContainsKey(string.Empty + mapId))
				{
					data = (Dictionary<string, object>)hunterGameData.boss[string.Empty + mapId];
					prefabName = (data.ContainsKey("prefab")) ? (string)data["prefab"] : string.Empty;
				}

				if (hunterGameData.bossPart != null && hunterGameData.bossPart.ContainsKey(string.Empty + mapId))
				{
					bossPart = (Dictionary<string, object>)hunterGameData.bossPart[string.Empty + mapId];
					var list = Parser.JsonParse<List<object>>(bossPart["part"]);
					for (int j = 0; j < list.Count; j++)
					{
						// The inner break stops after the first part that matches this enemy's
						// prefab; that part is created by download here.
						partName = Parser.JsonParse<string>(list[j]);

						if (mD.prefab == partName)
						{
							yield return StartCoroutine(setUpDownloadMonster(i, wave, mapId));
							break;
						}
					}
				}
			}

			// An enemy whose prefab names the map's boss is created by download; one equal to
			// partName is skipped, since parts are handled above.
			if (mD.prefab == prefabName)
			{
				yield return StartCoroutine(setUpDownloadMonster(i, wave, mapId));
			}
			else if (mD.prefab == partName)
			{
				//略過 monster
				continue;
			}
			//怪物及繪卷
			else
			{
				Monster monster = SpawnSingleMonster(i, wave);
				SetupMonsterInitParam(i, wave);
				monster.MonsterObject.gameObject.SetActive(false);

				monster.enabled = monster.isAutoSpawn;
				monster.gameObject.SetActive(monster.isAutoSpawn);
			}
		}

		// Waiting monsters are dropped before nextWaveEnemyEnteringCount is taken, so only
		// auto-spawned monsters have to report entry.
		for (var i = monstersList.Count - 1; i >= 0; i--)
		{
			if (!monstersList[i].isAutoSpawn)
			{
				monstersList.RemoveAt(i);  //remove wait monster
			}
		}
		BattleFieldCamera.getInstance().removeAllTarget();
		BattleFieldCamera.getInstance().spawnMonster(null);
		nextWaveEnemyEnteringCount = monstersList.Count;

		int bossCount = 0;
		for (int i = 0; i < monstersList.Count; i++)
		{
			if (monstersList[i].isBoss)
			{
				BattleFieldCamera.getInstance().addTarget(monstersList[i]);
			}
		}

		// Each boss is activated and plays its pre-start effect in turn, with 0.3 seconds before
		// and 0.2 seconds after.
		for (int i = 0; i < monstersList.Count; i++)
		{
			if (monstersList[i].isBoss)
			{
				bossCount++;
				yield return new WaitForSeconds(0.3f);
				monstersList[i].gameObject.SetActive(true);
				yield return StartCoroutine(monstersList[i].BeforeStartEffect(true));
				yield return new WaitForSeconds(0.2f);
			}
		}

		if (bossCount < monstersList.Count)
		{
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().spawnMonster(monstersList));

			for (int i = 0; i < monstersList.Count; i++)
			{
				if (!monstersList[i].isBoss)
				{
					StartCoroutine(monstersList[i].BeforeStartEffect(true));
					yield return new WaitForSeconds(0.2f);
				}
			}
		}

		// On Hunter data, EnterWave is started directly when newWaveAppearMonster counts no
		// monster with an active MonsterObject, rather than waiting on
		// ReportOneMonsterEnteredWave.
		if (gameData is HunterGameData)
		{
			if (newWaveAppearMonster() == 0)
			{
				StartCoroutine(EnterWave());
			}
		}
	}

	/// <summary>
	/// Counts monsters whose visible body object is active, not the monster's own GameObject.
	/// </summary>
	private int newWaveAppearMonster()
	{
		int count = 0;
		for (int i = 0; i < monstersList.Count; i++)
		{
			if (monstersList[i].MonsterObject.gameObject.activeSelf)
			{
				count++;
			}
		}

		return count;
	}

	public virtual void ReportOneMonsterEnteredWave()
	{
		// With a count of 3, the third report starts EnterWave; the test is equality, so reports
		// after zero drive the count negative without starting it again.
		nextWaveEnemyEnteringCount--;
		if (nextWaveEnemyEnteringCount == 0)
		{
			StartCoroutine(EnterWave());
		}
	}

	protected virtual IEnumerator DisplayObjective()
	{
		yield return StartCoroutine(battleUIController.startGame());
		StartCoroutine(panCamera());
	}

	/// <summary>
	/// check tutorial
	/// </summary>
	/// <returns>The camera.</returns>
	protected virtual IEnumerator panCamera()
	{
		// With tutorials listed, the state only moves on once the tutorial sequence calls
		// EndDisplayObjective back.
		if (gd.stageInfo.tutorials.Count > 0)
		{
			battleUIController.hud.SetTutorialButton(true);
			List<int> theTutorialList = gd.stageInfo.tutorials;
			DLC.JsonAsset track = new DLC.JsonAsset("tutorial" + ServerConnection.GetInstance().GetSuffix());
			DLC.Controller.AddAsset(track);
			// The download callback always passes true, whatever the assets list holds.
			DLC.Controller.StartDownload((List<DLC.Asset> assets) =>
			{
				SetupTutorial(true);
			}, DLC.DownloadType.SHORT_DOWNLOAD);
		}
		else
		{
			battleUIController.hud.SetTutorialButton(false);
			EndDisplayObjective();
		}
		yield break;
	}

	public virtual void SetupTutorial(bool success)
	{
		// On failure an error prompt is shown and the battle state is not advanced.
		if (!success)
		{
			UIController.getInstance().PromptDownloadError();
			return;
		}

		string jsonText = DLC.Loader.GetJsonText("tutorial" + ServerConnection.GetInstance().GetSuffix());

		List<object> data = MiniJSON.Json.Deserialize(jsonText) as List<object>;
		if (data != null)
		{
			GameObject tutorObject = Instantiate(Resources.Load("TheFirstContent/TheFirst_MagicCircleCD", typeof(GameObject))) as GameObject;
			if (tutorObject != null)
			{
				closeInfo();

				theTutorScript = tutorObject.GetComponent<TheFirstContent>();
				theTutorScript.transform.SetParent(this.battleUIController.transform);
				theTutorScript.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				theTutorScript.Dialogue.GetComponent<Canvas>().worldCamera = this.battleUIController.mCamera;
				theTutorScript.SetTutorials(tutorialResources.resouces, EndDisplayObjective);

				List<int> tutorialList = gd.stageInfo.tutorials;
				// Tutorials are added in the stage's tutorial order, each matched to the first
				// JSON entry with the same id; ids with no entry are skipped.
				foreach (int tutorId in tutorialList)
				{
					foreach (Dictionary<string, object> item in data)
					{
						var tutorialData = TutorialData.Parse(item);

						if (tutorialData.id == tutorId)
						{
							theTutorScript.AddTutorial(tutorialData);
							break;
						}
					}
				}
			}
		}
		else
		{
			// If the JSON does not parse to a list, the tutorial is skipped and the battle moves
			// on.
			EndDisplayObjective();
		}
	}

	public void EndDisplayObjective()
	{
		UpdateBattleStates((int)mBattleState + 1);
	}

	protected virtual IEnumerator EnterWave()
	{
		// Polls every 0.3 seconds until CheckAllSteadyMonsterMove passes, and only then advances
		// the wave counter.
		while (!CheckAllSteadyMonsterMove())
		{
			yield return new WaitForSeconds(0.3f);
		}
		mCurrentWave = mCurrentWave + 1;
		battleUIController.hud.SetWave(getDisplayCurrentWave());

		if (magicCircleController == null)
		{
			magicCircleController = this.gameObject.AddComponent<MagicCircleController>();
		}
		// Moves to battle state 10 by number, not by the +1 step used in setup.
		UpdateBattleStates(10);
		yield return 0;
	}

	protected virtual ObscuredBool CheckEndWave()
	{

		// An empty monster list does not count as a cleared wave.
		if (monstersList.Count == 0)
		{
			return false;
		}
		for (var i = 0; i < monstersList.Count; i++)
		{
			// The wave is over only when no monster is both surival and active.
			if (monstersList[i].surival && monstersList[i].gameObject.activeSelf)
			{
				return false;
			}
		}
		return true;
	}

	protected virtual void ToEndWave()
	{
		UpdateBattleStates(11);
	}
	protected virtual void EndWave()
	{
		mMonsterList = new List<Monster>();
		if (!CheckEndGame())
		{
			StartCoroutine(NextWave());
		}
	}
	protected virtual IEnumerator NextWave()
	{
		mRoundState = BattleProcess.RoundStates.CHANGINGWAVE;
		// If the next wave is the last (mCurrentWave 2 with totalWave 3), the boss banner is
		// shown; otherwise the banner shows the next wave number out of mTotalWave.
		if (mCurrentWave + 1 == totalWave)
		{
			yield return StartCoroutine(battleUIController.showBossWave());
		}
		else
		{
			yield return StartCoroutine(battleUIController.showNextWave(mCurrentWave + 1, mTotalWave));
		}
		// The counter is reset before MonsterSpawnEnterWar sets it to the new wave's auto-spawned
		// count.
		nextWaveEnemyEnteringCount = 0;
		StartCoroutine(MonsterSpawnEnterWar());
	}

	protected void EnterRoundLoop()
	{
		UpdateRoundStates(0);
	}

	public virtual void StartDialog(int paragraph)
	{
	}

	public virtual void ReportEndDialog()
	{
	}

	public void genBomb(Vector2 pos, ObscuredInt atk, ObscuredInt range, bool zoom = false, bool active = true)
	{
		StartCoroutine(genBombAt(pos, atk, range, zoom, active));
	}
	public IEnumerator genBombAt(Vector2 pos, ObscuredInt atk, ObscuredInt range, bool zoom, bool active = true)
	{
		Bomb bomb = genBomb(atk, range);
		// z is fixed at -9 so the bomb sits at the same depth RandBomb uses.
		bomb.transform.position = new Vector3(pos.x, pos.y, -9);
		if (zoom)
		{
			// With zoom, activation waits for the camera focus time that spawnObject returns.
			yield return new WaitForSeconds(battleCamera.spawnObject(bomb));
		}

		bomb.gameObject.SetActive(active);
		StartCoroutine(bomb.StartEffect());
	}

	public void randBomb(bool active = true)
	{
		StartCoroutine(RandBomb(active));
	}

	public Bomb genBomb(int atk, float range)
	{
		// Each bomb is taken from SceneResources, kept hidden, set up as a MAGE, NO-element attack
		// with the given atk and range, and added to bombList.
		Bomb bomb = SceneResources.GetInstance().GetBomb().gameObject.GetComponent<Bomb>();
		bomb.gameObject.SetActive(false);
		bomb.SetUp(0, 0, 0, atk, Coins.AttackType.MAGE, range, 0, 0, 0, Nature.Element.NO, 0, 0);
		bombList.Add(bomb);
		return bomb;
	}

	public IEnumerator RandBomb(bool active = true)
	{

		Bomb bomb = genBomb(bombAtk, bombRange);
		int randTimes = 0;
		Bounds bounds = mTileMapEdge.bounds;
		Vector3 pos;
		do
		{
			Bounds bound = bomb.GetComponent<Collider2D>().bounds;
			// Keeps the bomb one collider size in from each edge; with edge x from 0 to 20 and
			// collider width 2, x is 2 + getRandomValue() * 16.
			pos = new Vector3(
				bounds.min.x + bound.size.x + getRandomValue() * (bounds.max.x - bounds.min.x - bound.size.x * 2)
				, bounds.min.y + bound.size.y + getRandomValue() * (bounds.max.y - bounds.min.y - bound.size.y * 2)
				, -9);
			// After 100 tries the bomb is placed on the first hero's position and the validity
			// checks are skipped.
			if (++randTimes > 100)
			{
				pos.x = gd.heroesList[0].x;
				pos.y = gd.heroesList[0].y;
				bomb.transform.position = pos;
				break;
			}
			bomb.transform.position = pos;

		} while (!GetInstance().mTileMap.ValidPositionForRandomObject(pos) || !InsideEdge(mTileMapEdge.points, bomb.GetComponent<Collider2D>().bounds));
		yield return new WaitForSeconds(battleCamera.spawnObject(bomb));
		bomb.gameObject.SetActive(active);
		StartCoroutine(bomb.StartEffect());
	}

	private void SetBuffAlpha(Transform obj, ObscuredFloat alpha)
	{
		Renderer render = obj.GetComponent<Renderer>();
		// Objects with a ParticleSystem keep their alpha, but their children are still visited.
		// Reading render.material gives each renderer its own material instance in Unity.
		if (render != null && obj.GetComponent<ParticleSystem>() == null)
		{
			Color mycolor = render.material.color;
			mycolor.a = alpha;
			render.material.color = mycolor;
		}

		for (int i = 0; i < obj.childCount; i++)
		{
			SetBuffAlpha(obj.GetChild(i), alpha);
		}
	}

	public ObscuredInt ComboCount
	{
		get
		{
			return accumulateCombo;
		}
	}

	protected virtual IEnumerator StartTurn()
	{
		mRoundState = BattleProcess.RoundStates.STARTTURN;
		UpdateRoundStates(1);
		yield break;
	}

	protected virtual void StartRound()
	{
		mRoundState = BattleProcess.RoundStates.STARTROUND;
		// ResetRound runs only as the callback once onRoundStart has finished.
		StartCoroutine(onRoundStart(() =>
		{
			ResetRound();
		}));

	}

	/// <summary>
	/// 普通關卡沒有移動期間檢查怪物生成的需求，除非是有特別堆需求(討伐特攻需求)
	/// </summary>
	protected virtual void setNeedToCheckSpawnMonster() { }
}
