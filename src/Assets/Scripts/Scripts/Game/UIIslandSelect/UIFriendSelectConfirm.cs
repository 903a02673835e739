/*
 * Fills and lays out the stage confirmation popup shown before a battle, and starts that battle.
 * Show takes a stage ID plus an optional team and friend. It sets the feature icons, a single row
 * of hero and equipment drop icons, the coin and experience rewards and up to three objective
 * texts, growing three panels by the change in text height. With a team it also fills five hero
 * slots and stacks the team panel over the info panel; without one it centres the info panel
 * alone. onClickStart checks bag space and stamina, records the team and partner in GlobalData and
 * switches to the battle. Feature icons show a passive description while pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Globalization;

public partial class UIFriendSelectConfirm : UIPopup
{
	public Transform topParent;
	public GameObject teamParent;
	public GameObject infoParent;
	/// <summary>
	/// Indices 0–3 show team heroes and index 4 the friend, so Show and OnClickHero need at least
	/// five entries.
	/// </summary>
	public List<HeroSlot> heroSlot;
	public Text leaderSkillNameLabel;
	public Text partnerSkillNameLabel;
	public Text stageName;
	public GameObject featureIconParent;
	public List<Image> featureIcon;
	public List<HeroSlot> heroDropList;
	public List<EQSlot> eqDropList;
	public Text coinLabel;
	public Text expLabel;
	public Text objectiveText1;
	public Text objectiveText2;
	public Text objectiveText3;	
	public Button infoCloseButton;
	public Button teamCloseButton;	
	public RectTransform heightObject1;
	public RectTransform heightObject2;
	public RectTransform heightObject3;
	public Button startButton;
	/// <summary>
	/// Drop icons sit in one row starting at DROP_ICON_X. Exactly five drops use the tighter DIS2
	/// spacing and SCALE2 scale; any other count uses DIS1 and SCALE1.
	/// </summary>
	private const float DROP_ICON_DIS1 = 65.5f;
	private const float DROP_ICON_X = 82.77f;
	private const float DROP_ICON_DIS2 = 51.9f;
	private const float DROP_ICON_SCALE1 = 0.7f;
	private const float DROP_ICON_SCALE2 = 0.6f;

	private Team team;
	private FriendData friendData;
	private MainUIController mainUIController;

	/*
	 * Press a portrait to show the corresponding passive.
	*/
	public List<tk2dButton> featureIconButton;
	public GameObject featureBg;
	public Text featureDesLabel;
	public Text featureNameLabel;
		
	private bool touchedFeature;
	private Camera mCamera;
	private StageStaticInfo stageStaticInfo;
	/// <summary>
	/// The tag of the feature whose description is shown, or -1 when none is; HidePassiveDes resets
	/// it to -1.
	/// </summary>
	private int currentFeatureIndex = -1;

	protected override void Awake()
	{
		mainUIController = UIController.getInstance() as MainUIController;
		mCamera = mainUIController.mCamera;
		foreach(HeroSlot heroSlot in this.heroSlot)
		{
			// Each tk2d button is given the main UI camera as its view camera, the same camera
			// onTouchFeatureIcon raycasts through.
			heroSlot.button.viewCamera = mCamera;
		}
		foreach(tk2dButton featureIconButton in this.featureIconButton)
		{
			featureIconButton.viewCamera = mCamera;
		}
		// buyCallback is bound by its name as a string.
		EventManager.GetInstance().addEventListener(ServerEvent.SHOP_BUY.ToString(), gameObject, "buyCallback");
	}
			
	public void Show(int stageId, FriendData friendData = null, Team team = null)
	{
		float leaderSkillNameHeight = 0;
		float partnerSkillNameHeight = 0;
		float heightDifference = 0;

		this.team = team;
		this.friendData = friendData;
		stageStaticInfo = ServerConnection.GetInstance().GetStage(stageId);
		stageName.text = stageStaticInfo.name;

		if(stageStaticInfo.features != null && stageStaticInfo.features.Count > 0)
		{
			int featureLength = stageStaticInfo.features.Count;

			//Stages have 4 portraits possible
			for(int i=0; i<4; i++)
			{
				// The list grows by cloning the first icon under the same parent, at most one
				// clone per pass, so featureIcon must hold a template. Example: 2 features and 1
				// icon means pass 0 adds a second icon, passes 0–1 show both, and passes 2–3
				// change nothing. Features past the fourth are never shown.
				if(featureLength > featureIcon.Count) // Assume that the featureIcon is 1 at start.
				{
					Image fi = Object.Instantiate(featureIcon[0]);
					fi.transform.SetParent(featureIcon[0].transform.parent);
					fi.transform.localPosition = featureIcon[0].transform.localPosition;
					fi.transform.localScale = featureIcon[0].transform.localScale;
					featureIcon.Add(fi);
				}

				if(i < featureLength)
				{
					featureIcon[i].gameObject.SetActive(true);
					featureIcon[i].sprite = UIResource.getStageFeatureIcon(stageStaticInfo.features[i]);
				}
				else if(i < featureIcon.Count)
				{
					// Icons left over from an earlier Show with more features are hidden here.
					featureIcon[i].gameObject.SetActive(false);	
				}
			}
		}
		else
		{
			// With no features every icon, including the template, is hidden.
			foreach(Image image in featureIcon)
			{
				image.gameObject.SetActive(false);	
			}
		}
		
		// Pooled slots from an earlier Show are hidden first; only those reused below are turned
		// back on.
		foreach(HeroSlot heroSlot in heroDropList)
		{
			heroSlot.gameObject.SetActive(false);	
		}
		foreach(EQSlot eqSlot in eqDropList)
		{
			eqSlot.gameObject.SetActive(false);	
		}

		List<StageDropData> stageDataList = ServerConnection.GetInstance().GetDropItemlistByStage(stageStaticInfo.id);
		int totalHeroNum = 0;
		int totalEqNum = 0;

		if (stageDataList != null)
		{			
			// Spacing and scale depend on the total drop count, which includes drops that are
			// neither heroes nor equipment.
			float posDifferentDistance = (stageDataList.Count == 5) ? DROP_ICON_DIS2 : DROP_ICON_DIS1;
			float rewardIconScale = (stageDataList.Count == 5) ? DROP_ICON_SCALE2 : DROP_ICON_SCALE1;
			foreach (StageDropData data in stageDataList)
			{
				RewardServerData rewardData = ServerConnection.GetInstance().GetReward(data.rewardID);
				switch (rewardData.reward)
				{
				case Stage.RewardType.HERO:
					if (totalHeroNum >= heroDropList.Count)
					{
						HeroSlot newSlot = GameObject.Instantiate(heroDropList[0]) as HeroSlot;
						newSlot.transform.SetParent(heroDropList[0].transform.parent);
						newSlot.transform.localPosition = heroDropList[0].transform.localPosition;
						newSlot.transform.localScale = heroDropList[0].transform.localScale;
						heroDropList.Add(newSlot);
					}
					
					heroDropList[totalHeroNum].gameObject.SetActive(true);
					heroDropList[totalHeroNum].transform.localScale = new Vector3(rewardIconScale, rewardIconScale, 1);
					// The x index is the hero and equipment count so far, so both kinds share one
					// row in drop order, and other reward types take no position. Example: hero,
					// equipment, hero with normal spacing gives x = 82.77, 148.27, 213.77. With
					// five drops the third sits at 82.77 + 51.9 × 2 = 186.57.
					heroDropList[totalHeroNum].transform.localPosition = new Vector3(DROP_ICON_X + posDifferentDistance * (totalHeroNum + totalEqNum), heroDropList[0].transform.localPosition.y, heroDropList[0].transform.localPosition.z);

					// The drop's card is looked up at level 1 to get its rarity, element and art.
					BagHeroes hero = ServerConnection.GetInstance().GetHeroCard((int)rewardData.value, 1);

					heroDropList[totalHeroNum].bg.sprite = UIResource.GetRankBgSprite(hero.rarity);
					heroDropList[totalHeroNum].elementIcon.sprite = UIResource.GetElementIconSprite(hero.element);
					heroDropList[totalHeroNum].charIcon.sprite = UIResource.GetHeroIconSprite(hero.cardNo);
					// One '*' per rarity point, e.g. rarity 4 gives "****".
					string starString = string.Empty;
					for (int i = 0; i < hero.rarity; i++)
						starString += "*";
					heroDropList[totalHeroNum].starLabel.text = starString;
					totalHeroNum++;
					
					break;
				case Stage.RewardType.EQUIPMENT:
					if (totalEqNum >= eqDropList.Count)
					{
						EQSlot newSlot = GameObject.Instantiate(eqDropList[0]) as EQSlot;
						newSlot.transform.SetParent(eqDropList[0].transform.parent);
						newSlot.transform.localPosition = eqDropList[0].transform.localPosition;
						newSlot.transform.localScale = eqDropList[0].transform.localScale;
						eqDropList.Add(newSlot);
					}
					
					eqDropList[totalEqNum].gameObject.SetActive(true);
					eqDropList[totalEqNum].transform.localScale = new Vector3(rewardIconScale, rewardIconScale, 1);
					eqDropList[totalEqNum].transform.localPosition = new Vector3(DROP_ICON_X + posDifferentDistance * (totalHeroNum + totalEqNum), eqDropList[0].transform.localPosition.y, eqDropList[0].transform.localPosition.z);

					EquipmentsServerData eqData = ServerConnection.GetInstance().GetEquipByID((int)rewardData.value, 1);

					eqDropList[totalEqNum].bg.sprite = UIResource.GetEQRankBgSprite(eqData.level);	
					eqDropList[totalEqNum].eqIcon.sprite = UIResource.GetEquipIconSprite((int)eqData.equipNo);
					eqDropList[totalEqNum].eqIcon.SetNativeSize();

					totalEqNum++;
					break;
				}
			}
		}

		int numToFormat = stageStaticInfo.rewardCoins;
		// The same rule as for prices: plain below 1000 so that 0 stays "0", thousands separators
		// from 1000 up.
		if (numToFormat < 1000)
			coinLabel.text = string.Empty + numToFormat;
		else
		    coinLabel.text = string.Empty + numToFormat.ToString("#,#", CultureInfo.InvariantCulture);
		expLabel.text = string.Empty + stageStaticInfo.rewardExp.ToString();
		
		// When an objective is present, its height change is preferredHeight after the new text
		// minus preferredHeight before it. Because the old text is what the previous Show left,
		// panel sizes track the current text instead of piling up on repeated Shows. Example: old
		// text 20 high, new text 44 high gives +24.
		leaderSkillNameHeight = objectiveText1.preferredHeight;
		if(stageStaticInfo.mainObjective != null && stageStaticInfo.mainObjective.Count > 0)
		{
			objectiveText1.text = stageStaticInfo.mainObjective[0].description;
			leaderSkillNameHeight = objectiveText1.preferredHeight - leaderSkillNameHeight;
		}
		else
		{
			objectiveText1.text = string.Empty;
		}
		if (stageStaticInfo.bonusObjective.Count >= 1)
		{
			partnerSkillNameHeight = objectiveText2.preferredHeight;
			objectiveText2.text = stageStaticInfo.bonusObjective[0].description;
			partnerSkillNameHeight = objectiveText2.preferredHeight - partnerSkillNameHeight;
		}
		else
		{
			objectiveText2.text = string.Empty;
		}
		if (stageStaticInfo.bonusObjective.Count >= 2)
		{
			heightDifference = objectiveText3.preferredHeight;
			objectiveText3.text = stageStaticInfo.bonusObjective[1].description;
			heightDifference = objectiveText3.preferredHeight - heightDifference;
		}else
		{
			objectiveText3.text = string.Empty;
		}
		// heightObject1 grows by all three deltas, heightObject2 by the first, and heightObject3
		// by the first two.
		heightObject1.sizeDelta = new Vector2(heightObject1.sizeDelta.x, heightObject1.sizeDelta.y + leaderSkillNameHeight + partnerSkillNameHeight + heightDifference);
		heightObject2.sizeDelta = new Vector2(heightObject2.sizeDelta.x, heightObject2.sizeDelta.y + leaderSkillNameHeight);
		heightObject3.sizeDelta = new Vector2(heightObject3.sizeDelta.x, heightObject3.sizeDelta.y + leaderSkillNameHeight + partnerSkillNameHeight);

		//Show team if it has one
		if(team != null)
		{
			infoCloseButton.gameObject.SetActive(false);
			teamCloseButton.gameObject.SetActive(true);
			startButton.gameObject.SetActive(true);
			// There are four team slots; a team with fewer heroes hides the rest.
			for (int i = 0; i < 4; i++)
			{
				if (i < team.heroes.Count)
				{
					heroSlot[i].gameObject.SetActive(true);
					heroSlot[i].charIcon.sprite = UIResource.GetHeroIconSprite(team.heroes[i].cardNo);
					heroSlot[i].bg.sprite = UIResource.GetRankBgSprite(team.heroes[i].rarity);
					heroSlot[i].elementIcon.sprite = UIResource.GetElementIconSprite(team.heroes[i].element);

					// A hero at its level cap shows "max"; any other shows "Lv" and its level.
					if(team.heroes[i].level == team.heroes[i].maxLevel)
						heroSlot[i].label.text = "max";
					else
						heroSlot[i].label.text = "Lv " + team.heroes[i].level.ToString();

					string starString = string.Empty;
					for (int j = 0; j < team.heroes[i].rarity; j++)
						starString += "*";
					heroSlot[i].starLabel.text = starString;
				}
				else
				{
					heroSlot[i].gameObject.SetActive(false);
				}
			}

			// The leader skill is the first skill of the first team hero whose type value is 1, or
			// "-" if there is none, so team.heroes must be non-empty here.
			string skillName = "-";
			foreach(var heroSkill in team.heroes[0].skills)
			{
				if((int)heroSkill.type == 1)
				{
					skillName = heroSkill.name;
					break;
				}
			}
			leaderSkillNameLabel.text = skillName;
			
			// Slot 4 and the partner skill label belong to the friend; without a friend the slot
			// is hidden and the label cleared.
			if(friendData != null)
			{
				heroSlot[4].gameObject.SetActive(true);
				heroSlot[4].charIcon.sprite = UIResource.GetHeroIconSprite(friendData.cardNo);		
				heroSlot[4].bg.sprite = UIResource.GetRankBgSprite(friendData.rarity);
				heroSlot[4].elementIcon.sprite = UIResource.GetElementIconSprite(friendData.element);

				if(friendData.level == friendData.maxLevel)
					heroSlot[4].label.text = "max";
				else
					heroSlot[4].label.text = "Lv " + friendData.level.ToString();

				string starString = string.Empty;
				for (int j = 0; j < friendData.rarity; j++)
					starString += "*";
				heroSlot[4].starLabel.text = starString;

				skillName = "-";
				foreach(var heroSkill in friendData.skills)
				{
					if((int)heroSkill.type == 1)
					{
						skillName = heroSkill.name;
						break;
					}
				}
				partnerSkillNameLabel.text = skillName;
			}
			else
			{
				heroSlot[4].gameObject.SetActive(false);
				partnerSkillNameLabel.text = string.Empty;
			}

			teamParent.gameObject.SetActive(true);
			// teamY puts the info panel's centre half of both heights below the team panel's
			// centre, so with centred pivots the info panel's top meets the team panel's bottom
			// edge.
			float teamY = teamParent.transform.localPosition.y - teamParent.GetComponent<RectTransform>().sizeDelta.y / 2 - infoParent.GetComponent<RectTransform>().sizeDelta.y / 2;
			infoParent.transform.localPosition = new Vector3(0, teamY, 0);
			// topParentY is minus the midpoint of the team's top edge and the info's bottom edge,
			// which centres the stacked block on topParent's origin. Example: team at y 100 with
			// height 300 and info height 400 gives teamY = -250, edges at 250 and -450, and
			// topParentY = 100.
			float topParentY = -(teamParent.transform.localPosition.y + teamParent.GetComponent<RectTransform>().sizeDelta.y / 2 + (infoParent.transform.localPosition.y - infoParent.GetComponent<RectTransform>().sizeDelta.y / 2))/2;
			topParent.localPosition = new Vector3(0, topParentY, 0);
		}
		else
		{
			teamParent.gameObject.SetActive(false);
			infoCloseButton.gameObject.SetActive(true);
			teamCloseButton.gameObject.SetActive(false);
			startButton.gameObject.SetActive(false);
			// Without a team only the info panel shows, at the origin, with its own close button
			// and no start button.
			infoParent.transform.localPosition = new Vector3(0, 0, 0);
			topParent.localPosition = new Vector3(0, 0, 0);
		}

		mainUIController.playTutorial();
	}
	
	public override void Hide()
	{
	}

	public override void onClickBack()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_cross_button");
		// Tells the island page whether the popup was opened with a team.
		mainUIController.uIIslandSelect.hideConfirmPopup(team != null);
	}

	public void onClickStart()
	{
		PlayerProfile playerProfile = GlobalData.GetInstance().playerProfile;
		// Holding more heroes or equipment than there are slots blocks the start; heroes are
		// checked first.
		if(playerProfile.heroSlot < ServerConnection.GetInstance().NumberOfHeroes())
		{
			mainUIController.showHeroSlotFullPopup();
		}
		else if(playerProfile.equipSlot < ServerConnection.GetInstance().NumberOfEquips())
		{
			mainUIController.showEquipSlotFullPopup();
		}
		else
		{
			// The team and partner are recorded before the stamina check, so they are already set
			// if the stamina alert appears and the player buys stamina.
			GlobalData.GetInstance().currentTeamId = team.teamId;
			if(friendData != null)
				GlobalData.GetInstance().partnerUserId = friendData.userID;
			else
				GlobalData.GetInstance().partnerUserId = 0;
			if(GlobalData.GetInstance().playerProfile.currentStamina < stageStaticInfo.requiredAp)
			{
				string error = string.Format(StringDefine.ALERT_NOT_ENOUGH_STAMINA, 
				                             ServerConnection.GetInstance().GetShopItem(7).amount);
				// With too little stamina the battle does not start; the alert's confirm goes to
				// ConfirmBuyAP.
				mainUIController.showAlertPopup(error,
				                                StringDefine.GOTO_BUY_AP,
				                                StringDefine.CANCEL, ConfirmBuyAP);
			}
			else
			{
				(UIController.getInstance() as MainUIController).GoBattleScene();
				AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_start");
			}
		}
	}

	public void ConfirmBuyAP()
	{
		mainUIController.ConfirmBuyAP();
	}

	public void GotoHero()
	{
		mainUIController.uIIslandSelect.hideConfirmPopup(team != null);
		mainUIController.GotoHero();
	}
	
	public void GotoEQ()
	{
		mainUIController.uIIslandSelect.hideConfirmPopup(team != null);
		mainUIController.GotoEquip();
	}
	
	public void OnClickHero(tk2dButton sender)
	{
		// Touches are ignored while the main controller is fading.
		if (mainUIController.fading)
			return;
		
		tk2dButton.TouchEvent touchEvent = sender.touchEvent;
		int index = sender.buttonTag;
		switch(touchEvent)
		{
		case tk2dButton.TouchEvent.HOLD:
			// A press held for over 0.5 s without sliding off opens a profile. Tag 4 is the friend
			// slot; any other tag indexes team.heroes.
			if (!sender.touchOutside && sender.holdTime > 0.5f)
			{
				sender.SetDisableOne();
				if (index == 4)
					mainUIController.ShowHeroProfile(friendData, false, true, false, true);
				else
					mainUIController.ShowHeroProfile(team.heroes[index], false, true, false, false);
			}
			break;
		case tk2dButton.TouchEvent.UP:
			break;
		}
	}

	public void onTouchFeatureIcon(tk2dButton sender)
	{
		// On DOWN the pressed icon's description is shown. During HOLD the touch point is raycast
		// through mCamera up to 100 units. Sliding onto another tagged button switches the
		// description, a button tagged -1 or no hit at all hides it, and a hit on an object
		// without a tk2dButton changes nothing. UP always hides it.
		switch(sender.touchEvent)
		{
		case tk2dButton.TouchEvent.DOWN:
			touchedFeature = true;
			ShowPassiveDes(sender.buttonTag);
			break;
		case tk2dButton.TouchEvent.HOLD:
			Vector3 v = (Vector3)Common.GetTouchPosition(0);
			Ray ray = mCamera.ScreenPointToRay(v);
			RaycastHit checkHit;
			Physics.Raycast(ray, out checkHit, 100);
			if (checkHit.transform)
			{
				if(checkHit.transform.gameObject.GetComponent<tk2dButton>())
				{
					int index = checkHit.transform.gameObject.GetComponent<tk2dButton>().buttonTag;
					// Skips redrawing while the finger stays on the feature already shown.
					if(index != -1 && currentFeatureIndex != index)
					{
						ShowPassiveDes(index);
					}
					else if(index == -1)
					{
						HidePassiveDes();
					}
				}
			}
			else
			{
				if (currentFeatureIndex != -1)
					HidePassiveDes();
			}
			break;
		case tk2dButton.TouchEvent.UP:
			touchedFeature = false;
			HidePassiveDes();
			break;
		}
	}

	void HidePassiveDes()
	{
		featureBg.gameObject.SetActive(false);
		// After the reset to -1, the next HOLD over any tagged icon shows its description again.
		currentFeatureIndex = -1;
	}

	public void buyCallback(ServerEvent e)
	{
		// Only failed purchases do anything here; they show the server's error.
		if(e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
		}
		else
		{
			uIController.showErrorPopup(e.error);
		}
	}
}
