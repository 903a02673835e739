/*
 * Sets up the camp home page. Each of five buttons is given a title key and a click handler, and a
 * daily gift control is shown. Handlers open other main UI pages or collect the daily gift. The
 * plant button collects the gift only once its timer has passed, then shows the reward and
 * refreshes the control.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//MAin Camp ,Shop,chapter selection
public class UICamp_MainUICanvas : MainUICanvas
{

    public UIHome_Button teamButton;
    public UIHome_Button foxShopButton;
    public UIHome_Button miniGameButton;
    public UIHome_Button collectBoxButton;
    public UIHome_Button plantButton;


    public UIWorldMap_DailyGift dialyGiftControl;

    public RuntimeData runtimeData => Game.runtimeData;
    public RuntimeDB runtimeDB => runtimeData.db;

    public override void Setup()
    {
        // Index order matters: each entry is passed by position to the matching button field
        // below.
        List<UIHome_Button.Setting> buttonSetting = new List<UIHome_Button.Setting>
        { 
            new UIHome_Button.Setting("TITLE_TEAM_FROMATION"    , OnClicked_Team       ),
            new UIHome_Button.Setting("TITLE_SPECIAL_SHOP"      ,OnClicked_FoxShop     ),
            new UIHome_Button.Setting("TITLE_MINIGAME"          ,OnClicked_MiniGame    ),
            new UIHome_Button.Setting("TITLE_COLLECTBOX"        ,OnClicked_CollectBox  ),
            new UIHome_Button.Setting("TITLE_PLANT"             ,OnClicked_Plant       )
        };
        
        teamButton.Setup(buttonSetting[0]);
        foxShopButton.Setup(buttonSetting[1]);
        miniGameButton.Setup(buttonSetting[2]);
        collectBoxButton.Setup(buttonSetting[3]);
        plantButton.Setup(buttonSetting[4]);
        // The gift control starts from the stored next gift time.
        dialyGiftControl.Setup(runtimeData.dailyGiftTime);

        base.Setup();
    }
        
    #region all buttons

    private void OnClicked_Team()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_mystery_buyer");
        Game.mainUIController.PageShow(MainUIController.MainUIPage.TEAM_OVERVIEW);
    }

    private void OnClicked_FoxShop()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_mystery_buyer");
        Game.mainUIController.PageShow(MainUIController.MainUIPage.SHOP_GENERAL, true, ShopData.ShopType.SPECIAL);
    }

    private void OnClicked_MiniGame()
    {
        // The mini game button opens chapter selection for the game world.
        Game.mainUIController.PageShow(MainUIController.MainUIPage.CHAPTER_SELECTION, true, runtimeDB.gameWorld);
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
    }

    private void OnClicked_CollectBox()
    {
        
    }

    private void OnClicked_Plant()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        // Clicks made before the gift time has passed only play the sound.
        if (Game.runtimeData.dailyGiftTime.IsPast())
        {
            new API.Gift.CollectDailyGift((userAssetCollection) =>
            {
                userAssetCollection.SetTitle(StringDefine.GIFT_REWARD_POPUP_TITLE);
                MainUIConfig.GetInstance().GetRewardPopup().SetupAndShow(userAssetCollection);
                AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_collect_all_gift");
                // Re-reads dailyGiftTime after the collect call, so the control shows the next
                // gift time.
                dialyGiftControl.Setup(Game.runtimeData.dailyGiftTime); 
            });
        }
    }
    #endregion
    public override MainUITitleBar.Setting SetupTitleBar()
    {
        return new MainUITitleBar.Setting("HOME_TITLE_CAMP");
    }

}
