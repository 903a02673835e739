/*
 * Runs the battle screen's HUD. It sizes the canvas to the device aspect and builds hero icons
 * from the server hero list. It shows the combo, force bar, turn and wave banners, popups and
 * end-of-battle effects. Taps on icons are passed to the scene controller to fire skills, change
 * heroes or revive. A single flow value gates input: info, popup, skill and leader overlays set
 * it, and ordinary transitions are dropped until the overlay is closed with a forced change. The
 * expected order is Awake and Start hiding the UI, setup preparing the icons, then startGame or
 * beforeLoad revealing them. Server round trips register named callbacks with EventManager and
 * finish in those methods.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleUIController : UIController {
    /// <summary>
    /// UI states that decide which taps are accepted. INFO, POPUP, SKILL and LEADER are overlay
    /// states that setBattleUIFlow only leaves when a change is forced.
    /// </summary>
    public enum BattleUIFlow { WAITING = 0, NORMAL = 1, SKILL = 2, INFO = 3, POPUP = 4, LEADER = 5 }

    public BattleCutScene battleCutScene;
    public BattleCombo battleCombo;
    public BattleContinue battleContinue;
    public BattleForceBar battleForceBar;
    public List<BattleHeroIcon> battleHeroIconList;
    public BattleInfoController battleInfoController;
	public BattleLeaderSkill battleLeaderSkill;
    public BattleStageName battleStageName;
    public BattleTurn battleTurn;
    public BattleUseSkill battleUseSkill;
    public RectTransform stageInfoPopUpContainer_RT;

    public GameObject downButton;

    public BattleWave battleWave;
    /// <summary>
    /// Current in-game stage info popup, if open. Opening a revive or continue popup destroys it so
    /// the two never stack.
    /// </summary>
    UIStageInfo_InGame_PopUp stageInfoPopUp;
    public BattleItem battleItem;
    public BattleItemPopup battleItemPopup;
    public MinigameRewardPopup minigameRewardPopup;
    public BattleRedDanger battleRedDanger;
	/// <summary>
	/// Created lazily on the first showMonsterDes call.
	/// </summary>
	BattleMonsterDes battleMonsterDes;

	public GameObject turnEndObject;
    public GameObject yourTurnObject;
    public GameObject loseObject;
    public GameObject winObject;
    public GameObject huntCompleteObject;

    public Animation preloadingAnim;
    public Image dimImage;
    public GameObject flickTextObject;
    public GameObject bossObject;

    public GameObject topObject;
    public GameObject bottomObject;

    public Animation anim;

    public GameObject skillAlert;
    public Text skillAlertText;

	/// <summary>
	/// Created lazily from Resources by showHyperSpace.
	/// </summary>
	BattleHyperSpace battleHyperSpace;

    public GameObject comboEffectButton;
    public GameObject hyperEffectButton;

    public Transform hunterChatLayer;
    public Transform battleUIHunterProgressLayer;
    public Transform battleUIHunterMidJoinLoadingLayer;

    TempSceneController tempSceneController;
    SuperSkillsController superSkillsController;

    /// <summary>
    /// Copied from the game setting in Start. When false, the force bar is never shown or updated.
    /// </summary>
    bool showFlickBar = false;

    /// <summary>
    /// Backing field for the flow. Written only through setBattleUIFlow so that the overlay lock
    /// and the HEROSTART check are always applied.
    /// </summary>
    BattleUIFlow mBattleUIFlow;
    GameData gameData;

    /// <summary>
    /// Set to true at the end of setup. checkIconLowHp ignores calls until then.
    /// </summary>
    public bool setuped;
    /// <summary>
    /// Continue shop entry fetched by toContinue. continueConfirmCallback reads its first item's
    /// price and IDs.
    /// </summary>
    ShopData shopData;

    /// <summary>
    /// Team slot chosen when a revive popup opens. confirmReviveOne and reviveOneCallback read it
    /// after the server replies.
    /// </summary>
    int reviveOneTeamId;

    /// <summary>
    /// Raised when a screen shake starts and lowered when it finishes normally.
    /// </summary>
    int cameraShakeLevel;

    /// <summary>
    /// Assigned only inside canUseItem. The tutorial check in onClickHeroIcon reads whatever the
    /// last canUseItem call stored.
    /// </summary>
    World.WorldType worldType;

    public bool isHunter = false;

    public bool isMiniGame = false;


	/// <summary>
	/// When true, a loss goes straight to Continue(false) instead of offering the continue panel.
	/// setup resets it.
	/// </summary>
	private bool skipContinue = false;
  
    public BattleUIFlow battleUIFlow { get { return mBattleUIFlow; } }

    /// <summary>
    /// Casts the shared base-class instance with "as", so it returns null when the current
    /// UIController is not a BattleUIController.
    /// </summary>
    public static BattleUIController getInstance() {
        return mInstance as BattleUIController;
    }

    void Awake() {
        base.Awake();

        // Fits the canvas to the screen. For example, 1125x2436 gives a ratio of 0.46, below
        // 1/1.5, so width is fixed at 682 and height becomes 682*2436/1125 ≈ 1477. The camera then
        // moves back in z by 1477-1024 ≈ 453. A 768x1024 screen (ratio 0.75) instead keeps height
        // 1024 and gets width 768.
        float w = Screen.width;
        float h = Screen.height;
        float width, height;
        if (w / h < 1f / 1.5f) { //iphoneX
            width = 682.0f;
            height = width * h / w;

            // Moves the camera back by the extra height beyond 1024 so the taller canvas still
            // fits in view.
            mCamera.transform.localPosition = new Vector3(mCamera.transform.localPosition.x,
               mCamera.transform.localPosition.y, mCamera.transform.localPosition.z - height + 1024.0f);
        } else {
            height = 1024.0f;
            width = height * w / h;
        }

        RectTransform rt = this.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(width, height);

        currentScene = SceneID.BATTLE;

		setuped = false;
		// The item panel's parent stays hidden until startGame or beforeLoad activates it again.
		if (battleItem != null) {
			battleItem.transform.parent.gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
        Resources.UnloadUnusedAssets();

        // The scene controller and its super-skill controller are cached here. setBattleUIFlow
        // also fetches the scene controller lazily in case it is called before Start.
        tempSceneController = TempSceneController.GetInstance();
        superSkillsController = tempSceneController.mSuperSkillController;

        // ADD
         showFlickBar = GlobalData.GetInstance().gameSetting.flickDisplay != 0;
         
        // Top bar, bottom bar, force bar and item panel stay hidden until startGame or beforeLoad
        // turns them on.
        hideLoading();
        preloadingAnim.gameObject.SetActive(false);
        topObject.SetActive(false);
        bottomObject.SetActive(false);
        battleForceBar.gameObject.SetActive(false);
		if (battleItem != null) {
			battleItem.gameObject.SetActive(false);
		}
        
    }

    public UIBattle_Hud hud
    {
        get
        {
            // Builds the HUD on first access, choosing the prefab by the stage's world type:
            // HUNTING, GAME, or the normal HUD for every other type. If gameData is still null,
            // nothing is created and the next access tries again.
            if (__hud == null)
            {
                var gameData = TempSceneController.GetInstance().gameData;
                if (gameData != null)
                {
                    var stageData = UIStageData.Get(gameData.stageInfo.stageID);
                    if (stageData.worldData.worldType == World.WorldType.HUNTING)
                    {
                        __hud = UIBattleAsset.InstantiateAt<UIBattle_HudHunting>(hudContainerRT, UIBattleAsset.prefabList.hudHunting_Prefab);
                    }
                    else if(stageData.worldData.worldType == World.WorldType.GAME)
                    {
                        __hud = UIBattleAsset.InstantiateAt<UIBattle_HudMiniGame>(hudContainerRT, UIBattleAsset.prefabList.hudMiniGame_Prefab);
                    }
                    else
                    {
                        __hud = UIBattleAsset.InstantiateAt<UIBattle_HudNormal>(hudContainerRT, UIBattleAsset.prefabList.hudNormal_Prefab);
                    }
                    __hud.Setup(this, gameData);
                }
            }
            return __hud;
        }
    }
    private UIBattle_Hud __hud;
    public RectTransform hudContainerRT;

    private UIBattle_HudSystemStatusController systemMessageController
    {
        get
        {
            // Created and set up under systemMessageContainerRT the first time the property is
            // read.
            if (__systemMessageController == null)
            {
                __systemMessageController = UIBattleAsset.InstantiateAt<UIBattle_HudSystemStatusController>(systemMessageContainerRT, UIBattleAsset.prefabList.systemMessageController_Prefab);
                __systemMessageController.Setup(this, TempSceneController.GetInstance().gameData);
            }
            return __systemMessageController;
        }
    }
    private UIBattle_HudSystemStatusController __systemMessageController;
    public RectTransform systemMessageContainerRT;

    /// <summary>
    /// Needs at least one entry in battleHeroIconList, because missing slots are cloned from entry
    /// 0 under the same parent and with the same scale.
    /// </summary>
    public void setup(GameData gameData, bool isHunter = false) {
        this.isHunter = isHunter;
        this.gameData = gameData;

		skipContinue = false;

        List<BattleHeroServerData> heroServerList = null;
        // In hunter mode only the local player's stage heroes fill the icons, looked up by the
        // hunter controller's player index.
        if (isHunter) {
            HunterGameData hunterGameData = (gameData as HunterGameData);
            heroServerList = hunterGameData.users[(tempSceneController as TempSceneController_Hunter).myPlayerIndex].stageHero;
        } else {
            heroServerList = gameData.heroesList;
        }

        // Hunter mode uses 4 slots and other modes use 5. For example, with 3 server heroes in
        // normal mode, slots 3 and 4 get card -1 and Element.NO. A null entry or a cardID of 0 is
        // treated the same way.
        for (int i = 0; i < (isHunter ? 4 : 5); ++i) {
            if (battleHeroIconList.Count <= i) {
                BattleHeroIcon icon = Instantiate(battleHeroIconList[0]);
                icon.transform.SetParent(battleHeroIconList[0].transform.parent);
                icon.transform.localScale = battleHeroIconList[0].transform.localScale;
                battleHeroIconList.Add(icon);
            }

            if (i < heroServerList.Count && heroServerList[i] != null && heroServerList[i].cardID != 0) {
                battleHeroIconList[i].setup(i, (int)heroServerList[i].cardNo, heroServerList[i].element);
            } else {
                battleHeroIconList[i].setup(i, -1, Nature.Element.NO);
            }

            // Every icon starts hidden. iconStart or iconStartWithNoAnim shows them later.
            battleHeroIconList[i].gameObject.SetActive(false);
        }

        battleInfoController.setup(heroServerList);

        setuped = true;
    }

    /// <summary>
    /// Coroutine that reveals the HUD. The stage name coroutine runs on its own without being
    /// awaited. After 0.5s the force bar and item panel appear, the icons pop in one by one, and
    /// after a further 0.3s the flow becomes NORMAL. With 5 icons that is about 0.5 + 5*0.08 + 0.3
    /// = 1.2s.
    /// </summary>
    public IEnumerator startGame()
    {
        hidePreloading();

        topObject.SetActive(true);
        bottomObject.SetActive(true);

        anim.Play("BattleUIShow");

        StartCoroutine(this.battleStageName.show(gameData.stageInfo.chapterName, gameData.stageInfo.stageName));
        
       
        yield return new WaitForSeconds(0.5f);
        if (showFlickBar)
        {
            battleForceBar.gameObject.SetActive(true);
            battleForceBar.show(); // ADD
        }
        if(battleItem != null)
        {
            battleItem.gameObject.SetActive(true); // ADD
            // Minigame stages show the item object but skip its setup.
            if (isMiniGame == false)
            {
                battleItem.setup();
            }
            battleItem.transform.parent.gameObject.SetActive(true);
            battleItem.transform.parent.GetComponent<Animation>().Play("showForceBarAnim");
            battleForceBar.GetComponent<Animation>().Play("BattleForceBarShow");
        }


        yield return StartCoroutine(iconStart());

        yield return new WaitForSeconds(0.3f);

        if (isHunter)
        {
            BattleUIController_Hunter.instance.showTimerChatButton();
        }

        // Not forced, so it becomes WAITING unless the round is in HEROSTART, and it is ignored if
        // an overlay opened meanwhile.
        setBattleUIFlow(BattleUIFlow.NORMAL);
    }

    public void showForceBar(bool show) { // ADD
        // The caller's request is overridden when the flick bar is disabled in settings.
        show = show && showFlickBar;
        battleForceBar.gameObject.SetActive(show);
        if (show) {
            battleForceBar.show();
        }
    }

    /// <summary>
    /// Reveals the same HUD as startGame at once, with no delays and no staggered icons. Unlike
    /// startGame, the force-bar show animation plays even when battleItem is null.
    /// </summary>
    public void beforeLoad(bool ignore = false) {
        if (ignore)
            return;
        topObject.SetActive(true);
        bottomObject.SetActive(true);

        anim.Play("BattleUIShow");

        if (showFlickBar) {
            battleForceBar.gameObject.SetActive(true);
            battleForceBar.show(); // ADD
        }
        if (battleItem != null) {
            battleItem.gameObject.SetActive(true); // ADD
            if (isMiniGame == false)
            {
                battleItem.setup();
            }
            battleItem.transform.parent.gameObject.SetActive(true);
        }
        battleForceBar.gameObject.GetComponent<Animation>().Play("BattleForceBarShow");
        iconStartWithNoAnim();
    }

    public void load(int combo) { // ADD
        // Rebuilds the combo display from zero up to the given count. A count of 0 returns early
        // inside addHitToCombo and leaves battleCombo untouched.
        addHitToCombo(0, combo);
    }

    public BattleUIFlow getCurrentFlow() {
        return this.battleUIFlow;
    }

    public void setForceBar(bool isFlick, float value) {
        // Turning the flick text off and on again restarts whatever it runs on enable. The text is
        // shown even when the force bar itself is disabled.
        if (isFlick) {
            flickTextObject.gameObject.SetActive(false);
            flickTextObject.gameObject.SetActive(true);
        }
		if (!showFlickBar)
			return;
        battleForceBar.play(isFlick, value);
    }

    public void resetForceBar() {
        if (!showFlickBar)
            return;
        battleForceBar.reset(true);
    }

    public void onClickMenu() {
        // The menu only opens from NORMAL or WAITING. Its close callback forces NORMAL and sets
        // the camera's disableOnce flag.
        if (battleUIFlow == BattleUIFlow.NORMAL || battleUIFlow == BattleUIFlow.WAITING) {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_setting_button");
            stageInfoPopUp = MainUIConfig.GetInstance().GetStageInfoInGamePopup();
            stageInfoPopUp.SetParent(stageInfoPopUpContainer_RT);
            stageInfoPopUp.Show(() => {
                setBattleUIFlow(BattleUIFlow.NORMAL, true);
                BattleFieldCamera.getInstance().disableOnce = true;
            });
            // Set after Show so the popup is parented and visible before taps are locked to POPUP.
            setBattleUIFlow(BattleUIFlow.POPUP);
        }
    }

	
	public void onClickTutorButton() {
		tempSceneController.ShowTutorialPopup ();
	}

	public void onClickPracticeExit() {
		LevelSerializer.RemoveBattleData ();
		LevelSerializer.RemoveStageData ();
		goMainScene ();
	}

	public void onClickMenuGiveUp() {
		giveUp();
	}

    public void onClickComboEffectOn() {
        Slider comboEffectOn = comboEffectButton.GetComponent<Slider>();
        // Slider value 0 turns the combo effect on and 1 turns it off. Any other value leaves it
        // unchanged.
        if (comboEffectOn.value == 0f) {
            AttackEffectController.getInstance().setEnableComboEffect(true);
        } else if (comboEffectOn.value == 1f) {
            AttackEffectController.getInstance().setEnableComboEffect(false);
        }
    }

    public void onClickHyperEffectOn() {
        Slider hyperEffectOn = hyperEffectButton.GetComponent<Slider>();
        // Same mapping as the combo slider: 0 turns the hyper effect on and 1 turns it off.
        if (hyperEffectOn.value == 0f) {
            AttackEffectController.getInstance().setEnableHyperEffect(true);
        } else if (hyperEffectOn.value == 1f) {
            AttackEffectController.getInstance().setEnableHyperEffect(false);
        }
    }

    public void setMonsterTurn(bool active) {
        // The down button is shown only while the turn banner is active.
        downButton.SetActive(active);
        battleTurn.setMonsterTurn(active);
    }

    public void setHeroTurn(bool active) {
        downButton.SetActive(active);
        battleTurn.setHeroTurn(active);
    }
  
    public void onDownScreen(HoldButton button) {
        battleTurn.showBigTurn();
    }

    // ===== Hero Icon ======
    public void setSp(Heros hero, float value) {
        // Converts the raw value into a fraction of max SP. For example, 50 with maxSP 200 gives
        // 0.25. In hunter mode, heroes that are not the local player's leave the icons untouched,
        // because icons are indexed by teamID only for one's own team.
        if (isHunter) {
            if (tempSceneController.isMyHero(hero)) {
                battleHeroIconList[hero.teamID].setSp(value / (float)hero.mSuperSkillControl.maxSP);
            }
        } else {
            battleHeroIconList[hero.teamID].setSp(value / (float)hero.mSuperSkillControl.maxSP);
        }
    }

    public void updateSp(Heros hero) {
        // In hunter mode the hunter controller receives every hero's SP, while the icon only
        // follows the local player's heroes. Minigames skip the icon update entirely.
        if (isHunter) {
            if (tempSceneController.isMyHero(hero)) {
                battleHeroIconList[hero.teamID].setSp((float)hero.mSuperSkillControl.currentSP / (float)hero.mSuperSkillControl.maxSP);
            }
            (tempSceneController as TempSceneController_Hunter).UpdateSP(hero);

        } else  if (isMiniGame == false) {
            battleHeroIconList[hero.teamID].setSp((float)hero.mSuperSkillControl.currentSP / (float)hero.mSuperSkillControl.maxSP);
        }
    }

    public void setIconDie(Heros hero) {
        if (isHunter) {
            if (tempSceneController.isMyHero(hero)) {
                battleHeroIconList[hero.teamID].setDie(hero);
            }
        } else {
            battleHeroIconList[hero.teamID].setDie(hero);
        }
    }

    public void setIconCurrent(Heros hero) {
        if (isHunter) {
            if (tempSceneController.isMyHero(hero)) {
                battleHeroIconList[hero.teamID].setCurrent(hero);
            }
        } else {
            battleHeroIconList[hero.teamID].setCurrent(hero);
        }
    }

    public void setEmptyIconNormal(int i) {
        // Skips indexes beyond the icon list, so slots that setup never created are ignored.
        if (i < this.battleHeroIconList.Count) {
            battleHeroIconList[i].setNormal(null);
        }
    }

    public void setIconNormal(Heros hero) {
        if (isHunter) {
            if (tempSceneController.isMyHero(hero)) {
                battleHeroIconList[hero.teamID].setNormal(hero);
            }
        } else {
            battleHeroIconList[hero.teamID].setNormal(hero);
        }
    }

    public void setIconMoved(Heros hero) { // ADD
        // Summons have no icon slot, so they are skipped here and in the frozen, stun and
        // skip-skill setters.
        if (hero.battleObjectType == BattleObject.BattleObjectType.SUMMON) {
            return;
        }

        if (isHunter) {
            if (tempSceneController.isMyHero(hero)) {
                battleHeroIconList[hero.teamID].setMoved(hero);
            }
        } else {
            battleHeroIconList[hero.teamID].setMoved(hero);
        }
    }

    public void setIconFrozen(Heros hero, bool enable) {
        if (hero.battleObjectType == BattleObject.BattleObjectType.SUMMON) {
            return;
        }

        if (isHunter) {
            if (tempSceneController.isMyHero(hero)) {
                battleHeroIconList[hero.teamID].setFrozen(enable);
            }
        } else {
            battleHeroIconList[hero.teamID].setFrozen(enable);
        }
    }

    public void setIconStun(Heros hero, bool enable) {
        if (hero.battleObjectType == BattleObject.BattleObjectType.SUMMON) {
            return;
        }

        if (isHunter) {
            if (tempSceneController.isMyHero(hero)) {
                battleHeroIconList[hero.teamID].setStun(enable);
            }
        } else {
            battleHeroIconList[hero.teamID].setStun(enable);
        }
    }

    public void setIconSkipSkill(Heros hero, bool enable) { // ADD
        if (hero.battleObjectType == BattleObject.BattleObjectType.SUMMON) {
            return;
        }

        if (isHunter) {
            if (tempSceneController.isMyHero(hero)) {
                battleHeroIconList[hero.teamID].setSkipSkill(enable);
            }
        } else {
            battleHeroIconList[hero.teamID].setSkipSkill(enable);
        }
    }

    public void checkIconLowHp(Heros hero) {
        if (!setuped)
            return;

        if (isHunter)
        {
            // Hunter mode uses the team ID of the local player's current hero rather than
            // hero.teamID to choose the icon.
            if (tempSceneController.isMyHero(hero)) {
                battleHeroIconList[tempSceneController.getMyCurrentHeroTeamId()].checkLowHp(hero);
            }
        } else {
            battleHeroIconList[hero.teamID].checkLowHp(hero);
        }
    }

    public Vector3 getSpBarPosition(Heros hero) {
        // Returns the zero vector for heroes that are not the local player's in hunter mode,
        // because they have no icon here.
        if (isHunter) {
            if (tempSceneController.isMyHero(hero)) {
                return battleHeroIconList[hero.teamID].spBar.position;
            }
            return new Vector3(0, 0, 0);
        } else {
            return battleHeroIconList[hero.teamID].spBar.position;
        }
    }
    // ==================

    public IEnumerator showCutScene(SkillServerData skillData, int cardNo, Nature.Element element) {
        // Waits a fixed 1 second after starting the cutscene, whatever its real length.
        battleCutScene.play(skillData, cardNo, element);

        yield return new WaitForSeconds(1f);
    }

    public void hidePreloading() {
    }

    IEnumerator _hidePreloading() {     
        yield return new WaitForSeconds(preloadingAnim.GetClip("preloadingAnim").length);
        preloadingAnim.gameObject.SetActive(false);
        
    }

    public void iconStartWithNoAnim() {
        // Shows every icon at once in the CURRENT status without the pop-in animation.
        for (int i = 0; i < battleHeroIconList.Count; ++i) {
            battleHeroIconList[i].setBattleHeroIconStatus(BattleHeroIcon.BattleHeroIconStatus.CURRENT);
            battleHeroIconList[i].gameObject.SetActive(true);
            battleHeroIconList[i].showWithNoAnim();
        }
    }

    /// <summary>
    /// Pops icons in one at a time, 0.08s apart, with one shared sound at the start. Each icon's
    /// own show runs as a separate coroutine that is not awaited.
    /// </summary>
    public IEnumerator iconStart() {
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/character_new_icon_flash");
        for (int i = 0; i < battleHeroIconList.Count; ++i) {
            iconStart(i, false);
            yield return new WaitForSeconds(0.08f);
        }
    }

    /// <summary>
    /// Activates a single icon and starts its show coroutine. The flag decides whether that icon
    /// plays its own sound.
    /// </summary>
    public void iconStart(int teamId, bool withSingelSoundEffect) {
        battleHeroIconList[teamId].gameObject.SetActive(true);
        StartCoroutine(battleHeroIconList[teamId].show(withSingelSoundEffect));
    }

	public void iconStart_TUTORIAL(Heros hero) {
		battleHeroIconList[hero.teamID].setup_TUTORIAL(hero);
		battleHeroIconList[hero.teamID].gameObject.SetActive(true);
		StartCoroutine(battleHeroIconList[hero.teamID].show(true));
	}

	public GameObject tutor_block_canvas;

	public GameObject tutorTipsTap_Icon;

	public GameObject tutorTipsTap_ConfirmSkill;

	/// <summary>
	/// Turning the block on shows the tap-icon tip. Turning it off hides the confirm-skill tip.
	/// TapedUseSkill hides the tap-icon tip itself.
	/// </summary>
	public void TutorBlockCanvasSetActive(bool act) {
		tutor_block_canvas.SetActive (act);
		if (act)
			tutorTipsTap_Icon.SetActive (act);
		else 
			tutorTipsTap_ConfirmSkill.SetActive (act);
	}

	/// <summary>
	/// Gives hero 0 a huge amount of SP so the tutorial skill is ready. It then places the tap tip
	/// 2.31 world units above the first icon at z 5 and blocks other input.
	/// </summary>
	public void TeachSuperSkill() {
		if (tutorTipsTap_Icon == null)
			return;
		tempSceneController.heroesList [0].mSuperSkillControl.GainSP (1000000);
		setSp (tempSceneController.heroesList [0], 1000000);
		Vector3 iconPos = battleHeroIconList [0].transform.position;
		iconPos.y += 2.31f;
		iconPos.z = 5f;
		tutorTipsTap_Icon.transform.position = iconPos;
		TutorBlockCanvasSetActive (true);
	}

	/// <summary>
	/// Blocks the skill panel's cancel button and moves the confirm tip 1.2 units above the OK
	/// button at z 5, so the tutorial can only go forward.
	/// </summary>
	public void TapedUseSkill() {
		if (tutorTipsTap_Icon == null)
			return;
		if (tutorTipsTap_Icon.activeSelf)
			tutorTipsTap_Icon.SetActive (false);

		print ("tempSceneController.heroesList[0].mSuperSkillControl sp" + tempSceneController.heroesList[0].mSuperSkillControl.currentSP);
		battleUseSkill.blockCancelButton = true;
		Vector3 confirmPos = battleUseSkill.okButton.position;
		confirmPos.y += 1.2f;
		confirmPos.z = 5f;
		tutorTipsTap_ConfirmSkill.transform.position = confirmPos;
		tutorTipsTap_ConfirmSkill.SetActive (true);
	}

	public IEnumerator showBossWave() {
        // Switching the boss banner off and on restarts its animation. The banner stays up for 1
        // second while the stage BGM is restarted.
        battleRedDanger.show(3);
        bossObject.gameObject.SetActive(false);
        bossObject.gameObject.SetActive(true);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_boss_icon_pop_up");
        AudioController.PlayBGM(gameData.stageInfo, true);
        yield return new WaitForSeconds(1f);
        bossObject.gameObject.SetActive(false);
    }

    public IEnumerator showNextWave(int currentWave, int totalWave) {
        battleWave.show(currentWave, totalWave);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_wave_icon");
        yield return new WaitForSeconds(1f);
    }

    // ===== Combo =====
    public void setHit(int currentHit) {
        battleCombo.setHitText(currentHit);
    }

    public void reduceCombo(int toCombo) {
        battleCombo.reduceCombo(toCombo);
    }

    public void setCombo(int toCombo) {
        battleCombo.setComboText(toCombo);
    }

    /// <summary>
    /// Plays the full-team bonus and then the passive bonus, waiting for each. A bonus of 0 or less
    /// is skipped.
    /// </summary>
    public IEnumerator addHitBonus(int fullTeamToHit, int passiveToHit) {
        if (fullTeamToHit > 0) {
            yield return StartCoroutine(battleCombo.addFullTeamBonus(fullTeamToHit));
        }

        if (passiveToHit > 0) {
            yield return StartCoroutine(battleCombo.addPassiveBonus(passiveToHit));
        }
    }

    public float addHitToCombo(int fromCombo, int toCombo) {
        // A target of 0 returns 0 without asking battleCombo.
        if (toCombo == 0) {
            return 0f;
        }

        return battleCombo.addHitToCombo(fromCombo, toCombo);
    }

    public void comboReset() {
        battleCombo.comboReset();
    }
    // =================

    public void showTurnEnd() {
        // Switching off then on replays the banner even if it is still active from the last turn.
        turnEndObject.gameObject.SetActive(false);
        turnEndObject.gameObject.SetActive(true);

        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/turn_end_icon_in");
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/turn_end_icon_out", 1f);
    }

    public void showYourTurn() {
        // The your-turn banner is optional. Without the object, nothing shows and no sound plays.
        if(yourTurnObject!= null)
        {
            yourTurnObject.gameObject.SetActive(false);
            yourTurnObject.gameObject.SetActive(true);

            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/turn_end_icon_in");
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/turn_end_icon_out", 1f);
        }
    }

    public void showWinEffect() {
        // Closes an open info or leader overlay first through its own hide method, which forces
        // the flow back.
        if (battleUIFlow == BattleUIFlow.INFO) {
            hideInfo();
        } else if (battleUIFlow == BattleUIFlow.LEADER) {
            this.hideLeaderSkill();
        }

        winObject.gameObject.SetActive(false);
        winObject.gameObject.SetActive(true);

        AudioController.StopBGM();
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_win_screen");
        AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Win Music", false, 0.5f);
    }

    public void showLoseEffect() {
        Debug.Log("showLoseEffectshowLoseEffectshowLoseEffectshowLoseEffectshowLoseEffect");
        if (battleUIFlow == BattleUIFlow.INFO) {
            hideInfo();
        } else if (battleUIFlow == BattleUIFlow.LEADER) {
            this.hideLeaderSkill();
        }

        // Besides the banner and music, a loss saves the scene controller's battle state through
        // LevelSerializer.
        loseObject.gameObject.SetActive(false);
        loseObject.gameObject.SetActive(true);

        AudioController.StopBGM();
        AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Loose Music", false, 0.0f);
        LevelSerializer.SaveBattleData(tempSceneController.save());
    }

    public void hideLoseEffect() {
        loseObject.gameObject.SetActive(false);
    }
    public void showHuntCompleteObject() {
        huntCompleteObject.SetActive(false);
        huntCompleteObject.SetActive(true);
    }
    public void hideHuntCompleteObject() {
        huntCompleteObject.SetActive(false);
    }

    public void hideInfo() {
        // Needs a forced change because INFO blocks unforced flow changes. disableOnce is set so
        // the tap that closed the panel does not also reach the battlefield.
        if (battleUIFlow == BattleUIFlow.INFO) {
            setBattleUIFlow(BattleUIFlow.NORMAL, true);
            battleInfoController.hide();
            BattleFieldCamera.getInstance().disableOnce = true;
        }
    }

    public void showInfo(int teamId) {
        // From NORMAL or WAITING this opens the panel. While it is already open, a second call
        // switches it to another hero with the extra flag set.
        if (battleUIFlow == BattleUIFlow.NORMAL || battleUIFlow == BattleUIFlow.WAITING) {
            setBattleUIFlow(BattleUIFlow.INFO);
            battleInfoController.show(tempSceneController.getMyHeroList()[teamId]);
        } else if (battleUIFlow == BattleUIFlow.INFO) {
            battleInfoController.show(tempSceneController.getMyHeroList()[teamId], true);
        }
    }

    public void useSkill(int teamId, int myPlayerIndex, SuperSkills superSkill) {
        // Only in NORMAL. The alert text follows a priority: canMove first, then team targets,
        // then monster targets. A skill that both moves and targets the team shows
        // SKILL_ALERT_TEXT1.
        if (battleUIFlow == BattleUIFlow.NORMAL) {
            tempSceneController.UseSkill(myPlayerIndex, superSkill);

            anim.Play("BattleUseSkillIconHide");
            if (isHunter) {
                // The panel reads the skill data from the server hero list. In hunter mode that is
                // the player's stageHero entry, otherwise gameData.heroesList.
                battleUseSkill.show((gameData as HunterGameData).users[myPlayerIndex].stageHero[teamId].superskill);
            } else {
                battleUseSkill.show(tempSceneController.gameData.heroesList[teamId].superskill);
            }
            setBattleUIFlow(BattleUIFlow.SKILL);

            if (superSkill.canMove) {
                skillAlert.SetActive(true);
                skillAlertText.text = StringDefine.GetString("SKILL_ALERT_TEXT1");
            } else if (superSkill.isTargetTeam) {
                skillAlert.SetActive(true);
                skillAlertText.text = StringDefine.GetString("SKILL_ALERT_TEXT2");
            } else if (superSkill.isTargetMonster ||superSkill.isTargetMonster2) {
                skillAlert.SetActive(true);
                skillAlertText.text = StringDefine.GetString("SKILL_ALERT_TEXT3");
            } else {
                skillAlert.SetActive(false);
            }
        }
    }

    public void hideSkill(bool isConfirmUseSkill = false) {
        if (battleUIFlow == BattleUIFlow.SKILL) {
            battleUseSkill.hide();
            anim.Play("BattleUseSkillIconShow");

            if (isConfirmUseSkill) {
                setBattleUIFlow(BattleUIFlow.WAITING);
            } else {
                // Cancelling tells the super-skill controller before the flow is forced back to
                // NORMAL.
                superSkillsController.CancelUseSkill();
                setBattleUIFlow(BattleUIFlow.NORMAL, true);
            }
        }
    }

    public void useSkillConfirm() {
        SuperSkills superSkills = tempSceneController.heroesList[tempSceneController.getMyPlayerIndex()].mSuperSkillControl;
        // By operator precedence this reads canFire == false || (isTargetMonster && no object in
        // range). A monster-target skill with no enemy in range is therefore ignored.
        if (superSkills.canFire == false || superSkills.isTargetMonster && superSkills.GetObjectInRange().Count == 0) {
            return;
        }

        // The panel is closed only when the controller accepts the confirmation.
        if (superSkillsController.ConfirmUseSkill()) {
            hideSkill(true);
        }
    }

    public void finishUseSkill(Heros hero) {
        // Forced, because the flow may still be SKILL or WAITING when the skill ends. The hero's
        // SP bar is reset to zero.
        setBattleUIFlow(BattleUIFlow.NORMAL, true);
        setSp(hero, 0);
    }

    public void loseGame() {
        endGame(false);
    }

    public void giveUp() { // ADD
        // Marks the battle as lost before anything else reads the state.
        tempSceneController.mBattleState = BattleProcess.BattleStates.LOSTGAME;

        if (isHunter) {
            TempSceneController_Hunter.hunterInstance.endBattle(false, true);
        } else {
            LevelSerializer.RemoveBattleData();
            LevelSerializer.RemoveStageData();

			// In practice mode the saved data is cleared and the player returns to the main screen
			// without any server submission.
			if (tempSceneController.gameObject.GetComponent<PracticeModeSceneController>() != null)
			{
				goMainScene();
				return ;
			}

            endGame(true);
        }
    }

	bool isGiveUp = false;

    void endGame(bool isGiveup = false) {
		// Remembered so endGameCallback knows whether to clear saved data after the server accepts
		// the result.
		isGiveUp = isGiveup;
        // World ID 13 skips the server submission and runs the complete banner, then leaves the
        // battle.
        if (tempSceneController.gameData.stageInfo.worldID == 13) {
            StartCoroutine(huntCompele());
        } else {
            // EventManager calls back by method name, so renaming endGameCallback breaks this
            // link.
            EventManager.GetInstance().addEventListener(ServerEvent.END_GAME, gameObject, "endGameCallback");
            TempSceneController.GetInstance().submitToServer(false, isGiveup);
            ServerConnection.GetInstance().SubmitMatchResult(GlobalData.GetInstance().matchResultServerData);
        }
    }

    /// <summary>
    /// Shows the complete banner for 2 seconds, then the scene controller's loseHunterMode, then a
    /// return to the main screen.
    /// </summary>
    IEnumerator huntCompele() {
        showHuntCompleteObject();
        yield return new WaitForSeconds(2f);
        tempSceneController.loseHunterMode();
        winAndOut();
    }
    
    public void endGameCallback(ServerEvent e) {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS) {
            // Saved battle and stage data are removed only after a successful give-up submission.
            if (isGiveUp) {
                LevelSerializer.RemoveBattleData();
                LevelSerializer.RemoveStageData();
            }
            goMainScene();
        } else {
            showErrorPopup(e.error, null);
        }
    }

    void goMainScene() {
        // Clears match result data and battle statistics before the faded async load of the main
        // screen.
        GlobalData.GetInstance().matchResultServerData = null;
        GlobalData.GetInstance().finishedMatch = true;
        AudioController.StopBGM();
        StatisticController.GetInstance().ClearBattleStat();
        AutoFade.LoadLevelAsync(ScreenId.MAIN_SCREEN, 0f, 0f, Color.black);
    }

    public void onShowTutorial() {
        setBattleUIFlow(BattleUIFlow.POPUP);
    }

    public void onHideTutorial() {
        setBattleUIFlow(BattleUIFlow.NORMAL, true);
    }

    public void beforeHeroMove() {
        // Not forced, so it is ignored while an overlay is open.
        setBattleUIFlow(BattleUIFlow.WAITING);
    }

    public void onHeroStartSelfRound() {
        // Becomes NORMAL only when the round state is HEROSTART, otherwise WAITING.
        setBattleUIFlow(BattleUIFlow.NORMAL);
    }

    public void onClickHeroIcon(BattleHeroIcon icon, HoldButton button) {
        // Holds longer than 0.5s belong to onHoldHeroIcon. Taps are also ignored outside NORMAL
        // and in minigames.
        if (button.holdTime > 0.5f || battleUIFlow != BattleUIFlow.NORMAL || isMiniGame) {
            return;
        }

        RaycastHit hit;
        var camera = mCamera;
        // Raycasts from the UI camera at touch 0 and uses the icon actually hit in place of the
        // one passed in.
        var mRay = camera.ScreenPointToRay(Common.GetTouchPosition(0));
        if (Physics.Raycast(mRay, out hit)) {
            if (button.buttonId == 0) {
                HoldButton hb = hit.transform.GetComponent<HoldButton>();
                if (hb != null) {
                    icon = hb.obj.GetComponent<BattleHeroIcon>();
                    if (icon) {
                        int teamId = tempSceneController.getMyCurrentHeroTeamId();
                        // Tapping the current hero's icon tries the super skill. In hunter mode
                        // this needs the player's own round with at least 5 seconds left.
                        if (icon.teamId == teamId) {
                            int myPlayerIndex = tempSceneController.getMyPlayerIndex();
                            SuperSkills superSkills = tempSceneController.heroesList[myPlayerIndex].mSuperSkillControl;
                            if (superSkillsController.CanUseSkill(myPlayerIndex, superSkills)) {
                                if (isHunter && (!TempSceneController_Hunter.hunterInstance.isSelfRound || TempSceneController_Hunter.hunterInstance.timeLeft < 5.0f)) {
                                    return;
                                }
                                useSkill(teamId, myPlayerIndex, superSkills);
                            }
                        } else {
                            List<Heros> heroList = tempSceneController.getMyHeroList();

                            // A dead hero uses the video revive when a video is available, before
                            // tickets are checked. Ticket revive also needs canUseItem to pass. A
                            // dead hero with neither falls through to ChangeHero like a living
                            // one.
                            bool rebirthViedo = ServerConnection.GetInstance().HasVideo(JalnorexConfig.VideoType.REBIRTH);

                            // 튜토리얼 월드에서 시체 변경 방지
                            if (worldType == World.WorldType.TUTORIAL && heroList[icon.teamId].isDie()) {
                                return;
                            } else if (heroList[icon.teamId].isDie() && rebirthViedo == true) {
                                reviveOneTeamId = icon.teamId;
                                showReviveOnePopup_viedo();
                            } else if (heroList[icon.teamId].isDie() && GlobalData.GetInstance().playerProfile.rebirthTicket > 0) {
                                if (tempSceneController.canUseItem()) {
                                    if (isHunter && (!TempSceneController_Hunter.hunterInstance.isSelfRound || TempSceneController_Hunter.hunterInstance.timeLeft < 5.0f)) {
                                        return;
                                    }
                                    reviveOneTeamId = icon.teamId;
                                    showReviveOnePopup();
                                }
                            } else {
                                tempSceneController.ChangeHero((int)icon.teamId);
                            }
                        }
                    }
                }
            }
        }
    }

    public void onHoldHeroIcon(BattleHeroIcon icon, HoldButton button) {
        RaycastHit hit;
        var camera = mCamera;
        var mRay = camera.ScreenPointToRay(Common.GetTouchPosition(0));
        // A hit icon replaces the passed one. If the ray misses any HoldButton, the passed icon is
        // used.
        if (Physics.Raycast(mRay, out hit)) {
            if (button.buttonId == 0) {
                HoldButton hb = hit.transform.GetComponent<HoldButton>();
                if (hb != null) {
                    icon = hb.obj.GetComponent<BattleHeroIcon>();
                }

                if (icon != null) {
                    if (battleUIFlow == BattleUIFlow.NORMAL || battleUIFlow == BattleUIFlow.WAITING) {
                        // Opening info from NORMAL or WAITING needs a hold over 0.5s. While info
                        // is open, any hold switches it at once.
                        if (button.holdTime > 0.5f) {
                            showInfo(icon.teamId);
                        }
                    } else if (battleUIFlow == BattleUIFlow.INFO) {
                        showInfo(icon.teamId);
                    }
                }
            }
        }
    }

    public void closePopup() {
        hideInfo();
        // Closes the info panel and destroys the stage info popup if one is open.
        if (stageInfoPopUp) {
            Destroy(stageInfoPopUp.gameObject);
            stageInfoPopUp = null;
        }
    }

    public void showReviveOnePopup_viedo() {
        hideInfo();
        if (stageInfoPopUp) {
            Destroy(stageInfoPopUp.gameObject);
            stageInfoPopUp = null;
        }
        // Clears other panels first, then locks input to POPUP until confirm or cancel.
        setBattleUIFlow(BattleUIFlow.POPUP);
        showAlertPopup_video(StringDefine.UI_REVIVE_ONE_VIDEO, StringDefine.CANCEL, StringDefine.WATCH_VIDEO,
            new UIAlertPopup_Video.AlertPopupButtonCallback(cancelReviveOne),
            new UIAlertPopup_Video.AlertPopupButtonCallback(confirmReviveOne), string.Empty, string.Empty, 10);
    }
    public void showReviveOnePopup() {
        hideInfo();
        if (stageInfoPopUp) {
            Destroy(stageInfoPopUp.gameObject);
            stageInfoPopUp = null;
        }
        setBattleUIFlow(BattleUIFlow.POPUP);
        // The message is formatted with the player's current rebirth ticket count.
        showAlertPopup(string.Format(StringDefine.UI_REVIVE_ONE, GlobalData.GetInstance().playerProfile.rebirthTicket), StringDefine.CANCEL, StringDefine.USE,
                    new UIAlertPopup.AlertPopupButtonCallback(cancelReviveOne),
                    new UIAlertPopup.AlertPopupButtonCallback(confirmReviveOne));
    }

    public void confirmReviveOne() {
        // Registers the named callback before submitting so the server reply is handled.
        BattleFieldCamera.getInstance().disableOnce = true;
        EventManager.GetInstance().addEventListener(ServerEvent.USE_REBIRTH_TICKET.ToString(), gameObject, "reviveOneCallback");
        tempSceneController.submitReviveOne(reviveOneTeamId);
    }

    public void reviveOneCallback(ServerEvent e) {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS) {
            // The current hero is the one at the player's index in heroesList, and the revived one
            // is the slot stored when the popup opened.
            setBattleUIFlow(BattleUIFlow.NORMAL, true);
            reviveOneCallback(tempSceneController.heroesList[tempSceneController.getMyPlayerIndex()], tempSceneController.heroesList[reviveOneTeamId]);
        } else {
            showErrorPopup(e.error, null);
        }
    }

    public void reviveOneCallback(Heros currentHero, Heros reviveHero) {
        tempSceneController.reviveOneHero(reviveHero);
        // Hunter mode always swaps the icons after the revive change. Other modes swap them only
        // when ChangeHero succeeds. afterReviveOne runs in every case.
        if (isHunter) {
            TempSceneController_Hunter.hunterInstance.reviveChangeHero(reviveHero);
            setIconNormal(currentHero);
            setIconCurrent(reviveHero);
        } else {
            if (tempSceneController.ChangeHero(reviveOneTeamId)) {
                setIconNormal(currentHero);
                setIconCurrent(reviveHero);
            }
        }

        tempSceneController.afterReviveOne((int)reviveHero.teamID);
    }
    public void cancelReviveOne() {
        BattleFieldCamera.getInstance().disableOnce = true;
        setBattleUIFlow(BattleUIFlow.NORMAL, true);
    }

	/// <summary>
	/// Waits up to 2.5s or for a touch, then leaves for the main screen. The helper is started by
	/// name, so its name must match.
	/// </summary>
	public IEnumerator checkSkipWin()
    {
        yield return StartCoroutine("_checkSkipWinLose");
        winAndOut();
    }
    public void winAndOut()
    {
        AudioController.StopBGM();
        AutoFade.LoadLevel(ScreenId.MAIN_SCREEN, 0f, 0f, Color.black);
	}

    public IEnumerator checkSkipLose()
    {
        yield return StartCoroutine("_checkSkipWinLose");
        // World 8, or a skip set through setSkipContinue, declines the continue at once instead of
        // offering it.
        if (GlobalData.GetInstance().currentWorld == 8 || skipContinue == true)
        {
            tempSceneController.Continue(false);
        }
        else
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
            showContinue();
        }
    }

	public void setSkipContinue(bool skip)
	{
		skipContinue = skip;
	}
  
    /// <summary>
    /// Polls once per frame until 2.5s pass or a touch arrives. For example, at 60fps that is about
    /// 150 frames. A touch on the first frame ends it immediately.
    /// </summary>
    IEnumerator _checkSkipWinLose()
    {
        float _time = 2.5f;

        float time = 0f;
        while (time < _time)
        {
            if (Common.GetTouchCount() > 0)
                break;
            yield return 0;
            time += Time.deltaTime;
        }
    }

    public void showContinue() {
        hideInfo();
        if (stageInfoPopUp) {
            Destroy(stageInfoPopUp.gameObject);
            stageInfoPopUp = null;
        }
        // Forced, because a loss can arrive while any flow, including an overlay, is active.
        setBattleUIFlow(BattleUIFlow.POPUP, true);
        battleContinue.show();
    }

    public void hideContinue() {
        // Does nothing unless the continue panel is showing, so calling it twice is harmless.
        if (battleContinue.gameObject.activeSelf) {
            setBattleUIFlow(BattleUIFlow.NORMAL, true);
            battleContinue.hide();
        }
    }

    public void toContinue() {
        // The price shown is the first item's amount from the continue shop. The cancel button
        // gets no callback.
        shopData = ServerConnection.GetInstance().GetShopByType(ShopData.ShopType.CONTINUE);
        getInstance().showAlertPopup(string.Format(StringDefine.ALERT_CONTINUE, shopData.itemList[0].amount), StringDefine.CANCEL, StringDefine.USE,
                null,
                new UIAlertPopup.AlertPopupButtonCallback(continueConfirmCallback),
                string.Empty, string.Empty, 7
                );
    }
    public void toContinue_video()
    {
        shopData = ServerConnection.GetInstance().GetShopByType(ShopData.ShopType.CONTINUE);
        getInstance().showAlertPopup_video(string.Format(StringDefine.ALERT_CONTINUE_VIDEO, shopData.itemList[0].amount), StringDefine.CANCEL, StringDefine.USE,
                null,
                new UIAlertPopup_Video.AlertPopupButtonCallback(continueConfirmCallback),
                string.Empty, string.Empty, 7
                );
    }

    public void notContinue() {
        hideContinue();
        tempSceneController.Continue(false);
    }

    public void continueConfirmCallback() {
        // For example, a price of 50 with 30 diamonds opens the buy-diamond popup. Otherwise a buy
        // request goes out and buyCallback handles the reply.
        if (GlobalData.GetInstance().playerProfile.diamond < shopData.itemList[0].amount) {
            showBuyDiamondPopup();
        } else {
            EventManager.GetInstance().addEventListener(ServerEvent.SHOP_BUY.ToString(), gameObject, "buyCallback");
            tempSceneController.submitContinue(shopData.shopID, shopData.itemList[0].shopItemID);
        }
    }

    public void buyCallback(ServerEvent e) {
        // On success it closes the panel, resumes the battle with Continue(true) and hides the
        // lose banner.
        if (e.result == ServerEvent.ServerResultCode.SUCCESS) {
            hideContinue();
            tempSceneController.Continue(true);
            hideLoseEffect();
        } else {
            showErrorPopup(e.error, null);
        }
    }

    public void setBattleUIFlow(BattleUIFlow battleUIFlow, bool force = false) {
        // Unforced changes are dropped while an overlay flow is active, so only forced calls can
        // leave INFO, POPUP, SKILL or LEADER. For example, beforeHeroMove during INFO has no
        // effect.
        if (!force) {
            if (mBattleUIFlow == BattleUIFlow.INFO || mBattleUIFlow == BattleUIFlow.POPUP || mBattleUIFlow == BattleUIFlow.SKILL ||
                 mBattleUIFlow == BattleUIFlow.LEADER
                ) {
                return;
            }
        }

        // NORMAL is downgraded to WAITING whenever the round is not in HEROSTART, including forced
        // requests.
        if (battleUIFlow == BattleUIFlow.NORMAL) {
            if (tempSceneController == null) {
                tempSceneController = TempSceneController.GetInstance();
            }

            if (tempSceneController.roundState != BattleProcess.RoundStates.HEROSTART) {
                battleUIFlow = BattleUIFlow.WAITING;
            }
        }

        mBattleUIFlow = battleUIFlow;
    }

    //the older skill panel's layers: a layer is a flow laid over the current one; removing it gives back the flow beneath
    public enum BattleUILayer { WAITTING = (int)BattleUIFlow.WAITING, USESKILL = (int)BattleUIFlow.SKILL }
    /// <summary>
    /// Flows saved beneath each added layer. The layer enum shares numeric values with
    /// BattleUIFlow, so the casts line up. Removing a layer with an empty stack does nothing.
    /// GetUpperLayer on a flow other than WAITING or SKILL returns an unnamed enum value.
    /// </summary>
    Stack<BattleUIFlow> mLowerFlows = new Stack<BattleUIFlow>();
    public void AddBattleUILayer(BattleUILayer layer) { mLowerFlows.Push(mBattleUIFlow); setBattleUIFlow((BattleUIFlow)layer, true); }
    public BattleUILayer GetUpperLayer() { return (BattleUILayer)mBattleUIFlow; }
    public void RemoveUpperLayer() { if (mLowerFlows.Count > 0) setBattleUIFlow(mLowerFlows.Pop(), true); }
    public Camera UICamera { get { return mCamera; } }
    public BattleHeroIcon battleHeroIcon { get { return battleHeroIconList[0]; } }

    public bool heroCanMove() {
        return battleUIFlow == BattleUIFlow.NORMAL;
    }

	public void showLeaderSkill(bool isFriendLeader) {
        // Only from NORMAL or WAITING. The friend leader is hero slot 4 and the own leader is slot
        // 0. The friend flag comes from gameData and is always true for the own leader.
        if (mBattleUIFlow != BattleUIFlow.NORMAL && mBattleUIFlow != BattleUIFlow.WAITING) {
            return;
        }
            
        battleLeaderSkill.show(
            ServerConnection.GetInstance().GetSkillById((int)tempSceneController.getMyHeroList()[isFriendLeader ? 4 : 0].captainSkill),
            isFriendLeader,
			isFriendLeader? (bool)gameData.friendIsFriend: true);

		setBattleUIFlow(BattleUIController.BattleUIFlow.LEADER);
    }

    public void hideLeaderSkill() {
        // Closes only when LEADER is active, forcing NORMAL and sets disableOnce so the tap does
        // not reach the battlefield.
        if (getCurrentFlow() == BattleUIFlow.LEADER) {
            setBattleUIFlow(BattleUIController.BattleUIFlow.NORMAL, true);
            battleLeaderSkill.hide();
            BattleFieldCamera.getInstance().disableOnce = true;
        }
    }

    public void resetIconPos() {
        for (int i = 0; i < this.battleHeroIconList.Count; ++i) {
            battleHeroIconList[i].resetPosition();
        }
    }

	public void playIconGainSpAnim(Heros hero) {
        if (isHunter) {
            if (tempSceneController.isMyHero(hero)) {
                battleHeroIconList[hero.teamID].playGainSpAnim();
            }
        } else {
            battleHeroIconList[hero.teamID].playGainSpAnim();
        }
    }

    public void sharkIcon(Heros hero, bool shakeScreen) {
        if (isHunter) {
            if (tempSceneController.isMyHero(hero)) {
                // The coroutine is started by name so that StopCoroutine can end a running shake.
                // Positions are reset first, because a stopped shake never reaches its restore
                // step.
                StopCoroutine("_shakeIcon");
                resetIconPos();
                StartCoroutine("_shakeIcon", hero.teamID);

                if (shakeScreen) {
                    sharkScreen();
                }
            }
        } else {
            StopCoroutine("_shakeIcon");
            resetIconPos();
            StartCoroutine("_shakeIcon", hero.teamID);

            if (shakeScreen) {
                sharkScreen();
            }
        }
    }

	public void sharkScreen() {
		StopCoroutine ("_shakeScreen");
		StartCoroutine ("_shakeScreen");
	}

    /// <summary>
    /// Jitters the battlefield camera by up to ±0.05 on x and y around its start position. The 0.2
    /// budget drains at 0.5 per second, so it lasts about 0.4s.
    /// </summary>
    IEnumerator _shakeScreen() {
        GameObject go = BattleFieldCamera.getInstance().gameObject;
        cameraShakeLevel++;

        float shake = 0.2f;
        float shakeAmount = 0.1f;
        float decreaseFactor = 0.5f;

        Vector3 pos = go.transform.localPosition;
        while (shake >= 0f) {
            Vector3 newPos = new Vector3(pos.x+Random.value * shakeAmount - shakeAmount / 2,
                            pos.y+Random.value * shakeAmount - shakeAmount / 2,
                            pos.z);
            go.transform.localPosition = newPos;
            shake -= Time.deltaTime * decreaseFactor;
            yield return new WaitForFixedUpdate();
        }
        cameraShakeLevel--;
        go.transform.localPosition = pos;
    }

    /// <summary>
    /// Same jitter applied to one icon: ±10 units with a 0.4 budget draining at 1 per second. The
    /// start local position is restored at the end.
    /// </summary>
    IEnumerator _shakeIcon(int teamId) {
        GameObject go = battleHeroIconList[teamId].gameObject;

        float shake = 0.4f;
        float shakeAmount = 20f;
        float decreaseFactor = 1f;

        Vector3 pos = battleHeroIconList[teamId].transform.localPosition;
        while (shake >= 0f) {
            Vector3 newPos = new Vector3(pos.x+Random.value * shakeAmount - shakeAmount / 2,
                            pos.y+Random.value * shakeAmount - shakeAmount / 2,
                            pos.z);
            go.transform.localPosition = newPos;
            shake -= Time.deltaTime * decreaseFactor;
            yield return new WaitForFixedUpdate();
        }
        go.transform.localPosition = pos;
    }

    public void playFullScreenEffect(Transform effect, bool bottom = false) {
        // Re-parents the effect to this canvas. Bottom effects sit at the icon row's grandparent,
        // raised 150 and at local z 100. Others sit centred at local z 100.
        effect.SetParent(transform);
        if (bottom) {
            Vector3 newPos = battleHeroIconList[0].transform.parent.parent.position;
            effect.position = newPos;
            newPos = effect.localPosition;
            newPos.z = 100f;
            newPos.y += 150f;
            effect.localPosition = newPos;
        } else {
            effect.localPosition = new Vector3(0, 0, 100f);
        }
        
        effect.gameObject.SetActive(true);
    }

    public bool canUseItem() {
        // Falls back to the server world type when the stage has NO. Items are allowed only if the
        // first wave has at least one enemy and the world is in the listed types. GAME and
        // TUTORIAL worlds return false.
        worldType = tempSceneController.gameData.stageInfo.worldType;

        if (worldType == World.WorldType.NO) {
            worldType = ServerConnection.GetInstance().GetWorld(tempSceneController.gameData.stageInfo.worldID).type;
        }

        bool haveEnermy = gameData.waves != null && gameData.waves.Count > 0 && gameData.waves[0].enermyList != null && gameData.waves[0].enermyList.Count > 0;

        return haveEnermy && (worldType == World.WorldType.NORMAL ||
            worldType == World.WorldType.HARDSTORY ||
            worldType == World.WorldType.HUNTING ||
            worldType == World.WorldType.PERIOD ||
            worldType == World.WorldType.SIDESTORY ||
            worldType == World.WorldType.SPECIAL ||
            worldType == World.WorldType.STORY);
    }

    public bool canUseBomb() {
		// Besides canUseItem and the scene controller's own check, the stage's rating must be
		// exactly 3.
		return tempSceneController.canUseBomb() && canUseItem() && ServerConnection.GetInstance().GetStage(tempSceneController.gameData.stageInfo.stageID).rating == 3;
    }

    public void setHideBattleItemButton(bool isHide) {
        // Only hides. Passing false leaves the button as it is.
        if (isHide) {
            battleItem.hideButton();
        }
    }

    // ===== BattleItem =====
    public void showBattleItemPopup() {
        // Hunter mode needs the player's own round with at least 5 seconds left. The flow change
        // is not forced, so it does not replace another active overlay.
        if (isHunter && (!TempSceneController_Hunter.hunterInstance.isSelfRound || TempSceneController_Hunter.hunterInstance.timeLeft < 5.0f)) {
            return;
        }

        getInstance().setBattleUIFlow(BattleUIController.BattleUIFlow.POPUP);
        BattleFieldCamera.getInstance().disableOnce = true;
        battleItemPopup.show();
    }
    public void showMinigameRewardPopup()
    {
        getInstance().setBattleUIFlow(BattleUIController.BattleUIFlow.POPUP);
        BattleFieldCamera.getInstance().disableOnce = true;
        minigameRewardPopup.show();
    }

    public void hideBattleItemPopup() {
        // Minigames close the reward popup and other modes close the item popup. Either way the
        // flow is forced to NORMAL only if that popup was active.
        if (isMiniGame)
        {
            if (minigameRewardPopup.gameObject.activeSelf == true)
            {
                minigameRewardPopup.hide();
                getInstance().setBattleUIFlow(BattleUIController.BattleUIFlow.NORMAL, true);
            }
        }
        else
        {
            if (battleItemPopup.gameObject.activeSelf == true)
            {
                battleItemPopup.hide();
                getInstance().setBattleUIFlow(BattleUIController.BattleUIFlow.NORMAL, true);
            }
        }
    }

    public void showHyperSpace() {
        // The prefab is loaded and instantiated on first use and then reused. hideHyperSpace
        // relies on this having run at least once.
        if (battleHyperSpace == null) {
            battleHyperSpace = Instantiate(Resources.Load<BattleHyperSpace>("Prefabs/BattleUI/BattleHyperSpace"));
        }

        battleHyperSpace.show();
    }

    public void hideHyperSpace() {
        battleHyperSpace.hide();
    }

    public override void PlayTapEffect(Vector2 pos) {
        base.PlayTapEffect(pos);
        // After the base tap effect plays, the scene controller gets the same screen position.
        tempSceneController.onPlayTapEffect(pos);
    }

	public void showMonsterDes(string name, string des) {
		// Created once under the bottom bar. Zero offsets make its rect match its anchors, and the
		// -1 y scale flips it vertically.
		if (battleMonsterDes == null) {
			battleMonsterDes = Instantiate(Resources.Load<BattleMonsterDes>("Prefabs/UI/BattleUI/BattleMonsterDes"));
			battleMonsterDes.transform.SetParent(bottomObject.transform);
			battleMonsterDes.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
			battleMonsterDes.GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
			battleMonsterDes.transform.localScale = new Vector3(1f, -1f, 1f);
		}

		battleMonsterDes.show(name, des);
	}
	
	public void hideMonsterDes() {
		if (battleMonsterDes != null) {
			battleMonsterDes.hide();
		}
	}
    
    public void ShowSystemMessage(string message, float liveTime = -1f)
    {
        // Reading the property creates the controller on first use.
        if (systemMessageController != null)
        {
            systemMessageController.ShowMessage(message, liveTime);
        }
    }
}
