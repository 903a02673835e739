/*
 * Shows a hero's profile popup. It requests the hero's profile assets, then fills in the stats
 * (base values plus equipment), the exp bar, the equipment slots, the passive, leader and super
 * skill texts, and the portrait. Dragging sideways moves the left group, and the right, bottom,
 * centre and background groups follow it in proportion toward the preview offsets. On release, all
 * groups snap into place using legacy animation clips built at runtime. Holding a passive icon or
 * the story button shows a description panel, and currentPassiveIndex tracks which one is open.
 * Two coroutines, the gacha reveal and the evolution sequence, reuse the popup, and callType
 * records which path opened it so that onClickBack knows where to return.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIHeroProfile : UIPopup {

	private const float GROUP_ANIM_TIME = 0.2f;
	private const float LEFT_GROUP_TO_X = -520f;
	private const float RIGHT_GROUP_TO_X = 150f;
	private const float CENTRE_GROUP_TO_X = -147.41f;
	private const float CENTRE_GROUP_TO_Y = 0f;
	private const float CENTRE_GROUP_FROM_SCALE = 1f;
	private const float CENTRE_GROUP_TO_SCALE = 1.2f;
	private const float BG_TO_X = 55f;
	private const float BG_TO_Y = 0f;
	private const float BG_TO_SCALE = 1f;
	private const float STAR_POS_X = 123f;
	private const float STAR_POS_Y = 286f;
	private const float STAR_POS_Z = -0.2f;
	private const float STAR_WIDTH = 59f;
	private const float SHOW_SKILL_ANIM_TIME = 0.2f;
	/// <summary>
	/// Unlike the constants above, this is a field, and reset sets it back to -480 each time the
	/// popup is filled.
	/// </summary>
	private float BOTTOM_GROUP_TO_Y = -480f;


	public GameObject content;
	public GameObject content2;
	public Transform leftGroup;
	public Transform bottomGroup;
	public Transform rightGroup;
	public Transform centreGroup;
	public Transform bgGroup;
	public Image elementIcon;
	public Text noLabel;
	public Text nameLabel;
	public Text racialLabel;
	public Text levelLabel;
	public Text maxLevelLabel;
	public Text costLabel;
	public Image expBar;
	public Text nextExpLabel;
	public Text hpLabel;
	public Text hpBoostLabel;
	public Text atkLabel;
	public Text atkBoostLabel;
	public Text defLabel;
	public Text defBoostLabel;
	public Text rcvLabel;
	public Text rcvBoostLabel;
	public Text boostPointLabel;
	public Text attackTypeLabel;
	public Text sizeLabel;
	/// <summary>
	/// The hide loop in downloadAssetCallback runs up to index 3, so this list and
	/// passiveSkillIconBgList need at least four entries. Awake gives each icon's first child
	/// button the UI camera.
	/// </summary>
	public List<Image> passiveSkillIconList;
	public List<Image> passiveSkillIconBgList;
	/// <summary>
	/// The hide loop in downloadAssetCallback runs up to index 1, so this list needs at least two
	/// slots.
	/// </summary>
	public List<EQSlot> eqSlotList;
	public Image character;

	public Image superSkillIcon;
	public Text superSkillNameLabel;
	public Text superSkillDesLabel;
	public Text leaderSkillNameLabel;
	public Text leaderSkillDesLabel;

	public Image passiveDesBg;
	public Text passiveNameLabel;
	public Text passiveDesLabel;
	public Image passiveDesIconBg;
	public Image passiveDesIcon;

	public tk2dButton btn;
	public GameObject storyPopup;
	public Text storyLabel;
	/// <summary>
	/// Awake puts these renderers on the TopUI sorting layer at order 21, and those in
	/// particleSystemList2 at order 23, so the second set draws above the first.
	/// </summary>
	public List<Renderer> particleSystemList;
	public List<Renderer> particleSystemList2;
	public tk2dTextMesh starLabel;

	/// <summary>
	/// True while showGachaNewCharacter runs; onClickBack and onTouch return early until the reveal
	/// finishes.
	/// </summary>
	private bool showingGachaNewCharacter = false;
	public UnityEngine.UI.Button closeButton;
	public tk2dButton storyButton;
	public Image storyIcon;

    /// <summary>
    /// ShowEvo fills one slot for each non-null hero it is passed, indexing from 0, so this list
    /// needs at least that many entries.
    /// </summary>
    public List<HeroSlot> evoBallBall;
    public GameObject evoBallBallParent;
    public GameObject upEffect;
    public GameObject evoAnimObject;
    
    private Camera mCamera;

	private BagHeroes bagHero;
	private List<SkillServerData> passiveSkillData;
	private int selfPassiveSkillCount;
	private SkillServerData leaderSkillData;
	private SkillServerData superSkillData;

	private bool touchedPassive = false;
	/// <summary>
	/// -1 means nothing is shown, 99 means the story popup is open, and any other value is an index
	/// into passiveSkillData.
	/// </summary>
	private int currentPassiveIndex;
	/// <summary>
	/// True when the groups sit at the preview offsets; it decides the direction of every group
	/// animation and of a drag release.
	/// </summary>
	private bool isCharShowing;

	/// <summary>
	/// Drag state for onTouch: whether a drag is in progress, and the finger's x on the previous
	/// frame, used to move leftGroup by the difference.
	/// </summary>
	private bool isFingerTouching;
	private float lastTouchX;

	public List<Transform> rareSprite;
	public List<Transform> starList;

	public GameObject glowParticle;

	/// <summary>
	/// Records what opened the popup: OTHER is the default, GACHANEWCHAR is set by
	/// showGachaNewCharacter and EVO by ShowEvo.
	/// </summary>
	private enum CallType {
		OTHER,
		GACHANEWCHAR,
        EVO
	};

	private CallType callType;

	private FriendData friendData;
	private MainUIController mainUIController;

	/// <summary>
	/// reset sets these to -1, and setupSkillDetail sets them to fixed values.
	/// </summary>
	private float fromHeight1 = -1;
	private float toHeight1 = -1;
	private float fromHeight2 = -1;
	private float toHeight2 = -1;
	private float buttonFromHeight = -1;
	private float buttonToHeight = -1;
	private float buttonWidth = -1;

	private bool skillShowing = false;
	private bool directOut;
	private bool showPreview;
	private bool isFriendList;
    /// <summary>
    /// False from the start of ShowEvo until evoAnim's last step; while false, back presses and
    /// drags are ignored.
    /// </summary>
    private bool evoEnd = true;
    private int evoBallBallCount;

	/// <summary>
	/// Takes the camera from uIController so that every tk2d button wired here raycasts through it.
	/// </summary>
	protected override void Awake () {
		base.Awake();
		mCamera = uIController.mCamera;

		foreach (Image i in passiveSkillIconList)
			i.transform.GetChild (0).GetComponent<tk2dButton>().viewCamera = mCamera;

		storyButton.viewCamera = mCamera;
		btn.viewCamera = mCamera;

		foreach (Renderer r in particleSystemList) {
			r.sortingOrder = 21;
			r.sortingLayerName = "TopUI";
		}
		foreach (Renderer r in particleSystemList2) {
			r.sortingOrder = 23;
			r.sortingLayerName = "TopUI";
		}

		// The default path; ShowEvo and showGachaNewCharacter override it, and onClickBack sets it
		// back after every exit.
		callType = CallType.OTHER;
		mainUIController = (UIController.getInstance () as MainUIController);
		passiveSkillData = new List<SkillServerData>();
	}

	/// <summary>
	/// Does nothing; the popup is opened through the four-argument overload.
	/// </summary>
	public override void Show () {
	}

	/// <summary>
	/// Only stores the options; the actual filling happens in downloadAssetCallback once the assets
	/// are ready.
	/// </summary>
	public void Show(BagHeroes bagHero, bool showPreview, bool directOut, bool isFriendList) {
		this.bagHero = bagHero;
		this.showPreview = showPreview;
		this.directOut = directOut;
		this.isFriendList = isFriendList;
		downloadAsset ();
	}

    /// <summary>
    /// Plays the evolution sequence: the profile is loaded for toHero, but the header and portrait
    /// first show fromHero, and evoAnim switches them to toHero partway through.
    /// </summary>
    public void ShowEvo(BagHeroes fromHero, BagHeroes toHero, List<BagHeroes> heroList) {
        const float MAX_SCALE = 3.5f;
        const float MIN_SCALE = 1.5f;

        evoEnd = false;

		// Set before Show so that downloadAssetCallback skips the open sound, which it plays only
		// for OTHER.
		callType = CallType.EVO;

		// showPreview is true, so the groups snap straight to the preview layout.
		Show(toHero, true, false, false);

        elementIcon.sprite = UIResource.GetElementIconSprite(fromHero.element);
        nameLabel.text = fromHero.translatedName;
        string star = string.Empty;
        for (int i = 0; i < fromHero.rarity; i++) {
            star += "*";
        }
        starLabel.text = star;
        character.sprite = UIResource.GetHeroProfilePicSprite(fromHero.cardNo);
        Vector3 pos = (Vector3)UIResource.GetInstance().getHeroProfileCasualData(fromHero.cardID);
        // The x from the profile data is negated before it is used, as in every other place the
        // portrait is placed.
        character.transform.localPosition = new Vector3(-pos.x,pos.y,pos.z);
        character.SetNativeSize();


        // Show evo ball ball
        foreach (HeroSlot h in evoBallBall) {
            h.gameObject.SetActive(false);
        }

        // evoBallBallCount ends as the number of non-null heroes, and evoAnim runs one step for
        // each of them.
        evoBallBallCount = 0;
        foreach (BagHeroes b in heroList) {
            if (b != null) {
                evoBallBall[evoBallBallCount].charIcon.sprite = UIResource.GetHeroIconSprite(b.cardNo);
                evoBallBall[evoBallBallCount].bg.sprite = UIResource.GetRankBgSprite(b.rarity);
                // Random.value lies in [0,1], so the scale lies in [1.5,3.5]; for example, 0.5
                // gives 2.5.
                float scale = Random.value * (MAX_SCALE - MIN_SCALE) + MIN_SCALE;
                evoBallBall[evoBallBallCount].transform.localScale = new Vector3(scale, scale, 1);
                float r = Random.value * 360f;
                evoBallBall[evoBallBallCount].transform.localRotation = Quaternion.Euler(new Vector3(0,0,r));
                evoBallBall[evoBallBallCount].gameObject.SetActive(true);
                evoBallBallCount++;
            }
        }

        StartCoroutine(evoAnim());
    }

    /// <summary>
    /// Timeline: wait 1s, fly the balls in, wait 0.8s, then one step every 0.17s per ball, wait
    /// 0.2s, play the success effect, wait 1s, switch to the evolved hero, wait 1.5s and clean up.
    /// With three balls this takes about 5.0s.
    /// </summary>
    IEnumerator evoAnim() {
        yield return new WaitForSeconds(1);

        AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/energy_ball_fly_in", 0f, false);

        evoBallBallParent.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < evoBallBallCount; i++) {
            // Turning the effect off and then on restarts it for each ball.
            upEffect.gameObject.SetActive(false);
            upEffect.gameObject.SetActive(true);
            
            // The first ball plays sound 01, the last plays 02 and those in between play 03. With
            // a single ball, only 01 plays, because the i == 0 test comes first.
            if (i == 0) {
                AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/energy_ball_eat_01", 0f, false);
            } else if (i == evoBallBallCount - 1) {
                AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/energy_ball_eat_02", 0f, false);
            } else {
                AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/energy_ball_eat_03", 0f, false);
            }

            yield return new WaitForSeconds(0.17f);
        }

        yield return new WaitForSeconds(0.2f);

        AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_success", 0f, false);
        
        evoAnimObject.SetActive(true);

        character.transform.parent.GetComponent<Animation>().Play("charEvoAnim");

        yield return new WaitForSeconds(1);

        // bagHero holds toHero, which ShowEvo passed to Show.
        elementIcon.sprite = UIResource.GetElementIconSprite(bagHero.element);
        nameLabel.text = bagHero.translatedName;
        string star = string.Empty;
        for (int i = 0; i < bagHero.rarity; i++) {
            star += "*";
        }
        starLabel.text = star;
        character.sprite = UIResource.GetHeroProfilePicSprite(bagHero.cardNo);
        Vector3 pos = (Vector3)UIResource.GetInstance().getHeroProfileCasualData(bagHero.cardID);
        character.transform.localPosition = new Vector3(-pos.x,pos.y,pos.z);
        character.SetNativeSize();

        yield return new WaitForSeconds(1.5f);

        evoBallBallParent.gameObject.SetActive(false);
        upEffect.gameObject.SetActive(false);
        evoAnimObject.SetActive(false);
        // Setting this re-enables back presses and drags.
        evoEnd = true;
    }

	public override void Hide () {
		// Undoes the camera switch-off done in downloadAssetCallback.
		uIController.mCamera.enabled = true;
		content.SetActive (false);
		content2.SetActive (false);
	}

	public override void onClickBack () {
		// Back is blocked while the evolution or gacha sequence is still running.
		if (callType == CallType.EVO && !evoEnd) {
			return;
		}

		if (showingGachaNewCharacter) {
			return;
		}

		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/character_detail_hold_and_pop_button_release", 0f, false);
		switch (callType) {
		case CallType.OTHER:
			//Pop up by other UIController
			if (mainUIController.currentPage == MainUIController.MainUIPage.GACHAPAGE) {
				mainUIController.gachaPrefab.mCamera.enabled = true;
				mainUIController.HideHeroProfile(false, true);
			} else {
				mainUIController.HideHeroProfile(true, true);
			}
			break;
		case CallType.GACHANEWCHAR:
			//Pop up by GachaController
            glowParticle.SetActive(false);
            foreach (Transform rare in rareSprite) {
                rare.gameObject.SetActive(false);
            }
            foreach (Transform star in starList) {
                star.gameObject.SetActive(false);
            }
			// directOut selects between showing the gacha page and calling back into
			// GachaController.
			if (directOut)
				mainUIController.PageShow(MainUIController.MainUIPage.GACHA, true);
			else
				GachaController.getInstance().closeNewCharCallback();
			mainUIController.HideHeroProfile(false, false);
			break;
        // After an evolution, the popup closes and the evolution selection page is shown.
        case CallType.EVO:
            mainUIController.HideHeroProfile(false, true);
            (uIController as MainUIController).PageShow(MainUIController.MainUIPage.EVOLUTIONSELECT, true);
            break;
		}
		callType = CallType.OTHER;
	}

	private void downloadAsset() {

		List<int> cardNoList = new List<int> ();
		cardNoList.Add (bagHero.cardNo);
		// The loading indicator appears only when DownloadCharacterProfile returns true; with
		// false, no indicator is shown.
		bool isDownloading = ServerConnection.GetInstance().DownloadCharacterProfile (cardNoList, downloadAssetCallback);
		if (isDownloading)
			UIController.getInstance ().showLoading ();
	}

	private void downloadAssetCallback(bool isSuccess) {
		// On failure, downloadAsset is called again, so this repeats until a call reports success.
		if (!isSuccess) {
			downloadAsset ();
			return;
		}
		// The main UI camera is turned off while the popup content is up, and Hide turns it back
		// on.
		uIController.mCamera.enabled = false;
		UIController.getInstance ().hideLoading ();
		content.SetActive (true);
		content2.SetActive (true);

		if(callType == CallType.OTHER)
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/character_weapon_select", 0f, false);

		// Clears drag, passive and preview state so that nothing carries over from the last hero
		// shown.
		reset ();

		//Display status
		int hpValue = bagHero.hp;
		int atkValue = bagHero.atk;
		int defValue = bagHero.def;
		int rcvValue = bagHero.rcv;

		// passiveSkillData is rebuilt with the hero's own passives first, counted in
		// selfPassiveSkillCount, and equipment skills after them. This split chooses the icon
		// background. leaderSkillData and superSkillData are not cleared, so the last matching
		// skill wins, and if none match they keep their earlier values.
		selfPassiveSkillCount = 0;
		passiveSkillData.Clear ();

		if (bagHero.skills != null) {
			foreach (SkillServerData skill in bagHero.skills) {
				switch (skill.type) {
				case SkillServerType.CAPTAIN:
					leaderSkillData = skill;
					break;
				case SkillServerType.PASSIVE:
					passiveSkillData.Add(skill);
					selfPassiveSkillCount++;
					break;
				case SkillServerType.SUPER:
					superSkillData = skill;
					break;
				}
			}
		}

		// Equipment stats add to the base values; for example, hp 1000 with equipment hp 200 shows
		// 1200. index counts only non-null equipment, so slots fill from 0 without gaps.
		int index = 0;
		if (bagHero.equips != null) {
			foreach (EquipmentsServerData equip in bagHero.equips) {
				if (equip != null) {
					hpValue += equip.hp;
					atkValue += equip.atk;
					defValue += equip.def;
					rcvValue += equip.rcv;
					eqSlotList[index].gameObject.SetActive(true);
					eqSlotList[index].bg.sprite = UIResource.GetEQRankBgSprite2((int)equip.rarity);
					eqSlotList[index].eqIcon.sprite = UIResource.GetEquipIconSprite((int)equip.equipNo);
					eqSlotList[index].eqIcon.SetNativeSize();
					if (equip.skill != null) {
						// Equipment skills are looked up at level 1 and appended after the hero's
						// own passives.
						passiveSkillData.Add(ServerConnection.GetInstance().GetSkillById((int)equip.skill.skillID, 1));
					}
					eqSlotList[index].setRankLabel(equip);
					index++;
				}
			}
		}

		// Hide unequip if any
		for (; index < 2; index++) {
			eqSlotList [index].gameObject.SetActive (false);
		}
		
		elementIcon.sprite = UIResource.GetElementIconSprite(bagHero.element);
		// D4 pads to four digits, so cardID 7 shows as "No. 0007".
		noLabel.text = "No. " + bagHero.cardID.ToString("D4");
		nameLabel.text = bagHero.translatedName;
		racialLabel.text = UIResource.GetHeroRaceName(bagHero.race);
		levelLabel.text = bagHero.level.ToString();
		maxLevelLabel.text = string.Format(StringDefine.LABEL_MAX_LEVEL, bagHero.maxLevel.ToString());
		costLabel.text = ""+bagHero.cost;
		// At max level the bar is full. Otherwise the fraction is (exp - curExp) / (nextExp -
		// curExp); for example, exp 150, curExp 100 and nextExp 300 give 50/200 = 0.25.
		// Friend-list heroes use requireExp in place of exp.
		if (bagHero.level == bagHero.maxLevel) {
			expBar.transform.localScale = new Vector3 (1, 1, 1);
		} else {
			float expScale = 0;
			if (isFriendList) {
				expScale = (float)(bagHero.requireExp - bagHero.curExp) / (bagHero.nextExp - bagHero.curExp);
			} else {
				expScale = (float)(bagHero.exp - bagHero.curExp) / (bagHero.nextExp - bagHero.curExp);
			}
			// 0/0 yields NaN, and that case falls back to a full bar.
			if (float.IsNaN (expScale))
				expScale = 1;
			expBar.transform.localScale = new Vector3 (expScale, 1, 1);
		}

		// Shows the exp still needed; for example, nextExp 300 and exp 150 show 150.
		if (bagHero.level == bagHero.maxLevel) {
			nextExpLabel.text = "0";
		} else {
			if (isFriendList) {
				nextExpLabel.text = "" + (bagHero.nextExp - bagHero.requireExp);
			} else {
				nextExpLabel.text = "" + (bagHero.nextExp - bagHero.exp);
			}
		}
			
		hpLabel.text = ""+hpValue;
		atkLabel.text = ""+atkValue;
		defLabel.text = ""+defValue;
		rcvLabel.text = ""+rcvValue;
		// Boost labels are blank unless the boost is positive; for example, boostHp 5 shows "+5".
		hpBoostLabel.text = (bagHero.boostHp>0)?"+"+bagHero.boostHp:"";
		atkBoostLabel.text = (bagHero.boostAtk>0)?"+"+bagHero.boostAtk:"";
		defBoostLabel.text = (bagHero.boostDef>0)?"+"+bagHero.boostDef:"";
		rcvBoostLabel.text = (bagHero.boostRcv>0)?"+"+bagHero.boostRcv:"";
		boostPointLabel.text = bagHero.boosted + "/" + bagHero.maxBoost;

		attackTypeLabel.text = UIResource.GetHeroAttackTypeName (bagHero.aoeType);
		sizeLabel.text = UIResource.GetHeroSizeName(bagHero.size);

		// Own passives get one background and equipment passives another. For example, two own
		// passives and one from equipment put true, true, false on slots 0 to 2, and slot 3 is
		// hidden.
		index = 0;
		foreach (SkillServerData skill in passiveSkillData) {
			passiveSkillIconBgList[index].gameObject.SetActive(true);
			passiveSkillIconBgList[index].sprite = UIResource.getPassiveBg(index < selfPassiveSkillCount);
			passiveSkillIconList [index].sprite = UIResource.GetPassiveSkillIconSprite ((int)skill.skillID);
			index++;
		}
		// Hide unequip if any
		for (; index < 4; index++) {
			passiveSkillIconBgList[index].gameObject.SetActive(false);
		}

		character.sprite = UIResource.GetHeroProfilePicSprite (bagHero.cardNo);
		Vector3 pos = (Vector3)UIResource.GetInstance().getHeroProfileCasualData(bagHero.cardID);
		character.transform.localPosition = new Vector3(-pos.x,pos.y,pos.z);

		character.SetNativeSize ();

		setupSkillDetail ();

		// A preview snaps the groups to their target offsets without animation, and marks the
		// character as showing so that the next drag release hides it.
		if (showPreview) {
			leftGroup.localPosition = new Vector3(LEFT_GROUP_TO_X, 0, 0);
			centreGroup.localPosition = new Vector3(CENTRE_GROUP_TO_X, CENTRE_GROUP_TO_Y, 0);
			rightGroup.localPosition = new Vector3(RIGHT_GROUP_TO_X, 0, 0);
			bottomGroup.localPosition = new Vector3(0, BOTTOM_GROUP_TO_Y, 0);
			centreGroup.localScale = new Vector3(CENTRE_GROUP_TO_SCALE, CENTRE_GROUP_TO_SCALE, 1);
			bgGroup.localPosition = new Vector3(BG_TO_X, BG_TO_Y, 0);
			bgGroup.localScale = new Vector3(BG_TO_SCALE, BG_TO_SCALE, 1);
			isCharShowing = true;
		} else {
			leftGroup.localPosition = new Vector3(0, 0, 0);
			centreGroup.localPosition = new Vector3(0, 0, 0);
			rightGroup.localPosition = new Vector3(0, 0, 0);
			bottomGroup.localPosition = new Vector3(0, 0, 0);
			centreGroup.localScale = new Vector3(1, 1, 1);
			bgGroup.localPosition = new Vector3(0, 0, 0);
			bgGroup.localScale = new Vector3(1, 1, 1);
		}

		// One asterisk per rarity point, so rarity 4 gives "****".
		string star = string.Empty;
		for (int i = 0; i < bagHero.rarity; i++) {
			star += "*";
		}
		starLabel.text = star;

		// Add height to popup
		float popupHeight = storyLabel.preferredHeight;
		storyLabel.text = bagHero.translatedDescription;
		popupHeight = storyLabel.preferredHeight - popupHeight;
		storyPopup.GetComponent<RectTransform>().sizeDelta = new Vector2(storyPopup.GetComponent<RectTransform>().sizeDelta.x, storyPopup.GetComponent<RectTransform>().sizeDelta.y + popupHeight);

		// Registers the popup with uIController only after it has been filled.
		uIController.AddPopupList (this);
	}

	private void reset () {
		touchedPassive = false;
		currentPassiveIndex = -1;
		isCharShowing = false;
		isFingerTouching = false;
		lastTouchX = 0;

		BOTTOM_GROUP_TO_Y = -480;
		fromHeight1 = -1;
		toHeight1 = -1;
		fromHeight2 = -1;
		toHeight2 = -1;
		buttonFromHeight = -1;
		buttonToHeight = -1;
		buttonWidth = -1;
	}

	public void onClickNext() {
		ShowCharacter (true);
	}

	/// <summary>
	/// Moves every group toward or away from the preview layout. The duration scales with how far
	/// leftGroup's world x is from LEFT_GROUP_TO_X; for example, x = -260 gives (1 - 0.5) * 0.2 =
	/// 0.1s.
	/// </summary>
	public void ShowCharacter (bool show) {

		// When hiding after a gacha reveal, the rarity, star and glow visuals are cleared.
		if (!show && callType == CallType.GACHANEWCHAR) {
            foreach (Transform rare in rareSprite) {
                rare.gameObject.SetActive(false);
            }
            foreach (Transform star in starList) {
                star.gameObject.SetActive(false);
            }
            glowParticle.SetActive(false);
		}

		isCharShowing = show;
		float time = (1 - (leftGroup.position.x/LEFT_GROUP_TO_X)) * GROUP_ANIM_TIME;
		LeftGroupAnim (time);
		RightGroupAnim (time);
		BottomGroupAnim (time);
		CentreGroupAnim (time);
		BgGroupAnim (time);
	}

	/// <summary>
	/// Builds a two-key legacy clip on localPosition.x from the current x to the target. Showing
	/// uses keys at 0 and time. Hiding uses keys at 0.06-time and 0.5-time, so time 0.1 gives keys
	/// at -0.04 and 0.4. Any clip already playing is stopped before the new one is added as "anim"
	/// and played.
	/// </summary>
	public void LeftGroupAnim(float time) {
		float fromX = leftGroup.localPosition.x;
		float toX = isCharShowing ? LEFT_GROUP_TO_X : 0;

		Animation anim = leftGroup.gameObject.GetComponent<Animation>();
		if(anim.isPlaying)
			anim.Stop();

		AnimationCurve curveX = new AnimationCurve();
		curveX.AddKey(isCharShowing ? 0 : (0.060000002f-time), fromX);
		curveX.AddKey(isCharShowing ? time : (0.5f-time), toX);

		AnimationClip animClip = new AnimationClip();
		animClip.legacy = true;
		animClip.SetCurve("", typeof(Transform), "localPosition.x", curveX);

		anim.AddClip(animClip, "anim");
		anim.Play("anim");
	}

	/// <summary>
	/// Same clip construction as LeftGroupAnim, driving rightGroup's x toward RIGHT_GROUP_TO_X or
	/// back to 0.
	/// </summary>
	public void RightGroupAnim(float time) {
		float fromX = rightGroup.localPosition.x;
		float toX = isCharShowing ? RIGHT_GROUP_TO_X : 0;

		Animation anim = rightGroup.gameObject.GetComponent<Animation>();
		if(anim.isPlaying)
			anim.Stop();

		AnimationCurve curveX = new AnimationCurve();
		curveX.AddKey(isCharShowing ? 0 : (0.060000002f-time), fromX);
		curveX.AddKey(isCharShowing ? time : (0.5f-time), toX);

		AnimationClip animClip = new AnimationClip();
		animClip.legacy = true;
		animClip.SetCurve("", typeof(Transform), "localPosition.x", curveX);

		anim.AddClip(animClip, "anim");
		anim.Play("anim");
	}

	/// <summary>
	/// Same clip construction, applied to localPosition.y with BOTTOM_GROUP_TO_Y as the target.
	/// </summary>
	public void BottomGroupAnim(float time) {
		float fromY = bottomGroup.localPosition.y;
		float toY = isCharShowing ? BOTTOM_GROUP_TO_Y : 0;


		Animation anim = bottomGroup.gameObject.GetComponent<Animation>();
		if(anim.isPlaying)
			anim.Stop();

		AnimationCurve curveY = new AnimationCurve();
		curveY.AddKey(isCharShowing ? 0 : (0.060000002f-time), fromY);
		curveY.AddKey(isCharShowing ? time : (0.5f-time), toY);

		AnimationClip animClip = new AnimationClip();
		animClip.legacy = true;
		animClip.SetCurve("", typeof(Transform), "localPosition.y", curveY);

		anim.AddClip(animClip, "anim");
		anim.Play("anim");
	}

	/// <summary>
	/// Ignores time: showing uses keys at 0.06 and 0.5, and hiding uses keys at 0 and
	/// SHOW_SKILL_ANIM_TIME. The x-scale curve also drives y so the scaling stays uniform, and a
	/// single key holds z at 1.
	/// </summary>
	public void CentreGroupAnim(float time) {
		Animation anim = centreGroup.gameObject.GetComponent<Animation>();
		float fromX = centreGroup.localPosition.x;
		float fromY = centreGroup.localPosition.y;
		float toX = isCharShowing ? CENTRE_GROUP_TO_X : 0;
		float toY = isCharShowing ? CENTRE_GROUP_TO_Y : 0;
		
		float fromScaleX = centreGroup.localScale.x;
		float toScaleX = isCharShowing ? CENTRE_GROUP_TO_SCALE : CENTRE_GROUP_FROM_SCALE;

		if(anim.isPlaying)
			anim.Stop();

		AnimationCurve curveX = new AnimationCurve();
		curveX.AddKey(isCharShowing ? 0.060000002f : 0, fromX);
		curveX.AddKey(isCharShowing ? 0.5f : SHOW_SKILL_ANIM_TIME, toX);

		AnimationCurve curveY = new AnimationCurve();
		curveY.AddKey(isCharShowing ? 0.060000002f : 0, fromY);
		curveY.AddKey(isCharShowing ? 0.5f : SHOW_SKILL_ANIM_TIME, toY);

		AnimationCurve curveScaleX = new AnimationCurve();
		curveScaleX.AddKey(isCharShowing ? 0.060000002f : 0, fromScaleX);
		curveScaleX.AddKey(isCharShowing ? 0.5f : SHOW_SKILL_ANIM_TIME, toScaleX);

		AnimationCurve curveScaleZ = new AnimationCurve();
		curveScaleZ.AddKey(0, 1);

		AnimationClip animClip = new AnimationClip();
		animClip.legacy = true;
		animClip.SetCurve("", typeof(Transform), "localPosition.x", curveX);
		animClip.SetCurve("", typeof(Transform), "localPosition.y", curveY);
		animClip.SetCurve("", typeof(Transform), "localScale.x", curveScaleX);
		animClip.SetCurve("", typeof(Transform), "localScale.y", curveScaleX);
		animClip.SetCurve("", typeof(Transform), "localScale.z", curveScaleZ);

		anim.AddClip(animClip, "anim");
		anim.Play("anim");
	}

	/// <summary>
	/// Mirrors CentreGroupAnim with the BG_* targets. BG_TO_SCALE is 1, so the scale ends at 1 in
	/// both directions.
	/// </summary>
	public void BgGroupAnim(float time) {
		Animation anim = bgGroup.gameObject.GetComponent<Animation>();
		float fromX = bgGroup.localPosition.x;
		float fromY = bgGroup.localPosition.y;
		float toX = isCharShowing ? BG_TO_X : 0;
		float toY = isCharShowing ? BG_TO_Y : 0;

		float fromScaleX = bgGroup.localScale.x;
		float toScaleX = isCharShowing ? BG_TO_SCALE : 1;

		if(anim.isPlaying)
			anim.Stop();

		AnimationCurve curveX = new AnimationCurve();
		curveX.AddKey(isCharShowing ? 0.060000002f : 0, fromX);
		curveX.AddKey(isCharShowing ? 0.5f : SHOW_SKILL_ANIM_TIME, toX);

		AnimationCurve curveY = new AnimationCurve();
		curveY.AddKey(isCharShowing ? 0.060000002f : 0, fromY);
		curveY.AddKey(isCharShowing ? 0.5f : SHOW_SKILL_ANIM_TIME, toY);

		AnimationCurve curveScaleX = new AnimationCurve();
		curveScaleX.AddKey(isCharShowing ? 0.060000002f : 0, fromScaleX);
		curveScaleX.AddKey(isCharShowing ? 0.5f : SHOW_SKILL_ANIM_TIME, toScaleX);

		AnimationCurve curveScaleZ = new AnimationCurve();
		curveScaleZ.AddKey(0, 1);

		AnimationClip animClip = new AnimationClip();
		animClip.legacy = true;
		animClip.SetCurve("", typeof(Transform), "localPosition.x", curveX);
		animClip.SetCurve("", typeof(Transform), "localPosition.y", curveY);
		animClip.SetCurve("", typeof(Transform), "localScale.x", curveScaleX);
		animClip.SetCurve("", typeof(Transform), "localScale.y", curveScaleX);
		animClip.SetCurve("", typeof(Transform), "localScale.z", curveScaleZ);

		anim.AddClip(animClip, "anim");
		anim.Play("anim");
	}

	/// <summary>
	/// Button tags: 99 opens the story, -1 hides both panels, and any other tag indexes
	/// passiveSkillData. While a touch is held, a raycast of up to 100 units follows the finger, so
	/// sliding onto another icon switches the panel. touchedPassive blocks dragging in onTouch
	/// until the touch is released.
	/// </summary>
	public void OnTouchPassiveSkill(tk2dButton sender) {
		switch (sender.touchEvent) {
		case tk2dButton.TouchEvent.DOWN:
			touchedPassive = true;
			if (sender.buttonTag != 99) {
				ShowPassiveDes(sender.buttonTag);
			} else {
				showStory ();
			}
			break;
		case tk2dButton.TouchEvent.HOLD:
			Vector3 screenpos = Common.GetTouchPosition(0);
			Ray ray = mCamera.ScreenPointToRay(screenpos);
			RaycastHit hit;
			Physics.Raycast( ray, out hit, 100 );
			
			//	Hit
			if ( hit.transform ) {
				if (hit.transform.gameObject.GetComponent<tk2dButton>()) {
					int buttonTag = hit.transform.gameObject.GetComponent<tk2dButton>().buttonTag;
					// Returns early when the finger is still over the panel already shown, so the
					// press sound and resize don't repeat.
					if (currentPassiveIndex == buttonTag) return;
					
					if (buttonTag != -1 && buttonTag != 99) {
						ShowPassiveDes(buttonTag);
					} else if (buttonTag == 99) {
						showStory ();
					} else if (buttonTag == -1) {
						HidePassiveDes();
						hideStory ();
					}
				}
			} else if (currentPassiveIndex != -1) {
				HidePassiveDes();
			}
			break;
		case tk2dButton.TouchEvent.UP:
			touchedPassive = false;
			HidePassiveDes();
			hideStory ();
			break;
		}
	}

	/// <summary>
	/// Resizes the panel by the change in preferred height between the old text and the new. When
	/// the old text measures 32, the background is first reset to 132.3. For example, a new height
	/// of 96 gives 132.3 + 64 = 196.3, and a new height of 40 gives 140.3, which is raised to the
	/// 164.3 minimum.
	/// </summary>
	private void ShowPassiveDes(int index) {
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/character_detail_hold_and_pop_button_press", 0f, false);
		passiveDesIconBg.sprite = UIResource.getPassiveBg(index < selfPassiveSkillCount);
		passiveDesIcon.sprite = UIResource.GetPassiveSkillIconSprite((int)passiveSkillData[index].skillID);
		passiveNameLabel.text = StringDefine.Translate(passiveSkillData[index].name);
		float popupHeight = passiveDesLabel.preferredHeight;
		if (popupHeight == 32) { // Set default height
			passiveDesBg.GetComponent<RectTransform>().sizeDelta = new Vector2(passiveDesBg.GetComponent<RectTransform>().sizeDelta.x, 132.3f);
		}
		passiveDesLabel.text = StringDefine.Translate(passiveSkillData[index].description);
		popupHeight = passiveDesLabel.preferredHeight - popupHeight + passiveDesBg.GetComponent<RectTransform>().sizeDelta.y;
		popupHeight = popupHeight < 164.3f?164.3f:popupHeight;
		passiveDesBg.GetComponent<RectTransform>().sizeDelta = new Vector2(passiveDesBg.GetComponent<RectTransform>().sizeDelta.x, popupHeight);
		passiveDesBg.gameObject.SetActive(true);
		currentPassiveIndex = index;
	}

	private void HidePassiveDes() {
		passiveDesBg.gameObject.SetActive(false);
		currentPassiveIndex = -1;
	}

	/// <summary>
	/// Ignored while a passive is held, during the gacha reveal and during evolution.
	/// </summary>
	public void onTouch (tk2dButton sender) {
		if (touchedPassive || showingGachaNewCharacter || !evoEnd) {
		    return;
		}
		
		int touchCount = Common.GetTouchCount();
		bool isTouchUp = Common.IsTouchUp(0);
		
		// A drag ends on touch-up or when no touches remain, and only once leftGroup's animation
		// has stopped. If the character is hidden, dragging past LEFT_GROUP_TO_X/20 (-26) snaps it
		// open, so x = -30 opens it. If it is showing, the release hides it. Otherwise a touch
		// held under 0.25s counts as a tap and acts as back.
		if (touchCount == 0 || isTouchUp) {
			if (isFingerTouching) {
				if (isTouchUp
			    && !leftGroup.GetComponent<Animation>().isPlaying) {
					if (!isCharShowing && leftGroup.localPosition.x < LEFT_GROUP_TO_X/20) {
						ShowCharacter (true);
					} else if (isCharShowing) {
						ShowCharacter(false);
					} else if (sender.holdTime < 0.25f) {
						onClickBack();
					}
					isFingerTouching = false;
				}
				return;
			}
			
		}
		// One finger moves leftGroup by the finger's x change, clamped to [LEFT_GROUP_TO_X, 0].
		// perc = x / LEFT_GROUP_TO_X places the other groups in proportion. For example, x = -260
		// gives perc 0.5: right x 75, bottom y -240, centre (-73.7, 0) at scale 1.1, and
		// background x 27.5.
		if (touchCount == 1 && !leftGroup.GetComponent<Animation>().isPlaying) {
			float touchX = Common.GetTouchPosition(0).x;
			if (!isFingerTouching && Common.IsTouchDown(0)) {
				isFingerTouching = true;
				lastTouchX = touchX;
			} else if (isFingerTouching) {
				Vector3 pos = leftGroup.transform.localPosition;
				float posX = pos.x - lastTouchX + touchX;
				if (posX > 0) {
					posX = 0;
				} else if (posX < LEFT_GROUP_TO_X) {
					posX = LEFT_GROUP_TO_X;
				}
				leftGroup.transform.localPosition = new Vector3(posX, pos.y, pos.z);
				lastTouchX = touchX;

				float perc = leftGroup.transform.localPosition.x/LEFT_GROUP_TO_X;

				pos = rightGroup.transform.localPosition;
				rightGroup.transform.localPosition = new Vector3(RIGHT_GROUP_TO_X * perc, pos.y, pos.z);

				pos = bottomGroup.transform.localPosition;
				bottomGroup.transform.localPosition = new Vector3(pos.x, BOTTOM_GROUP_TO_Y * perc, pos.z);

				pos = centreGroup.transform.localPosition;
				Vector3 scale = centreGroup.transform.localScale;
				centreGroup.transform.localPosition = new Vector3(CENTRE_GROUP_TO_X * perc, CENTRE_GROUP_TO_Y * perc, pos.z);
				centreGroup.transform.localScale = new Vector3(1 + (CENTRE_GROUP_TO_SCALE-1) * perc, 1 + (CENTRE_GROUP_TO_SCALE-1) * perc, scale.z);

				pos = bgGroup.transform.localPosition;
				scale = bgGroup.transform.localScale;
				bgGroup.transform.localPosition = new Vector3(BG_TO_X * perc, BG_TO_Y * perc, pos.z);
				bgGroup.transform.localScale = new Vector3(1 + (BG_TO_SCALE-1) * perc, 1 + (BG_TO_SCALE-1) * perc, scale.z);
			}
		}
	}

	private void showStory() {
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/character_detail_skills_bar_down", 0f, false);
		
		storyPopup.SetActive (true);
		// Setting 99 lets the HOLD handler skip reopening the story popup while the finger stays
		// on it.
		currentPassiveIndex = 99;
	}

	private void hideStory() {
		storyPopup.SetActive (false);
		currentPassiveIndex = -1;
	}

	/// <summary>
	/// Gacha reveal coroutine. The close button is hidden, the portrait appears, and after 0.5s a
	/// rarity sprite shows at index rarity-2 clamped to 0..3, so rarity 1 maps to 0, 3 to 1 and 6
	/// to 3. After another 0.5s the stars appear one every 0.1s, and 0.2s later the close button
	/// returns.
	/// </summary>
	public IEnumerator showGachaNewCharacter(GachaData gachaData) {
		callType = CallType.GACHANEWCHAR;
		showingGachaNewCharacter = true;
        closeButton.gameObject.SetActive(false);
		glowParticle.SetActive(true);

        foreach (Transform rare in rareSprite) {
            rare.gameObject.SetActive(false);
        }
        foreach (Transform star in starList) {
            star.gameObject.SetActive(false);
        }

		character.sprite = UIResource.GetHeroProfilePicSprite(gachaData.heroInfo.cardNo);

		AudioController.Play ("Sounds/SFX Master/ogg/UI/Gacha/alt/character_light shine", 0f, false);
		character.transform.parent.GetComponent<Animation>().Play("charAppear");
		yield return new WaitForSeconds(0.5f);
        
        int rarity = gachaData.heroInfo.rarity;
        int rareIndex = rarity - 2;
        if (rareIndex < 0) rareIndex = 0;
        if (rareIndex > 3) rareIndex = 3;
        rareSprite[rareIndex].gameObject.SetActive(true);
        
        yield return new WaitForSeconds(0.5f);

        float posX = 0;
        float posY = 0;
        float posZ = 0;
        AudioController.Play ("Sounds/SFX Master/ogg/UI/ScoreBoard/star", 0f, false);
        // The case offsets equal (rarity-1)*29.5, which centres the stars on STAR_POS_X. For
        // example, rarity 3 starts at 123-59 = 64, putting stars at 64, 123 and 182. Rarity 1 has
        // no offset. starList needs at least rarity entries.
        for (int i = 0; i < rarity; i++) {
        	posX = STAR_POS_X;
        	posY = STAR_POS_Y;
        	posZ = STAR_POS_Z;
        	switch (rarity) {
        	case 2:
        		posX -= 29.5f;
        		break;
        	case 3:
        		posX -= STAR_WIDTH;
        		break;
        	case 4:
        		posX -= 88.5f;
        		break;
        	case 5:
        		posX -= 118f;
        		break;
        	case 6:
        		posX -= 147.5f;
        		break;
        	}
        	posX += i * STAR_WIDTH;
            starList[i].transform.localPosition = new Vector3(posX , posY, posZ);
            starList[i].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }
		
		yield return new WaitForSeconds(0.2f);

		closeButton.gameObject.SetActive(true);
		showingGachaNewCharacter = false;
	}

	/// <summary>
	/// Fills the super and leader skill panels, and expects superSkillData and leaderSkillData to
	/// be set. The super skill name ends in "/ Lv MAX" when its level equals the hero's
	/// maxSkillLevel, and otherwise in the number, for example "/ Lv 3".
	/// </summary>
	private void setupSkillDetail() {
		skillShowing = false;
		fromHeight1 = 91.4f;
		fromHeight2 = 50;
		toHeight1 = 152.4f;
		toHeight2 = 120;
		buttonFromHeight = 100;
		buttonToHeight = 230;
		buttonWidth = 649.76f;
		
		// Both labels are cleared before their empty preferred heights are measured.
		superSkillDesLabel.text = "";
		
		leaderSkillDesLabel.text = "";
		
		float superSkillDesHeight = superSkillDesLabel.preferredHeight;
		float leaderSkillDesHeight = leaderSkillDesLabel.preferredHeight;
		
		superSkillIcon.sprite = UIResource.GetSuperSkillRangeType(SuperSkillDefine.GetSuperSkillDataBySkillId((int)superSkillData.skillID).rangeType);
		superSkillNameLabel.text = StringDefine.Translate(superSkillData.name) + " / Lv " + ((int)superSkillData.level == bagHero.maxSkillLevel ? "MAX" : superSkillData.level.ToString());
		superSkillDesLabel.text = StringDefine.Translate(superSkillData.description);
		
		leaderSkillNameLabel.text = StringDefine.Translate(leaderSkillData.name);
		leaderSkillDesLabel.text = StringDefine.Translate(leaderSkillData.description);
	}
}
