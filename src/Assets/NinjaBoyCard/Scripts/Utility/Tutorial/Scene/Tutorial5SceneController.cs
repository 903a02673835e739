/*
 * Runs the tutorial battle for world 2, stage 5, chapter 2 on top of TempSceneController, with the
 * magic circle turned off. NextWave lets each wave's monsters enter. When the wave being entered
 * is the last one, it waits 0.5 s and shows tutorial 38 under locked input and camera. A loss
 * shows a message, revives every hero and resumes the round loop, while a win ends the game
 * through the base class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DLC;
using MiniJSON;

public class Tutorial5SceneController : TempSceneController {

	public ObscuredInt tProcess;

	public override void LoadInGameData() 
	{
		// Stage values are set before the base load so it runs with them.
		GlobalData.GetInstance().currentWorld = 2;
		GlobalData.GetInstance().currentStage = 5;
		GlobalData.GetInstance().currentChapter = 2;

		base.LoadInGameData ();
	}
	
	protected override void setupMagicCircle() {}
	protected override void showMagicCircle(bool randomMagicCircle) {}
	protected override void SetUpBattleSceneData() {
		base.SetUpBattleSceneData ();
	}

	/// <summary>
	/// Picks the boss banner when mCurrentWave + 1 equals totalWave, otherwise the normal banner,
	/// and waits for it. Monsters start entering before the boss check, so the tutorial opens over
	/// the entering wave.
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
		StartCoroutine(MonsterSpawnEnterWar(0));

		// Same test as above: with totalWave 3 it holds only when mCurrentWave is 2, and only then
		// does tutorial 38 start.
		if (mCurrentWave + 1 == totalWave) {
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(Tutorial5_Classroom1());
		}
	}

	// Sequence - Tutorial 5.2 - LV 2 - Atramors 
	IEnumerator Tutorial5_Classroom1() {
		
		// Locks input and camera, waits 1.2 s, then shows tutorial 38 with Tutorial5_Classroom2 as
		// close callback. Without parsed JSON or the prefab, nothing is shown and the callback
		// does not run.
		userInputController.SetDisable();
		BattleFieldCamera.getInstance().setCameraUserMove(false);
		yield return new WaitForSeconds(1.2f);

		var theText = Loader.GetJsonText("tutorial" + ServerConnection.GetInstance().GetSuffix());
		var theData = Json.Deserialize(theText) as List<System.Object>;
		
		if (theData != null) 
		{
			GameObject tutorialFirstContent = (GameObject)Instantiate(Resources.Load("TheFirstContent/TheFirst_MagicCircleCD", typeof(GameObject)));
			if(tutorialFirstContent != null){
				
				closeInfo();
				
				TheFirstContent theTutorScript = tutorialFirstContent.GetComponent<TheFirstContent>();
				theTutorScript.transform.SetParent(battleUIController.transform);
				theTutorScript.transform.localPosition = new Vector3(0, 0, 0);
				theTutorScript.Dialogue.GetComponent<Canvas>().worldCamera = battleUIController.mCamera;
				theTutorScript.SetTutorials(tutorialResources.resouces, Tutorial5_Classroom2, false);
				
				var tList = new List<int>{38};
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
	/// After one second, shows the LIV_TUTOR_4_MSG_1 dialog; its close callback turns the loss into
	/// a retry.
	/// </summary>
	protected override IEnumerator ShowLose() {
		
		yield return new WaitForSeconds(1);
		
		var theTexts = new List<string>();
		theTexts.Add(StringDefine.LIV_TUTOR_4_MSG_1);
		
		UIController.getInstance().showTreeDialog(theTexts, Tutorial4_Classroom3);
	}
	/// <summary>
	/// Back to the round loop with every hero revived.
	/// </summary>
	void Tutorial4_Classroom3() {
		mBattleState = BattleProcess.BattleStates.ROUNDLOOP;
		ReviveAllHeroes();
	}

	/// <summary>
	/// Runs when tutorial 38 closes: gives camera drag back and moves the battle on through
	/// UpdateBattleStates.
	/// </summary>
	public void Tutorial5_Classroom2() {
		BattleFieldCamera.getInstance().setCameraUserMove(true);
		UpdateBattleStates (10);
	}

	/// <summary>
	/// A win ends the game normally; a loss shows the retry message instead.
	/// </summary>
	protected override void EndGame (bool isWin) {
		if(isWin) {
			base.EndGame(isWin);
		} else {
			StartCoroutine(ShowLose());
		}
	}
}
