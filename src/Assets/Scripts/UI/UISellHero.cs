/*
 * Runs the hero-selling screen, where the player picks up to ten heroes to sell and sees a running
 * total of their sell prices. Show sets the title and calls reset(true), which builds the hero
 * scroll view. Each icon click goes to OnClickListIcon, which adds or removes the hero in
 * selectedBagHeroes and adjusts currentSelectCount and canSellMoney together. UpdateScroll then
 * refreshes the labels, the sell button and the icon states. OnClickSell hands the selection and
 * its total to the controller's confirm dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class UISellHero : MainUI
{
    private const int MAX_SELECT = 10;

    public Text heroCountLabel;
    public Text selectedLabel;
    public Text coinLabel;
    public Button SellButton;

    int currentHeroCount;
    int maxHeroCount;
    /// <summary>
    /// Selected heroes in selection order. A slot can hold null, and OnClickListIcon fills the
    /// first null slot before it appends.
    /// </summary>
    private List<BagHeroes> selectedBagHeroes;
    private UIHeroScrollView uIHeroScrollView;

    int currentSelectCount;
    /// <summary>
    /// Sum of sellPrice over the selected heroes, raised on select and lowered on deselect so it
    /// stays equal to that sum.
    /// </summary>
    int canSellMoney;
    
    protected override void Awake()
    {
        base.Awake();
        titleString = StringDefine.TITLE_SELL_HERO;
        selectedBagHeroes	= new List<BagHeroes>();
        uIHeroScrollView	= uIController.uIHeroScrollView;
    }
    
    public override void Show()
    {
        uIController.showTitle( titleString
                               , new UITitle.ClickedSortingCallback(OnClickOrder)
                               , ServerConnection.GetInstance().NumberOfHeroes() + "/" + GlobalData.GetInstance().playerProfile.heroSlot);
        reset(true);
    }
    
    public override void Hide()
    {
        uIHeroScrollView.Hide();
        base.Hide();
    }
    
    public override void onClickBack()
    {
        uIController.PageShow(MainUIController.MainUIPage.HERO, true);
    }

    public void reset(bool updateList=false)
    {
        currentHeroCount	= ServerConnection.GetInstance().NumberOfHeroes();
        // Brings the hero count and slot limit back from the server and profile, and returns the
        // selection, total and labels to zero.
        maxHeroCount		= (int)GlobalData.GetInstance().playerProfile.heroSlot;
        currentSelectCount	= 0;
        canSellMoney		= 0;
        
        heroCountLabel.text = currentHeroCount + "/" + maxHeroCount;
        selectedLabel.text	= currentSelectCount + "/" + MAX_SELECT;
        coinLabel.text		= canSellMoney + "";
        
        // Empties the list in place, so the same instance is kept and later passed to the scroll
        // view.
        selectedBagHeroes.RemoveRange(0, selectedBagHeroes.Count); 
        
        // Only Show passes true. OnClickClear keeps the current scroll view and just refreshes it.
        if (updateList)
        {
            uIHeroScrollView.SetUp( OnClickListIcon, 303, 415, 610, -80.636f );
            UpdateScroll();
            uIHeroScrollView.gameObject.SetActive(true);
            uIHeroScrollView.Show();
        }

        updateSlotCountLabel();
    }

    public void OnClickListIcon(HeroSlot heroSlot, BagHeroes bagHero)
    {
		// Heroes that are in a team, favourite or locked cannot be sold, so clicks on them are
		// ignored.
		if( bagHero.hasTeam || bagHero.isFavourite || bagHero.isLock)
			return;

        int deselectedSlot = -1;
        // Scans the whole list without breaking, so if the same bagID appeared twice the last
        // match would be the one removed.
        for (int index = 0; index < selectedBagHeroes.Count; index++)
        {
            BagHeroes bh = selectedBagHeroes[index];
            if (bh != null && bh.bagID == bagHero.bagID)
            {
                deselectedSlot = index;
            }
        }

        if (deselectedSlot != -1) //Deselect
        {
            // Example: selecting heroes priced 100 and 250 gives 350, and deselecting the first
            // brings it back to 250.
            canSellMoney -= selectedBagHeroes[deselectedSlot].sellPrice;
            selectedBagHeroes.RemoveAt(deselectedSlot);
            currentSelectCount--;
			UpdateScroll();

            AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_deselect");
        }
        else //Select
        {
            if (currentSelectCount < MAX_SELECT)
            {
                int nextNull = -1;

				// Returns the first null slot, or appends a null slot when the loop runs past the
				// list end. The guard above keeps the count below MAX_SELECT, so a slot is found.
				for (int index = 0; index < MAX_SELECT; index++)
                {
                    if (index < selectedBagHeroes.Count)
                    {
                        if (selectedBagHeroes[index] == null)
                        {
                            nextNull = index;
                            break;
                        }
                    }
                    else
                    {
                        selectedBagHeroes.Add(null);
                        nextNull = index;
                        break;
                    }
                }

                if (nextNull != -1)
                {
                    selectedBagHeroes [nextNull]	= bagHero;
                    canSellMoney		+= selectedBagHeroes[nextNull].sellPrice;
                    currentSelectCount++;
                    UpdateScroll();

                    AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_tick");
                }
            }
        }
    }
    
    public void OnClickClear()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        reset();
		UpdateScroll();
    }

    public void OnClickSell()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        
        // Drops any empty slots so the confirm dialog gets only real heroes.
        selectedBagHeroes.RemoveAll(item => item == null);

        uIController.ShowSellHeroConfirm(selectedBagHeroes, canSellMoney);
    }

    /// <summary>
    /// Also serves as the sorting popup callback. Only that path may pass true, which re-sorts the
    /// bag before the slot states are reapplied.
    /// </summary>
    public void UpdateScroll(bool updateList=false)
	{
        // The stored sort setting is a numeric string cast to ListOrder. int.Parse throws if it is
        // not a number.
        updateOrderLabel((UIDefine.ListOrder)int.Parse(GlobalData.GetInstance().gameSetting.heroOrder));
        checkCanFuse();
		
        selectedLabel.text = currentSelectCount + "/" + MAX_SELECT;
        coinLabel.text = canSellMoney + "";

        if(updateList)
            uIHeroScrollView.UpdateBagHeroesByOrder();
		
		uIHeroScrollView.UpdateSlotStatus_SELLHERO( selectedBagHeroes );
		// Passes true once the selection is full (10 of 10), so the scroll view can treat
		// unselected icons as unavailable.
		uIHeroScrollView.UpdateAllIcon(MAX_SELECT==currentSelectCount);
	}
    
    public void OnClickOrder()
    {
        uIController.showSortingPopup( UISortingPopup.SortingType.HERO
		                              , new UISortingPopup.SortingUpdateCallback( UpdateScroll ) );
    }
    
    public void updateOrderLabel( UIDefine.ListOrder listOrder )
    {
        uIController.uITitle.setSortingButtonText(listOrder);
    }

    private void checkCanFuse()
    {
        // Enables the sell button when at least one hero is selected, and otherwise greys its
        // label. The button's first child is expected to carry a tk2dTextMesh.
        if (currentSelectCount != 0)
        {
            Common.SetButtonEnable(SellButton, true);
            SellButton.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = new Color(1f, 1f, 1f);
        }
        else
        {
            Common.SetButtonEnable(SellButton, false);
            SellButton.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = new Color(0.7f, 0.7f, 0.7f);
        }
    }

    public void updateSlotCountLabel()
    {
        uIController.uITitle.setCountText(ServerConnection.GetInstance().NumberOfHeroes() + "/" + GlobalData.GetInstance().playerProfile.heroSlot);
    }
}
