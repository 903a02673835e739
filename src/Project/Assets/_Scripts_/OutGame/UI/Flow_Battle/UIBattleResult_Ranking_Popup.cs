/*
 * Shows the ranking-mode battle result: a header, coin, experience and total-point labels, and a
 * list of scored criteria. Show stores the result data, builds the main info and the criteria
 * list, and then scales the dialog in. When that finishes, a coroutine counts the total-point
 * label up from zero and pops in the next button. SkipPlease can cut the count short only while
 * canSkip is set, which the coroutine raises and the count's completion lowers. The row data and
 * row view classes below feed the criteria list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIBattleResult_Ranking_Popup : UIBattleResult_PopupBase
{
    #region Inspector File
    public Transform dialog_T;
    public Transform nextButton_T;

    public Text rewardCoin_Label;
    public Text rewardExp_Label;
    public Text rankingTotalPoint_Label;

    public GameObject header_Prefab;
    public RectTransform headerContainer_RT;

    public GameObject listViewObjectPrefab;
    public RectTransform listViewParent_RT;
    public ListView<UIBattleResult_Ranking_Popup_MarkingScheme_ListViewData, UIBattleResult_Ranking_Popup_MarkingScheme_ListViewObject> listView;
    public LayoutElement layoutElement;
    #endregion

    /// <summary>
    /// Assigned in Show and read by every later step, so SetupMainInfo and SetupMarkingScheme need
    /// Show to assign it first.
    /// </summary>
    private UIBattleResult_Data resultData;
    /// <summary>
    /// Kept so that SkipPlease can stop the count-up partway through.
    /// </summary>
    private Tween scoreTween;
    private bool canSkip;

    public void SetupMainInfo()
    {
        var header = InstantiateAt<UIBattleResult_Popup_Header>(header_Prefab, headerContainer_RT, forceSetSize: true);
        header.Setup(resultData);

        rewardCoin_Label.text = resultData.money.ToNumberString();
        rewardExp_Label.text = resultData.exp.ToNumberString();
        // The label gets the final total here; StartAutoPlay later overwrites it, counting up from
        // zero.
        rankingTotalPoint_Label.text = resultData.rankingResultTotalPoint.ToNumberString();
    }

    public void SetupMarkingScheme()
    {
        var scoreDatas = new List<UIBattleResult_Ranking_Popup_MarkingScheme_ListViewData>();
        // Only table entries with this result's stageRankID are candidates. Each scored item is
        // then matched by type, and items with no matching entry are dropped, so the list can be
        // shorter than the score array.
        var stageRankScoreDatas = Game.runtimeData.db.stageRankScoreTable.FindAll((x) =>
        {
            return x.stageRankID == resultData.rankingResult.stageRankID;
        });

        foreach (var score in resultData.rankingResult.score)
        {
            // Find returns the first entry of that type, so if the table has duplicate types, only
            // the first description is shown.
            var scoreData = stageRankScoreDatas.Find((x) =>
            {
                return x.type == score.type;
            });

            if (scoreData != null)
            {
                scoreDatas.Add(new UIBattleResult_Ranking_Popup_MarkingScheme_ListViewData(scoreData, score.point));
            }
        }

        var listViewSetting = new ListViewSetting(listViewObjectPrefab, listViewParent_RT);
        listViewSetting.scrollBarMargin = -30f;
        listView = new ListView<UIBattleResult_Ranking_Popup_MarkingScheme_ListViewData, UIBattleResult_Ranking_Popup_MarkingScheme_ListViewObject>(listViewParent_RT, listViewSetting);
        // Caps the list's layout height at 300. For example, content that computes to 400 gets
        // 300, while 120 stays 120.
        layoutElement.preferredHeight = Mathf.Min(300f, listView.CalculateContentHeight(scoreDatas.ToArray()));
        listView.Setup(scoreDatas.ToArray());
    }

    public void Show(UIBattleResult_Data resultData, System.Action onAfterDismiss)
    {
        this.resultData = resultData;
        this.onAfterDismiss = onAfterDismiss;

        SetupMainInfo();
        SetupMarkingScheme();

        // The scroll bar is hidden here and turned back on in the tween's start callback, after
        // the dialog has been shrunk to 0.01.
        if (listView != null && listView.vecticalScrollPrefab != null)
            listView.vecticalScrollPrefab.SetActive(false);

        Tween.Add(
            gameObject,
            0.26f,
            () =>
            {
                alpha = 0f;

                // The next button also shrinks here, but this tween only animates the dialog, so
                // the button stays tiny until the count-up finishes or is skipped.
                dialog_T.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                nextButton_T.localScale = new Vector3(0.01f, 0.01f, 0.01f);

                if (listView != null && listView.vecticalScrollPrefab != null)
                    listView.vecticalScrollPrefab.SetActive(true);
            },
            (offset) =>
            {
                alpha = offset;
                var scale = Easing.easeOutBack(0.01f, 1f, offset);
                dialog_T.localScale = new Vector3(scale, scale, scale);
            },
            onComplete: () =>
            {
                // Starts only after the intro completes, so skipping cannot begin during the
                // scale-in.
                StartCoroutine(StartAutoPlay());
            }
        );
    }

    private IEnumerator StartAutoPlay()
    {
        // Set before the 0.25 s wait, so a skip during that pause also stops the coroutine before
        // the count-up starts.
        canSkip = true;

        yield return new WaitForSeconds(0.25f);
        scoreTween = Tween.Add(gameObject, 0.3f, (offset) =>
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/blue_level_bar", 0f, true);
            // Example: with a total of 1000, offset 0.5 shows 500. The completion callback then
            // writes the exact total.
            var value = Mathf.RoundToInt(Mathf.Lerp(0, resultData.rankingResultTotalPoint, offset));
            rankingTotalPoint_Label.text = value.ToNumberString();
        }, () =>
        {
            // Once the count-up has finished, skipping is closed and the next button pops in over
            // 0.26 s.
            canSkip = false;
            rankingTotalPoint_Label.text = resultData.rankingResultTotalPoint.ToNumberString();

            AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_button_pop_up");
            Tween.Add(gameObject, 0.26f, (offset) =>
            {
                nextButton_T.localScale = new Vector3(offset, offset, offset);
            },
            EaseType.easeOutBack);
        });
    }

    /// <summary>
    /// Does nothing unless the count-up is pending or running. Otherwise it stops the coroutine and
    /// the count tween, writes the final total, and pops the next button the same way normal
    /// completion does.
    /// </summary>
    public void SkipPlease()
    {
        if (!canSkip)
            return;

        canSkip = false;
        StopAllCoroutines();
        if (scoreTween != null)
            scoreTween.Stop();

        rankingTotalPoint_Label.text = resultData.rankingResultTotalPoint.ToNumberString();

        AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_button_pop_up");
        Tween.Add(gameObject, 0.26f, (offset) =>
        {
            nextButton_T.localScale = new Vector3(offset, offset, offset);
        },
        EaseType.easeOutBack);
    }
}

public class UIBattleResult_Ranking_Popup_MarkingScheme_ListViewData : ListViewData
{
    public UIBattleResult_Ranking_Popup_MarkingScheme_ListViewData(StageRankScoreData scoreData, int score)
    {
        this.scoreData = scoreData;
        this.score = score;
    }

    /// <summary>
    /// Every row reports a fixed height of 40.
    /// </summary>
    public override float GetHeight()
    {
        return 40f;
    }

    public StageRankScoreData scoreData
    {
        get;
        private set;
    }

    public int score
    {
        get;
        private set;
    }

    public string scoreText
    {
        get
        {
            return this.score.ToNumberString();
        }
    }

    public string titleText
    {
        get
        {
            return scoreData.description;
        }
    }
}

public class UIBattleResult_Ranking_Popup_MarkingScheme_ListViewObject : ListViewObject
{
    public Text title_Label;
    public Text score_Label;

    protected override void Refresh(ListViewData listViewData)
    {
        // The cast throws InvalidCastException if this object is handed any other ListViewData
        // type.
        var data = (UIBattleResult_Ranking_Popup_MarkingScheme_ListViewData)listViewData;
        title_Label.text = data.titleText;
        score_Label.text = data.scoreText;

        rectTransformLeft = 0;
        rectTransformRight = 0;
    }
}
