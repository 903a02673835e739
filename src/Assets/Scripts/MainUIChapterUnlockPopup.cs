/*
 * Shows a popup listing chapters that have just become playable, one row per chapter, then runs a
 * dismiss callback. Callers get an instance from Get, which parents it to the main content staging
 * layer, then call one of the SetupAndShow overloads. The stage-list overload reduces stages to
 * unique chapters and hands them to the chapter-list overload. That overload builds the rows,
 * sizes the container, wires the OK button and registers the popup. With no chapters it destroys
 * itself and runs the callback at once, so callers can always chain on the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class MainUIChapterUnlockPopup : MainUIPopUp
{
    [SerializeField] public GameObject rowPrefab;
    [SerializeField] public RectTransform rowContainer_RT;
    [SerializeField] public LayoutElement layoutElement;
    [SerializeField] public ScrollRect scrollRect;
    
    /// <summary>
    /// Cap for the row container's preferred height, applied by AdjustContainerSize.
    /// </summary>
    private float maxHeight = 350f;

    public static MainUIChapterUnlockPopup Get()
    {
        var popup = UnityEngine.Object.Instantiate<GameObject>(MainUIConfig.GetInstance().mainUIChapterUnlockPopup_GO).GetComponent<MainUIChapterUnlockPopup>();
        popup.transform.SetParent(Game.mainUIController.mainContentStagingLayer_RT);
        popup.transform.localPosition = Vector3.zero;

        return popup;
    }

    public void SetupAndShow(List<UIStageData> stageDatas, Action onAfterDismiss)
    {
        // A chapter counts only through its first stage (stageIndex 0) being available, and the
        // Exists check keeps one entry per chapterId. For example, stages [ch1 idx0 available, ch1
        // idx1 available, ch2 idx0 unavailable] yield only ch1.
        var uniqueCharpterDatas = new List<UIChapterData>();
        foreach (var stageData in stageDatas)
            if (!uniqueCharpterDatas.Exists(x => x.chapterId == stageData.chapterId) &&
                (stageData.stageIndex == 0) && stageData.isAvailable)
                uniqueCharpterDatas.Add(stageData.chapterData);

        SetupAndShow(uniqueCharpterDatas, onAfterDismiss);
    }

    public void SetupAndShow(List<UIChapterData> chapterDatas, Action onAfterDismiss)
    {
        // Nothing to show: the popup is destroyed without registering, and the caller's callback
        // runs from the destroy completion.
        if (chapterDatas == null || chapterDatas.Count <= 0)
        {
            Destroy(() =>
            {
                if (onAfterDismiss != null) onAfterDismiss();
            });
            return;
        }

        // register callback
        if (onAfterDismiss != null) this.onAfterDismiss += onAfterDismiss;

        foreach (var chapterData in chapterDatas)
        {
            var objPanel = iMono.InstantiateAt<MainUIChapterUnlockPopup_Row>(rowPrefab, rowContainer_RT, true);
            objPanel.Setup(chapterData);
        }

        AdjustContainerSize(chapterDatas);

        // Setup Buttons
        var ok = new MainUIGeneralPopup_ButtonData("OK", () =>
        {
            Unregister();
        }, true).SetBackAction();
        SetupButton(ok, null);
        
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_win_screen");

        // register priority event
        Register();
    }


    /// <summary>
    /// 인자로 넘어온 잠금해금될 챕터셋의 row 갯수에 따라 레이어 크기를 조정함
    /// </summary>
    /// <param name="chapterDatas"></param>
    private void AdjustContainerSize(List<UIChapterData> chapterDatas)
    {
        if (chapterDatas.Count == 0) return;
        
        const int rowHeight = 55;
        const int padding = 10;
        // Rows plus the gaps between them, e.g. 3 rows give 3*55 + 2*10 = 185, while 7 rows give
        // 445 and are capped to maxHeight 350.
        float height = chapterDatas.Count * rowHeight + (chapterDatas.Count - 1) * padding;

        layoutElement.preferredHeight = Mathf.Min(height, maxHeight);
    }
    
}
