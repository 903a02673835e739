/*
 * Lists chapters that can be explored for loot, lets the player start, collect or instantly finish
 * an exploration, and shows the resulting rewards. SetupAndShow downloads the banner textures of
 * the available chapters, then builds the list through UpdateContent and registers the popup. Each
 * row's data carries three callbacks, StartExplorer, FinishExplorer and FinishExplorerNow, which
 * the row's buttons call by index. Every finish path notifies the caller through
 * onExplorerStatusChange, shows the reward popup and then opens the explorer popup again. The
 * static scroll position lets that new instance reopen where the old one was left.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class MainUIExplorerPopup : MainUIPopUp
{
    [SerializeField] public GameObject listViewObjectPrefab;
    [SerializeField] public RectTransform listViewParent_RT;

    private List<MainUIExplorerPopup_ListViewData> datas = new List<MainUIExplorerPopup_ListViewData>();
    /// <summary>
    /// Static so the scroll position survives from one popup instance to the next. 1 is the
    /// starting value before any scroll update.
    /// </summary>
    private static float storedPosition = 1f;
    private ListView<MainUIExplorerPopup_ListViewData, MainUIExplorerPopup_ListViewObject> listView;

    /// <summary>
    /// Caller's callback, invoked after every successful start or end request so that outside views
    /// can refresh.
    /// </summary>
    private Action onExplorerStatusChange;

    public void SetupAndShow(Action onExplorerStatusChange)
    {
        this.onExplorerStatusChange = onExplorerStatusChange;

        var setting = new ListViewSetting(listViewObjectPrefab, listViewParent_RT);
        setting.haveScrollBar = false;
        setting.SetOnPositionUpdate((np, ap) =>
        {
            storedPosition = np;
        });
        listView = new ListView<MainUIExplorerPopup_ListViewData, MainUIExplorerPopup_ListViewObject>(listViewParent_RT, setting);

        var backButton = new MainUIGeneralPopup_ButtonData("BACK", () =>
        {
            Unregister();
        }, true).SetBackAction().SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK);

        var endAllButton = new MainUIGeneralPopup_ButtonData("COLLECT_ALL", () =>
        {
            FinishAllExplorer();
        }, true);

        foreach (var chapterData in Game.runtimeData.db.normalWorld.GetAvailableChapters())
        {
            DLC.Controller.AddAsset(new DLC.TextureRawBundleAsset(chapterData.bannerSpriteName));
        }
        // Content is built only after the banner textures are downloaded, because each row reads
        // its banner texture in Refresh.
        DLC.Controller.StartDownload((assets) =>
        {

            UpdateContent();

            // The COLLECT_ALL button appears only when at least one exploration is already done.
            if (datas.Exists(x => x.explorerData.isExplorerDone))
                SetupButton(backButton, endAllButton);
            else
                SetupButton(backButton, null);

            Register();
        }, DLC.DownloadType.SHORT_DOWNLOAD);
    }

    private void UpdateContent()
    {
        // The currency panel shows the explorer ticket asset with a value of 1.
        SetupCurrencyPanel(new UICurrencyData(UserAsset.Type.EXPLORER_TICKET, 1));

        // Rebuilt from scratch on every call, so it reflects the latest explorer state after a
        // start request.
        datas = new List<MainUIExplorerPopup_ListViewData>();
        foreach (var chapterData in Game.runtimeData.db.normalWorld.GetAvailableChapters())
        {
            // The action order must match the row's click handlers: index 0 start, index 1 finish,
            // index 2 finish now.
            var data = new MainUIExplorerPopup_ListViewData(0, chapterData, new List<Action<UIExplorerData>>() { StartExplorer, FinishExplorer, FinishExplorerNow });

            // Chapters with no loot items are left out of the list.
            if (data.totalLootCount > 0)
                datas.Add(data);
        }


        // The comparison orders rows by descending chapter index, e.g. indices 1, 3, 2 come out as
        // 3, 2, 1.
        datas.Sort((x, y) => x.CompareTo(y));

        listView.Setup(datas.ToArray(), (d, o) =>
        {
            ShowExplorerDetail(d);
        }, storedPosition);
    }

    private void ShowExplorerDetail(MainUIExplorerPopup_ListViewData explorerListData)
    {
        MainUIConfig.GetInstance().GetSearchIslandPopup().SetupAndShow(explorerListData);
    }

    private void StartExplorer(UIExplorerData explorerData)
    {
        // Ignored while an exploration is running or waiting to be collected.
        if (explorerData.isExplorering || explorerData.isExplorerDone) return;

        // A free exploration needs no cost check. Otherwise the ticket cost must be covered, or an
        // insufficient-ticket alert is shown whose button goes back to the last popup.
        if (explorerData.canFreeExplorer || explorerData.explorerCost.isEnough)
        {
            OnConfirmedSearch(explorerData);
        }
		else
		{
            var insufficientPopup = new MainUIPopupData(StringDefine.ALERT_INSUFFICIENT_EXPLORERKEY);
            insufficientPopup.SetButton01(new MainUIGeneralPopup_ButtonData(() =>
            {
                MainUIPopUpController.ShowLastPopup();
            }, false).SetBackAction());
            MainUIPopUpController.Show(insufficientPopup);
        }
    }

    /// <summary>
    /// Sends the end request for a finished exploration. On success it notifies the caller, shows
    /// the rewards, and reopens a fresh explorer popup when the reward popup is closed.
    /// </summary>
    private void FinishExplorer(UIExplorerData explorerData)
    {
        new API.Battle.ExplorerEnd(explorerData, (userAssetCollection) =>
        {
            onExplorerStatusChange();
            MainUIConfig.GetInstance().GetRewardPopup().SetupAndShow(userAssetCollection, () =>
            {
                MainUIConfig.GetInstance().GetExplorerPopup().SetupAndShow(onExplorerStatusChange);
            });

            AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_collect_all_gift");
        });
    }

    /// <summary>
    /// Same flow as FinishExplorer, but collects every exploration in one request. It is reachable
    /// only through COLLECT_ALL, which is shown only when some exploration is done.
    /// </summary>
    private void FinishAllExplorer()
    {
        new API.Battle.ExplorerEndAll((userAssetCollection) =>
        {
            onExplorerStatusChange();
            MainUIConfig.GetInstance().GetRewardPopup().SetupAndShow(userAssetCollection, () =>
            {
                MainUIConfig.GetInstance().GetExplorerPopup().SetupAndShow(onExplorerStatusChange);
            });

            AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_collect_all_gift");
        });
    }

    /// <summary>
    /// Ends a running exploration early for its finish cost. An unaffordable cost shows the cost's
    /// own message right away. Otherwise a confirmation is shown: Cancel returns to the last popup,
    /// and OK sends the same end request and follows the same reward flow as FinishExplorer.
    /// </summary>
    private void FinishExplorerNow(UIExplorerData explorerData)
    {
        if (explorerData.finishCost.isEnough == false)
        {
            MainUIPopUpController.ShowStackable(explorerData.finishCost.insufficientMessage, string.Empty);
            return;
        }

        var alertPopupData = new MainUIPopupData(Translate.T("EXPLORER_FINISH_NOW_CONFIRM", explorerData.finishCost.fullName));
        alertPopupData.SetButton01(new MainUIGeneralPopup_ButtonData(StringDefine.CANCEL, () =>
        {
            MainUIPopUpController.ShowLastPopup();
        }, false).SetBackAction().SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK));

        alertPopupData.SetButton02(new MainUIGeneralPopup_ButtonData(StringDefine.OK, () =>
        {
            new API.Battle.ExplorerEnd(explorerData, (userAssetCollection) =>
            {
                onExplorerStatusChange();
                MainUIConfig.GetInstance().GetRewardPopup().SetupAndShow(userAssetCollection, () =>
                {
                    MainUIConfig.GetInstance().GetExplorerPopup().SetupAndShow(onExplorerStatusChange);
                });

                AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_collect_all_gift");
            });
        }, true)
        );

        MainUIPopUpController.Show(alertPopupData);
    }


    // ---------------------------------------------------
    // -------------------- Logics -----------------------
    // ---------------------------------------------------

    private void OnConfirmedSearch(UIExplorerData explorerData)
    {

        // After the start request succeeds, the list is rebuilt in place instead of reopening the
        // popup, so the row shows its new running state.
        new API.Battle.ExplorerStart(explorerData, () =>
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_island_search_timer");
            UpdateContent();
            onExplorerStatusChange();
        });
    }
}

/// <summary>
/// Per-chapter row data for the explorer list: the chapter, its explorer state, its loot items and
/// the three row actions. Ratings add the chapter's hard-mode counterpart when one exists.
/// </summary>
public class MainUIExplorerPopup_ListViewData : ListViewData
{
    public List<Action<UIExplorerData>> actions;
    public List<ChapterExplorerItemStaticInfo> explorerItems = new List<ChapterExplorerItemStaticInfo>();

    public MainUIExplorerPopup_ListViewData(int ordering, UIChapterData chapterData, List<Action<UIExplorerData>> actions)
    {
        this.ordering = ordering;
        this.chapterData = chapterData;
        // When the explorer table has no entry for the chapter, a new UIExplorerData for that
        // chapter id is used instead, so explorerData is never null after construction.
        this.explorerData = Game.runtimeData.db.explorerTable.FindByKey(chapterData.chapterId);
        // Replaces the empty list from the field initializer with every loot item whose chapterID
        // matches this chapter.
        this.explorerItems = Game.runtimeData.db.explorerItemTable.FindAll(x =>
            x.chapterID == chapterData.chapterId);
        this.actions = actions;
        if (explorerData == null) explorerData = new UIExplorerData(chapterData.chapterId);
    }

    public int ordering { get; private set; }
    public UIChapterData chapterData { get; private set; }
    public UIChapterData hardChapterData { get { return chapterData == null ? null : UIChapterData.Get(chapterData.hardModeId); } }
    public UIExplorerData explorerData { get; private set; }

    public int totalLootCount { get { return explorerItems.Count; } }
    /// <summary>
    /// Counts loot whose rating requirement is met, e.g. currentRating 12 with item ratings 5, 10
    /// and 15 gives 2.
    /// </summary>
    public int unlockedLootCount { get { return explorerItems.FindAll(x => x.rating <= currentRating).Count; } }
    public bool canExplorer { get { return totalLootCount > 0; } }
    /// <summary>
    /// Sum of the normal and hard-mode ratings when a hard-mode chapter exists, otherwise the
    /// normal chapter's rating alone.
    /// </summary>
    public int totalRating { get { return hardChapterData == null ? chapterData.totalRating : chapterData.totalRating + hardChapterData.totalRating; } }
    public int currentRating { get { return hardChapterData == null ? chapterData.currentRating : chapterData.currentRating + hardChapterData.currentRating; } }

    public override float GetHeight()
    {
        // Fixed row height reported to the list view for every row.
        return 100.0f;
    }

    public int CompareTo(MainUIExplorerPopup_ListViewData listViewData)
    {
        // Compares the other item's index against this one's, which sorts rows by descending
        // chapter index.
        return listViewData.chapterData.chapterIndex.CompareTo(chapterData.chapterIndex);
    }
}

public class MainUIExplorerPopup_ListViewObject : ListViewObject
{
    [SerializeField] public UnityEngine.UI.Text islandName_Label;
    [SerializeField] public UnityEngine.UI.Text rating_Label;
    [SerializeField] public UnityEngine.UI.Text unlocked_Label;
    [SerializeField] public RawImage island_Image;

    [SerializeField] public GameObject explorerButton;
    [SerializeField] public GameObject freeExplorerButton;
    [SerializeField] public GameObject noTicketPanel;
    [SerializeField] public GameObject finishButton;
    [SerializeField] public GameObject finsihNowButton;
    [SerializeField] public Image[] ticketImages;
    [SerializeField] public Image[] finishImages;
    [SerializeField] public Text finishNowCost_Label;
    [SerializeField] public RectTransform exploringBubble_RT;
    private ExploringBubble exploringBubble;

    private MainUIExplorerPopup_ListViewData data;
    private UIExplorerData explorerData { get { return data.explorerData; } }
    private UIChapterData chapterData { get { return data.chapterData; } }

    /// <summary>
    /// The list view calls this to bind data to a row that may be reused, so every visual is reset
    /// here from the new data.
    /// </summary>
    protected override void Refresh(ListViewData listViewData)
    {
        data = (MainUIExplorerPopup_ListViewData)listViewData;

        // The bubble is loaded once per row object and kept for later refreshes.
        if (exploringBubble == null)
            exploringBubble = ExploringBubble.Load(exploringBubble_RT);

        island_Image.texture = data.chapterData.GetBannerTexture();
        island_Image.SetNativeSize();
        islandName_Label.text = chapterData.chapterName;
        rating_Label.text = string.Format("{0}/{1}", data.currentRating, data.totalRating);
        unlocked_Label.text = string.Format("{0}/{1}", data.unlockedLootCount, data.totalLootCount);

        foreach (var image in ticketImages)
        {
            image.sprite = explorerData.explorerCost.sprite;
        }

        foreach (var image in finishImages)
        {
            image.sprite = explorerData.finishCost.sprite;
        }

        UpdateStatus();

        // Timers from the row's previous data are cleared first. A new timer is added only while
        // the exploration runs, and when it expires UpdateStatus switches the row's buttons
        // without a full refresh.
        TimerComponent.RemoveAll(gameObject);
        if (explorerData.isExplorering && !explorerData.isExplorerDone)
        {
            TimerComponent.AddOrReplace(gameObject, explorerData.endDate, TimerController.TimeStringType.HMMSS, (timeText) =>
            {
            }, () =>
            {
                UpdateStatus();
            });
        }

        // A cost of 1 or less shows no multiplier, e.g. a cost of 3 shows "x3".
        finishNowCost_Label.text = explorerData.finishCost.cost <= 1 ? string.Empty : "x" + explorerData.finishCost.cost;
    }

    /// <summary>
    /// All action buttons are hidden first, then at most one is shown, and only for a cleared
    /// chapter. Priority order: collect when done, finish-now while running, free start, the
    /// no-ticket panel when the cost is short, and finally the paid start button.
    /// </summary>
    private void UpdateStatus()
    {
        explorerButton.SetActive(false);
        freeExplorerButton.SetActive(false);
        noTicketPanel.SetActive(false);
        finishButton.SetActive(false);
        finsihNowButton.SetActive(false);
        exploringBubble.Setup(explorerData);

        if (chapterData.isClear)
        {
            if (explorerData.isExplorerDone)
            {
                finishButton.SetActive(true);
            }
            else if (explorerData.isExplorering)
            {
                finsihNowButton.SetActive(true);
            }
            else if (explorerData.canFreeExplorer)
            {
                freeExplorerButton.SetActive(true);
            }
            else if (!explorerData.explorerCost.isEnough)
            {
                noTicketPanel.SetActive(true);
            }
            else
            {
                explorerButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The index matches the actions list built in UpdateContent: 0 start, 1 finish, 2 finish now.
    /// </summary>
    public void OnClicked_Explorer()
    {
        data.actions[0](explorerData);
    }

    public void OnClicked_Finish()
    {
        data.actions[1](explorerData);
    }

    public void OnClicked_FinishNow()
    {
        data.actions[2](explorerData);
    }
}
