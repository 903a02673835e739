/*
 * Settings menu page whose entries are built once on wake-up and handed to the shared menu scroll
 * while it is shown. Some entries depend on server state read at that moment. The news entry gets
 * a callback only when announcements exist, and the bonus code entry is added only when redeeming
 * is active, so later changes are not reflected. Most handlers play the select sound and switch
 * pages; the account entry chooses between the linkage form and the linked-account page.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMenu : MainUI
{  
    private List<UIMenuScroll.MenuButtonData> menuButtonData;
    public List<Sprite> iconList;

    protected override void Awake() 
    {
        base.Awake();  
        this.titleString = StringDefine.TITLE_MENU;
        
        this.menuButtonData = new List<UIMenuScroll.MenuButtonData>();     
        // iconList indexes run up to 6, so at least seven sprites are needed. The tutorial entry
        // uses the last sprite but comes first in the list.
        this.menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[6], StringDefine.TITLE_TUTORIAL, onClickTutorial));
        if (ServerConnection.GetInstance().GetAnnouncement(true).Count > 0)
        {
            this.menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[0], StringDefine.TITLE_NEWS, onClickNews));
        }
        else
        {
            // With no announcements, the news entry stays in the list but carries a null callback.
            this.menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[0], StringDefine.TITLE_NEWS, null));
        }
        this.menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[1], StringDefine.TITLE_PROFILE, onClickProfile));
        this.menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[2], StringDefine.TITLE_LINKAGE, onClickAccount));
        this.menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[3], StringDefine.TITLE_SETTING, onClickSetting));        
        
        if (ServerConnection.GetInstance().redeemActive)
        {
            this.menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[4], StringDefine.TITLE_BONUS_CODE, onClickBonusCode));
        }
        this.menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[5], StringDefine.TITLE_TERMS, onClickTerms));    
    }
    
    public override void Show()
    {
        base.Show();
        
        this.uIController.showMenuScroll(menuButtonData);    
    }
    
    public override void Hide()
    {        
        // The scroll belongs to the controller and is hidden before the base hide.
        this.uIController.hideMenuScroll();      
        base.Hide();
    }
    
    public override void onClickBack()
    {        
        this.uIController.PageShow(MainUIController.MainUIPage.MAIN, true);
    }
    
    public void onClickNews()
    {
        // Unlike the other handlers, this one plays no sound before asking the controller for
        // announcements.
        this.uIController.GetAnnouncement(true);
    }
    
    public void onClickProfile()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

        this.uIController.PageShow(MainUIController.MainUIPage.PLAYERDETAIL, true);
    }
    
    public void onClickAccount()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

        // Guest accounts get the linkage form; any other account type goes to the page showing the
        // existing link.
        if (ServerConnection.GetInstance().GetUserAccount().type == UserAccountData.UserAccountType.GUEST)
        {
            this.uIController.PageShow(MainUIController.MainUIPage.LINKAGE, true);
        }
        else
        {
            this.uIController.PageShow(MainUIController.MainUIPage.LINKAGESUCCESS, true);
        }
    }

    public void onClickSetting()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        
        this.uIController.PageShow(MainUIController.MainUIPage.SETTING, true);
    }
    
    public void onClickFAQ()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
    }
    
    public void onClickBonusCode()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        this.uIController.PageShow(MainUIController.MainUIPage.COUPON, true);
    }
    
    public void onClickCredit()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
    }
    
    public void onClickTerms()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        uIController.PageShow(MainUIController.MainUIPage.TERMS, true);
    }
    
    public void onClickTutorial()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        uIController.PageShow(MainUIController.MainUIPage.TUTORIAL, true);
    }
}
