/*
 * Shows a time-limited shop package popup: it fills the name, price and currency icon from the
 * first shop item, runs a countdown into the time label, and builds one reward row per user asset
 * while sizing the scroll area to fit them. SetupAndShow must run first, because it stores the
 * shop item and callback that Purchase later uses. Purchase runs from the buy button. On success
 * it plays an optional sound, opens the reward popup and calls the caller's callback; on failure
 * it either returns to the last popup or shows the message with an OK button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainUITimeLimitPackagePopup : MainUIPopUp
{
    public LayoutElement content_LayoutElement;
    public ScrollRect content_ScrollRect;
    public RectTransform content_RT;
    public Text packageName_Label;
    public Text timeLimit_Label;
    public GameObject itemRow_Prefab;

    public Text price_Label;
    public Image price_Image;

    List<MainUIRewardPopup_ItemRow> items =
        new List<MainUIRewardPopup_ItemRow>();

    UIShopData shopData;
    UIShopItemData shopItemData;
    DateTime endTime;
    Action onAfterPurchased;

    public float maxHeight = 450;

    public void SetupAndShow(UIShopData shopData, DateTime endTime,
        Action onAfterPurchased)
    {
        this.shopData = shopData;
        this.endTime = endTime;
        // Only the first shop item is used; an empty shopItems list throws here.
        this.shopItemData = shopData.shopItems[0];
        this.onAfterPurchased = onAfterPurchased;

        packageName_Label.text = shopItemData.name;

        price_Label.text = shopItemData.currencyData.cost.ToNumberString();
        price_Image.sprite = shopItemData.currencyData.sprite;

        // Each tick writes the formatted remaining time into timeLimit_Label; the finish callback
        // does nothing, so the popup stays open after endTime.
        var timeComponent = TimerComponent.
            AddOrReplace(
                gameObject,
                endTime,
                TimerController.TimeStringType.CHINESE,
                delegate(string timeLabel) { timeLimit_Label.text = timeLabel; },
                delegate { });

        var first = true;
        // Starts at 20 before row heights are added. With rows of 100 and maxHeight 450, five rows
        // give 520, so scrolling turns on and the height is capped at 450; four rows give 420,
        // with no scrolling.
        var contentRequiredHeight = 20f;
        foreach (var item in shopItemData.userAssetCollection.userAssets)
        {
            var itemRow = iMono.InstantiateAt<MainUIRewardPopup_ItemRow>(
                itemRow_Prefab,
                content_RT);
            itemRow.Setup(item, first);
            items.Add(itemRow);
            first = false;

            contentRequiredHeight += itemRow.GetComponent<LayoutElement>().
                preferredHeight;
        }

        content_ScrollRect.vertical = contentRequiredHeight > maxHeight;
        content_LayoutElement.preferredHeight = Mathf.Min(
            maxHeight,
            contentRequiredHeight);

        var backButtonData = new MainUIGeneralPopup_ButtonData(
                StringDefine.BACK,
                delegate { Unregister(); },
                true).
            SetBackAction(true).
            SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK);

        var purchaseButtonData = new MainUIGeneralPopup_ButtonData(
                StringDefine.BUY,
                delegate { Purchase(); },
                true);

        SetupButton(
            backButtonData,
            purchaseButtonData);

        Register();
    }

    void Purchase()
    {
        shopItemData.Purchase(
            delegate
            {
                if (!string.IsNullOrEmpty(
                        shopItemData.currencyData.audioRes))
                    AudioController.Play(
                        shopItemData.currencyData.audioRes);

                // The reward popup lists the same asset collection shown in the rows.
                MainUIConfig.GetInstance().GetRewardPopup().SetupAndShow(
                    shopItemData.userAssetCollection);

                onAfterPurchased();
            },
            delegate (string message)
            {
                // An empty failure message returns straight to the last popup without showing any
                // notice.
                if (string.IsNullOrEmpty(message))
                    MainUIPopUpController.ShowLastPopup();
                else
                {
                    var data = new MainUIPopupData(message);

                    data.SetButton01(new MainUIGeneralPopup_ButtonData(
                            StringDefine.OK,
                            delegate { MainUIPopUpController.ShowLastPopup(); },
                            false));

                    MainUIPopUpController.Show(data);
                }
            });
    }
}
