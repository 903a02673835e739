/*
 * Shows the confirmation popup for fusing two equal copies of an equipment entry and sends the
 * request. setup stores the price, the kept entry, the consumed entry and the result, and fills
 * the slots and stat labels. onClickFuse and fuse check the equipped state and the coins before
 * calling EquipmentProgression. The answer arrives as a POWERUP_EQUIPMENT event, registered in
 * Awake and removed in OnDestroy. Its handler updates the coins, closes the popup, rebuilds the
 * fusion list and shows the success popup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Globalization;

public class UIFuseEQConfirm : UIPopup
{
    public Text nameLabel;
    public EQSlot fromEqSlot1;
    public EQSlot fromEqSlot2;
    public EQSlot toEqSlot;
    public Text priceLabel;
    public Text fromHpLabel;
    public Text toHpLabel;
    public Text fromAtkLabel;
    public Text toAtkLabel;
    public Text fromDefLabel;
    public Text toDefLabel;
    public Text fromRcvLabel;
    public Text toRcvLabel;
    public Image fromPassiveIcon;
    public Image toPassiveIcon;
    
    private int price;
    private EquipmentsServerData eqData1;
    private EquipmentsServerData eqData2;
    private EquipmentsServerData toEqData;    
    private MainUIController mainUIController;

    protected override void Awake()
    {
        base.Awake();
        mainUIController = uIController as MainUIController;        
        // The handler is referenced by its method name as a string, so that string must stay in
        // step with FuseEqEventHandler.
        EventManager.GetInstance().addEventListener(ServerEvent.POWERUP_EQUIPMENT.ToString(), gameObject, "FuseEqEventHandler");
    }

    public override void Show()
    {
        mainUIController.playTutorial();
    }

    public override void Hide()
    {
    }

    public override void onClickBack()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_back_button");
        mainUIController.HideFuseEquipConfirm();
    }

    public void setup(int price, EquipmentsServerData eqData1, EquipmentsServerData eqData2, EquipmentsServerData toEqData)
    {        
        this.price = price;
        this.eqData1 = eqData1;
        this.eqData2 = eqData2;
        this.toEqData = toEqData;
        // Prices below 1000 use the plain number, because "#,#" would turn 0 into an empty string.
        // Larger values get invariant thousands separators, e.g. 12500 gives "12,500".
        if (price < 1000)
            priceLabel.text = price + string.Empty;
        else
            priceLabel.text = price.ToString("#,#", CultureInfo.InvariantCulture);

        // Both source slots are drawn from eqData1 alone, since the pair chosen on the fusion page
        // shares equipment ID and level.
        fromEqSlot2.bg.sprite = fromEqSlot1.bg.sprite = UIResource.GetEQRankBgSprite(eqData1.rarity);
        fromEqSlot2.eqIcon.sprite = fromEqSlot1.eqIcon.sprite = UIResource.GetEquipIconSprite((int)eqData1.equipNo);
        fromEqSlot1.eqIcon.SetNativeSize();
        fromEqSlot2.eqIcon.SetNativeSize();
        fromEqSlot1.rankLabel.text = fromEqSlot2.rankLabel.text = "+" + eqData1.level;

        toEqSlot.bg.sprite = UIResource.GetEQRankBgSprite(toEqData.rarity);
        toEqSlot.eqIcon.sprite = UIResource.GetEquipIconSprite((int)toEqData.equipNo);
        toEqSlot.eqIcon.SetNativeSize();
        toEqSlot.setRankLabel(toEqData);

        nameLabel.text = toEqData.name + " +" + toEqData.level;
        fromHpLabel.text = string.Empty + eqData1.hp;
        toHpLabel.text = string.Empty + toEqData.hp;
        fromDefLabel.text = string.Empty + eqData1.def;
        toDefLabel.text = string.Empty + toEqData.def;
        fromAtkLabel.text = string.Empty + eqData1.atk;
        toAtkLabel.text = string.Empty + toEqData.atk;
        fromRcvLabel.text = string.Empty + eqData1.rcv;
        toRcvLabel.text = string.Empty + toEqData.rcv;

        // An entry with no skill, or with skill ID 3000, hides the whole icon container, not just
        // the image.
        if (eqData1.skill != null && eqData1.skill.skillID != 3000)
        {
            fromPassiveIcon.transform.parent.gameObject.SetActive(true);
            fromPassiveIcon.sprite = UIResource.GetPassiveSkillIconSprite((int)eqData1.skill.skillID);
        }
        else
        {
            fromPassiveIcon.transform.parent.gameObject.SetActive(false);
        }
        if (eqData2.skill != null && eqData2.skill.skillID != 3000)
        {
            toPassiveIcon.transform.parent.gameObject.SetActive(true);
            toPassiveIcon.sprite = UIResource.GetPassiveSkillIconSprite((int)eqData2.skill.skillID);
        }
        else
        {
            toPassiveIcon.transform.parent.gameObject.SetActive(false);
        }
    }

    public void onClickFuse()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_ok_button");
        // If either copy is equipped, a yes/no alert is shown with fuse as its confirm callback,
        // and fuse is not called directly.
        if (eqData1.isEquipped || eqData2.isEquipped)
        {
            mainUIController.showAlertPopup("使用中的裝備無法進行合成，是否自動卸下？", "是", "否", fuse);
            return;
        }
        fuse();
    }

    public void fuse()
    {
        // The check uses the price stored by setup; on a shortfall no request is sent.
        if (GlobalData.GetInstance().playerProfile.coin < price)
        {
            mainUIController.insufficientCoinPopup();
            return;
        }

        // eqData1 is the entry kept and upgraded; only eqData2's bag ID goes in the consumed list.
        // FuseEqEventHandler handles the reply.
        List<int> consumeEqBagID = new List<int>();
        consumeEqBagID.Add((int)eqData2.equipBagID);
        ServerConnection.GetInstance().EquipmentProgression((int)eqData1.equipBagID, consumeEqBagID);
    }

    void FuseEqEventHandler(ServerEvent e)
    {
        if(e.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            ServerConnection.GetInstance().LoadPlayerInfo();
            (UIController.getInstance() as MainUIController).uIPlayerInfo.AddCoin(-price);
            mainUIController.HideFuseEquipConfirm();
            mainUIController.uIFuseEQ.UpdateScroll(true);
            mainUIController.ShowFuseEquipSuccessPopup(toEqData);
            mainUIController.playTutorial();
        }
        else
        {
            // On failure the popup stays open with its current selection.
            mainUIController.showErrorPopup(e.error);
        }
    }

    private void OnDestroy()
    {
        // Pairs with the registration in Awake so that no listener stays bound to this object
        // after it is destroyed.
        EventManager.RemoveAllEventListeners(gameObject);
    }
}
