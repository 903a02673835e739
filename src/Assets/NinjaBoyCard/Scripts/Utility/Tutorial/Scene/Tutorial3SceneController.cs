/*
 * Runs a scripted tutorial battle for world 2, stage 3, chapter 2 on top of TempSceneController,
 * replacing hero setup, turn start, wave change and game end. Four heroes are spawned: the first
 * from server data and the other three with fixed stats. HeroStart drives the lessons. The first
 * time hero 1, 2 or 3 takes a turn, input and camera drag are locked and a tutorial panel with id
 * 45, 43 or 47 is shown, and the panel's close callback unlocks them. Before hero 1's first turn a
 * Tom dialog is shown once, guarded by tomAppear. A win shows tutorials 49 and 50 and only then
 * calls the base EndGame, while a loss shows a message, revives every hero and resumes the round
 * loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DLC;
using MiniJSON;

public class Tutorial3SceneController : TempSceneController {

	public ObscuredInt tProcess;
	public GameObject flickHand;
	public GameObject flickText;

	/// <summary>
	/// Set once Tom's dialog before hero 1's first turn has finished, so HeroStart does not show it
	/// again; cleared in LoadInGameData. ObscuredBool keeps the value encrypted in memory.
	/// </summary>
	private ObscuredBool tomAppear;

	/// <summary>
	/// Fixes the stage to world 2, stage 3, chapter 2 and resets tomAppear before the base load
	/// runs, so the base call sees these values.
	/// </summary>
	public override void LoadInGameData() 
	{
		GlobalData.GetInstance().currentWorld = 2;
		GlobalData.GetInstance().currentStage = 3;
		GlobalData.GetInstance().currentChapter = 2;
		tomAppear = false;

		base.LoadInGameData ();
	}

	/// <summary>
	/// Both magic-circle hooks are emptied, so this tutorial battle sets up and shows no magic
	/// circle.
	/// </summary>
	protected override void setupMagicCircle() {}
	protected override void showMagicCircle(bool randomMagicCircle) {}

	protected override void SetUpBattleSceneData() {
		base.SetUpBattleSceneData ();
		tProcesss = 1;
	}
	
	/// <summary>
	/// Builds the hero list from four hard-coded spawns instead of the player's team, sets up
	/// skills and sprites, then advances the battle state.
	/// </summary>
	protected override void SetUpHeroes() {
		
		mHeroesList = new List<Heros> ();

		// Preload Texture Images
		SceneResources.GetInstance().PreloadCharacterImage(null);
		// Loads the shared character set, then four single images. 4, 7 and 10 match the card ids
		// that SpawnSingleHero passes for heroes 2, 1 and 3.
		SceneResources.GetInstance().PreloadSingleCharacterImage(1);
		SceneResources.GetInstance().PreloadSingleCharacterImage(4);
		SceneResources.GetInstance().PreloadSingleCharacterImage(7);
		SceneResources.GetInstance().PreloadSingleCharacterImage(10);
		
		// Heros
		SpawnSingleHero(0);
		SpawnSingleHero(1);
		SpawnSingleHero(2);
		SpawnSingleHero(3);
		// A null fifth slot keeps the list at five entries so index 4, checked below, exists;
		// mNumberOfHero counts only the four real heroes.
		mHeroesList.Add(null);
		mNumberOfHero = 4;
		
		// Skill
		SetUpSuperSkill ();
		SetUpCaptainSkill ();
		
		// Set up Hero Image
		for(int i = 0; i < 4; ++i)
		{
			// Each non-null hero gets the sprite returned by UIResource.GetCurrentSprite.
			if( mHeroesList[i] != null)
			{
				mHeroesList[i].objectDisplay.GetComponent<SpriteRenderer>().sprite = UIResource.GetCurrentSprite();
			}
		}

		// Set up Base
		if( mHeroesList[4] != null)
		{
			mHeroesList[4].objectDisplay.GetComponent<SpriteRenderer>().sprite = UIResource.GetBaseSprite(mHeroesList[4].baseData);
		}

		// Moves mBattleState to the next enum value, e.g. state n becomes n + 1, now that the
		// heroes exist.
		UpdateBattleStates ((int)mBattleState + 1);
	}

	// tutorial magic circle
	void PromptTutor(int tutorId, TheFirstContent.ExitCallback theCallback)
	{
		// Shows the single tutorial entry tutorId in a TheFirst_MagicCircleCD panel under the
		// battle UI, and theCallback runs when the panel closes. The JSON file name is "tutorial"
		// plus the server suffix. If the text does not parse to a list or the prefab fails to
		// load, nothing is shown and theCallback is never called, so a caller's locked input stays
		// locked.
		var theText = Loader.GetJsonText("tutorial" + ServerConnection.GetInstance().GetSuffix());
		var theData = Json.Deserialize(theText) as List<System.Object>;

		if (theData != null) 
		{
			var tutorialFirstContent = (GameObject)Instantiate(Resources.Load("TheFirstContent/TheFirst_MagicCircleCD", typeof(GameObject)));
			if(tutorialFirstContent != null){
				
				closeInfo();

				var theTutorScript = tutorialFirstContent.GetComponent<TheFirstContent>();
				// Parented to the battle UI and zeroed locally, so the panel sits at the UI's
				// origin; its dialogue canvas renders through the battle UI camera.
				theTutorScript.transform.SetParent(battleUIController.transform);
				theTutorScript.transform.localPosition = new Vector3(0, 0, 0);
				theTutorScript.Dialogue.GetComponent<Canvas>().worldCamera = battleUIController.mCamera;
				theTutorScript.SetTutorials(tutorialResources.resouces, theCallback, false);
				
				var tList = new List<int>{tutorId};
				// For each wanted id, the first JSON entry whose parsed id matches is added and
				// the inner loop stops; an id with no entry adds nothing.
				foreach (var tutId in tList) 
				{
					foreach (Dictionary<string, object> tutorData in theData) 
					{
						var tutor = TutorialData.Parse(tutorData);
						if (tutor.id == tutId) 
						{ 
							theTutorScript.AddTutorial(tutor, false); 
							break; 
						}
					}
				}
			}
		}

	} 

	// Sequence - Tutorial 3.3 - Classroom 1: The Power of Combo is the lighting ball, and the Combo Attack chase after the enemy. 
	protected void Tutorial3_Classroom1() { 
		// Locks hero input and camera drag, waits one second, then shows tutorial 45; Classroom2B
		// unlocks both when the panel closes.
		userInputController.SetDisable();
		BattleFieldCamera.getInstance().setCameraUserMove(false);
		StartCoroutine(Tutorial3_Classroom2());	
	}
	IEnumerator Tutorial3_Classroom2() { 
		yield return new WaitForSeconds(1f);
		PromptTutor(45, Tutorial3_Classroom2B);	
	}
	void Tutorial3_Classroom2B() { 
		userInputController.SetEnable();
		BattleFieldCamera.getInstance().setCameraUserMove(true);
	}

	// Sequence - Tutorial 3.2 - Classroom 3: With a big combo, able to see the damage of element combo. 
	void Tutorial3_Classroom3() { 
		// Same lock, wait, prompt and unlock pattern for hero 2's first turn, using tutorial 43.
		userInputController.SetDisable();
		BattleFieldCamera.getInstance().setCameraUserMove(false);
		StartCoroutine(Tutorial3_Classroom3B());	
	}
	IEnumerator Tutorial3_Classroom3B() { 
		yield return new WaitForSeconds(1f);
		PromptTutor(43, Tutorial3_Classroom3C);	
	}
	void Tutorial3_Classroom3C() { 
		userInputController.SetEnable();
		BattleFieldCamera.getInstance().setCameraUserMove(true);
	}

	// Sequence - Tutorial 3.3 - Classroom 4: Mage Energy Boom and Enemy Counter Attack. 
	void Tutorial3_Classroom4() { 
		// Same pattern for hero 3 with tutorial 47; Tutorial3_Classroom5 does the unlocking.
		userInputController.SetDisable();
		BattleFieldCamera.getInstance().setCameraUserMove(false);
		StartCoroutine(Tutorial3_Classroom4B());	
	}
	IEnumerator Tutorial3_Classroom4B() { 
		yield return new WaitForSeconds(1f);
		PromptTutor(47, Tutorial3_Classroom5);	
	}


	// Sequence A - Battle Logic Control
	
	void Tutorial3_Classroom5() {
		BattleFieldCamera.getInstance().setCameraUserMove(true);
		userInputController.SetEnable();
	}
	
	/// <summary>
	/// Started from NextWave when mCurrentWave is 1. It locks input and camera, waits a second and
	/// shows tutorial 35; the wave's monsters enter only after the panel closes.
	/// </summary>
	IEnumerator Tutorial3_Classroom5B() {
		
		userInputController.SetDisable();
		BattleFieldCamera.getInstance().setCameraUserMove(false);
		yield return new WaitForSeconds(1f);
		
		PromptTutor(35, Tutorial3_Classroom5C);	
	}
	void Tutorial3_Classroom5C() {
		// Starts the monster entry that NextWave held back for this wave.
		StartCoroutine(MonsterSpawnEnterWar(0));	
	}
	/// <summary>
	/// Victory sequence: locks input and camera and shows tutorials 49 then 50 in one panel, and
	/// Tutorial3_Classroom7 runs the base end of game when the panel closes. It repeats
	/// PromptTutor's steps because it queues two ids; without parsed JSON or the prefab, the base
	/// EndGame is not reached.
	/// </summary>
	void Tutorial3_Classroom6() {
		
		userInputController.SetDisable();
		BattleFieldCamera.getInstance().setCameraUserMove(false);
		
		var theText = Loader.GetJsonText("tutorial" + ServerConnection.GetInstance().GetSuffix());
		var theData = Json.Deserialize(theText) as List<System.Object>;
		
		if (theData != null) 
		{
			GameObject tutorialFirstContent = (GameObject)Instantiate(Resources.Load("TheFirstContent/TheFirst_MagicCircleCD", typeof(GameObject)));
			if(tutorialFirstContent != null){
				
				closeInfo();
				
				var theTutorScript = tutorialFirstContent.GetComponent<TheFirstContent>();
				theTutorScript.transform.SetParent(battleUIController.transform);
				theTutorScript.transform.localPosition = new Vector3(0, 0, 0);
				theTutorScript.Dialogue.GetComponent<Canvas>().worldCamera = battleUIController.mCamera;
				theTutorScript.SetTutorials(tutorialResources.resouces, Tutorial3_Classroom7, false);
				
				var tList = new List<int>{49, 50};
				foreach (var tutId in tList) 
				{
					foreach (Dictionary<string, object> tutorData in theData) 
					{
						var tutor = TutorialData.Parse(tutorData);
						if (tutor.id == tutId) 
						{ 
							theTutorScript.AddTutorial(tutor, false); 
							break; 
						}
					}
				}
			}
		}
		
	}


	/// <summary>
	/// After a one-second pause, shows LIV_TUTOR_4_MSG_1 in a tree dialog. Closing it runs
	/// Tutorial4_Classroom3, so a loss resumes the battle instead of ending it.
	/// </summary>
	protected override IEnumerator ShowLose() {
		
		yield return new WaitForSeconds(1);
		
		var theTexts = new List<string>();
		theTexts.Add(StringDefine.LIV_TUTOR_4_MSG_1);
		
		UIController.getInstance().showTreeDialog(theTexts, Tutorial4_Classroom3);
		
	}


	void Tutorial4_Classroom3() {
		// Returns the battle to the round loop before every hero is revived.
		mBattleState = BattleProcess.BattleStates.ROUNDLOOP;
		ReviveAllHeroes();
	}


	/// <summary>
	/// Reached only from the victory panel's close callback. It calls the base EndGame directly,
	/// because this class's override would start the victory tutorial again.
	/// </summary>
	void Tutorial3_Classroom7() {
		////////////////////////////////////////////////////////////
		// Post Tutorial Routing 
		base.EndGame(true);
		////////////////////////////////////////////////////////////
	}

	/// <summary>
	/// Neither outcome ends the game here: a win first plays the victory tutorials, and a loss
	/// shows the retry message.
	/// </summary>
	protected override void EndGame (bool isWin) {
		if(isWin) {
			Tutorial3_Classroom6();
		} else {
			StartCoroutine(ShowLose());
		}
	}

	/// <summary>
	/// Spawns hero slot i at the position of the first server hero, with depth from GetDepth,
	/// MAX_LEVEL 1011, skill effect type 1 and an empty skill list. Slot 0 takes every stat from
	/// that server entry. Slots 1 to 3 use fixed stats, skills 2005, 2003 and 2007 and attack types
	/// RANGE, MELEE and MAGE, and borrow only baseData. Any other i adds a hero that SetUp was
	/// never called on.
	/// </summary>
	protected override void SpawnSingleHero(int i) 
	{
		BattleHeroServerData bhsd = gd.heroesList[0];
		Vector3 spawnPosition = new Vector3 (bhsd.x, bhsd.y, 0);
		spawnPosition.z = GetDepth(spawnPosition);
		int MAX_LEVEL = 1011;
		int SKILL_ID = 2001;
		int SKILL_EFFECT_TYPE = 1;
		
		Transform heroPrefab = (Transform) Instantiate(BattleResources.instance.hero, spawnPosition, Quaternion.identity);
		Heros hero = heroPrefab.gameObject.GetComponent<Heros>();
		switch (i)
		{
		case 0: 
			hero.SetUp(bhsd.stageHeroID, MAX_LEVEL, SKILL_ID, SKILL_EFFECT_TYPE, new List<SkillServerData>(), bhsd.rcv, bhsd.atk,
			           (Coins.AttackType)bhsd.aoeType, (float)bhsd.param.aoeRange1, (float)bhsd.param.aoeRange2, (float)(int)bhsd.hp,
			           bhsd.def, bhsd.element, (int)bhsd.size, bhsd.cardID, i, bhsd.bagID, bhsd.equipments, (Coins.Race)bhsd.race, bhsd.baseData, -1);
			break;
		case 1: 
			hero.SetUp(1, MAX_LEVEL, 2005, SKILL_EFFECT_TYPE, new List<SkillServerData>(), 29, 108,
			           Coins.AttackType.RANGE, 14.0f, 10.0f, 292, (int)77, Nature.Element.FIRE, 1, 7, 1, 0, new List<EquipmentsServerData>(), 
			           Coins.Race.HERO, bhsd.baseData, -1);
			break;
		case 2: 
			hero.SetUp(2, MAX_LEVEL, 2003, SKILL_EFFECT_TYPE, new List<SkillServerData>(), 24, 106,
			           Coins.AttackType.MELEE, 4.5f, 1.0f, 688, (int)184, Nature.Element.WATER, 0, 4, 2, 0, new List<EquipmentsServerData>(),
			           Coins.Race.HERO, bhsd.baseData, -1);
			break;
		case 3: 
			hero.SetUp(3, MAX_LEVEL, 2007, SKILL_EFFECT_TYPE, new List<SkillServerData>(), 42, 138, 
			           Coins.AttackType.MAGE, 8.0f, 1.0f, 360, (int)99, Nature.Element.WOOD, 1, 10, 3, 0, new List<EquipmentsServerData>(), 
			           Coins.Race.HERO, bhsd.baseData, -1);
			break;
		}
		
		// Spawned heroes start inactive; HeroStart activates each one on turn 0.
		hero.gameObject.SetActive(false);
		mHeroesList.Add(hero);
		// Set on every call, so the total stays 4 however many slots are spawned.
		totalHeroCount	= 4;
	}


	/// <summary>
	/// Hero switching is off in this tutorial: every request is refused.
	/// </summary>
	public override ObscuredBool ChangeHero(int theHeroID) {
		return false;
	}

	/// <summary>
	/// Shows the boss banner when the next wave is the last (mCurrentWave + 1 == totalWave),
	/// otherwise the normal banner, and waits for it to finish. At mCurrentWave 1 the monsters wait
	/// for tutorial 35 through Classroom5B; at any other wave they enter at once.
	/// </summary>
	protected override IEnumerator NextWave ()
	{
		mRoundState = BattleProcess.RoundStates.CHANGINGWAVE;
		if (mCurrentWave + 1 == totalWave)
		{
			yield return StartCoroutine(battleUIController.showBossWave());
		}
		else 
		{
			yield return StartCoroutine(battleUIController.showNextWave(wave, totalWave));
		}
		nextWaveEnemyEnteringCount = 0;

		if (mCurrentWave == 1) {
			StartCoroutine(Tutorial3_Classroom5B());
		} else {
			StartCoroutine(MonsterSpawnEnterWar(0));
		}
	}

	/// <summary>
	/// Tom says LIV_TUTOR_TOM_MSG, and PreMsg2 continues the chain when the dialog closes.
	/// </summary>
	void Tutorial3_Classroom1_PreMsg() {
		var theTexts = new List<string>();
		theTexts.Add(StringDefine.LIV_TUTOR_TOM_MSG);
		UIController.getInstance().showTreeDialog(theTexts, UITreeDialog.UITreeDialogChar.TOM, Tutorial3_Classroom1_PreMsg2);
	}

	void Tutorial3_Classroom1_PreMsg2() {
		StartCoroutine(Tutorial3_Classroom1_PreMsg3());
	}

	/// <summary>
	/// Starts the turn icons of heroes 1 to 3 and marks Tom as shown. After 1.5 s it re-enters
	/// HeroStart, which now passes the Tom check and runs hero 1's turn and lesson.
	/// </summary>
	IEnumerator Tutorial3_Classroom1_PreMsg3() {
		battleUIController.iconStart_TUTORIAL(heroesList[1]);
		battleUIController.iconStart_TUTORIAL(heroesList[2]);
		battleUIController.iconStart_TUTORIAL(heroesList[3]);
		tomAppear = true;
		yield return new WaitForSeconds(1.5f);
		HeroStart();
	}

	// Sequence A - Battle Logic Control
	protected override void HeroStart() {
		
		battleUIController.resetForceBar();
		// Computed before the spawn code below, so it is true on the current hero's first
		// HeroStart and picks the one-time lesson at the end.
		bool required = !heroesList[(int) currentHeroID].spawned;
		// Hero 1's first turn is deferred once for Tom's dialog, and that chain ends by calling
		// HeroStart again with tomAppear set.
		if ((int)currentHeroID == 1 && required && tomAppear == false)
		{
			Tutorial3_Classroom1_PreMsg();
			return;
		}
		
		// Fresh per-turn lists of acting, attacking and combo heroes.
		mRoundState = BattleProcess.RoundStates.HEROSTART;
		herosToActionList = new List<Heros>();
		herosAttackingList = new List<Heros>();
		herosComboList = new List<Heros>();
		
		// reset Link Buff status
		foreach (var hero in heroesList)
		{
			if (hero != null) hero.ResetLinkBuff();
		}

		if (heroesList[(int) currentHeroID] != null)
		{
			// Move Hero into Battle Field
			if (turn == 0)
			{
				// Only on turn 0 is the hero activated and the camera moved to it; the star effect
				// plays only if the hero has not spawned yet.
				heroesList[(int) currentHeroID].gameObject.SetActive(true);
				
				// Hero Star Spawn Effect
				if (!heroesList[(int)currentHeroID].spawned)
				heroesList[(int)currentHeroID].StartCoroutine("StartEffect", 0);
				battleCamera.spawnHero(heroesList[(int) currentHeroID]);
			}
			
			// A hero that is not alive or is stunned is not given its round, but input is still
			// enabled below.
			if ((bool)heroesList[(int) currentHeroID].surival && !heroesList[(int) currentHeroID].CheckContainStatus(CoinsStatus.status.Stunned))
			{
				battleUIController.setIconCurrent(heroesList[(int) currentHeroID]);
				battleCamera.heroReadyMove(heroesList[(int) currentHeroID]);
				heroesList[(int) currentHeroID].StartSelfRound();
			}
			
			userInputController.SetEnable();
		}

		// Once the turn is set up, the first turn of hero 1, 2 or 3 starts that hero's lesson;
		// hero 0 has none.
		if(required){
			if(currentHeroID == 1){
				Tutorial3_Classroom1();
			} else if (currentHeroID == 2){
				Tutorial3_Classroom3();
			} else if (currentHeroID == 3){
				Tutorial3_Classroom4();
			}
		}
		
	}
	
	IEnumerator WaitDie() {
		yield return new WaitForSeconds(2);
	}

	void SetUpLoopChainAttack()
	{
	}
}
