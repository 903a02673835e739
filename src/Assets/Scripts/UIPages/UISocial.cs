/*
 * Builds the social menu once in Awake, then shows it in the controller's shared menu scroll on
 * Show and runs the tutorial. Each entry opens a friend page. The referral entry is added only if
 * the server connection reports redeem as active when Awake runs. Back always goes to the main
 * page.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISocial : MainUI {
    
    /// <summary>
    /// Needs at least four sprites. Index 3 is always read, and index 2 is read only when the
    /// referral entry is added.
    /// </summary>
    public List<Sprite> iconList;

    private List<UIMenuScroll.MenuButtonData> menuButtonData;
    
    protected override void Awake () {
        base.Awake ();
        titleString = StringDefine.TITLE_SOCIAL;

        menuButtonData = new List<UIMenuScroll.MenuButtonData>();
        menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[0], StringDefine.TITLE_FRIEND_LIST, onClickFriendList));
        // This is the only entry given a sync event, SYNC_RED_DOT_SOCIAL, which is passed to the
        // menu button data.
        menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[1], StringDefine.TITLE_FRIEND_REQUSET, onClickRequest, SyncEvent.SYNC_RED_DOT_SOCIAL));
        // Checked only once in Awake, so a later change in redeemActive does not change the menu.
        if (ServerConnection.GetInstance().redeemActive) {
        	menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[2], StringDefine.TITLE_FRIEND_REFERRAL, onClickReferral));
        }
        menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[3], StringDefine.TITLE_FRIEND_SEARCH, onClickSearch));
    }
    
    public override void Show() {
        base.Show ();
        uIController.showMenuScroll (menuButtonData);
        uIController.playTutorial ();
    }
    
    public override void Hide () {
        uIController.hideMenuScroll ();
        base.Hide ();
    }
    
    public override void onClickBack() {
        uIController.PageShow (MainUIController.MainUIPage.MAIN);
    }

    public void onClickFriendList() {
        uIController.PageShow (MainUIController.MainUIPage.FRIENDLIST);
    }

    public void onClickRequest() {
        uIController.PageShow (MainUIController.MainUIPage.FRIENDREQUEST);
    }

    public void onClickReferral() {
        uIController.PageShow (MainUIController.MainUIPage.FRIENDREFERRAL);
    }

    public void onClickSearch() {
        uIController.PageShow (MainUIController.MainUIPage.FRIENDSEARCH);
    }
}
