/*
 * Shows details for one explorable chapter: its name, the exploration time, the player's rating,
 * its banner and a grid of loot slots. Each slot is locked or unlocked against the player's
 * current rating. SetupAndShow fills the labels, builds the slots through SetupLoots, adds a back
 * button that returns to the last popup, and registers the popup. SetupLoots also sizes the grid
 * and turns on scrolling only when the content would exceed the height cap.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class MainUISearchIsland_Popup : MainUIPopUp
{
    private MainUIExplorerPopup_ListViewData explorerListData;

    [SerializeField] public Text userAssetStar_Label;
    [SerializeField] public Text stageName_Label;
    [SerializeField] public Text requiredTime_Label;
    [SerializeField] public RawImage island_Image;
    [SerializeField] public RectTransform dropListContainer_RT;

    // SlotIcon
    [SerializeField] public GameObject slot_Prefab;

    [SerializeField] public LayoutElement contentLayoutElement;
    [SerializeField] public ScrollRect contentScrollRect;
    [SerializeField] public GridLayoutGroup contentGridLayoutGroup;
    /// <summary>
    /// Cap for the loot grid's preferred height. Above it the grid scrolls.
    /// </summary>
    private float maxHeight = 470f;

    public void SetupAndShow(MainUIExplorerPopup_ListViewData explorerListData)
    {
        this.explorerListData = explorerListData;

        stageName_Label.text = explorerListData.chapterData.chapterName;
        // The server's explorer period is divided by 60 and followed by the translated minute
        // unit.
        requiredTime_Label.text = (ServerConnection.GetInstance().explorerPeriod / 60) + Translate.T("TIME_MIN");
        userAssetStar_Label.text = explorerListData.currentRating.ToString();
        island_Image.texture = explorerListData.chapterData.GetBannerTexture();

        SetupLoots();

        SetupButton(new MainUIGeneralPopup_ButtonData(StringDefine.BACK, () =>
        {
            MainUIPopUpController.ShowLastPopup();
        }, true).SetBackAction().SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK), null);

        Register();
    }

    private void SetupLoots()
    {
        // Sorting works on a copy, so the shared explorerItems list on the row data keeps its
        // order.
        var explorerItemInfos = new List<ChapterExplorerItemStaticInfo>();
        foreach (var explorerItemInfo in explorerListData.explorerItems)
        {
            explorerItemInfos.Add(explorerItemInfo);
        }

        explorerItemInfos.Sort((x, y) => x.rating.CompareTo(y.rating));
        foreach (var explorerItemInfo in explorerItemInfos)
        {
            var slot = iMono.InstantiateAt<MainUISearchIsland_Popup_Slot>(slot_Prefab, dropListContainer_RT);
            slot.Setup(UserAsset.Parse(explorerItemInfo), explorerListData.currentRating, explorerItemInfo.rating);
        }


        // Counts six slots per row, e.g. 13 items make ceil(13/6) = 3 rows.
        float length = Mathf.Ceil((float) explorerItemInfos.Count / 6);
        // For 3 rows: 40 + 2*5 + 3*90 = 320, which is under the cap. For 30 items (5 rows): 40 +
        // 20 + 450 = 510, which is capped to 470 and enables scrolling.
        float expectedHeight = 40 + (length - 1) * 5 + length * 90; // 40(padding) + spacing between rows + row number * 90
        contentLayoutElement.preferredHeight = Mathf.Min(expectedHeight, maxHeight);
        contentScrollRect.vertical = (expectedHeight > maxHeight);

        // Horizontal spacing drops from 5 to 2 while vertical scrolling is on. The vertical
        // spacing is kept.
        contentGridLayoutGroup.spacing = new Vector2(contentScrollRect.vertical ? 2f : 5f, contentGridLayoutGroup.spacing.y);
    }
}
