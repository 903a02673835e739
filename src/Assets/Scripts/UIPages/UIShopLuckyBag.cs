/*
 * Runs the lucky bag page. Show updates the ticket count and, if asked to, opens the NPC with
 * three lines. onClickBuy first blocks a full hero or equipment inventory with a popup. It then
 * asks the server to open a bag when at least one ticket is held, or shows an insufficient-ticket
 * alert. The MYSTERY_BAG result reaches buyCallback, which on success changes the NPC line and
 * passes the returned cards and equipment to the reveal page.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShopLuckyBag : MainUI {

    private const float SLOT_Y = -159.3f;
    private const float SLOT_X1 = -237.5f;
    private const float SLOT_X2 = -118.75f;
    private const float SLOT_X3 = 0f;
    private const float SLOT_X4 = 118.75f;
    private const float SLOT_X5 = 237.5f;

    public tk2dTextMesh ticketLabel;

    /// <summary>
    /// Set through setup before Show; when false, setupContent opens no NPC.
    /// </summary>
    private bool withDialogue;

    protected override void Awake () {
        base.Awake ();
        titleString = StringDefine.TITLE_LUCKY_BAG;
        EventManager.GetInstance ().addEventListener (ServerEvent.MYSTERY_BAG.ToString (), gameObject, "buyCallback");
    }

    public override void Show() {
        base.Show ();
        updateMysteryTicketLabel ();

        setupContent ();
    }

    public override void Hide () {
        uIController.hideShopNpc ();
        base.Hide ();
    }
    
    public override void onClickBack() {
        // With no menu-button marker, back returns to the shop hub. Otherwise it returns to that
        // menu page and clears the marker.
        if (uIController.clickedMenuButton == MainUIController.MainUIPage.NONE) {
            uIController.PageShow (MainUIController.MainUIPage.SHOP);
        }
        else {
            uIController.PageShow (uIController.clickedMenuButton);
            uIController.clickedMenuButton = MainUIController.MainUIPage.NONE;
        }
    }
    
    public void setupContent () {
        if (withDialogue == true) {
            List<string> textList = new List<string>();
            textList.Add (StringDefine.SHOP_LUCKY_BAG_DIALOGUE1);
            textList.Add (StringDefine.SHOP_LUCKY_BAG_DIALOGUE2);
            textList.Add (StringDefine.SHOP_LUCKY_BAG_DIALOGUE3);

            uIController.showShopNpc (textList, 270, new Vector3(-209f, -132f, 0f));
        } 
    }
    
    public void setup(bool withDialogue) {
        this.withDialogue = withDialogue;
    }

    public void onClickBuy() {
        // The slot checks run before the ticket check, so a full inventory blocks opening even
        // when tickets are held.
        if (uIController.checkHeroSlotFullPopup()) {
            uIController.showHeroSlotFullPopup ();
            return;
        }

        if (uIController.checkEquipSlotFullPopup()) {
            uIController.showEquipSlotFullPopup ();
            return;
        }
        
        // The ticket count is checked locally against the profile; the server call is made only
        // when it is positive.
        if (GlobalData.GetInstance().playerProfile.mysteryBagTicket > 0) {
            AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
            ServerConnection.GetInstance ().OpenMysteryBag ();
        }
        else {
            uIController.showAlertPopup (StringDefine.ALERT_INSUFFICIENT_MYSTERYBAGTICKET, StringDefine.OK, (UIAlertPopup.AlertPopupButtonCallback)null);
        }
    }

    public void buyCallback(ServerEvent e) {
        // Refreshed before the result is checked, whether or not the open succeeded.
        updateMysteryTicketLabel ();
        if (e.result == ServerEvent.ServerResultCode.SUCCESS) {
            // shop npc text
            uIController.setShopNpcText (StringDefine.SHOP_LUCKY_BAG_BUY_SUCCESS_DIALOGUE);
            
            // The payload under "result" is cast to MatchResultReturnServerData; its cards and
            // equipments lists feed the reveal page.
            MatchResultReturnServerData returnResult = (MatchResultReturnServerData)e.arguments["result"];
            // Activated before Show because the reveal page starts coroutines there, and Unity
            // cannot start a coroutine on an inactive object.
            uIController.uIShopLuckyBagPage.gameObject.SetActive (true);
            uIController.uIShopLuckyBagPage.Show (returnResult.cards, returnResult.equipments);
        } else {
            uIController.showErrorPopup (e.error);
        }
    }

    /// <summary>
    /// Called by the reveal page at the end of its closing sequence; its body is empty.
    /// </summary>
    public void buyReturn () {
    }
    
    public void updateMysteryTicketLabel () {
        ticketLabel.text = "" + GlobalData.GetInstance().playerProfile.mysteryBagTicket;
    }
}
