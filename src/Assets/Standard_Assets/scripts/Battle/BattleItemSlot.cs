/*
 * One row of the battle item popup. setup fills the count, name, description, free badge, icon and
 * video button from a UserAsset, and greys out the use button for non-bomb items already used this
 * round. Using the item goes to the popup directly, while the video result reaches the popup
 * through the USE_BOMB_TICKET event. Holding the row fades a description bubble in, and releasing
 * fades it out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleItemSlot : MonoBehaviour
{
    public Text amountText;
    public Text nameText;
    public Text desText;
    public Text buttonText;
    public Text videoButtonText;
    public Image freeObject;
    public Image icon;
    public Button button;
    public Button videoButton;
    public CanvasGroup cg;
    public RectTransform bubble;

    /// <summary>
    /// Item shown by this row, kept for the use and video calls.
    /// </summary>
    UserAsset userAsset;
    /// <summary>
    /// True when this reward type has not been used today; it is passed to the popup on use.
    /// </summary>
    bool free;

    public void setup(UserAsset userAsset)
    {
        this.userAsset = userAsset;
        int canUseTime = TempSceneController.GetInstance().canUseItemTime(userAsset.type);
        var userHoldingCount = (int) userAsset.userHoldingCount;
        // Non-bomb items show no more than the uses left, e.g. 5 held with 2 uses left shows 2.
        if (userAsset.type != UserAsset.Type.BATTLE_BOMB)
        {
            userHoldingCount = Mathf.Min((int) userAsset.userHoldingCount, canUseTime);
            bool usedItem = TempSceneController.GetInstance().usedItemRound(userAsset.type);
            if (usedItem)
            {
                button.enabled = false;
                button.image.color = new Color32(169, 169, 169, 255);
                freeObject.color = new Color32(169, 169, 169, 255);
                buttonText.color = new Color32(169, 169, 169, 255);
            }
            else
            {
                button.enabled = true;
                button.image.color = new Color32(255, 255, 255, 255);
                freeObject.color = new Color32(255, 255, 255, 255);
                buttonText.color = new Color32(255, 255, 255, 255);
            }
        }

        // Height of the old description text, measured before it is replaced below.
        float bubbleSizeDiff = desText.preferredHeight;
        amountText.text = Translate.T("CAN_USE_BATTLE_ITEM_AMOUNT_DES") + userHoldingCount;
        nameText.text = userAsset.title;
        desText.text = getDes(userAsset.type);
        free = isFree(userAsset.stageRewardType);
        freeObject.gameObject.SetActive(free);
        icon.sprite = userAsset.sprite;
        // The bubble grows by the change in description height, e.g. 40 to 100 pixels adds 60.
        bubbleSizeDiff = desText.preferredHeight - bubbleSizeDiff;
        bubble.sizeDelta = new Vector2(bubble.sizeDelta.x, bubble.sizeDelta.y + bubbleSizeDiff);
        // The bubble starts invisible until the row is held.
        cg.alpha = 0;
        
        bool hasVideo = ServerConnection.GetInstance().HasVideo(JalnorexConfig.VideoType.BATTLE_ITEM);
        
        // The bomb video is offered only when the current stage's rating is 3.
        if (userAsset.type == UserAsset.Type.BATTLE_BOMB)
        {
            if (ServerConnection.GetInstance().GetStage(TempSceneController.GetInstance().gameData.stageInfo.stageID)
                    .rating != 3)
            {
                hasVideo = false;
            }
        }
        
        videoButton.gameObject.SetActive(hasVideo);
        videoButtonText.text = StringDefine.WATCH_VIDEO;
    }

    string getDes(UserAsset.Type type)
    {
        switch (type)
        {
            case UserAsset.Type.BATTLE_BOMB:
                return
                    Translate.T("ITEM_DES_BATTLE_BOMB");
            case UserAsset.Type.BATTLE_HP100:
                return Translate.T("ITEM_DES_BATTLE_HP100");
            case UserAsset.Type.BATTLE_SHIELD:
                return Translate.T("ITEM_DES_BATTLE_SHIELD");
            case UserAsset.Type.BATTLE_SP100:
                return Translate.T("ITEM_DES_BATTLE_SP100");
        }

        return string.Empty;
    }

    bool isFree(Stage.RewardType type)
    {
        return !ServerConnection.GetInstance().IsItemUsedToday(type);
    }

    public void onClickUse()
    {
        BattleUIController.getInstance().battleItemPopup.onClickUseItem(userAsset, free);
    }

    public void watchVideo()
    {
        // The listener is registered before the video starts so the server result reaches
        // videoCallback, and the popup is told which item it concerns.
        EventManager.GetInstance().addEventListener(ServerEvent.USE_BOMB_TICKET, this.gameObject, "videoCallback");
        BattleUIController.getInstance().battleItemPopup.currentUserAsset = userAsset;
        ServerConnection.GetInstance().PlayBattleItemVideo(userAsset.stageRewardType);
    }

    public void videoCallback(ServerEvent s)
    {
        BattleUIController.getInstance().battleItemPopup.useItemCallback(s);
    }

    public void onDownBubble(HoldButton holdButton)
    {
        // Stop any running fade so the new one starts from the current alpha.
        StopCoroutine("bubbleAnim");
        StartCoroutine("bubbleAnim", 1f);
    }

    public void onUpBubble(HoldButton holdButton)
    {
        StopCoroutine("bubbleAnim");
        StartCoroutine("bubbleAnim", 0f);
    }

    IEnumerator bubbleAnim(float toA)
    {
        float fromA = cg.alpha;
        float diffA = toA - fromA;
        float animTime = 0.3f;
        float time = 0;
        while (time < animTime)
        {
            // Linear fade over 0.3 seconds of fixed steps; e.g. going from 0 toward 1, alpha is
            // 0.5 at 0.15 seconds.
            float a = time / animTime * diffA + fromA;
            cg.alpha = a;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
        }
    }
}
