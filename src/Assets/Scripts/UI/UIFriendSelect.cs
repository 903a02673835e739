/*
 * Runs the screen where the player picks a partner before a stage. It shows one of five team
 * indexes (0 to 4) and lists friends in a scroll view. Show sets the background variant, then
 * setup loads the teams, draws the saved team and builds the friend list. It then requests profile
 * assets for each distinct friend card, and the list is refreshed and shown only once that
 * download succeeds. The arrow handlers wrap the team index, redraw the team and save the choice.
 * Picking a friend opens a confirm popup with the selected stage, that friend and the current
 * team.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIFriendSelect : MainUI
{
    #region object_ref

    public List<HeroSlot> heroSlotList;
    public Text leaderSkillNameLabel;
    public List<Image> dotList;
    public List<GameObject> bg;
    #endregion

    #region data
    private List<Team> teamList;
    private UIFriendScrollView uIFriendScrollView;
    private FriendData friendData;
    private FriendSlot friendSlot;
    private int currentPartyId;
    private bool isSpecial;
    List<FriendData> friendDataList;
    #endregion

    /// <summary>
    /// Caches the scroll view and gives every hero slot button the UI camera, so Awake must run
    /// before Show or Hide use uIFriendScrollView.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        titleString = StringDefine.TITLE_SELECT_FRIEND;
        uIFriendScrollView = uIController.uIFriendScrollView;

        foreach (HeroSlot slot in heroSlotList)
        {
            slot.button.viewCamera = uIController.mCamera;
        }
    }

    public void Show(bool isSpecial, bool isHard)
    {
        uIController.showTitle(titleString, OnClickOrder);
        this.isSpecial = isSpecial;

        // A special event uses bg[1] alone; otherwise bg[2] is for hard and bg[0] for normal. So
        // bg needs at least three entries.
        if (!isSpecial)
        {
            uIController.uIIslandSelect.currentPage = MainUIController.MainUIPage.FRIENDSELECT;
            bg[0].SetActive(!isHard);
            bg[1].SetActive(false);
            bg[2].SetActive(isHard);
        }
        else
        {
            bg[0].SetActive(false);
            bg[1].SetActive(true);
            bg[2].SetActive(false);
        }

        // setup must come before updateDot, because it sets currentPartyId through UpdateDetail.
        setup();

        updateDot();

        uIController.playTutorial();
    }

    public override void Hide()
    {
        uIFriendScrollView.Hide();
        uIFriendScrollView.gameObject.SetActive(false);
        base.Hide();
    } 

    public override void onClickBack()
    {
        // Only the special-event variant navigates back here; otherwise the method does nothing.
        if (isSpecial)
        {
            (UIController.getInstance() as MainUIController).PageShow(MainUIController.MainUIPage.SPECIALEVENTSTAGE, true);
        }
    }

    public void hideAnim()
    {
        Hide();
    }

    private void setup()
    {
        teamList = ServerConnection.GetInstance().GetTeamList();

        UpdateDetail((int)GlobalData.GetInstance().gameSetting.lastTeam);

        // Clears any partner picked earlier, so a held or tapped slot 4 starts from null.
        friendData = null;
           
        uIFriendScrollView.SetUp(OnClickListIcon, 178, 596, 550.7f, -122, -128);
        // Read after SetUp, so downloadAsset works on the list the scroll view holds at that
        // point.
        friendDataList = uIFriendScrollView.friendData;

        downloadAsset();
    }

    private void downloadAsset()
    {
        // Deduplicates card numbers, e.g. friends with cardNo 12, 12 and 40 give the list [12,
        // 40].
        List<int> urlIds = new List<int>();
        foreach (FriendData data in friendDataList)
        {
            if (!urlIds.Contains(data.cardNo))
            {
                urlIds.Add(data.cardNo); 
            }
        }

        // The loading indicator is shown only when the download call returns true.
        if (ServerConnection.GetInstance().DownloadCharacterProfile(urlIds, downloadCallback))
        {
            uIController.showLoading();
        }
    }

    private void downloadCallback(bool isSuccess)
    {
        // On failure the ids are collected and requested again, with the loading indicator left
        // up.
        if (!isSuccess)
        {
            downloadAsset();
            return;
        }

        uIController.hideLoading();
        UpdateScroll();
        uIFriendScrollView.gameObject.SetActive(true);
        uIFriendScrollView.Show();
    }
    
    public void OnClickListIcon(FriendSlot friendSlot, FriendData friendData)
    {
        // Ignored while the controller is fading. The friendData passed here goes straight to the
        // popup and does not set the field.
        if (uIController.fading) return;

        uIController.playTutorial();

        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

        // teamList[currentPartyId] is indexed without a bounds check, so the team list must hold
        // an entry at that index.
        uIController.uIIslandSelect.showConfrimPopup(uIController.selectedStageId, friendData, teamList[currentPartyId]);
    }

    public void UpdateScroll(bool updateList = false)
    {
        // partnerOrder is stored as a string, parsed to an int and cast to ListOrder to label the
        // sort button.
        updateOrderLabel((UIDefine.ListOrder)int.Parse(GlobalData.GetInstance().gameSetting.partnerOrder));
        // Re-sorts the partner data only when asked, before slot status and icons are refreshed.
        // This method is also the sorting popup's callback.
        if (updateList)
        {
            uIFriendScrollView.UpdatePartnerDataByOrder();
        }
        uIFriendScrollView.UpdateSlotStatus();
        uIFriendScrollView.UpdateAllIcon();        
    }

    public void OnClickPre()
    {
        int newId = currentPartyId - 1;
        // Wraps backwards, e.g. from team 0 to team 4.
        if (newId < 0) newId = 4;

        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_left");

        UpdateDetail(newId, true);

        updateDot();
        // Stores the choice both in the in-memory setting and under the "lastTeamNo" key, so the
        // next setup opens on this team.
        GlobalData.GetInstance().gameSetting.lastTeam = (ObscuredInt)newId;
        GlobalData.GetInstance().Save("lastTeamNo", newId.ToString());
    }

    public void OnClickNext()
    {
        int newId = currentPartyId + 1;
        // Wraps forwards, e.g. from team 4 to team 0.
        if (newId > 4) newId = 0;

        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_right");

        UpdateDetail(newId, true);

        updateDot();
        GlobalData.GetInstance().gameSetting.lastTeam = (ObscuredInt)newId;
        GlobalData.GetInstance().Save("lastTeamNo", newId.ToString());
    }

    private void UpdateDetail(int currentPartyId, bool withAnim = false)
    {
        this.currentPartyId = currentPartyId;

        // Fills four slots. A missing team or hero hides its slot, and slot 0 also drives the
        // leader skill label.
        for (int i = 0; i < 4; i++)
        {
            BagHeroes hero = null;
            if (currentPartyId<teamList.Count && i < teamList[currentPartyId].heroes.Count)
            {
                hero = teamList[currentPartyId].heroes[i];
            }

            if (hero == null)
            {
                heroSlotList[i].gameObject.SetActive(false);

                if (i == 0)
                {
                    leaderSkillNameLabel.text = "-";
                }
            }
            else
            {
                // One "*" per rarity point, e.g. rarity 3 gives "***".
                string starString = string.Empty;
                for (int k = 0; k < teamList[currentPartyId].heroes[i].rarity; k++)
                {
                    starString += "*";
                }
                
                heroSlotList[i].starLabel.text = starString;

                heroSlotList[i].gameObject.SetActive(true);

                // A hero at its level cap shows "max"; one at level 7 below the cap shows "Lv 7".
                if (teamList[currentPartyId].heroes[i].level == teamList[currentPartyId].heroes[i].maxLevel)
                {
                    heroSlotList[i].label.text = "max";
                }
                else
                {
                    heroSlotList[i].label.text = "Lv " + teamList[currentPartyId].heroes[i].level;
                }   

                heroSlotList[i].charIcon.sprite = UIResource.GetHeroIconSprite(hero.cardNo);
                heroSlotList[i].bg.sprite = UIResource.GetRankBgSprite(hero.rarity);
                heroSlotList[i].elementIcon.sprite = UIResource.GetElementIconSprite(hero.element);

                string skilName = "-";
                if (i == 0)
                {
                    // The leader label takes the first CAPTAIN skill's name, or "-" when there is
                    // none.
                    foreach(SkillServerData data in hero.skills)
                    {
                        if (data.type == SkillServerType.CAPTAIN)
                        {
                            skilName = data.name;
                            break;
                        }
                    }
                    leaderSkillNameLabel.text = skilName;
                }

                if (withAnim)
                {
                    // Stops the animation first, so a quick second team change restarts it from
                    // the beginning.
                    if (heroSlotList[i].anim.isPlaying)
                    {
                        heroSlotList[i].anim.Stop();
                    }
                    heroSlotList[i].anim.Play("selectFriendIconAnim");
                }
            }
        }
    }

    public void OnClickHero(tk2dButton sender)
    {
        if (uIController.fading) return;

        tk2dButton.TouchEvent touchEvent = sender.touchEvent;
        int buttonTag = sender.buttonTag;

        switch(touchEvent)
        {
            case tk2dButton.TouchEvent.HOLD:
                // A hold longer than 0.5 s that stays inside the button opens a profile. Tag 4
                // uses the partner field, and any other tag indexes the current team's heroes.
                if (!sender.touchOutside && sender.holdTime > 0.5f)
                {
                    sender.SetDisableOne();
					if(buttonTag == 4)
                    {
						uIController.ShowHeroProfile(friendData, false, true, false, true);
                    }
                    else
                    {
                        uIController.ShowHeroProfile(teamList[currentPartyId].heroes[buttonTag], false, true, false, false);
                    }
                }
                break;

            case tk2dButton.TouchEvent.UP:
				// A short tap on tag 4 clears the partner selection.
				if(!sender.touchOutside && sender.holdTime < 0.5f && buttonTag == 4)
                {
                    friendData = null;
                    friendSlot = null;
				}
                break;
        }       
    }

    private void updateDot()
    {
        // Resets every dot to the light colour, then marks the current team's dot darker. So
        // dotList needs an entry for each team index.
        foreach (Image img in dotList)
        {
            img.color = new Color(1f, 0.96f, 0.83f);
        }

        dotList[currentPartyId].color = new Color(0.64f, 0.44f, 0.23f);
    }

    public void onClickSetTeam()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        uIController.PageShow(MainUIController.MainUIPage.TEAMFORMATION);
    }

    public void OnClickOrder()
    {
        // Opens the partner sorting popup; UpdateScroll runs as its callback.
        uIController.showSortingPopup(UISortingPopup.SortingType.PARTNRE, UpdateScroll);
    }

    public void updateOrderLabel(UIDefine.ListOrder listOrder)
    {
        uIController.uITitle.setSortingButtonText(listOrder);
    }
    
}
