/*
 * Runs a practice stage with one hero, no monsters and a target circle to reach. LoadInGameData
 * builds the stage from an inline JSON string. EndSetUpHeroes and MonsterSpawn each move the
 * battle state on one step. Each round, StartRound places moveCheck1 on a random map tile when
 * newSpawnCircle is set. HeroEnd tests whether the hero reached it and, on a hit, sets
 * newSpawnCircle so the next StartRound moves it. MonsterLoop skips the monster phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using MiniJSON;
using RoundStates = BattleProcess.RoundStates;

public class PracticeModeSceneController : TempSceneController
{

	/// <summary>
	/// The target circle. StartRound moves and shows it, HeroEnd hides it on a hit, and HeroStart
	/// passes it to the camera focus.
	/// </summary>
	public Transform moveCheck1;

	public StoryDialogueHandler dialogue;
	public ObscuredBool isFirst = true;
	public Vector3 heroPos = Vector3.zero;
	public Vector3 cameraPos = Vector3.zero;
	/// <summary>
	/// Starts true so the first StartRound places the circle. HeroEnd sets it back to true after
	/// each hit.
	/// </summary>
	public bool newSpawnCircle = true;

	public GameObject finger1;
	public GameObject finger2;
	public GameObject lovelyHeart;

	/// <summary>
	/// Hit effect object. PlayDisappear moves it to a circle's position and restarts it.
	/// </summary>
	public GameObject rangeDisappear;

    /// <summary>
    /// Fills StageDataLoader in a fixed order (parse, LoadFromServer, setPracticeModePrefab) before
    /// base.LoadInGameData runs. The stage has one hero, one objective and empty area, camera and
    /// limit lists.
    /// </summary>
    public override void LoadInGameData(){

        string PRACTICE_MODE_TITLE = StringDefine.PRACTICE_MODE_TITLE;

        string jsonString_world = @"{""stage"":{""worldID"":99999,""worldType"":4,""worldName"":""" + PRACTICE_MODE_TITLE + @""",""worldDesc"":""" + PRACTICE_MODE_TITLE + @""",";
		jsonString_world=jsonString_world+ @"""chapterID"":2,""chapterName"":""" + PRACTICE_MODE_TITLE + @""",""stageID"":1,""stageNo"":1,""stageName"":""" + PRACTICE_MODE_TITLE + @""",";
        jsonString_world = jsonString_world + @"""stageDesc"":""" + PRACTICE_MODE_TITLE + @""",""prefab"":""PraticeStage"",""sizeX"":10,""sizeY"":10,";
        jsonString_world = jsonString_world + @"""energy"":0,""money"":10000,""exp"":10,""wave"":null,""feature1"":null,""feature2"":null,""feature3"":null,";
        jsonString_world = jsonString_world + @"""feature4"":null,""story"":null,""param"":null,""userStageID"":1},""stageArea"":[],""stageCamera"":[],""stageLimit"":[],";
        jsonString_world = jsonString_world + @"""stageHero"":[{""bagID"":996,""stageHeroID"":1,""heroNo"":1,""isLeader"":1,""cardID"":1,""cardNo"":1,""element"":4,""race"":2,";
        jsonString_world = jsonString_world + @"""name"":""小植"",""description"":""" + PRACTICE_MODE_TITLE + @""",""level"":1,""maxLevel"":30,""exp"":0,""skillLevel"":1,""maxSkillLevel"":6,";
        jsonString_world = jsonString_world + @"""aoeType"":0,""param"":""{\""aoeRange1\"": 5, \""aoeRange2\"": 1}"",""hp"":377,""atk"":105,""def"":103,""rcv"":22,";
        jsonString_world = jsonString_world + @"""boosted"":0,""maxBoost"":20,""boostHp"":0,""boostAtk"":0,""boostDef"":0,""boostRcv"":0,""cost"":3,""size"":0,""x"":15,""y"":5,";
        jsonString_world = jsonString_world + @"""prefab"":""3"",""skill"":[{""skillID"":1011,""type"":1,""name"":""世界之刃"",""description"":""提升所有同伴10%攻擊力"",""param"":"""",";
        jsonString_world = jsonString_world + @"""level"":null,""cd"":null},{""skillID"":2001,""type"":2,""name"":""小植之怒"",""description"":""給予大圓形範圍內的敵人固定500點傷害 "",";
        jsonString_world = jsonString_world + @"""param"":"""",""level"":1,""cd"":15},{""skillID"":3082,""type"":3,""name"":""發脾氣"",""description"":""與隊友碰撞時，可提升隊友20%攻擊力，維持一回合"",";
        jsonString_world = jsonString_world + @"""param"":null,""level"":null,""cd"":null}]}],""stageObjective"":[{""stageObjectiveID"":1,""type"":5,""value"":null,""value2"":0,""isMain"":1,""name"":""沒有"",";
        jsonString_world=jsonString_world+ @"""description"":""沒有"",""param"":""{\""x\"":5,\""y\"":10}""}]}";

        // The 'as' cast yields null if the top-level value is not an object.
        Dictionary<string, object> dic_world = Json.Deserialize(jsonString_world) as Dictionary<string, object>;
        StageDataLoader.GetInstance().Parse(dic_world, false);
        StageDataLoader.GetInstance().LoadFromServer();
		StageDataLoader.GetInstance().setPracticeModePrefab();

		base.LoadInGameData ();
    }

	/// <summary>
	/// Sets me in Awake, before any Start method runs.
	/// </summary>
	void Awake()
	{
		me = this;
	}

	/// <summary>
	/// These empty overrides keep the base magic circle, skill and preload behaviour out of
	/// practice mode.
	/// </summary>
	protected override void setupMagicCircle()
	{}
	protected override void showMagicCircle(bool randomMagicCircle)
	{}

	public override void UseSkill (int heroID, SuperSkills superSkill)
	{
	}


	//Hero放置完畢後
	protected override void EndSetUpHeroes ()
	{
		battleUIController.setup(gd,false);

		AttackEffectController.getInstance ().Preload (heroesList);
		// Stores the first hero's local position in heroPos, then moves the battle state to the
		// next enum value.
		heroPos = heroesList [0].transform.localPosition;
		UpdateBattleStates ((int)mBattleState + 1);
	}

	protected override IEnumerator MonsterSpawn ()
	{
		// With no monsters to spawn, this waits 0.2 seconds and one frame, then moves the battle
		// state on.
		yield return new WaitForSeconds(0.2f);
		yield return 0;
		UpdateBattleStates ((int)mBattleState + 1);
	}

	protected override IEnumerator MonsterSpawnEnterWar(int mapId = 0)
	{
		yield return 0;
	}

	protected override void StartRound ()
	{
		if (newSpawnCircle) {
			Bounds mapBound = mTileMapEdge.bounds;
			Vector3 tra;

			do {
				// Each axis is min + 2 + f × (extent − 4), with f from getRandomValue, keeping a
				// 2-unit margin. For example, min.x 0, width 20 and f 0.5 give x = 10. The loop
				// redraws until the point lies on a tile, where the tile id is not -1.
				tra = new Vector3(mapBound.min.x+2+ getRandomValue () * (mapBound.max.x - mapBound.min.x-4), 
					mapBound.min.y+2 + getRandomValue () * (mapBound.max.y - mapBound.min.y-4), -1);
			} while (TempSceneController.GetInstance ().mTileMap.GetTileIdAtPositionForSolreDex (tra) == -1);
			moveCheck1.transform.position = tra;
			moveCheck1.gameObject.SetActive (true);
			newSpawnCircle = false;
		}

		// Sets STARTROUND, then moves to the next round state.
		mRoundState = RoundStates.STARTROUND;
		UpdateRoundStates ((int)roundState + 1);
	}

	protected override void HeroEnd ()
	{
		mRoundState = RoundStates.HEROEND;

		userInputController.SetDisable();
		battleUIController.setHeroTurn (false);

		// On a hit, plays the success sound, hides the circle and asks StartRound for a new one.
		if ((bool)CheckInTouchCircle (moveCheck1)) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/Fuse/fuse_success", 0, false);
			moveCheck1.gameObject.SetActive (false);
			newSpawnCircle = true;
		}


		userInputController.SetEnable();

		// Sends the round state straight to value 1.
		UpdateRoundStates (1);
	}

	protected override IEnumerator MonsterLoop ()
	{
		mRoundState = RoundStates.MONSTERLOOP;

		yield return 0;

		// Skips monster actions by jumping the round state to 10 after one frame.
		UpdateRoundStates (10);

	}


	private void PlayDisappear(Transform theRange){
		// Deactivating first makes the following SetActive(true) enable the object again even if
		// it was already active, so the effect replays at the new spot.
		rangeDisappear.SetActive (false);
		rangeDisappear.transform.position = theRange.position;
		rangeDisappear.SetActive (true);
	}
	/// <summary>
	/// Hides and removes every circle the first hero overlaps. It returns true only when the list
	/// ends empty, which includes a list that was empty on input.
	/// </summary>
	public ObscuredBool CheckInTouchCircle(List<Transform> touchCircleList){
		for (int i = 0; i < touchCircleList.Count; i++) {
			if (((float)heroesList [0].mSize / 4.0) + touchCircleList [i].transform.localScale.x / 2f> Vector2.Distance (new Vector2 (heroesList [0].transform.position.x, heroesList [0].transform.position.y), new Vector2 (touchCircleList [i].transform.position.x, touchCircleList [i].transform.position.y))) {
				touchCircleList [i].gameObject.SetActive (false);
				touchCircleList.RemoveAt (i);
				// Steps back because RemoveAt shifts the next element into slot i.
				i--;
			} 
		}
		if (touchCircleList.Count == 0) {
			return true;
		} else {
			return false;
		}
	}
	public void End01(){
		if ((bool)CheckInTouchCircle (moveCheck1)) {
		}
	}
	public ObscuredBool CheckInTouchCircle(Transform touchCircle){
		// Hit when mSize/4 plus half the circle's x scale is greater than the 2D distance. For
		// example, mSize 4 and scale 2 give 1 + 1, so a distance under 2 hits. Unlike the list
		// overload, this one also plays the disappear effect.
		if (((float)heroesList [0].mSize / 4.0) + touchCircle.transform.localScale.x / 2f> Vector2.Distance (new Vector2 (heroesList [0].transform.position.x, heroesList [0].transform.position.y), new Vector2 (touchCircle.transform.position.x, touchCircle.transform.position.y))) {
			touchCircle.gameObject.SetActive (false);


			PlayDisappear(touchCircle);

			return true;
		} else {
			return false;


		}
	}

	public void Ready01(){
		Vector3 pos = new Vector3 (5.5f, 2, 0);
		pos.z = GetDepth (pos);
		heroesList[0].displayController.UpdatedRangeDisplayDepth();

		userInputController.SetEnable ();

		Vector3 tempPosition = mCamera.WorldToScreenPoint(mHeroesList[0].transform.position);
		
		//transform the position
		tempPosition = battleUIController.mCamera.ScreenToWorldPoint(tempPosition);
		
		tempPosition.y -= 1.0f;
		tempPosition.z = 0;
	}

	/// <summary>
	/// Starts the current hero's turn. It clears per-turn lists and link buffs on every non-null
	/// hero, then focuses the camera on the hero and the target circle.
	/// </summary>
	protected override void HeroStart ()
	{
		battleUIController.resetForceBar ();
		mRoundState = RoundStates.HEROSTART;
		herosToActionList = new List<Heros> ();
		herosAttackingList = new List<Heros> ();
		herosComboList = new List<Heros> ();

		foreach (var hero in heroesList)
		{
			if (hero != null)
			{
				hero.ResetLinkBuff();
			}
		}
		
		
		if (heroesList [currentHeroID] != null) {		
			if (roundState == RoundStates.HEROSTART) {

				bool isSpawning = false;
				heroesList [currentHeroID].gameObject.SetActive (true);
				if(!heroesList[currentHeroID].spawned)
				{
					// A hero that has not spawned plays StartEffect, and isSpawning is passed to
					// the camera focus.
					heroesList[currentHeroID].StartCoroutine("StartEffect",0);
					isSpawning = true;
				}

				float defaultScale = BattleFieldCamera.getInstance().getDefaultSize();
				float userScale = BattleFieldCamera.getInstance().getUserSize();
				// Uses the larger zoom size. For example, a default of 5 and a user size of 7 give
				// 7.
				if (defaultScale < userScale){
					defaultScale = userScale;
				}
				battleCamera.practiceModeFocus (heroesList [currentHeroID], moveCheck1, defaultScale, isSpawning);

			}
			// Only a surviving hero that is not stunned begins its round. Input is enabled either
			// way.
			if ((bool)heroesList [currentHeroID].surival && !(bool)heroesList [currentHeroID].CheckContainStatus (CoinsStatus.status.Stunned)) {	
				battleUIController.setIconCurrent (heroesList [currentHeroID]);
				heroesList [currentHeroID].StartSelfRound();


			}

			userInputController.SetEnable ();

		}
	}

	protected override void preloadSkill(List<Heros> heroesList)
	{
	}

	protected override void SetUpSuperSkill(){}
}
