/*
 * Shows the in-battle item popup with a fade and runs one item use from click to effect. Each show
 * calls setup, which registers the server reply listener, fills the four slots and tints the bomb
 * button by whether a bomb is allowed. onClickUseItem checks the click lock, the hunter round
 * timing and the per-item limit, then either submits at once (free) or asks for confirmation
 * first. useItemCallback then applies the item through the scene controller or unlocks clicks and
 * shows the error. currentUserAsset and canClickButton carry the chosen item and the lock across
 * that server round trip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleItemPopup : MonoBehaviour
{
    public List<BattleItemSlot> battleItemSlotList;
    public CanvasGroup canvasGroup;
    public Text cannotUseDesText;

    public CanvasGroup bombCanvasGroup;
    public Button bombButton;
    public Text bombButtonText;
    public Image bombButtonFree;


    public UserAsset currentUserAsset;
    private bool showingBubble;

    public bool canClickButton;
    public bool playVideo;

    public void setup()
    {
        // The callback is named as a string, so renaming useItemCallback breaks the reply handling
        // without a compile error.
        EventManager.GetInstance().addEventListener(ServerEvent.USE_BOMB_TICKET.ToString(), this.gameObject,
            "useItemCallback");

        // Slot index is tied to item type by this fixed order, and each slot gets a new asset with
        // a one-element count array.
        battleItemSlotList[0].setup(new UserAsset(UserAsset.Type.BATTLE_BOMB, new long[]{1}));
        battleItemSlotList[1].setup(new UserAsset(UserAsset.Type.BATTLE_SHIELD, new long[]{1}));
        battleItemSlotList[2].setup(new UserAsset(UserAsset.Type.BATTLE_HP100, new long[]{1}));
        battleItemSlotList[3].setup(new UserAsset(UserAsset.Type.BATTLE_SP100, new long[]{1}));


        cannotUseDesText.text = StringDefine.CANT_USE_ITEM_DES;

        // A disabled button with a 169 grey tint marks bombs as unavailable, and the white branch
        // undoes it on a later show.
        if (!BattleUIController.getInstance().canUseBomb())
        {
            bombButton.enabled = false;
            bombButton.image.color = new Color32(169, 169, 169, 255);
            bombButtonText.color = new Color32(169, 169, 169, 255);
            bombButtonFree.color = new Color32(169, 169, 169, 255);
        }
        else
        {
            bombButton.enabled = true;
            bombButton.image.color = new Color32(255, 255, 255, 255);
            bombButtonText.color = new Color32(255, 255, 255, 255);
            bombButtonFree.color = new Color32(255, 255, 255, 255);
        }
    }

    public void onClickBack()
    {
        BattleUIController.getInstance().hideBattleItemPopup();
    }

    public void show()
    {
        // Setup runs on every show, so the bomb tint reflects the battle state at that moment.
        setup();
        this.gameObject.SetActive(true);
        // Stopping hideAnim keeps a fade-out still in progress from deactivating the popup just
        // after it was reopened.
        StopCoroutine("hideAnim");
        StartCoroutine("showAnim");
        showingBubble = false;
        bombCanvasGroup.alpha = 0;
        canClickButton = true;
    }

    public void hide()
    {
        StopCoroutine("showAnim");
        StartCoroutine("hideAnim");
    }

    public void onClickUseItem(UserAsset userAsset, bool free)
    {
        // The lock is false from useItem until the server replies, so repeated taps cannot submit
        // twice.
        if (!canClickButton)
        {
            return;
        }

        // In hunter battles the use is dropped with no message unless it is this side's round with
        // at least 5 seconds left, e.g. 4.9s is ignored.
        if (TempSceneController.GetInstance().battleUIController.isHunter)
        {
            if (!TempSceneController_Hunter.hunterInstance.isSelfRound ||
                TempSceneController_Hunter.hunterInstance.timeLeft < 5f)
            {
                return;
            }
        }

        currentUserAsset = userAsset;
        // The limit check comes before the holding count, so an over-limit item shows that message
        // even when the player owns some.
        if (TempSceneController.GetInstance().canUseItemTime(userAsset.type) <= 0)
        {
            UIController.getInstance().showAlertPopup(Translate.T("OVER_LIMIT_ITEM_DES", userAsset.title),
                StringDefine.BACK);
            return;
        }

        if (free)
        {
            useItem();
        }
        else if (userAsset.userHoldingCount > 0)
        {
            // Confirm calls useItem; cancel does nothing, so the lock stays open.
            UIController.getInstance()
                .showAlertPopup(Translate.T("USE_ITEM_DES", userAsset.titleFull),
                    StringDefine.CANCEL, StringDefine.USE, cancelConfirmPopup, useItem);
        }
        else
        {
            UIController.getInstance().showAlertPopup(Translate.T("NOT_ENOUGH_ITEM_DES", userAsset.title),
                StringDefine.BACK);
        }
    }

    void useItem()
    {
        canClickButton = false;
        TempSceneController.GetInstance().submitUseBattleItem(currentUserAsset.stageRewardType);
    }

    public void _useItemCallback(Stage.RewardType rewardType, UserAsset.Type assetType)
    {
        BattleUIController.getInstance().hideBattleItemPopup();
        TempSceneController.GetInstance().reportUsedItem(assetType);
        // A reward type outside these four still hides the popup and reports the use, but applies
        // no effect.
        switch (rewardType)
        {
            case Stage.RewardType.BOMBTICKET:
                TempSceneController.GetInstance().useBombItem(false);
                break;
            case Stage.RewardType.HP:
                TempSceneController.GetInstance().useHpItem(false);
                break;
            case Stage.RewardType.SP:
                TempSceneController.GetInstance().useSpItem(false);
                break;
            case Stage.RewardType.SHIELD:
                TempSceneController.GetInstance().useBlockItem(false);
                break;
        }
    }

    public void useItemCallback(ServerEvent s)
    {
        if (s != null && s.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            // The reply is matched to the item stored at click time in currentUserAsset.
            _useItemCallback(currentUserAsset.stageRewardType, currentUserAsset.type);
        }
        else
        {
            // A null reply hides the popup and unlocks clicks without any error popup.
            BattleUIController.getInstance().hideBattleItemPopup();
            canClickButton = true;
            if (s != null)
            {
                UIController.getInstance().showErrorPopup(s.error, null);
            }
        }
    }

    void cancelConfirmPopup()
    {
    }

    IEnumerator showAnim()
    {
        float _time = 0.3f;
        float time = 0;
        while (time < _time)
        {
            // Alpha steps by the fixed timestep; with 0.02s steps that is about 15 steps, and the
            // loop stops short of 1, so it is set after the loop.
            float a = time / _time;
            canvasGroup.alpha = a;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
        }

        canvasGroup.alpha = 1;
    }

    IEnumerator hideAnim()
    {
        float _time = 0.3f;
        float time = 0;
        while (time < _time)
        {
            float a = time / _time;
            canvasGroup.alpha = 1 - a;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
        }

        canvasGroup.alpha = 0;
        // Deactivating only after the fade lets the fade play out before the popup disappears.
        this.gameObject.SetActive(false);
    }
}
