using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// The popup that lists what the player got (a collection of user assets), one row each
/// </summary>
public class MainUIRewardPopup : MainUIPopUp
{
    public Text title_Label;
    public Text description_Label;
    public RectTransform content_RT;
    public GameObject itemRow_Prefab;

    private List<MainUIRewardPopup_ItemRow> itemRows = new List<MainUIRewardPopup_ItemRow>();

    public void SetupAndShow(UserAssetCollection userAssetCollection, Action onAfterDismiss = null)
    {
        if (onAfterDismiss != null)
        {
            this.onAfterDismiss += onAfterDismiss;
        }

        title_Label.text = userAssetCollection.collectionTitle ?? string.Empty;
        description_Label.text = userAssetCollection.collectionDescription ?? string.Empty;

        bool first = true;
        foreach (UserAsset userAsset in userAssetCollection.userAssets)
        {
            MainUIRewardPopup_ItemRow itemRow = iMono.InstantiateAt<MainUIRewardPopup_ItemRow>(itemRow_Prefab, content_RT);
            itemRow.Setup(userAsset, first);
            itemRows.Add(itemRow);
            first = false;
        }

        SetupButton(new MainUIGeneralPopup_ButtonData("OK", null, true).SetBackAction(), null);

        Register();
    }
}
