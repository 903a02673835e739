/*
 * Runs a scripted three-step movement tutorial on top of the battle scene, swapping the usual
 * monster and round flow for checks on whether one hero reached a target circle. The base battle
 * loop calls HeroStart and HeroEnd; these pass through SetUpTT and EndTT, which use tProcess to
 * pick a ReadyNN method that shows a target and its hint and an EndNN method that scores the
 * flick. A hit plays the item pickup and moves tProcess on, and step 3 ends the game. A miss sends
 * the round state back so the same step runs again. In step 1 a demonstration coroutine first
 * flicks the hero itself. A dialog then offers a replay, or hands control to the player through
 * isFirst and isInAnimation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using RoundStates = BattleProcess.RoundStates;

/// <summary>
/// Battle controller for the first tutorial. Magic circles, skills and monster turns are replaced
/// by empty or one-frame stubs, so only the hero's movement matters.
/// </summary>
public class Tutorial1SceneController : TempSceneController
{
	public Transform moveCheck1;
	public Transform moveCheck2;
	/// <summary>
	/// Targets for step 3. Ready03 and End03 only use element 0, and Ready03 picks a glow from the
	/// list's Count.
	/// </summary>
	public List<Transform> moveCheck3;
	public GameObject item02;
	public GameObject item03;
	public GameObject item04;
	public GameObject item01;
	public GameObject item05;
	public GameObject itemGlow02;
	public GameObject itemGlow03;
	public GameObject itemGlow04;
	public GameObject itemGlow01;
	public GameObject itemGlow05;

	/// <summary>
	/// Current tutorial step. SetUpTT and EndTT act only on 1, 2 and 3, and any other value leaves
	/// both as no-ops.
	/// </summary>
	public ObscuredInt tProcess;

	public StoryDialogueHandler dialogue;
	
	public GameObject lovelyHeart;
	public GameObject rangeDisappear;

	public GameObject flickTex1;
	public GameObject flickTex2;
	public GameObject flickTex3;
    /// <summary>
    /// In step 1, true makes Ready01 play the scripted demonstration and false lets the player
    /// flick. pressedOK clears it and ReplayAnimation sets it.
    /// </summary>
    public ObscuredBool isFirst = true;
    /// <summary>
    /// Set in EndSetUpHeroes and used as the hero's start position on turn 0 and as the anchor for
    /// the demonstration pointer.
    /// </summary>
    public Vector3 heroPos = Vector3.zero;
    /// <summary>
    /// Camera pan target used by every ReadyNN/EndNN pan. It starts at (1, 5.5) and End01 sets it
    /// to origCameraPos after the player's own successful step-1 flick.
    /// </summary>
    public Vector3 cameraPos = Vector3.zero;

	/// <summary>
	/// Which demonstration PlayTutorAnimation last ran (1 to 3), so ReplayAnimation can run the
	/// same one again.
	/// </summary>
	public int animationProcess;
	/// <summary>
	/// True while a demonstration flick is in progress. End01 uses it to tell a scripted hit (show
	/// the replay dialog) from a player hit (advance to step 2).
	/// </summary>
	public bool isInAnimation;

    public GameObject flickTutor;
    public GameObject flickTutorStart;
    public GameObject flickTutorDraging;
    public GameObject flickTutorEnd;

    public UITreeDialog treeDialogue1;
    public UITreeDialog treeDialogue2;
    public Vector3 origCameraPos = Vector3.zero;
    /// <summary>
    /// Hero position captured just before a demonstration. pressedOK, ReplayAnimation and
    /// Tutorial1_Classroom5 put the hero back here.
    /// </summary>
    Vector3 animOrigHeroPos = Vector3.zero;
    /// <summary>
    /// Where item02 sat before the demonstration, so a replay can put it back after its pickup
    /// animation.
    /// </summary>
    public Vector3 itemPos = Vector3.zero;

    public GameObject videoFrame;

    public override void LoadInGameData()
    {
        base.LoadInGameData();
    }
	protected override void setupMagicCircle()
	{
	}

	protected override void showMagicCircle(bool randomMagicCircle)
	{
	}

	/// <summary>
	/// Clears tProcess to step 1 and limits the battle to one wave. Each item is given the z from
	/// GetDepth for its spot, and its glow keeps its x/y but takes the same z, so item and glow
	/// share one depth.
	/// </summary>
	protected override void SetUpBattleSceneData()
	{
		base.SetUpBattleSceneData();
		tProcess=1;
        mTotalWave = 1;

        //***Camera
        origCameraPos = BattleFieldCamera.getInstance().transform.position;
        cameraPos.x = 1f;
        cameraPos.y = 5.5f;
        // Keeps the player from dragging the camera away from the tutorial targets.
        BattleFieldCamera.getInstance().setCameraUserMove(false);

	    Vector3 tempPos = item01.transform.position;
		tempPos.z = GetDepth(tempPos);
		item01.transform.position = tempPos;
		itemGlow01.transform.position = new Vector3(itemGlow01.transform.position.x,itemGlow01.transform.position.y,tempPos.z);

		tempPos = item02.transform.position;
	    tempPos.z = GetDepth(tempPos);
		item02.transform.position = tempPos;
		itemGlow02.transform.position = new Vector3(itemGlow02.transform.position.x,itemGlow02.transform.position.y,tempPos.z);

  
        tempPos = item03.transform.position;
		tempPos.z = GetDepth(tempPos);
        item03.transform.position = tempPos;
		itemGlow03.transform.position = new Vector3(itemGlow03.transform.position.x,itemGlow03.transform.position.y,tempPos.z);

		tempPos = item04.transform.position;
		tempPos.z = GetDepth(tempPos);
		item04.transform.position =tempPos;
		itemGlow04.transform.position = new Vector3(itemGlow04.transform.position.x,itemGlow04.transform.position.y,tempPos.z);

        tempPos = item05.transform.position;
		tempPos.z = GetDepth(tempPos);
		item05.transform.position = tempPos;
		itemGlow05.transform.position = new Vector3(itemGlow05.transform.position.x,itemGlow05.transform.position.y,tempPos.z);
	}

	public override void UseSkill(int heroID , SuperSkills superSkill)
	{
	}

	/// <summary>
	/// Sets up the battle UI and hero attack effects, fixes the hero start position, then advances
	/// the battle state by one. No other hero setup happens here.
	/// </summary>
	protected override void EndSetUpHeroes()
	{
		battleUIController.setup (gd, false);
        AttackEffectController.getInstance().Preload(heroesList);
        heroPos = new Vector3(1, 2.25f, -1);
		UpdateBattleStates ((int)mBattleState + 1);
	}

    /// <summary>
    /// No monsters are spawned. After a 0.2 s delay and one more frame, the battle state simply
    /// advances.
    /// </summary>
    protected override IEnumerator MonsterSpawn()
    {
        yield return new WaitForSeconds(.2f);
        yield return 0;
		UpdateBattleStates ((int)mBattleState + 1);
    }

    protected override IEnumerator MonsterSpawnEnterWar(int mapId = 0)
    {
        yield return 0;
    }

    /// <summary>
    /// Marks STARTROUND and then moves straight to the next round state, with no other round setup.
    /// </summary>
    protected override void StartRound()
	{
		mRoundState = RoundStates.STARTROUND;

		UpdateRoundStates ((int)roundState + 1);
	}

	/// <summary>
	/// Starts the hero's turn and shows the current tutorial step. Fresh action, attack and combo
	/// lists are made each turn so nothing carries over between tries.
	/// </summary>
	protected override void HeroStart()
	{
        battleUIController.resetForceBar();

        mRoundState = RoundStates.HEROSTART;
		herosToActionList = new List<Heros>();
		herosAttackingList = new List<Heros>();
        herosComboList = new List<Heros>();

		if(heroesList[(int)currentHeroID] != null)
		{
			// Only on the first turn: the hero is switched on, plays its entry effect, has its
			// range indicator hidden and is moved to heroPos.
			if(turn == 0)
			{
				heroesList[(int)currentHeroID].gameObject.SetActive (true);
				heroesList[(int)currentHeroID].StartCoroutine ("StartEffect" , 0 );
                heroesList[(int)currentHeroID].displayController.ranger.gameObject.SetActive(false);
                heroesList[(int)currentHeroID].displayController.ranger.enabled = false;
                heroesList[(int)currentHeroID].transform.localPosition = heroPos;
			}

			heroesList[(int)currentHeroID].StartSelfRound();

            // The range indicator is hidden every turn, because the tutorial shows its own target
            // circles instead.
            heroesList[(int)currentHeroID].displayController.HideCanAttack();
            heroesList[(int)currentHeroID].displayController.ranger.gameObject.SetActive(false);
            heroesList[(int)currentHeroID].displayController.ranger.enabled = false;
            SetUpTT();
		}

		battleUIController.setIconCurrent(heroesList[(int)currentHeroID]);
		heroesList[(int)currentHeroID].StartSelfRound();

		// Input stays off on turn 0 because Ready01's first pass runs a demonstration. On later
		// turns the player can flick.
		if(turn!=0)
		{
			userInputController.SetEnable ();
		}
	}

	/// <summary>
	/// Blocks input and ends the hero turn. EndTT then checks whether the flick reached the current
	/// step's target.
	/// </summary>
	protected override void HeroEnd()
	{
		mRoundState = RoundStates.HEROEND;
		userInputController.SetDisable ();
		battleUIController.setHeroTurn(false);
        EndTT();
	}

	/// <summary>
	/// No monster acts. After one frame the round state jumps straight to 10.
	/// </summary>
	protected override IEnumerator MonsterLoop()
	{
		mRoundState = RoundStates.MONSTERLOOP;

		yield return 0;
        UpdateRoundStates(10);
	}

    /// <summary>
    /// Turning the effect off before moving it and turning it back on restarts it at the touched
    /// circle, even if it was still playing.
    /// </summary>
    void PlayDisappear(Transform theRange)
    {
        rangeDisappear.SetActive(false);
        rangeDisappear.transform.position = theRange.position;
        rangeDisappear.SetActive(true);
    }

    #region Tutorial 1
    /// <summary>
    /// Picks the Ready method for the current step. Camera dragging is locked again first because
    /// the steps pan the camera themselves.
    /// </summary>
    void SetUpTT()
    {
        BattleFieldCamera.getInstance().setCameraUserMove(false);
        switch((int)tProcess)
        {
            case 1:
                Ready01();
                break;
            case 2:
                Ready02();
                break;
            case 3:
                Ready03();
                break;
        }
    }

    /// <summary>
    /// Clears hero 0's skill points before scoring, then picks the End method for the current step.
    /// </summary>
    void EndTT()
    {
        heroesList[0].mSuperSkillControl.ResetSP();
        switch ((int)tProcess)
        {
            case 1:
                End01();
                break;
            case 2:
                End02();
                break;
            case 3:
                End03();
                break;
        }
    }

    /// <summary>
    /// Takes a flick from the player or from the demonstration and launches the current hero with
    /// it. Speed is capped at 40, so for example a demonstration speed of 60 moves the hero as if
    /// it were 40.
    /// </summary>
    public override void GetFlick(ObscuredVector2 dir , ObscuredFloat speed , ObscuredFloat flickTime, ObscuredBool leftUp, bool holdFlick = false)
    {
        if (speed > 40f)
            speed = 40f;
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_swipe");
        heroesList[(int)currentHeroID].selfAction = true;
        heroesList[(int)currentHeroID].ToMove(dir,speed,flickTime,leftUp, holdFlick);
        mRoundState = RoundStates.HEROINACTION;

        // Every flick hint is hidden once a flick is made. flickTex1 is turned off
        // unconditionally, so the switch only adds flickTex2 for steps other than 1.
        flickTex1.SetActive(false);
        switch ((int)tProcess)
        {
            case 1:
                flickTex1.SetActive(false);
                break;
            default:
                flickTex2.SetActive(false);
                break;
        }
        flickTex3.SetActive(false);

        // Waits for the hero to come to rest before the round continues.
        StartCoroutine(SteadyCheckThread(0));
	}

    /// <summary>
    /// Each circle the hero overlaps is hidden and removed. The hero's radius is mSize/4 and a
    /// circle's radius is half its x scale. With mSize 4 and scale 2 the two radii add up to 2, so
    /// a centre distance of 1.5 counts as a hit. i is stepped back after RemoveAt so the item that
    /// moves into slot i is still checked. Returns true once the list is empty, including when it
    /// was empty on entry.
    /// </summary>
    public ObscuredBool CheckInTouchCircle(List<Transform> touchCircleList)
	{
        for (int i = 0; i < touchCircleList.Count; i++)
        {
            if ((float)heroesList[0].mSize / 4f + touchCircleList[i].localScale.x / 2 >
                            Vector2.Distance(new Vector2(heroesList[0].transform.position.x, heroesList[0].transform.position.y),
                                new Vector2(touchCircleList[i].position.x, touchCircleList[i].position.y)))
            {
                touchCircleList[i].gameObject.SetActive(false);
                touchCircleList.RemoveAt(i);
                i--;
            }
        }
        
        if(touchCircleList.Count==0)
       {
           return true;
       }
        return false;
	} 

	/// <summary>
	/// Same overlap test for one circle, using only x/y distance so depth doesn't matter. A hit
	/// hides the circle and plays the heart and disappear effects. The circle is not removed from
	/// any list.
	/// </summary>
	public ObscuredBool CheckInTouchCircle(Transform touchCircle)
	{
        if ((float)heroesList[0].mSize / 4f + touchCircle.localScale.x / 2 >
                           Vector2.Distance(new Vector2(heroesList[0].transform.position.x, heroesList[0].transform.position.y),
                               new Vector2(touchCircle.transform.position.x, touchCircle.transform.position.y)))
        {
            touchCircle.gameObject.SetActive(false);
            PlayHeart();
            PlayDisappear(touchCircle);
            return true;
        }
        return false;
	}


	/// <summary>
	/// Shows the heart effect 1.5 units above hero 0. Turning it off and on again restarts it.
	/// </summary>
	void PlayHeart()
	{
		lovelyHeart.SetActive(false);
		Vector3 tempPos = heroesList[0].transform.position;
		tempPos.y+=1.5f;
		lovelyHeart.transform.position = tempPos;
		lovelyHeart.SetActive(true);
    }
    /// <summary>
    /// Sets up step 1: target moveCheck1 with item02's glow.
    /// </summary>
    public void Ready01()
    {
        // First pass: input stays off, the camera is placed 2.5 above the hero, and demonstration
        // 1 flicks the hero for the player.
        if (isFirst)
        {
            userInputController.SetDisable();
            isFirst = false;

            moveCheck1.gameObject.SetActive(true);

            itemGlow02.gameObject.SetActive(true);

            BattleFieldCamera.getInstance().setCameraPos(new Vector3(heroPos.x,heroPos.y+2.5f,BattleFieldCamera.getInstance().transform.position.z));
            StartCoroutine(PlayTutorAnimation(1));
        }
        else
        {
            Vector3 tempPos = heroPos;
            tempPos.z = GetDepth(tempPos);
            // Player's try: the hero's world position is mapped through the battle camera's screen
            // space into the UI camera's world. The hint then sits 1.5 right and 1.5 below the
            // hero on the UI.
            heroesList[0].displayController.UpdatedRangeDisplayDepth();
		    userInputController.SetEnable ();
		    moveCheck1.gameObject.SetActive(true);
		    itemGlow02.gameObject.SetActive(true);
		    Vector3 sp = mCamera.WorldToScreenPoint(mHeroesList[0].transform.position);
		    sp = battleUIController.mCamera.ScreenToWorldPoint(sp);
            sp.y -= 1f;
		    sp.z = 0;
		    flickTex1.transform.position = new Vector3 (sp.x+1.5f, sp.y-.5f, sp.z);
		    flickTex1.SetActive(true);
        }
	}

    #region Tutorial_Classroom_12 Code
    /// <summary>
    /// Plays a scripted flick so the player can watch. Input is blocked and the video frame is
    /// shown, then after 1 s the hero's position is saved for later resets. isInAnimation is set so
    /// End01 knows the hit came from the demonstration.
    /// </summary>
    public IEnumerator PlayTutorAnimation(int animeID)
    {
        userInputController.SetDisable();
        videoFrame.SetActive(true);

        yield return new WaitForSeconds(1f);
        animationProcess = animeID;
        animOrigHeroPos = mHeroesList[0].transform.position;
        userInputController.SetDisable ();
			// Hint position: hero position in the UI camera's world, lowered by 1, with z cleared
			// so it lies on the UI plane.
			Vector3 sp=mCamera.WorldToScreenPoint(mHeroesList[0].transform.position);
            sp = battleUIController.mCamera.ScreenToWorldPoint(sp);
            sp.y -= 1f;
			sp.z=0;
        isInAnimation = true;
        switch (animationProcess)
        {
            case 1:
                itemPos = item02.transform.position;
                item02.gameObject.SetActive(true);
                // The flick below moves heroesList[currentHeroID], so hero 0 must be current.
                mCurrentHeroID = 0;
                flickTex1.transform.position = new Vector3(sp.x + 1.5f, sp.y - .5f, sp.z);
                flickTex1.SetActive(true);
                flickTutor.transform.position = new Vector3(heroPos.x - 2.75f,heroPos.y+0.25f,-10f);
                // Speed 12.222222 and time 0.30 match the GetFlick call below. The pointer's drag
                // length is then the on-screen distance a real flick of that speed needs, turned
                // into world units by taking the difference of two ScreenToWorldPoint results.
                float theScreenDistanceNeed = RollBackFlickAmmountOnScreen(12.222222f, .30f);
                Vector3 flickOnScreen = mCamera.ScreenToWorldPoint(new Vector3(0, theScreenDistanceNeed)) - mCamera.ScreenToWorldPoint(new Vector3(0, 0));

                Animation actor = flickTutor.GetComponent<Animation>();
                float thinkConstant = actor.transform.localScale.y;

                // The pointer stays at one x while y rises from 0.25 above the hero by the flick's
                // world length over 0.30 s. z goes from 0 to -10 at the same time, so it ends in
                // front of the scene.
                AnimationCurve xMove = new AnimationCurve();
                xMove.AddKey(0f, heroPos.x - 2.75f);
                xMove.AddKey(0.30f, heroPos.x - 2.75f);

                AnimationCurve yMove = new AnimationCurve();
                yMove.AddKey(0f, heroPos.y+0.25f);
                yMove.AddKey(0.30f, heroPos.y + flickOnScreen.y);

                AnimationCurve zMove = new AnimationCurve();
                zMove.AddKey(0f, 0f);
                zMove.AddKey(0.30f, -10f);

                // Legacy clip built at run time, so that Animation.Play("demo") can drive the
                // pointer's Transform without an Animator.
                AnimationClip demo = new AnimationClip();
                demo.legacy = true;
                demo.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xMove);
                demo.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yMove);
                demo.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zMove);
                demo.name = "demo";
                actor.AddClip(demo, "demo");

                flickTutor.SetActive(true);
                flickTutorStart.SetActive(true);

                // Press pose for 0.66 s, then the drag pose while the clip runs.
                yield return new WaitForSeconds(0.66f);
                flickTutorDraging.SetActive(true);
                actor.Play("demo");
                flickTutorStart.SetActive(false);

                // The drag ends after the clip's 0.30 s, and the hero is then launched straight up
                // with the same speed and time the pointer showed.
                yield return new WaitForSeconds(.30f);
                flickTutorEnd.SetActive(true);
                flickTutorDraging.SetActive(false);
                GetFlick(new Vector2(0,1), 12.222222f, 0.3f, true);

                yield return new WaitForSeconds(1.8f);

                flickTutorEnd.SetActive(false);
                break;
            case 2:
                flickTex2.transform.position = sp;
                flickTex2.SetActive(true);
                // Direction is the unit vector from item05 toward the hero and speed is 20 per
                // unit of distance. For example, 3 units away gives speed 60, which GetFlick caps
                // at 40.
                Vector3 heading = mHeroesList[0].transform.position - item05.transform.position;
                float distance = heading.magnitude;
                Vector3 direction = heading / distance; // This is now the normalized direction.
                GetFlick(new Vector2(direction.x, direction.y), distance * 20, 0.2f, true);
                break;
            case 3:
                flickTex3.transform.position = sp;
                flickTex3.SetActive(true);
                heading = mHeroesList[0].transform.position - moveCheck3[0].position;
                distance = heading.magnitude;
                direction = heading / distance; // This is now the normalized direction.
                GetFlick(new Vector2(direction.x, direction.y), distance * 20, 0.2f, true);
                break;
        }

        // Clears any move input collected during the demonstration so it isn't taken as a player
        // flick.
        userInputController.ResetHeroMoveInput();
    }

	/// <summary>
	/// Scores step 1. A hit shows item02 with its pickup sound and heart. A miss opens the failure
	/// dialog, which resets the hero.
	/// </summary>
	public void End01()
	{
		if (CheckInTouchCircle (moveCheck1))
		{
            itemGlow02.gameObject.SetActive (false);
			item02.gameObject.SetActive (true);

            item02.GetComponent<Animation>().Play();
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Tutorial/character_water_drainer_obtain");
            PlayHeart ();
            // A demonstration hit opens the replay/OK dialog and leaves tProcess at 1. A player
            // hit moves to step 2, points the pan back at the starting camera position and
            // advances the turn.
            if (isInAnimation)
                StartCoroutine(Tutorial1_Classroom3_1());
            else
            {
                cameraPos = origCameraPos;
                flickTex1.SetActive(false);
                tProcess = 2;
                mCurrentTurn++;
                StartCoroutine(Tutorial1_Classroom3());
            }
		}
		else
		{
            Tutorial1_Classroom5();
        }
	}
    /// <summary>
    /// After 1.5 s the video frame is closed, and treeDialogue1 is parented under the UI controller
    /// at z -9 with the UI camera as its canvas camera. Then it offers replay or OK. isInAnimation
    /// is cleared so the next hit in step 1 counts as the player's.
    /// </summary>
    public IEnumerator Tutorial1_Classroom3_1()
    {
        yield return new WaitForSeconds(1.5f);
        videoFrame.SetActive(false);
        
        userInputController.SetDisable();
        List<string> theStr = new List<string>();
        theStr.Add(StringDefine.LIV_TUTOR_1_MSG_4);


        treeDialogue1.transform.GetComponent<Canvas>().worldCamera = UIController.getInstance().mCamera;
        treeDialogue1.transform.SetParent(UIController.getInstance().transform);
        treeDialogue1.transform.localPosition = new Vector3(0f, 0f, -9f);
        treeDialogue1.gameObject.SetActive(true);
        isInAnimation = false;
        treeDialogue1.Show(theStr, StringDefine.LIV_TUTOR_1_REPLAY, StringDefine.LIV_TUTOR_1_OK, pressedOK, ReplayAnimation);
    }

    /// <summary>
    /// Undoes the demonstration and gives the player their own try. The hero goes back to its saved
    /// position, camera targets are dropped, and the camera pans from where it is to cameraPos at
    /// the default size. isFirst is cleared so Ready01 takes the player branch, and the round state
    /// is set to 2.
    /// </summary>
    public void pressedOK()
    {
        mHeroesList[0].transform.position = animOrigHeroPos;
        mHeroesList[0].heroDisplayController.ResetDust();
        BattleFieldCamera.getInstance().removeAllTarget();
        BattleFieldCamera.getInstance().removeAllTarget();
        List<BattleFieldCamera.CameraPanData> o_cameraPanList = new List<BattleFieldCamera.CameraPanData>();
        BattleFieldCamera.CameraPanData o_cameraPanData1 = new BattleFieldCamera.CameraPanData(new Vector2(BattleFieldCamera.getInstance().transform.position.x, 
            BattleFieldCamera.getInstance().transform.position.y), 0f, BattleFieldCamera.getInstance().getDefaultSize());
        BattleFieldCamera.CameraPanData o_cameraPanData2 = new BattleFieldCamera.CameraPanData(new Vector2(cameraPos.x, cameraPos.y), 0f, BattleFieldCamera.getInstance().getDefaultSize());
        o_cameraPanList.Add(o_cameraPanData1);
        o_cameraPanList.Add(o_cameraPanData2);
        BattleFieldCamera.getInstance().pan(o_cameraPanList);

        isFirst = false;
        Tutorial1_Classroom6A();
        // Both dialogs are hidden because either tree dialog can call this method.
        treeDialogue1.Hide(); treeDialogue1.gameObject.SetActive(false);
        treeDialogue2.Hide(); treeDialogue2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs the same demonstration again. The hero goes back to its saved position and step 1's
    /// target, glow and item position are restored, because the first run hid them or moved them.
    /// </summary>
    public void ReplayAnimation()
    {
        mHeroesList[0].transform.position = animOrigHeroPos;
        mHeroesList[0].heroDisplayController.ResetDust();
        BattleFieldCamera.getInstance().removeAllTarget();
        if(animationProcess == 1)
            BattleFieldCamera.getInstance().setCameraPos(new Vector3(heroPos.x, heroPos.y + 2.5f, BattleFieldCamera.getInstance().transform.position.z));

        isFirst = true;
        moveCheck1.gameObject.SetActive(true);
        itemGlow02.gameObject.SetActive(true);
        item02.transform.position = itemPos;
        StartCoroutine(PlayTutorAnimation(animationProcess));
        treeDialogue1.Hide(); treeDialogue1.gameObject.SetActive(false);
        treeDialogue2.Hide(); treeDialogue2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets up step 2: the camera pans from its current position to cameraPos and camera movement
    /// is locked. Target moveCheck2 and item05's glow are shown, input is enabled and the flick
    /// hint is placed 2 right and 2 below the hero on the UI.
    /// </summary>
    public void Ready02()
	{
        List<BattleFieldCamera.CameraPanData> o_cameraPanList = new List<BattleFieldCamera.CameraPanData>();
        BattleFieldCamera.CameraPanData o_cameraPanData1 = new BattleFieldCamera.CameraPanData(new Vector2(BattleFieldCamera.getInstance().transform.position.x,
            BattleFieldCamera.getInstance().transform.position.y), 0f, BattleFieldCamera.getInstance().getDefaultSize());
        BattleFieldCamera.CameraPanData o_cameraPanData2 = new BattleFieldCamera.CameraPanData(new Vector2(cameraPos.x, cameraPos.y), 0f, BattleFieldCamera.getInstance().getDefaultSize());
        o_cameraPanList.Add(o_cameraPanData1);
        o_cameraPanList.Add(o_cameraPanData2);
        BattleFieldCamera.getInstance().pan(o_cameraPanList);
		BattleFieldCamera.getInstance().setCameraMoveEnable(false);
        Vector3 tempPos = mHeroesList[0].transform.position;
        tempPos.z = GetDepth(tempPos);
        heroesList[0].displayController.UpdatedRangeDisplayDepth();

        moveCheck2.gameObject.SetActive(true);
		itemGlow05.gameObject.SetActive(true);
        heroesList[0].displayController.SetFace(CoinsDisplayControl.FaceType.NORMAL);
        userInputController.SetEnable();

        lovelyHeart.SetActive (false);
        flickTex2.SetActive(true);
        Vector3 sp = mCamera.WorldToScreenPoint(mHeroesList[0].transform.position);
        sp = battleUIController.mCamera.ScreenToWorldPoint(sp);
        sp.y -= 1f;
        sp.z = 0;
        flickTex2.transform.position = new Vector3(sp.x +2f, sp.y - 2f, sp.z);
        isFirst = false;
	}

    /// <summary>
    /// Scores step 2. A hit shows item05 and moves to step 3 with round state 1. A miss sets round
    /// state 8 and leaves tProcess at 2, so the next SetUpTT runs Ready02 again. The camera pans
    /// back to cameraPos in both cases.
    /// </summary>
    public void End02()
	{
        if (CheckInTouchCircle (moveCheck2))
		{
 			itemGlow05.gameObject.SetActive (false);
			item05.gameObject.SetActive (true);

            PlayHeart ();
			flickTex2.SetActive(false);

            item05.GetComponent<Animation>().Play();
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Tutorial/character_bag_pack_obtain");
			tProcess = 3;
            mCurrentTurn++;
            isFirst = true;
			    UpdateRoundStates (1);

                List<BattleFieldCamera.CameraPanData> o_cameraPanList = new List<BattleFieldCamera.CameraPanData>();
                BattleFieldCamera.CameraPanData o_cameraPanData1 = new BattleFieldCamera.CameraPanData(new Vector2(BattleFieldCamera.getInstance().transform.position.x,
                    BattleFieldCamera.getInstance().transform.position.y), 0f, BattleFieldCamera.getInstance().getDefaultSize());
                BattleFieldCamera.CameraPanData o_cameraPanData2 = new BattleFieldCamera.CameraPanData(new Vector2(cameraPos.x, cameraPos.y), 0f, BattleFieldCamera.getInstance().getDefaultSize());
                o_cameraPanList.Add(o_cameraPanData1);
                o_cameraPanList.Add(o_cameraPanData2);
                BattleFieldCamera.getInstance().pan(o_cameraPanList);
		}
		else
		{
            UpdateRoundStates(8);

            List<BattleFieldCamera.CameraPanData> o_cameraPanList = new List<BattleFieldCamera.CameraPanData>();
            BattleFieldCamera.CameraPanData o_cameraPanData1 = new BattleFieldCamera.CameraPanData(new Vector2(BattleFieldCamera.getInstance().transform.position.x,
                BattleFieldCamera.getInstance().transform.position.y), 0f, BattleFieldCamera.getInstance().getDefaultSize());
            BattleFieldCamera.CameraPanData o_cameraPanData2 = new BattleFieldCamera.CameraPanData(new Vector2(cameraPos.x, cameraPos.y), 0f, BattleFieldCamera.getInstance().getDefaultSize());
            o_cameraPanList.Add(o_cameraPanData1);
            o_cameraPanList.Add(o_cameraPanData2);
            BattleFieldCamera.getInstance().pan(o_cameraPanList);
		}
	}

	/// <summary>
	/// Sets up step 3 around moveCheck3[0]. The glow depends on the list's Count: 3 shows
	/// itemGlow03, 2 shows itemGlow04, and any other count shows neither.
	/// </summary>
	public void Ready03()
	{
        List<BattleFieldCamera.CameraPanData> o_cameraPanList = new List<BattleFieldCamera.CameraPanData>();
        BattleFieldCamera.CameraPanData o_cameraPanData1 = new BattleFieldCamera.CameraPanData(new Vector2(BattleFieldCamera.getInstance().transform.position.x,
            BattleFieldCamera.getInstance().transform.position.y), 0f, BattleFieldCamera.getInstance().getDefaultSize());
        BattleFieldCamera.CameraPanData o_cameraPanData2 = new BattleFieldCamera.CameraPanData(new Vector2(cameraPos.x, cameraPos.y), 0f, BattleFieldCamera.getInstance().getDefaultSize());
        o_cameraPanList.Add(o_cameraPanData1);
        o_cameraPanList.Add(o_cameraPanData2);
        BattleFieldCamera.getInstance().pan(o_cameraPanList);

		moveCheck3[0].gameObject.SetActive(true);
		itemGlow03.gameObject.SetActive(false);
		itemGlow04.gameObject.SetActive(false);
		if (moveCheck3.Count == 3) {
			itemGlow03.gameObject.SetActive(true);
		}
		if(moveCheck3.Count==2)
		{
			itemGlow04.gameObject.SetActive(true);
		}
		flickTex3.SetActive(true);
        userInputController.SetEnable();

        lovelyHeart.SetActive (false);
		flickTex2.SetActive(false);
		// All three hint textures are moved to the hero's UI position, lowered by 1, and only
		// flickTex3 stays visible.
		Vector3 sp = mCamera.WorldToScreenPoint(mHeroesList[0].transform.position);
        sp = battleUIController.mCamera.ScreenToWorldPoint(sp);
        sp.y -= 1f;
		sp.z = 0;
		flickTex3.transform.position = sp;
        flickTex2.transform.position = sp;
		flickTex1.transform.position = sp;
        userInputController.SetEnable();
	}

	/// <summary>
	/// Scores the last step. A hit shows item03 and ends the battle as a win, which CheckEndGame
	/// never does. A miss resets the hero's face, sets round state 8 and pans back, and Ready03
	/// runs again.
	/// </summary>
	public void End03()
	{
        if (CheckInTouchCircle (moveCheck3 [0]))
		{
			flickTex3.SetActive(false);
			itemGlow03.gameObject.SetActive (false);
			item03.gameObject.SetActive (true);
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Tutorial/character_glass_potion_obtain");
            item03.GetComponent<Animation>().Play();
            EndGame(true);
        } 
		else
		{
            heroesList[0].displayController.SetFace(CoinsDisplayControl.FaceType.NORMAL);
            UpdateRoundStates (8);

            List<BattleFieldCamera.CameraPanData> o_cameraPanList = new List<BattleFieldCamera.CameraPanData>();
            BattleFieldCamera.CameraPanData o_cameraPanData1 = new BattleFieldCamera.CameraPanData(new Vector2(BattleFieldCamera.getInstance().transform.position.x,
                BattleFieldCamera.getInstance().transform.position.y), 0f, BattleFieldCamera.getInstance().getDefaultSize());
            BattleFieldCamera.CameraPanData o_cameraPanData2 = new BattleFieldCamera.CameraPanData(new Vector2(cameraPos.x, cameraPos.y), 0f, BattleFieldCamera.getInstance().getDefaultSize());
            o_cameraPanList.Add(o_cameraPanData1);
            o_cameraPanList.Add(o_cameraPanData2);
            BattleFieldCamera.getInstance().pan(o_cameraPanList);
		}
    }

    /// <summary>
    /// Opening objective dialog. Closing it calls EndDisplayObjective.
    /// </summary>
    public void Tutorial1_Classroom()
    {
        List<string> o_msgStrList = new List<string>();
        o_msgStrList.Add(StringDefine.LIV_TUTOR_1_MSG_1);
        UIController.getInstance().showTreeDialog(o_msgStrList , EndDisplayObjective);
    }

    public void Tutorial1_Classroom2()
    {
        StartCoroutine(PlayTutorAnimation(1));

    }

    /// <summary>
    /// After 0.8 s with input blocked, shows the step-2 introduction. Closing it enables input and
    /// sets round state 1.
    /// </summary>
    public IEnumerator Tutorial1_Classroom3()
    {
        yield return new WaitForSeconds(.8f);
        userInputController.SetDisable();
        List<string> theStr = new List<string>();
        theStr.Add(StringDefine.LIV_TUTOR_1_MSG_2);
        UIController.getInstance().showTreeDialog(theStr, Tutorial1_Classroom4);
    }

    public void Tutorial1_Classroom4()
    {
        userInputController.SetEnable();
        UpdateRoundStates(1);
    }

    /// <summary>
    /// Failure dialog for step 1. The hero is pulled back to the saved position so the try starts
    /// over, and OK or replay continue as from the demonstration dialog.
    /// </summary>
    public void Tutorial1_Classroom5()
    {
        userInputController.SetDisable();
        List<string> theStr = new List<string>();
        theStr.Add(StringDefine.LIV_TUTOR_1_MSG_5);

        //cancel hero's drag to running
        mHeroesList[0].transform.position = animOrigHeroPos;
        mHeroesList[0].heroDisplayController.ResetDust();

        this.treeDialogue2.transform.GetComponent<Canvas>().worldCamera = UIController.getInstance().mCamera;
        this.treeDialogue2.transform.SetParent(UIController.getInstance().transform);
        this.treeDialogue2.transform.localPosition = new Vector3(0f, 0f, -9f);
        this.treeDialogue2.gameObject.SetActive(true);
        isInAnimation = false;
        this.treeDialogue2.Show(theStr, StringDefine.LIV_TUTOR_1_REPLAY, StringDefine.LIV_TUTOR_1_OK, pressedOK, ReplayAnimation);
    }

	/// <summary>
	/// Enables input and sends the round state to 8, the same state the step 2 and 3 misses use.
	/// </summary>
	public void Tutorial1_Classroom6()
	{
		userInputController.SetEnable ();
		UpdateRoundStates (8);
	}

    /// <summary>
    /// Continues after pressedOK by enabling input and setting round state 2.
    /// </summary>
    public void Tutorial1_Classroom6A()
    {
        userInputController.SetEnable();
        UpdateRoundStates(2);
    }
	#endregion
    #endregion

    /// <summary>
    /// Shows the objective dialog in place of the base camera pan, then yields once.
    /// </summary>
    protected override IEnumerator panCamera()
    {
        Tutorial1_Classroom();
        yield return null;
    }

    /// <summary>
    /// Converts a target flick speed and time into the on-screen distance a finger would need. For
    /// speed 12.222222 and time 0.3: 0.3/0.32 = 0.9375, 12.222222/29 ≈ 0.4215, product ≈ 0.3951. If
    /// limitedFlickInch were 1.3, inches = 0.3951^0.8 + 0.3 ≈ 0.776, which at 320 dpi is about 248
    /// pixels. Screen.dpi is 0 when the platform doesn't report it, and then the result is 0.
    /// </summary>
    private float RollBackFlickAmmountOnScreen(float targetSpeed , float flickTime)
    {
        float flickAdjust = flickTime / 0.32000002f;
        float weFixFingerSpeed = targetSpeed / 29f;
        float fingerDirSpeed = weFixFingerSpeed * flickAdjust;
        
        float calculateInch = Mathf.Pow((fingerDirSpeed * Mathf.Pow(TimeSpeed.limitedFlickInch - 0.30f, 1.25f)) , 0.8f) + 0.30f;

        return (calculateInch * Screen.dpi);
    }

  /// <summary>
  /// The base end check is turned off. The battle only ends through EndGame(true) in End03.
  /// </summary>
  protected override ObscuredBool CheckEndGame()
  {
    return false;
  }
}
