/*
 * Runs a scripted tutorial battle on top of TempSceneController, with its lessons keyed by
 * tProcess. On the first HeroStart (tProcess 1) the camera moves to hero 1, and after a 1.2 s
 * pause tutorials 18 and 19 are shown. When they close, a gray mask and an indicator over hero 1's
 * icon appear and input stays locked until ChangeHero picks hero 1. Once tProcess is 2 and
 * mCurrentWave is above 1, the next HeroStart shows tutorial 48 and then unlocks input. A loss
 * shows a message, revives every hero and resumes the round loop, while a win ends the game
 * through the base class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DLC;
using MiniJSON;

public class Tutorial4SceneController : TempSceneController {

	/// <summary>
	/// Lesson step: 1 before the first lesson, 2 while waiting for the later wave, 3 once both
	/// lessons have started.
	/// </summary>
	public ObscuredInt tProcess;
	/// <summary>
	/// Pointer placed above hero 1's battle icon while the player must select that hero.
	/// </summary>
	public GameObject selectHeroIndicator;
	public GameObject GrayMask;
	public GameObject livHeadIcon;

	/// <summary>
	/// Unlike the stage 3 and stage 5 scenes, sets no world, stage or chapter before the base load.
	/// </summary>
	public override void LoadInGameData() 
	{
		base.LoadInGameData ();
	}

	protected override void setupMagicCircle() {}
	protected override void showMagicCircle(bool randomMagicCircle) {}

	protected override void SetUpBattleSceneData() {
		base.SetUpBattleSceneData ();
		// Set after the base setup so the first HeroStart runs the opening lesson.
		tProcess = 1;
	}

	// Sequence - Tutorial 4.3 - Classroom 1: Hero movement and damage 
	protected override void HeroStart() {

		// The base turn runs first, so the hero is in place before a lesson locks input.
		base.HeroStart();

		if (tProcess == 1) {
			Tutorial4_Classroom1B();
			tProcess = 2;
		} else if (tProcess == 2 && mCurrentWave > 1) { //only works after first wave
			Tutorial4_Classroom5();
			tProcess = 3;
		}
	}

	public override ObscuredBool ChangeHero(int theHeroID) {
		// While the gray mask is up, only hero 1 may be chosen: picking hero 2 returns false and
		// leaves the mask. Once the mask is down, any id goes to the base.
		if(theHeroID != 1 && GrayMask.gameObject.activeSelf == true){
			return false;
		}

		// A valid pick clears the mask and indicator and unlocks input before the base switch.
		GrayMask.SetActive(false);
		selectHeroIndicator.SetActive(false);
		userInputController.SetEnable();
		return base.ChangeHero(theHeroID);
	}

	// Sequence - Tutorial 4.2 - Classroom 1: Force to select hero and the first attack 
	IEnumerator Tutorial4_Classroom1() {
		
		// Locks input and camera, waits 1.2 s, then shows tutorials 18 and 19 in one panel with
		// Tutorial4_Classroom2 as close callback. Without parsed JSON or the prefab, no panel
		// appears and that callback does not run.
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
				theTutorScript.SetTutorials(tutorialResources.resouces, Tutorial4_Classroom2, false);
				
				var tList = new List<int>{18, 19};
				// The first entry matching each id is added in list order, so 18 is shown before
				// 19.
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

	// Sequence 2 - Sunny's Level - Lv 1
	void Tutorial4_Classroom5() { 
		// Shows tutorial 48 after a 1.2 s lock; Tutorial4_Classroom6 unlocks input when the panel
		// closes.
		StartCoroutine(Tutorial4_Classroom5A());
	}
	IEnumerator Tutorial4_Classroom5A() {
		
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
				theTutorScript.SetTutorials(tutorialResources.resouces, Tutorial4_Classroom6, false);
				
				var tList = new List<int>{48};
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
	/// Ends the second lesson: hides the indicator and gives back camera drag and input.
	/// </summary>
	public void Tutorial4_Classroom6(){
		BattleFieldCamera.getInstance().setCameraUserMove(true);
		selectHeroIndicator.SetActive(false);
		userInputController.SetEnable();
	}
	/// <summary>
	/// Runs after tutorials 18 and 19. It masks the screen, locks input and camera, and places the
	/// indicator 1.486 units above hero 1's battle icon at z 5; ChangeHero removes the mask once
	/// hero 1 is picked.
	/// </summary>
	public void Tutorial4_Classroom2(){
		GrayMask.SetActive(true);
		BattleFieldCamera.getInstance().setCameraUserMove(false);
		selectHeroIndicator.SetActive(true);
		userInputController.SetDisable();
		Vector3 theTrans = battleUIController.battleHeroIconList[1].transform.position;
		theTrans.y += 1.486f;
		theTrans.z = 5;
		selectHeroIndicator.transform.position = theTrans;
	}

	/// <summary>
	/// Returns to the round loop and revives every hero, so a loss continues the battle.
	/// </summary>
	void Tutorial4_Classroom3() {
		mBattleState = BattleProcess.BattleStates.ROUNDLOOP;
		ReviveAllHeroes();
	}

	/// <summary>
	/// Moves the camera to hero 1 and lifts the mask before the first lesson starts.
	/// </summary>
	void Tutorial4_Classroom1B(){
		battleCamera.spawnHero(heroesList [1]);
		GrayMask.SetActive(false);
		BattleFieldCamera.getInstance().setCameraUserMove(false);
		StartCoroutine(Tutorial4_Classroom1());
	}

	/// <summary>
	/// After one second, shows the LIV_TUTOR_4_MSG_1 dialog; Tutorial4_Classroom3 runs when it
	/// closes.
	/// </summary>
	protected override IEnumerator ShowLose() {

		yield return new WaitForSeconds(1);
		
		var theTexts = new List<string>();
		theTexts.Add(StringDefine.LIV_TUTOR_4_MSG_1);
		
		UIController.getInstance().showTreeDialog(theTexts, Tutorial4_Classroom3);
		
	}

	/// <summary>
	/// A win ends the game normally; a loss becomes a retry.
	/// </summary>
	protected override void EndGame (bool isWin) {
		if(isWin) {
			base.EndGame(isWin);
		} else {
			StartCoroutine(ShowLose());
		}
	}

}
