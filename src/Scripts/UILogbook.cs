/*
 * Logbook hub page that puts four entries (achievements, story, hero gallery and equipment
 * gallery) into the controller's shared menu scroll while it is shown and takes them out on hide.
 * Each entry's callback opens its page through the UI controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILogbook : MainUI
{
    private List<UIMenuScroll.MenuButtonData> menuButtonData;
    public List<Sprite> iconList;
    
    protected override void Awake() 
    {
        base.Awake(); 
        
        this.titleString = StringDefine.TITLE_LOGBOOK;   
        // The entries are built once at wake-up, so iconList needs at least four sprites in this
        // order. The achievements entry also carries a red-dot sync event name.
        menuButtonData = new List<UIMenuScroll.MenuButtonData>();    
        this.menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[0], StringDefine.TITLE_ACHIEVEMENTS, onClickAchievemenets, SyncEvent.SYNC_RED_DOT_ACHIEVEMENT));
        this.menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[1], StringDefine.TITLE_STORY, onClickStory));
        this.menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[2], StringDefine.TITLE_HERO_GALLERY, onClickHeroGallery));
        this.menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[3], StringDefine.TITLE_EQUIP_GALLERY, onClickEquipGallery));
    } 

    public override void Show()
    {
        base.Show();
        
        this.uIController.showMenuScroll(menuButtonData);        
        this.uIController.playTutorial();    
    }
    
    public override void Hide()
    {        
        // The menu scroll belongs to the controller, not this page, so it is hidden here
        // explicitly before the base hide.
        this.uIController.hideMenuScroll();      
        base.Hide();
    }
    
    public override void onClickBack()
    {        
        this.uIController.PageShow(MainUIController.MainUIPage.MAIN, true);
    }
    
    public void onClickAchievemenets()
    {
        uIController.PageShow(MainUIController.MainUIPage.ACHIEVEMENT, true);
    }
    
    public void onClickStory()
    {
        uIController.PageShow(MainUIController.MainUIPage.STORYSELECTISLAND, true);
    }
    
    public void onClickHeroGallery()
    {
        uIController.PageShow(MainUIController.MainUIPage.HEROGALLERY, true);
    }
    
    public void onClickEquipGallery()
    {
        uIController.PageShow(MainUIController.MainUIPage.EQUIPGALLERY, true);
    }
}
