/*
 * Shows the post-battle score board. On Show it submits the stored match result to the server, and
 * the END_GAME callback loads the returned rewards into the widgets through setup(). Page 1 then
 * reveals objectives, star rating and drops as a timed coroutine. The OK button moves to page 2,
 * where user and hero experience bars animate level by level. Each bar track reports to endAnim(),
 * and when all tracks finish, a chain of popups runs: level-up, then pal gain, then achievements,
 * then the OK button again. A touch during either reveal stops the coroutines and jumps straight
 * to the final state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class UIBattleResult : MainUI
{
	/// <summary>
	/// X position of the first drop column. Rows always restart at this x, while y and z come from
	/// dropEmptySlot.
	/// </summary>
	private static readonly float DROP_X = -225.30f;
	/// <summary>
	/// Horizontal spacing between drop columns. It is also the extra background and mask height
	/// added for each drop row past the first.
	/// </summary>
	private static readonly float DROP_W = 90f;
	/// <summary>
	/// Vertical step per drop row. It is negative, so each later row sits below the one before it.
	/// </summary>
	private static readonly float DROP_H = -90f;
	
	/// <summary>
	/// The two page roots. onClickBack checks page1.activeSelf to decide whether OK opens page 2 or
	/// leaves the screen.
	/// </summary>
	public GameObject							page1;
	public GameObject							page2;
	
	/// <summary>
	/// Indexed up to result.rating by showPage1 and skipPage1, so it needs at least as many entries
	/// as the highest rating.
	/// </summary>
	public List<GameObject>						starList;
	public List<Text>							islandLabel;
	public List<Text>							stageLabel;

	public List<GameObject>						titleList;
	
	public List<GameObject>						tickList;
	public List<Text>							objectiveLabelList;
	
	public Image								coinIcon;
	public Text									coinLabel;
	public Image								expIcon;
	public Text									expLabel;
	
	public Image								dropEmptySlot;
	/// <summary>
	/// Pooled drop slots. Index 0 is the template that setup() clones when a result has more hero
	/// or equipment drops than the list holds.
	/// </summary>
	public List<HeroSlot>						dropHeroSlotList;
	public List<EQSlot>							dropEqSlotList;
	public Button								okButton;
	
	public tk2dTextMesh							rankLabel;
	public Text									addExpLabel;
	public Text									nextExpLabel;
	public Image								expBar;
	
	/// <summary>
	/// Four fixed party slots. setup() fills them in order from result.hero and hides the rest;
	/// anim and noAnim address them by the same index.
	/// </summary>
	public List<HeroSlot>						heroSlotList;
	public List<Image>							heroExpBarList;
	public List<Text>							heroNextExpLabelList;
	public GameObject							levelUpObject;
	public List<GameObject>						heroLevelUpObjectList;
	public List<GameObject>						heroEmptyList;
	
	public GameObject							bgGroup;
	public GameObject							objectiveGroup;
	public GameObject							dropGroup;
	public GameObject							rankGroup;
	public GameObject							heroGroup;
	
	public RectTransform						bgRect;
	public RectTransform						objectiveRect;
	public RectTransform						bounsRect;
	/// <summary>
	/// Three objective rows: main objective first, then the first and second bonus objectives.
	/// </summary>
	public List<Transform>						objectiveList;
	
	/// <summary>
	/// Its height grows with the objective text and the drop rows in setup(), then is set to a
	/// fixed value when page 2 opens.
	/// </summary>
	public RectTransform						maskRect;
	
	private MainUIController					mainUIController;
	
	/// <summary>
	/// Server-processed match result. It is assigned in ServerSubmitCallback before setup() and
	/// read by every later step.
	/// </summary>
	private MatchResultReturnServerData			result;
	
	/// <summary>
	/// Number of experience-bar tracks that have reported to endAnim(). The popup chain starts once
	/// it reaches one (the user) plus the hero count.
	/// </summary>
	private int									ended = 0;
	
	/// <summary>
	/// True only while the page 1 or page 2 reveal coroutine is running; Update uses these flags to
	/// route a touch to the matching skip method.
	/// </summary>
	private bool								showingPage1 = false;
	private bool								showingPage2 = false;
	/// <summary>
	/// Number of drop slots, heroes then equipment, whose show animation showPage1 has already
	/// started, so skipPage1 plays only the remaining ones.
	/// </summary>
	private int									slotAnim = 0;

	protected override void Awake()
	{
		base.Awake();
		
		mainUIController = uIController as MainUIController;
		
		// The handler is named by string, so renaming FriendRequestCallback breaks this
		// registration.
		EventManager.GetInstance().addEventListener(ServerEvent.FRIEND_REQUEST, this.gameObject, "FriendRequestCallback");
	}
	
	public override void Show()
	{
		// Started by name so the coroutine can later be stopped by StopAllCoroutines in the skip
		// methods.
		base.StartCoroutine("loadData");
		AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Score Board Music");
	}
	
	public override void Hide()
	{
	}
	
	public override void onClickBack()
	{
		// Nothing happens while the OK button is hidden, which keeps a back press from
		// interrupting a reveal or a popup chain.
		if(okButton.IsActive())
		{
			if(page1.activeSelf)
			{
				okButton.enabled = false;
				AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_press");
				okButton.gameObject.SetActive(false);
				// The button stays hidden until endAnim or a popup callback shows it again, after
				// page 2 has finished.
				base.StartCoroutine("showPage2");
			}
			else
			{
				okButton.enabled = false;
				AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_press_back_to_main_UI");
				
				// A stage story is played only when it is non-empty and the UserFinishedStage call
				// for this stage returns true; otherwise control goes back to the main UI
				// controller.
				if (result.stageInfo.story != null && result.stageInfo.story != string.Empty && ServerConnection.GetInstance().UserFinishedStage(result.stageInfo.stageID, true))
				{
					GotoStory(result.stageInfo.story);
				}
				else
				{
					mainUIController.afterBattleResult();
				}
			}
		}
	}
	
	private IEnumerator loadData()
	{
		// Waits one frame before registering the listener and submitting.
		yield return 0;
		EventManager.GetInstance().addEventListener(ServerEvent.END_GAME.ToString(), this.gameObject, "ServerSubmitCallback");
		ServerConnection.GetInstance().SubmitMatchResult(GlobalData.GetInstance().matchResultServerData);
	}
	
	/// <summary>
	/// Receives the END_GAME response. A SUCCESS result whose payload status is 1 is the only path
	/// that builds and shows the board.
	/// </summary>
	private void ServerSubmitCallback(ServerEvent e)
	{
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			// This local shadows the result field; the field itself is assigned from
			// StageDataLoader further down.
			int result = (int)((MatchResultReturnServerData)e.arguments["result"]).status;
			if(result == 1)
			{
				// The stored match data, the finished flag and the battle statistics are cleared
				// only after the server has accepted the submission.
				GlobalData.GetInstance().matchResultServerData = null;
				GlobalData.GetInstance().finishedMatch = false;

				StatisticController.GetInstance().ClearBattleStat();

				this.result = StageDataLoader.GetInstance().GetMatchResult();
				setup();
				
				mainUIController.setColliderEnable(false);

				if(uIController.isTutorial)
				{
					uIController.checkTutorial();
				}

				if (mainUIController.isTutorial && mainUIController.uIMainTutor.tutorialId == MainUITutor.MainTutorialId.BATTLE)
				{
					mainUIController.uIMainTutor.tutorialStep = MainUITutor.MainTutorialStep.REWARD;
					mainUIController.playTutorial();
				}
				StartCoroutine("showPage1");
			}
			else
			{
				// A non-1 status shows an alert whose OK button leaves the board through
				// afterBattleResult.
				mainUIController.showAlertPopup(StringDefine.CONNECTION_ERROR_2, StringDefine.OK, () => mainUIController.afterBattleResult());
			}
		}
		else
		{
			mainUIController.showErrorPopup(e.error);
		}
	}
	
	/// <summary>
	/// Fills every widget from result and the current stage, grows the layout to fit the objective
	/// text and the drop rows, then builds the drop grid and the starting experience bars.
	/// </summary>
	private void setup()
	{
		StageStaticInfo stage = ServerConnection.GetInstance().GetStage((int)GlobalData.GetInstance().currentStage);
		string islandName = ServerConnection.GetInstance().GetChapterStages((int)GlobalData.GetInstance().currentChapter).name;
		string stageName = stage.name;
		List<StageObjectiveServerData> mainObjective = stage.mainObjective;
		List<StageObjectiveServerData> bonusObjective = stage.bonusObjective;
		string mainObjText = string.Empty;
		string bonusObjText1 = string.Empty;
		string bonusObjText2 = string.Empty;
		// Rows with no objective are hidden. Their label text stays empty, so the measured height
		// gap below is usually zero or negative.
		if(mainObjective != null && mainObjective.Count >= 1)
		{
			mainObjText = mainObjective[0].description;
			objectiveList[0].gameObject.SetActive(true);
		}
		else
		{
			objectiveList[0].gameObject.SetActive(false);
		}
		if(bonusObjective != null && bonusObjective.Count >= 1)
		{
			bonusObjText1 = bonusObjective[0].description;
			objectiveList[1].gameObject.SetActive(true);
		}
		else
		{
			objectiveList[1].gameObject.SetActive(false);
		}
		if(bonusObjective != null && bonusObjective.Count >= 2)
		{
			bonusObjText2 = bonusObjective[1].description;
			objectiveList[2].gameObject.SetActive(true);
		}
		else
		{
			objectiveList[2].gameObject.SetActive(false);
		}
		
		// Hero and equipment drops are resolved to display data through ServerConnection, using
		// the id and level from the result.
		int coin = (int)result.money;
		int exp = (int)result.exp;
		List<BagHeroes> heroDropList = new List<BagHeroes>();
		foreach(CardsResultServerData card in result.cards)
		{
			heroDropList.Add(ServerConnection.GetInstance().GetHeroCard((int)card.cardID, (int)card.level));
		}
		List<EquipmentsServerData> eqDropList = new List<EquipmentsServerData>();
		foreach(EquipmentResultServerData equip in result.equipments)
		{
			eqDropList.Add(ServerConnection.GetInstance().GetEquipByID((int)equip.equipmentID, (int)equip.level));
		}
		int dropCount = heroDropList.Count + eqDropList.Count;
		
		// Each gap is the label's preferred height after the new text minus its height before. For
		// example, a row measured at 30 that wraps to 60 gives a gap of 30, and everything below
		// it shifts down by that amount.
		float mainObjectiveGap = objectiveLabelList[0].preferredHeight;
		objectiveLabelList[0].text = mainObjText;
		mainObjectiveGap = objectiveLabelList[0].preferredHeight - mainObjectiveGap;
		float bonusObjectiveGap1 = objectiveLabelList[1].preferredHeight;
		objectiveLabelList[1].text = bonusObjText1;
		bonusObjectiveGap1 = objectiveLabelList[1].preferredHeight - bonusObjectiveGap1;
		float bonusObjectiveGap2 = objectiveLabelList[2].preferredHeight;
		objectiveLabelList[2].text = bonusObjText2;
		bonusObjectiveGap2 = objectiveLabelList[2].preferredHeight - bonusObjectiveGap2;
		// Integer division counts the extra rows. With 7 drops, (7-1)/6 = 1, so the gap is 90;
		// with 6 drops the gap is 0; with 0 drops, (-1)/6 truncates to 0.
		float dropGap = (dropCount - 1) / 6 * DROP_W;	
		
		objectiveRect.sizeDelta = new Vector2(objectiveRect.sizeDelta.x, objectiveRect.sizeDelta.y + mainObjectiveGap + bonusObjectiveGap1 + bonusObjectiveGap2);	
		bgRect.sizeDelta = new Vector2(bgRect.sizeDelta.x, bgRect.sizeDelta.y + mainObjectiveGap + bonusObjectiveGap1 + bonusObjectiveGap2 + dropGap);	
		// Only the bonus gaps enlarge the bonus box, because it holds just the two bonus rows.
		bounsRect.sizeDelta = new Vector2(bounsRect.sizeDelta.x, bounsRect.sizeDelta.y + bonusObjectiveGap1 + bonusObjectiveGap2);	
		
		// Each row moves down by the growth of every row above it.
		objectiveList[1].transform.localPosition = new Vector3(objectiveList[1].transform.localPosition.x, objectiveList[1].transform.localPosition.y - mainObjectiveGap, objectiveList[1].transform.localPosition.z);	
		objectiveList[2].transform.localPosition = new Vector3(objectiveList[2].transform.localPosition.x, objectiveList[2].transform.localPosition.y - mainObjectiveGap - bonusObjectiveGap1, objectiveList[2].transform.localPosition.z);	
		
		titleList[1].transform.localPosition = new Vector3(titleList[1].transform.localPosition.x, titleList[1].transform.localPosition.y - mainObjectiveGap - bonusObjectiveGap1 - bonusObjectiveGap2, titleList[1].transform.localPosition.z);	
		dropGroup.transform.localPosition = new Vector3(dropGroup.transform.localPosition.x, dropGroup.transform.localPosition.y - mainObjectiveGap - bonusObjectiveGap1 - bonusObjectiveGap2, dropGroup.transform.localPosition.z);
		
		maskRect.sizeDelta = new Vector2(maskRect.sizeDelta.x, maskRect.sizeDelta.y + mainObjectiveGap + bonusObjectiveGap1 + bonusObjectiveGap2 + dropGap);
		
		islandLabel[0].text = islandName;
		islandLabel[1].text = islandName;
		stageLabel[0].text = stageName;
		stageLabel[1].text = stageName;
		// Values from 1000 up get invariant comma grouping, so 12345 shows as 12,345. Smaller
		// values have no separator and use plain ToString.
		if(coin >= 1000)
		{
			coinLabel.text = coin.ToString("#,#", CultureInfo.InvariantCulture);
		}
		else
		{
			coinLabel.text = coin.ToString();
		}
		expLabel.text = exp.ToString();
		
		int heroSlotIndex = 0;
		int eqSlotIndex = 0;
		// The grid origin takes its y and z from the empty-slot template, so the first row lines
		// up with it.
		Vector3 initPos = new Vector3(DROP_X, dropEmptySlot.transform.localPosition.y, dropEmptySlot.transform.localPosition.z);
		// Cells are filled row by row, six per row: hero drops first, then equipment, then empty
		// fillers. For example, 2 heroes and 1 equipment fill three cells and leave three empties.
		for(int row = 0;row < (dropCount - 1) / 6 + 1;row++)
		{
			for(int col = 0;col < 6;col++)
			{
				Vector3 pos = new Vector3(initPos.x + col * DROP_W, initPos.y + DROP_H * row, initPos.z);
				if(heroSlotIndex < heroDropList.Count)
				{
					if(heroSlotIndex >= dropHeroSlotList.Count)
					{
						// Clones the first slot under the same parent and keeps its scale. The
						// clone is kept in the list, so later results reuse it.
						dropHeroSlotList.Add(Instantiate(dropHeroSlotList[0]) as HeroSlot);
						dropHeroSlotList[heroSlotIndex].transform.SetParent(dropHeroSlotList[0].transform.parent);
						dropHeroSlotList[heroSlotIndex].transform.localScale = dropHeroSlotList[0].transform.localScale;
					}
					HeroSlot slot = dropHeroSlotList[heroSlotIndex];
					slot.transform.localPosition = pos;
					slot.bg.sprite = UIResource.GetRankBgSprite(heroDropList[heroSlotIndex].rarity);
					slot.charIcon.sprite = UIResource.GetHeroIconSprite(heroDropList[heroSlotIndex].cardNo);
					slot.elementIcon.sprite = UIResource.GetElementIconSprite(heroDropList[heroSlotIndex].element);
					// The star string repeats one asterisk per rarity point.
					slot.label.text = "Lv " + heroDropList[heroSlotIndex].level;
					string starText = string.Empty;
					for(int i = 0;i < heroDropList[heroSlotIndex].rarity;i++)
					{
						starText += "*";
					}
					slot.starLabel.text = starText;
					slot.gameObject.SetActive(true);
					heroSlotIndex++;
				}
				else if(eqSlotIndex < eqDropList.Count)
				{
					if(eqSlotIndex >= dropEqSlotList.Count)
					{
						dropEqSlotList.Add(Instantiate(dropEqSlotList[0]) as EQSlot);
						dropEqSlotList[eqSlotIndex].transform.SetParent(dropEqSlotList[0].transform.parent);
						dropEqSlotList[eqSlotIndex].transform.localScale = dropEqSlotList[0].transform.localScale;
					}
				    EQSlot equipmentSlot = dropEqSlotList[eqSlotIndex];
				    equipmentSlot.transform.localPosition = pos;
				    equipmentSlot.bg.sprite = UIResource.GetEQRankBgSprite((int)eqDropList[eqSlotIndex].rarity);
				    equipmentSlot.eqIcon.sprite = UIResource.GetEquipIconSprite((int)eqDropList[eqSlotIndex].equipNo);
				    equipmentSlot.eqIcon.SetNativeSize();
					equipmentSlot.setRankLabel(eqDropList[eqSlotIndex]);
				    equipmentSlot.gameObject.SetActive(true);
				    eqSlotIndex++;
				}
				else
				{
					// Empty fillers are fresh instances that are not stored anywhere, so each call
					// to setup() creates new ones.
					Image emptySlot = Instantiate(dropEmptySlot) as Image;
					emptySlot.transform.SetParent(dropEmptySlot.transform.parent);
					emptySlot.transform.localScale = dropEmptySlot.transform.localScale;
					emptySlot.transform.localPosition = pos;
					emptySlot.gameObject.SetActive(true);
				}
			}	
		}
		
		rankLabel.text = result.user.fromLevel + "";
		addExpLabel.text = "+" + result.exp;
		
		float currentExpBarScale = 0f;
		
		// UserLevelupPreview is used here as the experience threshold where a level begins, so the
		// bar fraction is the progress between this level's threshold and the next.
		float totalUserLevelExp = ServerConnection.GetInstance().UserLevelupPreview((int)result.user.fromLevel + 1);
		int prevExp = (int)result.user.fromExp;
		int prevTotalExp = ServerConnection.GetInstance().UserLevelupPreview((int)result.user.fromLevel);
		// For example, thresholds of 400 and 600 with fromExp 450 give (450-400)/(600-400) = 0.25,
		// and the label shows 600-450 = 150.
		currentExpBarScale = (float)(prevExp - prevTotalExp) / (float)(totalUserLevelExp - prevTotalExp);
		nextExpLabel.text = "" + (totalUserLevelExp - (int)result.user.fromExp);
		currentExpBarScale = currentExpBarScale < 0 ? 0 : currentExpBarScale;
		currentExpBarScale = currentExpBarScale > 1f ? 1f : currentExpBarScale;
		expBar.transform.localScale = new Vector3(currentExpBarScale, 1, 1);
		
		// Exactly four party slots are handled. Heroes past the fourth in result.hero are not
		// shown here.
		for(int i = 0;i < 4; i++)
		{
			if(i < result.hero.Count)
			{
				// The hero card is looked up at level 1 only for its icon, element, rarity and
				// maxLevel; the level shown comes from the result.
				BagHeroes hero = ServerConnection.GetInstance().GetHeroCard((int)result.hero[i].cardID,1);
				heroSlotList[i].charIcon.sprite = UIResource.GetHeroIconSprite(hero.cardNo);
				heroSlotList[i].elementIcon.sprite = UIResource.GetElementIconSprite(hero.element);
				heroSlotList[i].bg.sprite = UIResource.GetRankBgSprite(hero.rarity);
				string starText = string.Empty;
				for(int s = 0;s < hero.rarity;s++)
				{
					starText += "*";
				}
				heroSlotList[i].label.text = "Lv " + result.hero[i].fromLevel;
				heroSlotList[i].starLabel.text = starText;
				
				int currentHeroLevelExp = DB.GetInstance().heroExp((int)result.hero[i].cardID, (int)result.hero[i].fromLevel);
				int totalHeroLevelExp = DB.GetInstance().heroExp((int)result.hero[i].cardID, (int)result.hero[i].fromLevel + 1);
				int heroExpLeft = (int)result.hero[i].fromExp;
				int nextHeroLevelExp = totalHeroLevelExp - heroExpLeft;
				float heroExpBarScale = (float)(heroExpLeft - currentHeroLevelExp) / (float)(totalHeroLevelExp - currentHeroLevelExp);
				// A hero already sitting at the max-level experience total shows a full bar and 0
				// remaining.
				if((int)result.hero[i].fromExp == DB.GetInstance().heroExp(hero.cardID, hero.maxLevel))	// existing max level
				{
					heroExpBarScale = 1;
					nextHeroLevelExp = 0;
				}
				heroNextExpLabelList[i].text = "" + nextHeroLevelExp;
				heroExpBarScale = heroExpBarScale < 0 ? 0 : heroExpBarScale;
				heroExpBarScale = heroExpBarScale > 1 ? 1 : heroExpBarScale;
				heroExpBarList[i].transform.localScale = new Vector3(heroExpBarScale, 1, 1);
				heroEmptyList[i].gameObject.SetActive(false);
			}
			else
			{
				heroSlotList[i].gameObject.SetActive(false);
				heroEmptyList[i].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Page 1 reveal: background, objectives, one tick and star per rating point, then drop slots
	/// flipping in 0.2 s apart, and finally the OK button. Touches during this time trigger
	/// skipPage1 through showingPage1.
	/// </summary>
	private IEnumerator showPage1()
	{
		showingPage1 = true;
		
		yield return 0;
		
		bgGroup.SetActive(true);
		AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/score_board_pop_up");
		yield return new WaitForSeconds(0.5f);
		titleList[0].SetActive(true);
		objectiveGroup.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		// result.rating sets how many ticks and stars appear, and each must exist in tickList and
		// starList.
		for(int i = 0;i < (int)result.rating;i++)
		{
			tickList[i].SetActive(true);
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_tick");
			yield return new WaitForSeconds(0.15f); 
			starList[i].SetActive(true);
			AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/star");
			yield return new WaitForSeconds(0.25f);
		}
		yield return new WaitForSeconds(0.3f);
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");
		titleList[1].SetActive(true);
		dropGroup.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		foreach(HeroSlot slot in dropHeroSlotList)
		{
			slot.GetComponent<Animation>().Play("HeroSlotShow");
			// Counts slots whose animation has started, so skipPage1 knows which ones to play.
			slotAnim += 1;
			AudioController.Play("Sounds/SFX Master/ogg/UI/Gacha/character_coin_flip");
			yield return new WaitForSeconds(0.2f);
		}
		foreach(EQSlot slot in dropEqSlotList)
		{
			slot.GetComponent<Animation>().Play("EquipSlotShow");
			slotAnim += 1;
			AudioController.Play("Sounds/SFX Master/ogg/UI/Gacha/character_coin_flip");
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(0.5f);
		AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_button_pop_up");
		okButton.enabled = true;
		okButton.gameObject.SetActive(true);
		showingPage1 = false;
	}
	
	/// <summary>
	/// Stops the page 1 coroutine and applies its final state at once. Tick and star sounds play
	/// once each, and only if at least one of them was still hidden.
	/// </summary>
	private void skipPage1()
	{
		StopAllCoroutines();
		showingPage1 = false;

		bgGroup.SetActive(true);
		titleList[0].SetActive(true);
		objectiveGroup.SetActive(true);
		bool playTick = false;
		bool playStar = false;
		for(int i = 0;i < (int)result.rating;i++)
		{
			if(!tickList[i].activeSelf)
			{
				tickList[i].SetActive(true);
				playTick = true;
			}
				
			if(!starList[i].activeSelf)
			{
				starList[i].SetActive(true);
				playStar = true;
			}
		}
		if(playTick)
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_tick");
		}
		if(playStar)
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/star");
		}
		titleList[1].SetActive(true);
		dropGroup.SetActive(true);
		int index = 0;
		foreach(HeroSlot slot in dropHeroSlotList)
		{
			// Slots before slotAnim were animated by showPage1, so only the rest are played now.
			// The same index runs through hero slots and then equipment slots.
			if(index >= slotAnim)
			{
				slot.GetComponent<Animation>().Play("HeroSlotShow");
			}
			index++;
		}
		foreach(EQSlot slot in dropEqSlotList)
		{
			if(index >= slotAnim)
			{
				slot.GetComponent<Animation>().Play("EquipSlotShow");
			}
			index++;
		}
		AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_button_pop_up");
		okButton.enabled = true;
		okButton.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Page 2 reveal: hides page 1, sets the mask to a fixed height, eases the background to its
	/// page 2 height, shows the rank and hero groups, and then starts the bar animations.
	/// </summary>
	private IEnumerator showPage2()
	{
		yield return 0;
		
		showingPage2 = true;
		
		page1.SetActive(false);
		
		maskRect.sizeDelta = new Vector2(maskRect.sizeDelta.x, 447.3f);
			
		yield return new WaitForSeconds(0.5f);
		
		float fromH = bgRect.sizeDelta.y;
		float toH = 615.43f;
		float animTime = 0.3f;
		float time = 0f;
		// Linear resize over 0.3 s. The final assignment snaps to the exact height, because the
		// last frame's time usually stops short of animTime.
		while(time < animTime)
		{
			bgRect.sizeDelta = new Vector2(bgRect.sizeDelta.x, fromH + (toH - fromH) * time / animTime);
			yield return 0;
			time += Time.deltaTime;
		}
		bgRect.sizeDelta = new Vector2(bgRect.sizeDelta.x, toH);

		yield return new WaitForSeconds(0.3f);
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");
		page2.SetActive(true);
		
		titleList[2].SetActive(true);
		rankGroup.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");
		rankLabel.gameObject.SetActive(true);
		addExpLabel.gameObject.SetActive(true);
		nextExpLabel.gameObject.SetActive(true);
		titleList[3].SetActive(true);
		heroGroup.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		
		// One track for the user (-1) and one per hero, all running at once. Each calls endAnim
		// when it finishes.
		StartCoroutine("anim", -1);
		for(int i = 0; i < result.hero.Count; i++)
		{
			StartCoroutine("anim", i);
		}
		
		// Cleared right after the tracks start, so a touch during the bar animations no longer
		// triggers skipPage2.
		showingPage2 = false;
	}
	
	/// <summary>
	/// Applies the same level-by-level result as anim without waiting, for skipPage2. It sets the
	/// final bar, label and level text, plays the level-up sound at most once, and always ends with
	/// endAnim.
	/// </summary>
	private void noAnim(int index = -1)
	{
		bool playSE = false;
		
		int fromLv;
		int toLv;
		int fromExp;
		int toExp;
		if(index == -1)
		{	
			fromLv = (int)result.user.fromLevel;
			toLv = (int)result.user.toLevel;
			fromExp = (int)result.user.fromExp;
			toExp = (int)result.user.toExp;
		}
		else
		{
			fromLv = (int)result.hero[index].fromLevel;
			toLv = (int)result.hero[index].toLevel;
			fromExp = (int)result.hero[index].fromExp;
			toExp = (int)result.hero[index].toExp;
		}
		
		// A hero that starts at the max-level total is left as setup() drew it.
		if(index != -1 && fromExp == DB.GetInstance().heroExp((int)result.hero[index].cardID, ServerConnection.GetInstance().GetHeroCard((int)result.hero[index].cardID, 1).maxLevel))	// existing max level
		{
			// in this case don't play sound
			endAnim();
			return;
		}
		// A track that gained no level and no experience finishes at once.
		if(fromLv == toLv && fromExp == toExp)
		{
			endAnim();
			return;
		}
		
		float nextNeedExp1;
		int currentNeedExp1;
		float nextNeedExp2;
		int currentNeedExp2;
		if(index == -1)
		{	
			nextNeedExp1 = ServerConnection.GetInstance().UserLevelupPreview((int)result.user.fromLevel + 1);
			currentNeedExp1 = ServerConnection.GetInstance().UserLevelupPreview((int)result.user.fromLevel);
			nextNeedExp2 = ServerConnection.GetInstance().UserLevelupPreview((int)result.user.toLevel + 1);
			currentNeedExp2 = ServerConnection.GetInstance().UserLevelupPreview((int)result.user.toLevel);
		}
		else
		{
			nextNeedExp1 = DB.GetInstance().heroExp((int)result.hero[index].cardID, (int)result.hero[index].fromLevel + 1);
			currentNeedExp1 = DB.GetInstance().heroExp((int)result.hero[index].cardID, (int)result.hero[index].fromLevel);
			nextNeedExp2 = DB.GetInstance().heroExp((int)result.hero[index].cardID, (int)result.hero[index].toLevel + 1);
			currentNeedExp2 = DB.GetInstance().heroExp((int)result.hero[index].cardID, (int)result.hero[index].toLevel);
		}
		// Both progress fractions use float division, because the next-threshold values are float.
		float fromP = (fromExp - currentNeedExp1) / (nextNeedExp1 - currentNeedExp1);
		float toP = (toExp - currentNeedExp2) / (nextNeedExp2 - currentNeedExp2);
		
		int _fromLv = fromLv;
		int _fromExp = fromExp;
		float _fromP = fromP;
		
		// One pass per level from fromLv through toLv. Every pass but the last ends at a full bar
		// with a level-up; the last pass ends at toP.
		do
		{
			if(index != -1 && (int)result.hero[index].fromExp == DB.GetInstance().heroExp((int)result.hero[index].cardID, ServerConnection.GetInstance().GetHeroCard((int)result.hero[index].cardID, 1).maxLevel))	// existing max level
			{
				// in this case don't play sound
				endAnim();
				return;
			}
				
			int _toLv;
			if(_fromLv == toLv)
			{
				_toLv = _fromLv;
			}
			else
			{
				_toLv = _fromLv + 1;
			}
			
			int currentExp;
			int nextExp;
			if(index == -1)
			{	
				currentExp = ServerConnection.GetInstance().UserLevelupPreview(_fromLv);
				nextExp = ServerConnection.GetInstance().UserLevelupPreview(_fromLv + 1);
			}
			else
			{
				currentExp = DB.GetInstance().heroExp((int)result.hero[index].cardID, _fromLv);
				nextExp = DB.GetInstance().heroExp((int)result.hero[index].cardID, _fromLv + 1);
			}
			
			bool lvUp = false;		
			
			int _toExp;
			float _toP;
			if(_fromLv == toLv)
			{
				_toExp = toExp;
				_toP = toP;
			}
			else
			{
				_toExp = nextExp;
				_toP = 1f;
				lvUp = true;
			}
			
			if(index == -1)
			{
				// The label shows the experience still needed for the level being processed.
				nextExpLabel.text = "" + ((int)nextExp - (int)_toExp);
				_toP = _toP < 0 ? 0 : _toP;
				_toP = _toP > 1f ? 1f : _toP;
				expBar.transform.localScale = new Vector3(_toP, 1, 1);
			}
			else
			{
				if(_toExp == DB.GetInstance().heroExp((int)result.hero[index].cardID, ServerConnection.GetInstance().GetHeroCard((int)result.hero[index].cardID, 1).maxLevel))	// existing max level
				{
					heroNextExpLabelList[index].text = "" + 0;
					heroExpBarList[index].transform.localScale = new Vector3(1, 1, 1);
				}
				else
				{
					heroNextExpLabelList[index].text = "" + ((int)nextExp - (int)_toExp);
					_toP = _toP < 0 ? 0 : _toP;
					_toP = _toP > 1f ? 1f : _toP;
					heroExpBarList[index].transform.localScale = new Vector3(_toP, 1, 1);
				}
			}
			
			if(lvUp)
			{
				if(!playSE)
				{
					playSE = true;
				}
				if(index == -1)
				{	
					levelUpObject.SetActive(true);
					rankLabel.text = "" + (_fromLv + 1);
				}
				else
				{
					heroLevelUpObjectList[index].SetActive(true);
					heroSlotList[index].label.text = "Lv " + (_fromLv + 1);
				}
			}
			
			// Advancing past toLv ends the loop; otherwise the next level starts from an empty
			// bar.
			_fromLv++;
			if(_fromLv <= toLv)
			{
				_fromExp = nextExp;
				_fromP = 0;
			}
			
		}while(_fromLv <= toLv);
		
		if(playSE)
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_level_up");
		}
		
		endAnim();
	}
	
	/// <summary>
	/// Animated track for the user (index -1) or one hero. For each level crossed, the bar fills
	/// over 0.3 s. For example, going from level 3 to 5 fills to full twice with a level-up flash,
	/// then fills from 0 to the final fraction at level 5.
	/// </summary>
	private IEnumerator anim(int index = -1)
	{
		int fromLv;
		int toLv;
		int fromExp;
		int toExp;
		if(index == -1)
		{	
			fromLv = (int)result.user.fromLevel;
			toLv = (int)result.user.toLevel;
			fromExp = (int)result.user.fromExp;
			toExp = (int)result.user.toExp;
		}
		else
		{
			fromLv = (int)result.hero[index].fromLevel;
			toLv = (int)result.hero[index].toLevel;
			fromExp = (int)result.hero[index].fromExp;
			toExp = (int)result.hero[index].toExp;
		}
		
		// Same early exits as noAnim. Both still call endAnim, so the finished count stays
		// correct.
		if(index != -1 && fromExp == DB.GetInstance().heroExp((int)result.hero[index].cardID, ServerConnection.GetInstance().GetHeroCard((int)result.hero[index].cardID, 1).maxLevel))	// existing max level
		{
			// in this case don't play sound
			endAnim();
			yield break;
		}
		if(fromLv == toLv && fromExp == toExp)
		{
			endAnim();
			yield break;
		}
		
		float nextNeedExp1;
		int currentNeedExp1;
		float nextNeedExp2;
		int currentNeedExp2;
		if(index == -1)
		{	
			nextNeedExp1 = ServerConnection.GetInstance().UserLevelupPreview((int)result.user.fromLevel + 1);
			currentNeedExp1 = ServerConnection.GetInstance().UserLevelupPreview((int)result.user.fromLevel);
			nextNeedExp2 = ServerConnection.GetInstance().UserLevelupPreview((int)result.user.toLevel + 1);
			currentNeedExp2 = ServerConnection.GetInstance().UserLevelupPreview((int)result.user.toLevel);
		}
		else
		{
			nextNeedExp1 = DB.GetInstance().heroExp((int)result.hero[index].cardID, (int)result.hero[index].fromLevel + 1);
			currentNeedExp1 = DB.GetInstance().heroExp((int)result.hero[index].cardID, (int)result.hero[index].fromLevel);
			nextNeedExp2 = DB.GetInstance().heroExp((int)result.hero[index].cardID, (int)result.hero[index].toLevel + 1);
			currentNeedExp2 = DB.GetInstance().heroExp((int)result.hero[index].cardID, (int)result.hero[index].toLevel);
		}
		float fromP = (fromExp - currentNeedExp1) / (nextNeedExp1 - currentNeedExp1);
		float toP = (toExp - currentNeedExp2) / (nextNeedExp2 - currentNeedExp2);
		
		int _fromLv = fromLv;
		int _fromExp = fromExp;
		float _fromP = fromP;
		
		do
		{
			if(index != -1 && (int)result.hero[index].fromExp == DB.GetInstance().heroExp((int)result.hero[index].cardID, ServerConnection.GetInstance().GetHeroCard((int)result.hero[index].cardID, 1).maxLevel))	// existing max level
			{
				// in this case don't play sound
				endAnim();
				yield break;
			}
				
			int _toLv;
			if(_fromLv == toLv)
			{
				_toLv = _fromLv;
			}
			else
			{
				_toLv = _fromLv + 1;
			}
			
			int currentExp;
			int nextExp;
			if(index == -1)
			{	
				currentExp = ServerConnection.GetInstance().UserLevelupPreview(_fromLv);
				nextExp = ServerConnection.GetInstance().UserLevelupPreview(_fromLv + 1);
			}
			else
			{
				currentExp = DB.GetInstance().heroExp((int)result.hero[index].cardID, _fromLv);
				nextExp = DB.GetInstance().heroExp((int)result.hero[index].cardID, _fromLv + 1);
			}
			
			bool lvUp = false;		
			
			int _toExp;
			float _toP;
			if(_fromLv == toLv)
			{
				_toExp = toExp;
				_toP = toP;
			}
			else
			{
				_toExp = nextExp;
				_toP = 1f;
				lvUp = true;
			}
			
			float time = 0f;
			float animTime = 0.3f;
			// The remaining-experience label follows the bar. With thresholds 400 and 600 and
			// barScale 0.25, it shows 600 - (400 + 200*0.25) = 150.
			while(time < 0.3f)
			{
				AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/blue_level_bar", 0f, true);
				float scale = time / animTime;
				float barScale = _fromP + (_toP - _fromP) * scale;
				int needExp = (int)nextExp - (int)(currentExp + ((int)nextExp - (int)currentExp) * barScale);
				if(index == -1)
				{
					nextExpLabel.text = "" + needExp;
					barScale = barScale < 0 ? 0 : barScale;
					barScale = barScale > 1f ? 1f : barScale;
					expBar.transform.localScale = new Vector3(barScale, 1, 1);
				}
				else
				{
					heroNextExpLabelList[index].text = "" + needExp;
					barScale = barScale < 0 ? 0 : barScale;
					barScale = barScale > 1f ? 1f : barScale;
					heroExpBarList[index].transform.localScale = new Vector3(barScale, 1, 1);
				}
				yield return 0;
				time += Time.deltaTime;
			}
			// After the tween, the bar and label are set to the exact target, since the last frame
			// stops short of 0.3 s.
			if(index == -1)
			{
				nextExpLabel.text = "" + ((int)nextExp - (int)_toExp);
				_toP = _toP < 0 ? 0 : _toP;
				_toP = _toP > 1f ? 1f : _toP;
				expBar.transform.localScale = new Vector3(_toP, 1, 1);
			}
			else
			{
				if(_toExp == DB.GetInstance().heroExp((int)result.hero[index].cardID, ServerConnection.GetInstance().GetHeroCard((int)result.hero[index].cardID, 1).maxLevel))	// existing max level
				{
					heroNextExpLabelList[index].text = "" + 0;
					heroExpBarList[index].transform.localScale = new Vector3(1, 1, 1);
				}
				else
				{
					heroNextExpLabelList[index].text = "" + ((int)nextExp - (int)_toExp);
					_toP = _toP < 0 ? 0 : _toP;
					_toP = _toP > 1f ? 1f : _toP;
					heroExpBarList[index].transform.localScale = new Vector3(_toP, 1, 1);
				}
			}
			
			if(lvUp)
			{
				// The level-up object is turned off for one frame and then on again, so its
				// display restarts on every level gained.
				yield return 0;
				if(index == -1)
				{
					rankLabel.text = "" + (_fromLv + 1);
					levelUpObject.SetActive(false);
				}
				else
				{
					heroSlotList[index].label.text = "Lv " + (_fromLv + 1);
					heroLevelUpObjectList[index].SetActive(false);
				}
				yield return 0;
				if(index == -1)
				{
					levelUpObject.SetActive(true);
					AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_level_up");
				}
				else
				{
					heroLevelUpObjectList[index].SetActive(true);
					AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_level_up");
				}
				yield return new WaitForSeconds(0.2f);
			}
			
			_fromLv++;
			if(_fromLv <= toLv)
			{
				_fromExp = nextExp;
				_fromP = 0;
			}
			
		}while(_fromLv <= toLv);
		
		yield return new WaitForSeconds(0.2f);
		
		endAnim();
	}
	
	/// <summary>
	/// Counts finished tracks and acts only when the count equals the hero count plus one for the
	/// user. The board then opens the level-up popup if the user's level changed, otherwise pal
	/// gain, achievements or the OK button, in that order.
	/// </summary>
	private void endAnim()
	{
		ended++;
		if(ended == result.hero.Count + 1)
		{	
			if((int)result.user.fromLevel != (int)result.user.toLevel)
			{
				mainUIController.showBattleResultLevelUpPopup(result);
			}
			else
			{
				if((int)result.palGain > 0 && result.friend != null)
				{
					ShowPalGainPopup();
				}
				else
				{
					if(StageDataLoader.GetInstance().GetAchievement().Count > 0)
					{
						ShowAchievementPopup();
					}
					else
					{
						AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_button_pop_up");
						okButton.enabled = true;
						okButton.gameObject.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the first queued achievement and then removes it from the queue.
	/// achievementPopupCallback shows the next one until the queue is empty.
	/// </summary>
	public virtual void ShowAchievementPopup()
	{
		AutoRewardPopupData achievement = StageDataLoader.GetInstance().GetAchievement()[0];

		string achievementValue = string.Empty;
		string achievementName = StringDefine.GetNameHighlight("[" + achievement.name + "]");
		string achievementType = string.Empty;

		// The value and reward type come from the achievement itself when it has no nested reward,
		// and from the nested reward otherwise. Any other reward type leaves the type text empty.
		if(achievement.reward == null)
		{
			achievementValue = StringDefine.GetGainHighlight(achievement.value.ToString());
			if(achievement.type == Stage.RewardType.CANDY)
			{
				achievementType = StringDefine.CANDY;
			}
			else if(achievement.type == Stage.RewardType.DIAMOND)
			{
				achievementType = StringDefine.DIAMOND;
			}
			else if(achievement.type == Stage.RewardType.EQUIPMENT)
			{
				achievementType = StringDefine.EQUIPMENT;
			}
		}
		else
		{
			achievementValue = StringDefine.GetGainHighlight(achievement.reward.value.ToString());
			if(achievement.reward.reward == Stage.RewardType.CANDY)
			{
				achievementType = StringDefine.CANDY;
			}
			else if(achievement.reward.reward == Stage.RewardType.DIAMOND)
			{
				achievementType = StringDefine.DIAMOND;
			}
			else if(achievement.reward.reward == Stage.RewardType.EQUIPMENT)
			{
				achievementType = StringDefine.EQUIPMENT;
			}
		}
		
		string alertText = string.Format(StringDefine.ALERT_BATTLE_ACHIEVEMENT_REWARD, 
		achievementName, achievementValue, achievementType);

		mainUIController.showAlertPopup(alertText, StringDefine.OK, achievementPopupCallback);
		StageDataLoader.GetInstance().GetAchievement().RemoveAt(0);
	}

	/// <summary>
	/// Continues the achievement queue. The OK button returns only after the last achievement
	/// popup.
	/// </summary>
	public void achievementPopupCallback()
	{
		if(StageDataLoader.GetInstance().GetAchievement().Count > 0)
		{
			ShowAchievementPopup();
		}
		else
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_button_pop_up");
			okButton.enabled = true;
			okButton.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Resumes the chain after the level-up popup, starting at the pal-gain step.
	/// </summary>
	public void levelUpPopupCallback()
	{
		if((int)result.palGain > 0 && result.friend != null)
		{
			ShowPalGainPopup();
		}
		else
		{
			if(StageDataLoader.GetInstance().GetAchievement().Count > 0)
			{
				ShowAchievementPopup();
			}
			else
			{
				AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_button_pop_up");
				okButton.enabled = true;
				okButton.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Stops the page 2 coroutines and every running bar track, then shows page 2 in its final
	/// layout. It runs noAnim for the user and each hero, so every track reports to endAnim.
	/// </summary>
	private void skipPage2()
	{
		showingPage2 = false;
		StopAllCoroutines();
		
		page1.SetActive(false);
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");
		maskRect.sizeDelta = new Vector2(maskRect.sizeDelta.x, 447.30f);
		
		float toH = 615.43f;
		bgRect.sizeDelta = new Vector2(bgRect.sizeDelta.x, toH);
		page2.SetActive(true);
		
		titleList[2].SetActive(true);
		rankGroup.SetActive(true);
		
		rankLabel.gameObject.SetActive(true);
		addExpLabel.gameObject.SetActive(true);
		nextExpLabel.gameObject.SetActive(true);
		titleList[3].SetActive(true);
		heroGroup.SetActive(true);
		
		noAnim(-1);
		for(int i = 0; i < result.hero.Count; i++)
		{
			noAnim(i);
		}
	}
	
	/// <summary>
	/// Loads the story scene with a parameter object that sends the player to the main screen
	/// afterwards.
	/// </summary>
	private void GotoStory(string storyName)
	{
		StorySceneParam param = new StorySceneParam();
		param.nextScene = ScreenId.MAIN_SCREEN;
		param.autoNextScript = false;
		param.scriptId = 1;
		param.scriptName = storyName;
		AutoFade.LoadLevelAsync(ScreenId.STORY_SCENE, 0f, 0f, Color.black, true, param, true);
	}
	
	private void Update()
	{
		// Any touch during a reveal skips to that page's final state; page 1 takes priority if
		// both flags were set.
		if(Common.GetTouchCount() > 0)
		{
			if(showingPage1)
			{
				skipPage1();
			}
			else if(showingPage2)
			{
				skipPage2();
			}
			
		}
	}

	/// <summary>
	/// Only reached when palGain is positive and a friend exists. If that player is already a
	/// friend or has a pending request, a one-button popup is shown; otherwise a second button
	/// offers to add them.
	/// </summary>
	public virtual void ShowPalGainPopup()
	{		
		if((int)result.palGain > 0 && result.friend != null)
		{
			if(result.friend.isFriend || ServerConnection.GetInstance().IsFriendRequest(result.friend.userID))
			{
				mainUIController.showAlertPopup(string.Format(StringDefine.ALERT_PARTNER_PLAYER__FRIEND_LIST_, 
				StringDefine.GetNameHighlight(result.friend.friendName),
				StringDefine.GetGainHighlight(((int)result.palGain).ToString())),
				StringDefine.OK, NotAddFriend);
			}
			else
			{
				mainUIController.showAlertPopup(string.Format(StringDefine.ALERT_PARTNER_PLAYER__NOT_FRIEND_LIST_, 
				StringDefine.GetNameHighlight(result.friend.friendName),
				StringDefine.GetGainHighlight(((int)result.palGain).ToString())),
				StringDefine.NOT_NOW, StringDefine.ADD_FRIEND, NotAddFriend, AddFriend);
			}
		}
		else
		{
			NotAddFriend();
		}
		
	}

	/// <summary>
	/// Goes on to the achievement queue, or shows the OK button when it is empty.
	/// </summary>
	public virtual void NotAddFriend()
	{
		if(StageDataLoader.GetInstance().GetAchievement().Count > 0)
		{
			ShowAchievementPopup();
		}
		else
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_button_pop_up");
			okButton.enabled = true;
			okButton.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Sends the friend request and moves on to any queued achievement. With no achievements, the
	/// OK button comes back through FriendRequestCallback.
	/// </summary>
	public virtual void AddFriend()
	{
		ServerConnection.GetInstance().RequestFriendRequest(result.friend.userID);
		if(StageDataLoader.GetInstance().GetAchievement().Count > 0)
		{
			ShowAchievementPopup();
		}
	}

	/// <summary>
	/// Handles the friend request reply. Error 3004 shows which friend list is full: the local
	/// user's when its friend count has reached friendSlot, otherwise the partner's. Any other
	/// error shows the error popup and leaves the OK button hidden.
	/// </summary>
	public void FriendRequestCallback(ServerEvent e)
	{
		if(e.result == ServerEvent.ServerResultCode.ERROR)
		{
			if(e.error.errorCode == 3004)
			{
				if(ServerConnection.GetInstance().NumberOfFriends() >= (int)GlobalData.GetInstance().playerProfile.friendSlot)
				{
					mainUIController.showAlertPopup(StringDefine.ALERT_YOUR_FRIEND_LIST_IS_FULL, StringDefine.OK);
				}
				else
				{
					mainUIController.showAlertPopup(string.Format(StringDefine.ALERT__PLAYERNAME__S_FRIEND_LIST_IS_FULL, 
					StringDefine.GetNameHighlight(result.friend.friendName)),
					StringDefine.OK);
				}
			}
			else
			{
				mainUIController.showErrorPopup(e.error);
				return;
			}
		}
		AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_button_pop_up");
		okButton.enabled = true;
		okButton.gameObject.SetActive(true);
	}
}
