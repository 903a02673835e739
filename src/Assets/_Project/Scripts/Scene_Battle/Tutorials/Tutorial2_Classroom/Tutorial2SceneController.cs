/*
 * Runs a scripted tutorial battle on top of the base scene controller. It pins world, stage and
 * chapter to 2, turns off magic circles, spawns first-wave monsters with fixed HP and walks the
 * player through four lessons: a demo flick, a guided attack, a tutorial panel and a super-skill
 * lesson. Progress is the integer tProcesss, running from 0 to 5; SetUpTT and EndTT switch on it,
 * and HeroStart, HeroEnd and GetFlick read it to decide whether the base round logic runs. Dialog
 * buttons, tutorial-panel exit callbacks and coroutines chain the steps into one another. Whenever
 * a lesson is replayed or failed, hero and monsters go back to stored spawn positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DLC;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Overrides the base battle hooks so the tutorial can take over hero start and end, flicks, skill
/// finish, monster spawning and losing, and otherwise defers to the base class.
/// </summary>
public class Tutorial2SceneController : TempSceneController
{
    public ObscuredInt tProcess;

    public Transform attackRangeIndicator;

    public GameObject moveToAttackIndicator;

    public GameObject rangeDisappearEffect;

    public GameObject coolDownIndicator;

    public GameObject slotsIndicator;

    public GameObject useSuperSkillIndicator;

    public GameObject confirmSuperSkillIndicator;

    public GameObject flickIndicator;

    public GameObject circleLol;

    public GameObject brokenHouse;

    public GameObject GrayMask;

    public GameObject livHeadIcon;

    public GameObject flickFinger1;

    public GameObject videoFrame;

    public Transform enemyIndicator;

    public Transform heroIndicator;

    public GameObject attackRangeAnimeIndicator;

    public GameObject dimLayer;

    public GameObject flickTutorStart;

    public GameObject flickTutorDraging;

    public GameObject flickTutorEnd;

    public UITreeDialog treeDialogue1;

    public UITreeDialog treeDialogue2;

    /// <summary>
    /// Chooses in HeroStart between the full intro coroutine and the short dialog. ReplayAnimation
    /// sets it back to true and pressedOK clears it.
    /// </summary>
    private ObscuredBool isFirstTime = true;

    /// <summary>
    /// Set in EndSetUpHeroes to the first hero's spawn position; the (8, 2, 0) default is replaced
    /// there. Every reset puts the hero back here after its z is recomputed with GetDepth.
    /// </summary>
    private Vector3 firstbackPosition = new Vector3(8f, 2f, 0f);

    /// <summary>
    /// Filled by SpawnSingleMonster with the x and y of wave 0's monster 0; FailedAttack moves that
    /// monster back here.
    /// </summary>
    private Vector3 firstMonsterbackPosition = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// Filled by SpawnSingleMonster for wave 0 monsters at any index other than 0, so with more
    /// than two monsters the last one spawned wins.
    /// </summary>
    private Vector3 firstMonsterbackPosition2 = new Vector3(0f, 0f, 0f);

    public override void LoadInGameData()
    {
        // These values are set before the base loader runs, so they are already in place during
        // that call.
        GlobalData.GetInstance().currentWorld = 2;
        GlobalData.GetInstance().currentStage = 2;
        GlobalData.GetInstance().currentChapter = 2;
        base.LoadInGameData();
    }

    /// <summary>
    /// Left empty so no magic circle is set up in this tutorial.
    /// </summary>
    protected override void setupMagicCircle()
    {
    }

    /// <summary>
    /// Left empty so no magic circle is ever shown, random or not.
    /// </summary>
    protected override void showMagicCircle(bool randomMagicCircle)
    {
    }

    protected override void SetUpBattleSceneData()
    {
        base.SetUpBattleSceneData();
        // Every fresh setup starts the tutorial at step 0. The wave total comes from the loaded
        // stage data.
        this.tProcesss = 0;
        this.mTotalWave = StageDataLoader.GetInstance().GetGameData().waves.Count;
        this.isFirstTime = true;
        // Checks whether the screen is narrower than 2:3 (320:480).
        float num = (float)Screen.width / (float)Screen.height;
        if (0.6666667f > num)
        {
            // Example for 640×1136: 1136 − 640/320·480 = 176, halved is 88, then 88·1214/1136 ≈
            // 94.0 and /64 ≈ 1.47. The super-skill hint is lowered by about 1.47 units; on 2:3 or
            // wider screens it stays put.
            float num2 = ((float)Screen.height - (float)Screen.width / 320f * 480f) / 2f * 1214f / (float)Screen.height / 64f;
            this.useSuperSkillIndicator.transform.localPosition = new Vector3(this.useSuperSkillIndicator.transform.localPosition.x, this.useSuperSkillIndicator.transform.localPosition.y - num2, this.useSuperSkillIndicator.transform.localPosition.z);
        }
    }

    protected override void EndSetUpHeroes()
    {
        this.battleUIController.setup(this.gd, false);
        BattleFieldCamera.getInstance().setCameraUserMove(false);
        AttackEffectController.getInstance().Preload(this.heroesList);
        // Moves to the next battle state, then stores the hero's actual position as the reset
        // point for every later step.
        this.UpdateBattleStates((int)(this.mBattleState + 1));
        this.firstbackPosition = this.heroesList[0].transform.position;
    }

    /// <summary>
    /// Replaces the base setup: it creates empty monster lists and records each wave's spawn points
    /// but instantiates nothing. Monsters are built later in MonsterSpawn through
    /// SpawnSingleMonster.
    /// </summary>
    protected override void SetUpMonsters()
    {
        BattleFieldCamera.getInstance().setCameraUserMove(false);
        this.mMonsterList = new List<Monster>();
        this.mPendingMonsterList = new Dictionary<int, List<Monster>>();
        this.mMonsterSpawnPosition = new List<List<Vector3>>();
        this.mKilledMonsterList = new List<Monster>();
        for (int i = 0; i < this.gd.waves.Count; i++)
        {
            List<Vector3> list = new List<Vector3>();
            for (int j = 0; j < this.gd.waves[i].enermyList.Count; j++)
            {
                list.Add(this.gd.waves[i].enermyList[j].spawnpoint.position);
            }
            this.mMonsterSpawnPosition.Add(list);
        }
        this.UpdateBattleStates((int)(this.mBattleState + 1));
    }

    protected override void EndSetUpMonsters()
    {
        SceneResources.GetInstance().PreloadSingleCharacterImage(19);
        // Builds one monster from wave 0, enemy 0's data far off at (-1000, -1000, -1000),
        // activates it, kills it at once and puts it in the killed list before the battle state
        // moves on.
        Monster component = ((Transform)UnityEngine.Object.Instantiate(BattleResources.instance.monster, new Vector3(-1000f, -1000f, -1000f), Quaternion.identity)).gameObject.GetComponent<Monster>();
        EnermyServerData enermyServerData = StageDataLoader.GetInstance().GetGameData().waves[0].enermyList[0];
        component.SetUp(enermyServerData.id, enermyServerData.detectRange, enermyServerData.cooldown, enermyServerData.attack, enermyServerData.attackType, enermyServerData.attackRange.range1, enermyServerData.attackRange.range2, enermyServerData.hp, enermyServerData.def, enermyServerData.element, (int)enermyServerData.size, enermyServerData.monsterNo, enermyServerData.rewardList, enermyServerData.skillCD, enermyServerData.isBoss, 1, enermyServerData.movement, 0, new List<SkillServerData>(), new Dictionary<string, object>(), 0, string.Empty, string.Empty);
        component.gameObject.SetActive(true);
        component.Killed();
        // The Contains check keeps the killed list free of duplicates; FinishSkill uses the same
        // check.
        if (!this.mKilledMonsterList.Contains(component))
        {
            this.mKilledMonsterList.Add(component);
        }
        this.UpdateBattleStates((int)(this.mBattleState + 1));
    }

    /// <summary>
    /// For wave 0 this builds the monster here rather than in the base class. HP is fixed at 500
    /// whatever the data says, it gets one remaining round, and its spawn x and y are stored for
    /// FailedAttack. Other waves use the base spawn.
    /// </summary>
    public override Monster SpawnSingleMonster(ObscuredInt i, ObscuredInt wave)
    {
        BattleFieldCamera.getInstance().setCameraUserMove(false);
        if (wave == 0)
        {
            EnermyServerData enermyServerData = StageDataLoader.GetInstance().GetGameData().waves[wave].enermyList[i];
            Vector3 vector = this.mMonsterSpawnPosition[wave][i];
            // The z is derived from the position with GetDepth, the same rule used for every hero
            // and monster placement in this class.
            vector.z = (float)this.GetDepth(vector);
            Monster component = ((Transform)UnityEngine.Object.Instantiate(BattleResources.instance.monster, vector, Quaternion.identity)).gameObject.GetComponent<Monster>();
            component.SetUp(enermyServerData.id, enermyServerData.detectRange, enermyServerData.cooldown, enermyServerData.attack, enermyServerData.attackType, enermyServerData.attackRange.range1, enermyServerData.attackRange.range2, 500f, enermyServerData.def, enermyServerData.element, (int)enermyServerData.size, enermyServerData.monsterNo, enermyServerData.rewardList, enermyServerData.skillCD, enermyServerData.isBoss, 1, enermyServerData.movement, 0, new List<SkillServerData>(), new Dictionary<string, object>(), 0, string.Empty, string.Empty);
            if (i == 0)
            {
                this.firstMonsterbackPosition.x = enermyServerData.spawnpoint.position.x;
                this.firstMonsterbackPosition.y = enermyServerData.spawnpoint.position.y;
            }
            else
            {
                this.firstMonsterbackPosition2.x = enermyServerData.spawnpoint.position.x;
                this.firstMonsterbackPosition2.y = enermyServerData.spawnpoint.position.y;
            }
            component.SetRemainRound(1);
            this.mMonsterList.Add(component.gameObject.GetComponent<Monster>());
            return component;
        }
        return base.SpawnSingleMonster(i, wave);
    }

    protected override void StartRound()
    {
        // For waves up to 1 the base round start is skipped. The combo resets and the round state
        // moves straight past STARTROUND.
        if (this.mCurrentWave <= 1)
        {
            this.turnCombo = 0;
            this.mRoundState = BattleProcess.RoundStates.STARTROUND;
            this.UpdateRoundStates((int)(this.roundState + 1));
            return;
        }
        base.StartRound();
    }

    /// <summary>
    /// The flag decides whether input is turned back on at the end. Branches that hand control to a
    /// dialog or panel clear it, because that dialog or panel re-enables input itself.
    /// </summary>
    protected override void HeroStart()
    {
        this.mRoundState = BattleProcess.RoundStates.HEROSTART;
        this.herosToActionList = new List<Heros>();
        this.herosAttackingList = new List<Heros>();
        this.herosComboList = new List<Heros>();
        bool flag = true;
        if (this.heroesList[(int)this.currentHeroID] != null)
        {
            // Only on turn 0 at step 0. The hero is reactivated at its reset point and its start
            // effect runs before the intro or the short dialog begins.
            if (this.turn == 0 && this.tProcesss == 0)
            {
                this.userInputController.SetDisable();
                this.heroesList[(int)this.currentHeroID].gameObject.SetActive(true);
                this.firstbackPosition.z = (float)this.GetDepth(this.firstbackPosition);
                this.heroesList[(int)this.currentHeroID].transform.position = this.firstbackPosition;
                this.heroesList[(int)this.currentHeroID].StartCoroutine("StartEffect", 0);
                // On the first pass the full intro coroutine runs. After a replay has been chosen,
                // this shows one dialog whose callback is Tutorial2_Classroom2B.
                if (this.isFirstTime)
                {
                    this.isFirstTime = false;
                    flag = false;
                    base.StartCoroutine(this.Tutorial2_Classroom());
                }
                else
                {
                    BattleFieldCamera.getInstance().setCameraMoveEnable(false);
                    this.userInputController.SetDisable();
                    List<string> theTexts = new List<string>
                    {
                        StringDefine.LIV_TUTOR_2_MSG_1
                    };
                    UIController.getInstance().showTreeDialog(theTexts, new TreeDialogCallback(this.Tutorial2_Classroom2B));
                }
            }
            // Step 2 is reached after a successful guided attack (see Tutorial2_Classroom3). It
            // opens the tutorial panel, whose exit leads on to the super-skill lesson.
            if (this.tProcesss == 2)
            {
                this.Tutorial2_Classroom6();
                flag = false;
            }
            this.heroesList[(int)this.currentHeroID].StartSelfRound();
        }
        this.battleUIController.setIconCurrent(this.heroesList[(int)this.currentHeroID]);
        this.battleCamera.heroReadyMove(this.heroesList[(int)this.currentHeroID]);
        this.heroesList[(int)this.currentHeroID].StartSelfRound();
        if (flag)
        {
            this.userInputController.SetEnable();
        }
    }

    /// <summary>
    /// Restarts the hero for the guided attack. The force bar is reset, the hero is placed back at
    /// firstbackPosition, its round starts, and both input and camera movement are enabled.
    /// Tutorial2_Classroom2B calls it.
    /// </summary>
    protected void t2HeroStart()
    {
        this.battleUIController.resetForceBar();
        this.heroesList[(int)this.currentHeroID].gameObject.SetActive(true);
        this.firstbackPosition.z = (float)this.GetDepth(this.firstbackPosition);
        this.heroesList[(int)this.currentHeroID].transform.position = this.firstbackPosition;
        this.heroesList[(int)this.currentHeroID].StartSelfRound();
        this.userInputController.SetEnable();
        BattleFieldCamera.getInstance().setCameraUserMove(true);
    }

    protected override void HeroEnd()
    {
        // Up to step 4 the base end-of-turn logic is replaced. Input and the hero turn are
        // switched off and EndTT picks the follow-up. From step 5 on, the base handles it.
        if (this.tProcesss <= 4)
        {
            this.mRoundState = BattleProcess.RoundStates.HEROEND;
            this.userInputController.SetDisable();
            this.battleUIController.setHeroTurn(false);
            this.EndTT();
            return;
        }
        base.HeroEnd();
    }

    public override void FinishSkill()
    {
        // In wave 1 every monster whose CheckKilled is true drops one seed, is recorded once in
        // the killed list and is killed. Then EndUseSkill starts the camera sequence that leads to
        // FreeToPlay. Other waves use the base version.
        if (this.mCurrentWave == 1)
        {
            for (int i = 0; i < this.monstersList.Count; i++)
            {
                if (this.monstersList[i].CheckKilled())
                {
                    this.DropASeed(this.monstersList[i].transform.position, 1);
                    if (!this.mKilledMonsterList.Contains(this.monstersList[i]))
                    {
                        this.mKilledMonsterList.Add(this.monstersList[i]);
                    }
                    this.monstersList[i].Killed();
                }
            }
            base.StartCoroutine(this.EndUseSkill());
            return;
        }
        base.FinishSkill();
    }

    public override void GetFlick(ObscuredVector2 dir, ObscuredFloat speed, ObscuredFloat flickTime, ObscuredBool leftUp, bool holdFlick = false)
    {
        // At step 1 the move and flick hints hide as soon as the player flicks. At step 3 flicks
        // are swallowed, so only the super skill can act. All other steps, including the scripted
        // flick in PlayFlick at step 0, pass through to the base.
        switch ((int)this.tProcesss)
        {
            case 1:
                this.moveToAttackIndicator.SetActive(false);
                this.flickIndicator.SetActive(false);
                break;
            case 3:
                return;
        }
        base.GetFlick(dir, speed, flickTime, leftUp, holdFlick);
    }

    /// <summary>
    /// Moves the range hint to the given transform, hides it and shows the disappear effect there.
    /// The effect is switched off first, so it is re-enabled even if it was still active.
    /// </summary>
    private void PlayDisappear(Transform theRange)
    {
        this.rangeDisappearEffect.SetActive(false);
        this.attackRangeIndicator.position = theRange.position;
        this.rangeDisappearEffect.SetActive(true);
        this.attackRangeIndicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts the lesson for the current step: 0 auto demo, 1 guided attack, 2 jump to step 4 with
    /// full SP, 3 super-skill lesson. Any other value does nothing.
    /// </summary>
    private void SetUpTT()
    {
        switch ((int)this.tProcesss)
        {
            case 0:
                this.AutoHeroAttackOnce();
                return;
            case 1:
                this.LetHeroAttackOnce();
                return;
            case 2:
                this.ShowLivTeacherRoom();
                return;
            case 3:
                this.TeachSuperSkill();
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Only steps 0 and 1 have an end-of-turn action. Step 0 leads to the replay/OK dialog and step
    /// 1 to the hit check.
    /// </summary>
    private void EndTT()
    {
        switch ((int)this.tProcesss)
        {
            case 0:
                base.StartCoroutine(this.DelayResetAfterTutorial());
                break;
            case 1:
                this.CheckHeroAttackSuccess();
                break;
        }
    }

    public IEnumerator DelayResetAfterTutorial()
    {
        // The one-second pause lets the demo attack play out before positions and HP are reset.
        yield return new WaitForSeconds(1f);
        this.ResetAfterTutorial();
        yield break;
    }

    /// <summary>
    /// Undoes the demo attack. Combo and SP go to zero, the hero returns to its reset point with
    /// its range shown, and every monster is healed to full. Then the replay/OK dialog appears.
    /// </summary>
    public void ResetAfterTutorial()
    {
        this.turnCombo = 0;
        this.heroesList[0].mSuperSkillControl.ResetSP();
        this.videoFrame.gameObject.SetActive(false);
        this.firstbackPosition.z = (float)this.GetDepth(this.firstbackPosition);
        this.heroesList[0].transform.position = this.firstbackPosition;
        if (!this.heroesList[0].displayController.ranger.GetComponent<Renderer>().enabled)
        {
            this.heroesList[0].displayController.DisplayCanAttack();
        }
        for (int i = 0; i < this.monstersList.Count; i++)
        {
            this.monstersList[i].ApplyHealFullHp(false);
        }
        this.battleUIController.comboReset();
        this.turnCombo = 0;
        this.accumulateCombo = 0;
        List<string> list = new List<string>();
        list.Add(StringDefine.LIV_TUTOR_1_MSG_4);
        // The dialog is moved under the UI controller, given its camera and put at z -9 before it
        // is shown. OK calls pressedOK and replay calls ReplayAnimation.
        this.treeDialogue1.transform.GetComponent<Canvas>().worldCamera = UIController.getInstance().mCamera;
        this.treeDialogue1.transform.SetParent(UIController.getInstance().transform);
        this.treeDialogue1.transform.localPosition = new Vector3(0f, 0f, -9f);
        this.treeDialogue1.gameObject.SetActive(true);
        this.treeDialogue1.Show(list, StringDefine.LIV_TUTOR_1_REPLAY, StringDefine.LIV_TUTOR_1_OK, new TreeDialogCallback(this.pressedOK), new TreeDialogCallback(this.ReplayAnimation));
        BattleFieldCamera.getInstance().setCameraUserMove(false);
    }

    /// <summary>
    /// OK handler shared by both dialogs. It moves to step 1, hides both dialogs, resets the move
    /// count and re-enters HEROSTART, then Tutorial2_Classroom2B pans the camera and restarts the
    /// hero with input on.
    /// </summary>
    public void pressedOK()
    {
        this.tProcesss = 1;
        this.isFirstTime = false;
        this.treeDialogue1.Hide();
        this.treeDialogue1.gameObject.SetActive(false);
        this.treeDialogue2.Hide();
        this.treeDialogue2.gameObject.SetActive(false);
        this.mMoveCount = 0;
        this.mRoundState = BattleProcess.RoundStates.HEROSTART;
        this.UpdateRoundStates((int)this.mRoundState);
        this.Tutorial2_Classroom2B();
    }

    /// <summary>
    /// Replay handler shared by both dialogs. It returns to step 0 with isFirstTime set, fixes the
    /// camera at (6.5, 7) with no targets and runs the demo flick again.
    /// </summary>
    public void ReplayAnimation()
    {
        this.tProcesss = 0;
        this.mMoveCount = 0;
        this.isFirstTime = true;
        this.treeDialogue1.Hide();
        this.treeDialogue1.gameObject.SetActive(false);
        this.treeDialogue2.Hide();
        this.treeDialogue2.gameObject.SetActive(false);
        this.userInputController.SetEnable();
        BattleFieldCamera.getInstance().setCameraUserMove(false);
        BattleFieldCamera.getInstance().setCameraPos(new Vector3(6.5f, 7f, BattleFieldCamera.getInstance().transform.position.z));
        BattleFieldCamera.getInstance().removeAllTarget();
        base.StartCoroutine(this.PlayFlick());
    }

    /// <summary>
    /// Step 0 lesson. The hint circle is hidden and parented to the first monster, hero and monster
    /// 0 go back to their spawn positions, and input is disabled so the scripted flick cannot be
    /// disturbed.
    /// </summary>
    public void AutoHeroAttackOnce()
    {
        this.circleLol.SetActive(false);
        this.circleLol.transform.parent = this.monstersList[0].transform;
        this.circleLol.transform.position = this.monstersList[0].transform.position;
        this.firstbackPosition.z = (float)this.GetDepth(this.firstbackPosition);
        this.heroesList[0].transform.position = this.firstbackPosition;
        if (!this.heroesList[0].displayController.ranger.GetComponent<Renderer>().enabled)
        {
            this.heroesList[0].displayController.DisplayCanAttack();
        }
        this.heroesList[0].displayController.UpdatedRangeDisplayDepth();
        List<Vector3> list = this.mMonsterSpawnPosition[0];
        Vector3 vector = list[0];
        vector.z = (float)this.GetDepth(vector);
        this.mMonsterList[0].transform.position = vector;
        this.userInputController.SetDisable();
        base.StartCoroutine(this.PlayFlick());
    }

    /// <summary>
    /// Step 1 lesson. It pans from the current view to (8.5, 7) with the orthographic size one
    /// larger, applies the same hero and monster reset as AutoHeroAttackOnce, and enables input so
    /// the player flicks.
    /// </summary>
    public void LetHeroAttackOnce()
    {
        Transform transform = BattleFieldCamera.getInstance().GetComponent<Camera>().transform;
        List<BattleFieldCamera.CameraPanData> list = new List<BattleFieldCamera.CameraPanData>();
        BattleFieldCamera.CameraPanData item = new BattleFieldCamera.CameraPanData(new Vector2(transform.position.x, transform.position.y), 0f, BattleFieldCamera.getInstance().GetComponent<Camera>().orthographicSize);
        BattleFieldCamera.CameraPanData item2 = new BattleFieldCamera.CameraPanData(new Vector2(8.5f, 7f), 2.5f, BattleFieldCamera.getInstance().GetComponent<Camera>().orthographicSize + 1f);
        list.Add(item);
        list.Add(item2);
        BattleFieldCamera.getInstance().pan(list);
        this.circleLol.SetActive(false);
        this.circleLol.transform.parent = this.monstersList[0].transform;
        this.circleLol.transform.position = this.monstersList[0].transform.position;
        this.firstbackPosition.z = (float)this.GetDepth(this.firstbackPosition);
        this.heroesList[0].transform.position = this.firstbackPosition;
        if (!this.heroesList[0].displayController.ranger.GetComponent<Renderer>().enabled)
        {
            this.heroesList[0].displayController.DisplayCanAttack();
        }
        this.heroesList[0].displayController.UpdatedRangeDisplayDepth();
        List<Vector3> list2 = this.mMonsterSpawnPosition[0];
        Vector3 vector = list2[0];
        vector.z = (float)this.GetDepth(vector);
        this.mMonsterList[0].transform.position = vector;
        this.userInputController.SetEnable();
    }

    /// <summary>
    /// Turns a flick speed and duration into a screen distance in pixels (inches × Screen.dpi).
    /// With PlayFlick's arguments (12.222222, 0.3): 0.3/0.32 = 0.9375 and 12.222222/29 ≈ 0.4215,
    /// giving a product of about 0.395. That product is scaled by TimeSpeed.limitedFlickInch,
    /// raised to the 0.8 power and offset by 0.3 inch.
    /// </summary>
    private float RollBackFlickAmmountOnScreen(float targetSpeed, float flickTime)
    {
        float num = flickTime + 0.02f;
        num = flickTime / 0.32000002f;
        float num2 = targetSpeed / 29f;
        float num3 = num2 * num;
        float num4 = Mathf.Pow(num3 * Mathf.Pow(TimeSpeed.limitedFlickInch - 0.3f, 1.25f), 0.8f) + 0.3f;
        return num4 * Screen.dpi;
    }

    /// <summary>
    /// Scripted demo flick. The video frame shows, a finger sprite slides along a generated clip,
    /// and after the drag a real flick is sent through GetFlick, so the hero attacks exactly as a
    /// player flick would make it.
    /// </summary>
    public IEnumerator PlayFlick()
    {
        this.videoFrame.SetActive(true);
        Vector3 heroPos = this.heroesList[0].transform.position;
        yield return new WaitForSeconds(0.3f);
        this.flickFinger1.transform.position = new Vector3(heroPos.x, heroPos.y + 2.25f, -25f);
        float theScreenDistanceNeed = this.RollBackFlickAmmountOnScreen(12.222222f, 0.3f);
        // Converts the pixel distance to a world-space x offset by taking the difference of two
        // ScreenToWorldPoint results. Only the x of this offset is used.
        Vector3 flickOnScreen = this.mCamera.ScreenToWorldPoint(new Vector3(theScreenDistanceNeed, 0f, 0f)) - this.mCamera.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
        Animation actor = this.flickFinger1.GetComponent<Animation>();
        float thinkConstant = actor.transform.localScale.y;
        // The legacy clip moves the finger along x by the flick offset over 0.3 s, keeps y 2.25
        // above the hero, and runs z from 0 to -25.
        AnimationCurve xAniCurve = new AnimationCurve();
        xAniCurve.AddKey(0f, heroPos.x);
        xAniCurve.AddKey(0.3f, heroPos.x + flickOnScreen.x);
        AnimationCurve yAniCurve = new AnimationCurve();
        yAniCurve.AddKey(0f, heroPos.y + 2.25f);
        yAniCurve.AddKey(0.3f, heroPos.y + 2.25f);
        AnimationCurve zAniCurve = new AnimationCurve();
        zAniCurve.AddKey(0f, 0f);
       
        zAniCurve.AddKey(0.3f, -25f);
        AnimationClip clip = new AnimationClip();
        clip.legacy = true;
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xAniCurve);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yAniCurve);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zAniCurve);
        clip.name = "demo";
        actor.AddClip(clip, "demo");
        this.flickFinger1.gameObject.SetActive(true);
        this.flickTutorStart.SetActive(true);
        yield return new WaitForSeconds(0.66f);
        this.flickTutorDraging.SetActive(true);
        actor.Play("demo");
        this.flickTutorStart.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        // Heading runs from the point (24, heroY, 0) to the hero, and negating it aims the flick
        // toward that point. Example with the hero at x 8, z 0: heading (-16, 0, 0), distance 16,
        // flick direction (0.556, 0), speed 304, time 0.6.
        Vector3 heading = this.mHeroesList[0].transform.position - new Vector3(24f, this.mHeroesList[0].transform.position.y, 0f);
        float distance = heading.magnitude;
        Vector3 direction = heading / distance / 1.8f;
        this.GetFlick(new Vector2(direction.x * -1f, direction.y * -1f), distance * 19f, 0.6f, true, false);
        this.flickTutorEnd.SetActive(true);
        this.flickTutorDraging.SetActive(false);
        yield return new WaitForSeconds(1.8f);
        this.flickTutorEnd.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        yield break;
    }

    /// <summary>
    /// Success means turnCombo rose above zero during the hero's move. Otherwise the failure dialog
    /// is shown.
    /// </summary>
    public void CheckHeroAttackSuccess()
    {
        if (this.turnCombo > 0)
        {
            this.Tutorial2_Classroom3();
            return;
        }
        this.FailedAttack();
    }

    /// <summary>
    /// Resets SP, returns the monsters and the hero to their recorded positions, shows the range if
    /// it was hidden, then opens treeDialogue2 with the same replay and OK handlers as the first
    /// dialog.
    /// </summary>
    public void FailedAttack()
    {
        this.heroesList[0].mSuperSkillControl.ResetSP();
        if (this.monstersList.Count > 0)
        {
            this.firstMonsterbackPosition.z = (float)this.GetDepth(this.firstMonsterbackPosition);
            this.monstersList[0].transform.position = this.firstMonsterbackPosition;
            this.firstMonsterbackPosition2.z = (float)this.GetDepth(this.firstMonsterbackPosition2);
            this.monstersList[1].transform.position = this.firstMonsterbackPosition2;
        }
        this.firstbackPosition.z = (float)this.GetDepth(this.firstbackPosition);
        this.heroesList[0].transform.position = this.firstbackPosition;
        if (!this.heroesList[0].displayController.ranger.GetComponent<Renderer>().enabled)
        {
            this.heroesList[0].displayController.DisplayCanAttack();
        }
        List<string> list = new List<string>();
        list.Add(StringDefine.LIV_TUTOR_1_MSG_5);
        this.treeDialogue2.transform.GetComponent<Canvas>().worldCamera = UIController.getInstance().mCamera;
        this.treeDialogue2.transform.SetParent(UIController.getInstance().transform);
        this.treeDialogue2.transform.localPosition = new Vector3(0f, 0f, -9f);
        this.treeDialogue2.gameObject.SetActive(true);
        this.treeDialogue2.Show(list, StringDefine.LIV_TUTOR_1_REPLAY, StringDefine.LIV_TUTOR_1_OK, new TreeDialogCallback(this.pressedOK), new TreeDialogCallback(this.ReplayAnimation));
    }

    public void NextBeeIn()
    {
        this.ToEndWave();
    }

    /// <summary>
    /// Fills SP to 1000000 in both the skill control and the UI, then End02 jumps straight to step
    /// 4.
    /// </summary>
    public void ShowLivTeacherRoom()
    {
        this.heroesList[0].mSuperSkillControl.GainSP(1000000);
        this.battleUIController.setSp(this.heroesList[0], 1000000f);
        this.End02();
    }

    public void End02()
    {
        // Step 4 still keeps HeroEnd on the tutorial path, since only values above 4 fall back to
        // the base.
        this.tProcesss = 4;
        this.UpdateRoundStates(2);
    }

    /// <summary>
    /// Step 3 lesson. Full SP, a gray mask, and the use-skill hint placed 2.31 above the first hero
    /// icon at z 5. The Taped overrides below move the hints through use, confirm and cancel
    /// without calling the base versions.
    /// </summary>
    public void TeachSuperSkill()
    {
        this.heroesList[0].mSuperSkillControl.GainSP(1000000);
        this.battleUIController.setSp(this.heroesList[0], 1000000f);
        this.GrayMask.SetActive(true);
        Vector3 position = this.battleUIController.battleHeroIconList[0].transform.position;
        position.y += 2.31f;
        position.z = 5f;
        this.useSuperSkillIndicator.transform.position = position;
        this.useSuperSkillIndicator.SetActive(true);
    }

    public IEnumerator EndUseSkill()
    {
        // Yields once so LookAtHome starts outside the FinishSkill call.
        yield return new WaitForSeconds(0f);
        this.LookAtHome();
        yield break;
    }

    public void LookAtHome()
    {
        base.StartCoroutine(this.LookAtHomeControl());
    }

    /// <summary>
    /// After 1.5 s the camera pans to (6.56, 9.5) at size 5. Half a second later the broken house
    /// is shown with its sound, and one second after that LookAtLiv starts.
    /// </summary>
    public IEnumerator LookAtHomeControl()
    {
        yield return new WaitForSeconds(1.5f);
        Transform theCam = BattleFieldCamera.getInstance().GetComponent<Camera>().transform;
        List<BattleFieldCamera.CameraPanData> cameraPanData = new List<BattleFieldCamera.CameraPanData>();
        BattleFieldCamera.CameraPanData cameraPanData01 = new BattleFieldCamera.CameraPanData(new Vector2(theCam.position.x, theCam.position.y), 0f, BattleFieldCamera.getInstance().GetComponent<Camera>().orthographicSize);
        BattleFieldCamera.CameraPanData cameraPanData02 = new BattleFieldCamera.CameraPanData(new Vector2(6.56f, 9.5f), 2.5f, 5f);
        cameraPanData.Add(cameraPanData01);
        cameraPanData.Add(cameraPanData02);
        BattleFieldCamera.getInstance().pan(cameraPanData);
        yield return new WaitForSeconds(0.5f);
        this.brokenHouse.SetActive(true);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_end_house_destroy", 0f, false);
        yield return new WaitForSeconds(1f);
        this.LookAtLiv();
        yield break;
    }

    /// <summary>
    /// Pans from the current view to the first hero at size 8, then after 0.5 s hands over to
    /// FreeToPlay.
    /// </summary>
    public IEnumerator LookAtLivControl()
    {
        Transform theCam = BattleFieldCamera.getInstance().GetComponent<Camera>().transform;
        List<BattleFieldCamera.CameraPanData> cameraPanData = new List<BattleFieldCamera.CameraPanData>();
        BattleFieldCamera.CameraPanData cameraPanData01 = new BattleFieldCamera.CameraPanData(new Vector2(theCam.position.x, theCam.position.y), 0f, BattleFieldCamera.getInstance().GetComponent<Camera>().orthographicSize);
        BattleFieldCamera.CameraPanData cameraPanData02 = new BattleFieldCamera.CameraPanData(new Vector2(this.mHeroesList[0].transform.position.x, this.mHeroesList[0].transform.position.y), 1.5f, 8f);
        cameraPanData.Add(cameraPanData01);
        cameraPanData.Add(cameraPanData02);
        BattleFieldCamera.getInstance().pan(cameraPanData);
        yield return new WaitForSeconds(0.5f);
        this.FreeToPlay();
        yield break;
    }

    public void LookAtLiv()
    {
        base.StartCoroutine(this.LookAtLivControl());
    }

    public void FreeToPlay()
    {
        // Step 5 is the first value above 4, so from here HeroEnd uses the base logic and the
        // tutorial leaves the turn loop.
        this.tProcesss = 5;
        this.ToEndWave();
    }

    public void FinishAllTutor2()
    {
        this.EndGame(true);
    }

    /// <summary>
    /// Confirming the skill clears the gray mask and the confirm hint.
    /// </summary>
    public override void TapedConfirmSkill()
    {
        this.GrayMask.SetActive(false);
        this.confirmSuperSkillIndicator.SetActive(false);
    }

    /// <summary>
    /// The confirm hint is placed at the use hint's position offset by (8.2, 0.42), at z 5.
    /// </summary>
    public override void TapedUseSkill()
    {
        this.useSuperSkillIndicator.SetActive(false);
        Vector3 position = this.useSuperSkillIndicator.transform.position;
        position.x += 8.2f;
        position.y += 0.42f;
        position.z = 5f;
        this.confirmSuperSkillIndicator.transform.position = position;
        this.confirmSuperSkillIndicator.SetActive(true);
    }

    public override void TapedCancelSkill()
    {
        this.useSuperSkillIndicator.SetActive(true);
        this.confirmSuperSkillIndicator.SetActive(false);
    }

    /// <summary>
    /// Replaces the lose screen. After one second a dialog is shown, and its callback revives all
    /// heroes and puts the battle back in ROUNDLOOP.
    /// </summary>
    protected override IEnumerator ShowLose()
    {
        yield return new WaitForSeconds(1f);
        List<string> theTexts = new List<string>
        {
            StringDefine.LIV_TUTOR_4_MSG_1
        };
        UIController.getInstance().showTreeDialog(theTexts, new TreeDialogCallback(this.Tutorial4_Classroom3));
        yield break;
    }

    private void Tutorial4_Classroom3()
    {
        this.mBattleState = BattleProcess.BattleStates.ROUNDLOOP;
        this.ReviveAllHeroes();
    }

    /// <summary>
    /// Wins go to the base end. Losses never end the battle here; they go through ShowLose.
    /// </summary>
    protected override void EndGame(bool isWin)
    {
        if (isWin)
        {
            base.EndGame(isWin);
            return;
        }
        base.StartCoroutine(this.ShowLose());
    }

    /// <summary>
    /// Intro timeline: hero hint for 1.8 s, then the attack-range hint with its animation at the
    /// hero for 2.2 s, then the dim layer fades out. After that the tutorial panel opens, and its
    /// exit callback is Tutorial2_Classroom2.
    /// </summary>
    public IEnumerator Tutorial2_Classroom()
    {
        yield return new WaitForSeconds(1.2f);
        this.heroIndicator.gameObject.SetActive(true);
        this.heroIndicator.GetComponentInChildren<Animation>().Play("MoveDown");
        this.userInputController.SetDisable();
        BattleFieldCamera.getInstance().setCameraUserMove(false);
        yield return new WaitForSeconds(1.8f);
        this.heroIndicator.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.4f);
        this.attackRangeIndicator.gameObject.SetActive(true);
        this.attackRangeIndicator.GetComponentInChildren<Animation>().Play("MoveUp");
        this.attackRangeAnimeIndicator.transform.position = new Vector3(this.heroesList[0].transform.position.x, this.heroesList[0].transform.position.y, this.heroesList[0].transform.position.z - 0.1f);
        this.attackRangeAnimeIndicator.SetActive(true);
        yield return new WaitForSeconds(2.2f);
        this.attackRangeIndicator.gameObject.SetActive(false);
        this.attackRangeAnimeIndicator.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        float i = this.dimLayer.GetComponent<SpriteRenderer>().color.a;
        // Alpha drops by 0.5 each fixed step and is applied before the drop. From 1 it is set to
        // 1, then 0.5, and the loop stops once it reaches 0 without applying it. The layer is then
        // deactivated.
        while (i > 0f)
        {
            this.dimLayer.GetComponent<SpriteRenderer>().color = new Color(this.dimLayer.GetComponent<SpriteRenderer>().color.r, this.dimLayer.GetComponent<SpriteRenderer>().color.g, this.dimLayer.GetComponent<SpriteRenderer>().color.b, i);
            yield return new WaitForFixedUpdate();
            i -= 0.5f;
        }
        this.dimLayer.SetActive(false);
        // The tutorial JSON is picked by the server suffix. If it does not deserialize to a list,
        // no panel is created and Tutorial2_Classroom2 is not reached from here.
        string theText = DLC.Loader.GetJsonText("tutorial" + ServerConnection.GetInstance().GetSuffix());
        List<object> theData = Json.Deserialize(theText) as List<object>;
        if (theData != null)
        {
            GameObject tutorialFirstContent = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("TheFirstContent/TheFirst_MagicCircleCD", typeof(GameObject)));
            if (tutorialFirstContent != null)
            {
                this.closeInfo();
                TheFirstContent theTutorScript = tutorialFirstContent.GetComponent<TheFirstContent>();
                theTutorScript.transform.SetParent(this.battleUIController.transform);
                theTutorScript.transform.localPosition = new Vector3(0f, 0f, 0f);
                theTutorScript.Dialogue.GetComponent<Canvas>().worldCamera = this.battleUIController.mCamera;
                theTutorScript.SetTutorials(this.tutorialResources.resouces, new TheFirstContent.ExitCallback(this.Tutorial2_Classroom2), false);
                List<int> tList = new List<int>
                {
                    42
                };
                // For each wanted id in list order, the inner loop parses entries until the first
                // with that id and adds only that one.
                foreach (int tutId in tList)
                {
                    foreach (Dictionary<string, object> tutorData in theData)
                    {
                        TutorialData tutor = TutorialData.Parse(tutorData);
                        if (tutor.id == tutId)
                        {
                            theTutorScript.AddTutorial(tutor, false);
                            break;
                        }
                    }
                }
            }
        }

        yield break;
    }

    /// <summary>
    /// Exit of the intro panel. Input is enabled but camera dragging stays off, the view pans to
    /// (6.5, 7) with the size one larger, and SetUpTT starts the lesson for the current step.
    /// </summary>
    public void Tutorial2_Classroom2()
    {
        this.userInputController.SetEnable();
        BattleFieldCamera.getInstance().setCameraUserMove(false);
        Transform transform = BattleFieldCamera.getInstance().GetComponent<Camera>().transform;
        List<BattleFieldCamera.CameraPanData> list = new List<BattleFieldCamera.CameraPanData>();
        BattleFieldCamera.CameraPanData item = new BattleFieldCamera.CameraPanData(new Vector2(transform.position.x, transform.position.y), 0f, BattleFieldCamera.getInstance().GetComponent<Camera>().orthographicSize);
        BattleFieldCamera.CameraPanData item2 = new BattleFieldCamera.CameraPanData(new Vector2(6.5f, 7f), 2.5f, BattleFieldCamera.getInstance().GetComponent<Camera>().orthographicSize + 1f);
        list.Add(item);
        list.Add(item2);
        BattleFieldCamera.getInstance().pan(list);
        this.SetUpTT();
    }

    /// <summary>
    /// Pans to (8.5, 7) with the size one larger and restarts the hero through t2HeroStart.
    /// </summary>
    public void Tutorial2_Classroom2B()
    {
        Transform transform = BattleFieldCamera.getInstance().GetComponent<Camera>().transform;
        List<BattleFieldCamera.CameraPanData> list = new List<BattleFieldCamera.CameraPanData>();
        BattleFieldCamera.CameraPanData item = new BattleFieldCamera.CameraPanData(new Vector2(transform.position.x, transform.position.y), 0f, BattleFieldCamera.getInstance().GetComponent<Camera>().orthographicSize);
        BattleFieldCamera.CameraPanData item2 = new BattleFieldCamera.CameraPanData(new Vector2(8.5f, 7f), 2.5f, BattleFieldCamera.getInstance().GetComponent<Camera>().orthographicSize + 1f);
        list.Add(item);
        list.Add(item2);
        BattleFieldCamera.getInstance().pan(list);
        this.t2HeroStart();
    }

    /// <summary>
    /// Runs after a hit in the guided attack. It hides the hint circle, shows the disappear effect
    /// and sets step 2, which makes the next HeroStart open the panel in Tutorial2_Classroom6.
    /// </summary>
    public void Tutorial2_Classroom3()
    {
        this.circleLol.SetActive(false);
        this.rangeDisappearEffect.SetActive(true);
        this.tProcesss = 2;
        this.userInputController.SetDisable();
        this.Tutorial2_Classroom4();
    }

    public void Tutorial2_Classroom4()
    {
        BattleFieldCamera.getInstance().setCameraUserMove(false);
        this.userInputController.SetDisable();
        this.Tutorial2_Classroom5();
    }

    /// <summary>
    /// Input and camera dragging are turned back on and the round state is set to 6.
    /// </summary>
    public void Tutorial2_Classroom5()
    {
        this.userInputController.SetEnable();
        BattleFieldCamera.getInstance().setCameraUserMove(true);
        this.UpdateRoundStates(6);
    }

    /// <summary>
    /// Opens the second tutorial panel with the same loading steps as the intro. Its two entries
    /// are added in list order, and its exit callback Tutorial2_Classroom7 starts the super-skill
    /// lesson.
    /// </summary>
    public void Tutorial2_Classroom6()
    {
        BattleFieldCamera.getInstance().setCameraUserMove(false);
        this.userInputController.SetDisable();
        string theText = DLC.Loader.GetJsonText("tutorial" + ServerConnection.GetInstance().GetSuffix());
        List<object> theData = Json.Deserialize(theText) as List<object>;
        if (theData != null)
        {
            GameObject tutorialFirstContent = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("TheFirstContent/TheFirst_MagicCircleCD", typeof(GameObject)));
            if (tutorialFirstContent != null)
            {
                this.closeInfo();
                TheFirstContent theTutorScript = tutorialFirstContent.GetComponent<TheFirstContent>();
                theTutorScript.transform.SetParent(this.battleUIController.transform);
                theTutorScript.transform.localPosition = new Vector3(0f, 0f, 0f);
                theTutorScript.Dialogue.GetComponent<Canvas>().worldCamera = this.battleUIController.mCamera;
                theTutorScript.SetTutorials(this.tutorialResources.resouces, new TheFirstContent.ExitCallback(this.Tutorial2_Classroom7), false);
                List<int> tList = new List<int>
                {
                    79,
                    20
                };
                foreach (int tutId in tList)
                {
                    foreach (Dictionary<string, object> tutorData in theData)
                    {
                        TutorialData tutor = TutorialData.Parse(tutorData);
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
    /// Sets step 3, so SetUpTT runs TeachSuperSkill and GetFlick ignores flicks from now on.
    /// </summary>
    public void Tutorial2_Classroom7()
    {
        BattleFieldCamera.getInstance().setCameraUserMove(true);
        this.moveToAttackIndicator.SetActive(false);
        this.circleLol.SetActive(false);
        this.rangeDisappearEffect.SetActive(true);
        this.userInputController.SetEnable();
        this.tProcesss = 3;
        this.SetUpTT();
    }

    /// <summary>
    /// After 0.2 s every recorded spawn point of the current wave gets a monster. The root object
    /// is active but its MonsterObject child is hidden, and ghosts are treated the same way. Each
    /// one then plays its start effect 0.2 s apart.
    /// </summary>
    protected override IEnumerator MonsterSpawn()
    {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < this.mMonsterSpawnPosition[(int)this.wave].Count; i++)
        {
            Monster monster = this.SpawnSingleMonster(i, this.wave);
            monster.MonsterObject.gameObject.SetActive(false);
            monster.gameObject.SetActive(true);
            monster.enabled = true;
        }
        for (int i = 0; i < this.ghostList.Count; i++)
        {
            this.ghostList[i].MonsterObject.gameObject.SetActive(false);
            this.ghostList[i].gameObject.SetActive(true);
            this.ghostList[i].enabled = true;
        }
        // The wait length is the value returned by the camera's spawnMonster for the spawned list.
        yield return new WaitForSeconds(this.battleCamera.spawnMonster(this.monstersList));
        for (int i = 0; i < this.monstersList.Count; i++)
        {
            base.StartCoroutine(this.monstersList[i].StartEffect(false, 0f));
            yield return new WaitForSeconds(0.2f);
        }
        for (int i = 0; i < this.ghostList.Count; i++)
        {
            base.StartCoroutine(this.ghostList[i].StartEffect(false, 0f));
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.8f);
        // The enemy hint plays for 1.8 s, and half a second after it hides the battle state moves
        // on.
        this.enemyIndicator.gameObject.SetActive(true);
        this.enemyIndicator.GetComponentInChildren<Animation>().Play("MoveDown");
        yield return new WaitForSeconds(1.8f);
        this.enemyIndicator.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        this.UpdateBattleStates((int)(this.mBattleState + 1));
        yield break;
    }
}
