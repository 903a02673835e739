/*
 * Builds the fusion screen for one target hero, which SetUp must supply before Show because Show
 * reads it at once. The player picks up to MAX_SELECT other heroes from the shared scroll view
 * into selectedHero, whose indexes match the entries of selectedHeroSlotList. Every add or remove
 * recomputes the server-previewed level, exp bar and price, the Fuse button state and the scroll
 * icon states. Fuse drops the empty placeholders and passes the selection, the price and the
 * target to a confirmation dialog.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

public class UIHeroLevelUp : MainUI
{
	/// <summary>
	/// UpdateScroll compares selectedCount with the literal 5 to lock the list, so that value and
	/// this cap must change together.
	/// </summary>
	private const int MAX_SELECT = 5;

	public HeroSlot mainHeroSlot;
    public List<HeroSlot> selectedHeroSlotList;
    public Text heroNameLabel;
    public Text heroLevelLabel;

	public Image expBar;
	public Image levelUpSprite;
	public Text expLabel;
    public Text coinLabel;
    public Button FuseButton;
    /// <summary>
    /// The hero being levelled. It is set by SetUp and read by Show, the list filter and the exp
    /// preview.
    /// </summary>
    BagHeroes bagHero;

	private UIHeroScrollView uIHeroScrollView;
	/// <summary>
	/// Feed heroes indexed by slot. Null placeholders can be appended by OnClickListIcon, while
	/// selectedCount counts only the filled entries.
	/// </summary>
	private List<BagHeroes> selectedHero;
	private int selectedCount;
	private int totalFeedExp;
	private int needMoney;
	private int displayLevel;
	private float displayExp;

	protected override void Awake ()
	{
		base.Awake ();

		titleString = StringDefine.TITLE_LEVEL_UP;
		uIHeroScrollView = uIController.uIHeroScrollView;
		selectedHero = new List<BagHeroes> ();

		mainHeroSlot.button.viewCamera = uIController.mCamera;

		foreach (HeroSlot heroSlot in selectedHeroSlotList)
		{
			heroSlot.button.viewCamera = uIController.mCamera;
		}
	}

	public override void Show ()
	{

		// The title's right side shows owned heroes against slot capacity, for example "37/50".
		uIController.showTitle(titleString, OnClickOrder, ServerConnection.GetInstance().NumberOfHeroes() + "/" + GlobalData.GetInstance().playerProfile.heroSlot);

		// Clears any earlier selection so that reopening the page starts empty.
		reset ();

        mainHeroSlot.bg.sprite = UIResource.GetRankBgSprite(bagHero.rarity);
        mainHeroSlot.elementIcon.sprite = UIResource.GetElementIconSprite(bagHero.element);
        mainHeroSlot.charIcon.sprite = UIResource.GetHeroIconSprite(bagHero.cardNo);

		uIHeroScrollView.SetUp (OnClickListIcon, 368, 464, 562.8f, -118.6f);

        heroNameLabel.text = bagHero.translatedName;

        checkCanFuse();
        updateExp();
		UpdateScroll ();

        uIHeroScrollView.gameObject.SetActive(true);
        uIHeroScrollView.Show();
        uIController.playTutorial();
	}

	public override void Hide ()
	{
		uIHeroScrollView.Hide ();
		uIHeroScrollView.gameObject.SetActive (false);
		base.Hide ();

	}

	public override void onClickBack ()
	{
		uIController.PageShow (MainUIController.MainUIPage.HEROLEVELUPSELECT, true);
	}
    
    public void SetUp(BagHeroes bagHero)
    {
        this.bagHero = bagHero; 
    }

	/// <summary>
	/// Reset all data and UI
	/// </summary>
	private void reset ()
	{
        foreach (HeroSlot heroSlot in selectedHeroSlotList)
        {
            heroSlot.gameObject.SetActive(false);
        }
		levelUpSprite.gameObject.SetActive (false);

        selectedHero.RemoveRange(0, selectedHero.Count);

		selectedCount = 0;
		totalFeedExp = 0;
		needMoney = 0;
	}

	/// <summary>
	/// Unselect hero (from selected slot)
	/// </summary>
	public void OnClickHero (tk2dButton sender)
	{
        if (uIController.fading) return;

        tk2dButton.TouchEvent touchEvent = sender.touchEvent;
		int buttonTag = sender.buttonTag;
		switch (touchEvent)
		{
			case tk2dButton.TouchEvent.HOLD:
				// A hold longer than 0.5 s inside the button opens a profile. Tag 99 marks the
				// main hero slot, and any other tag is an index into selectedHero.
				if (!sender.touchOutside && sender.holdTime > 0.5f)
				{
                    sender.SetDisableOne();
					if(buttonTag == 99)
					{
						uIController.ShowHeroProfile(bagHero,false, true, false, false);
					}
					else
					{
						if(selectedHero[buttonTag] != null)
						{
							uIController.ShowHeroProfile(selectedHero[buttonTag],false, true, false, false);
						}
					}
				}
				break;

			case tk2dButton.TouchEvent.UP:
				// A short tap removes that hero, and later heroes shift down one index. For
				// example, with 3 selected and slot 0 tapped, the count drops to 2, slot 2 is
				// hidden, and slots 0 and 1 are redrawn.
				if (!sender.touchOutside && sender.holdTime < 0.5f && buttonTag != 99 && selectedHero[buttonTag] != null)
				{

					selectedHero.RemoveAt (buttonTag);
				    
				    selectedCount--;
                    selectedHeroSlotList[selectedCount].gameObject.SetActive(false);

                    updateExp ();
					checkCanFuse ();
					UpdateScroll ();

					for (int i = buttonTag; i < selectedCount; i++)
					{
						UpdateSelectedIcon (i, selectedHero [i]);
					}
				}
				break;
		}
	}

	public void OnClickListIcon (HeroSlot heroSlot, BagHeroes bagHero)
	{
		//Cant fuse with itself, favourite heroes and heroes that already in team 
        if (bagHero.bagID == this.bagHero.bagID || bagHero.isFavourite || bagHero.hasTeam || bagHero.isLock)
		{
			return;
		}

		// Every entry is scanned, so found ends on the last match; a bagID appears at most once
		// because adding toggles it off instead.
		int found = -1;
		for (int i = 0; i < selectedHero.Count; i++)
		{
			BagHeroes bh = selectedHero[i];
			if (bh != null && bh.bagID == bagHero.bagID)
			{
				found = i;
			}
		}

		if (found != -1)
		{
			selectedHero.RemoveAt (found);
			selectedCount--;
            selectedHeroSlotList[selectedCount].gameObject.SetActive(false);

			updateExp ();
			checkCanFuse ();
			UpdateScroll ();

            AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_deselect");
		
            for (int i = found ; i < selectedCount; i++)
            {
                UpdateSelectedIcon(i, selectedHero[i]);
            }

		}
		else
		{
			int nullSlot = -1;
			// Finds the first free slot, either a null entry or the position just past the end,
			// where a null placeholder is appended and then filled. With five filled entries,
			// nullSlot stays -1 and the tap does nothing.
			for (int i = 0; i < MAX_SELECT; i++)
			{
				if (i >= selectedHero.Count)
				{
					selectedHero.Add (null);
					nullSlot = i;
					break;
				}
				if (selectedHero [i] == null)
				{
					nullSlot = i;
					break;
				}
			}
			if (nullSlot != -1)
			{
				selectedHero [nullSlot] = bagHero;
				UpdateSelectedIcon (nullSlot, bagHero);
				selectedCount++;
				updateExp ();
				checkCanFuse ();
				UpdateScroll ();
                uIController.playTutorial();
				AudioController.Play ("Sounds/SFX Master/ogg/UI/General/character_weapon_select");
			}
		}
	}

    private void checkCanFuse()
    {
        if (selectedCount != 0)
		{
			Common.SetButtonEnable (FuseButton, true);
			FuseButton.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = new Color(1.0f,1.0f,1.0f);
		}
		else
		{
			Common.SetButtonEnable (FuseButton, false);
			FuseButton.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = new Color(0.7f,0.7f,0.7f);
		}
    }
    
    private void UpdateSelectedIcon(int slot, BagHeroes bagHero)
    {
        selectedHeroSlotList[slot].gameObject.SetActive(true);

        selectedHeroSlotList[slot].elementIcon.sprite = UIResource.GetElementIconSprite(bagHero.element);
        selectedHeroSlotList[slot].charIcon.sprite = UIResource.GetHeroIconSprite(bagHero.cardNo);
        selectedHeroSlotList[slot].bg.sprite = UIResource.GetRankBgSprite(bagHero.rarity);
    }

	public void OnClickFuse ()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        // Strips the placeholders from selectedHero itself before the dialog receives it.
        selectedHero.RemoveAll(item => item == null);
        uIController.ShowPowerUpConfirm(selectedHero, needMoney, bagHero);
        uIController.playTutorial();
	}

	private void UpdateScroll (bool updateList = false)
	{
		// The saved order is a numeric string cast to ListOrder for the sort button label.
		// int.Parse throws on text that is not a number.
		updateOrderLabel ((UIDefine.ListOrder)int.Parse (GlobalData.GetInstance ().gameSetting.heroOrder));

		if (updateList == true)
		{
			uIHeroScrollView.UpdateBagHeroesByOrder ();
		}
		uIHeroScrollView.UpdateSlotStatus_POWERUP (selectedHero,bagHero);
		// Once five heroes are picked, the remaining list icons are shown as unavailable.
		uIHeroScrollView.UpdateAllIcon (5 == selectedCount);
	}

	public void OnClickClear ()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		reset();
		updateExp ();
        checkCanFuse();
		UpdateScroll();
	}

	private void updateExp ()
	{
		totalFeedExp = 0;
		if (selectedCount > 0)
		{
			List<string> feedHeroBagIds = new List<string>();
			foreach (BagHeroes bh in selectedHero)
			{
				if (bh != null)
				{
                    // A feed hero of the same element gives 1.5 times its exp, truncated: 101
                    // becomes 151.
                    totalFeedExp += bh.element == bagHero.element ? (int)(bh.feedExp * 1.5f) : bh.feedExp;
                    feedHeroBagIds.Add(bh.bagID.ToString());
				}
			}

            // The server preview returns the level reached and the exp bounds of that level. The
            // bar fill is (feed - base) / (next - base); with base 100, next 200 and feed 150 it
            // is 0.5.
            PowerUpPreviewResult temp = ServerConnection.GetInstance().PowerUpPreview(bagHero.bagID, totalFeedExp);
            displayLevel = temp.targetLevel;
            // At max level the bar is drawn full, whatever the exp is.
            if (displayLevel == bagHero.maxLevel)
            {
                displayExp = 1f;
            }
            else 
            {
                displayExp = (float)(temp.targetFeedExp-temp.targetBaseExp) / (float)(temp.targetNextExp - temp.targetBaseExp);
            }
		}
		else
		{
            displayLevel = bagHero.level;
            if (displayLevel == bagHero.maxLevel)
            {
                displayExp = 1f;
            }
            else
            {
                PowerUpPreviewResult temp = ServerConnection.GetInstance().PowerUpPreview(bagHero.bagID, 0);
                displayExp = (float)(temp.targetFeedExp - temp.targetBaseExp) / (float)(temp.targetNextExp - temp.targetBaseExp);
            }
		}

        heroLevelLabel.text = displayLevel.ToString();
		// When next equals base the division gives NaN or Infinity, and this check turns either
		// into a full bar.
		if (float.IsNaN (displayExp) || float.IsInfinity (displayExp))
		{
			displayExp = 1;
		}
        expBar.transform.localScale = new Vector3(displayExp,1.0f,1.0f);

        // The price depends only on the current level and how many heroes are fed, not on their
        // exp.
        needMoney = UIResource.PowerUpPrice(bagHero.level, selectedCount);

		expLabel.text = string.Empty + totalFeedExp;

        // Values under 1000 are shown plainly. Larger ones get invariant comma grouping, so 12500
        // becomes "12,500".
        if (needMoney < 1000)
        {
            coinLabel.text = needMoney + string.Empty;
        }
        else
        {
            coinLabel.text = needMoney.ToString("#,#", CultureInfo.InvariantCulture);
        }

        // The level-up marker appears only when the preview level is above the current one.
        levelUpSprite.gameObject.SetActive((bagHero.level < displayLevel));
	}

	public void OnClickOrder ()
	{
		// The popup receives UpdateScroll as its callback, so the list is redrawn after the order
		// changes.
		uIController.showSortingPopup (UISortingPopup.SortingType.HERO, UpdateScroll);
	}

	public void updateOrderLabel (UIDefine.ListOrder listOrder)
	{
		uIController.uITitle.setSortingButtonText (listOrder);
	}
	
}
