/*
 * Shows the normal battle result: a perfect-result badge, a header, the user experience panel and
 * one slot per hero, then animates experience being added. After the dialog scales in, AutoPlay
 * feeds the same per-step gain to the user panel and to every non-max hero slot until none reports
 * experience left, pausing longer on level-ups. SkipPlease replaces that with ForceDone, which
 * jumps every element to its final values. Both paths end in FlowDone, which pops in the next
 * button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIBattleResult_Team_Popup : UIBattleResult_PopupBase
{
    #region Inspector Fields
    public Transform dialog_T;
    public Transform nextButton_T;

    public GameObject header_Prefab;
    public RectTransform headerContainer_RT;

    public GameObject heroSlot_Prefab;
    public RectTransform heroSlotContainer_RT;

    public UIBattleResult_Team_Popup_UserPanel userPanel;

    public GameObject perfectResult_Prefab;
    public RectTransform perfectResult_RT;
    #endregion

    private UIBattleResult_Data resultData;
    private bool canSkip;
    /// <summary>
    /// Filled in SetupMainInfo in the same order as expData.heroDatas; AutoPlay and ForceDone both
    /// walk it.
    /// </summary>
    private List<UIBattleResult_Team_Popup_HeroSlot> heroSlots = new List<UIBattleResult_Team_Popup_HeroSlot>();

    public void SetupMainInfo()
    {
        var perfect = InstantiateAt<UIBattleResult_PerfectStatic>(perfectResult_Prefab, perfectResult_RT, forceSetSize: true);
        perfect.Setup(resultData);

        var header = InstantiateAt<UIBattleResult_Popup_Header>(header_Prefab, headerContainer_RT, forceSetSize: true);
        header.Setup(resultData);

        userPanel.Setup(expData.userData);

        // Every hero entry gets a slot, including empty ones; empty slots show "EMPTY" and ignore
        // gains.
        foreach (var heroData in expData.heroDatas)
        {
            var heroSlot = InstantiateAt<UIBattleResult_Team_Popup_HeroSlot>(heroSlot_Prefab, heroSlotContainer_RT, forceSetSize: false);
            heroSlot.Setup(heroData);
            heroSlots.Add(heroSlot);
        }
    }

    private UIBattleResult_Data.ExpData expData
    {
        get
        {
            return resultData.expData;
        }
    }

    public void Show(UIBattleResult_Data resultData, System.Action onAfterDismiss)
    {
        this.resultData = resultData;
        this.onAfterDismiss = onAfterDismiss;

        SetupMainInfo();

        Tween.Add(gameObject, 0.26f, () =>
        {
            alpha = 0f;

            // The next button starts at zero scale and stays hidden until FlowDone.
            dialog_T.localScale = Vector3.zero;
            nextButton_T.localScale = Vector3.zero;
        },
        (offset) =>
        {
            alpha = offset;
            var scale = Easing.easeOutBack(0f, 1f, offset);
            dialog_T.localScale = new Vector3(scale, scale, scale);
        },
        onComplete: () =>
        {
            StartCoroutine(AutoPlay());
        }
        );
    }

    private IEnumerator AutoPlay()
    {
        canSkip = true;
        // One frame passes with canSkip set before any experience is added.
        yield return null;

        // With no stage experience, the loop is skipped entirely and the flow finishes after the
        // short wait below.
        bool shouldLoop = expData.stageExpGet > 0;
        while (shouldLoop)
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/blue_level_bar", 0f, true);

            shouldLoop = false;
            bool haveLevelUp = false;

            bool isUserExpLeft = false;
            bool isUserLevelUp = false;

            // The step size is chained: the user panel clamps the per-frame gain, then each hero
            // slot clamps that result further, so all of them receive the smallest limit. Example:
            // a per-frame gain of 50, a user clamp of 20 and one hero clamp of 10 give everyone
            // 10.
            var expGain = userPanel.GetClampedExpGain(expData.stageExpGainPerFrame);
            foreach (var heroSlot in heroSlots)
            {
                expGain = heroSlot.GetClampedExpGain(expGain);
            }

            userPanel.Refresh(expGain, out isUserExpLeft, out isUserLevelUp);
            if (isUserExpLeft)
                shouldLoop = true;
            if (isUserLevelUp)
                haveLevelUp = true;

            foreach (var heroSlot in heroSlots)
            {
                bool isExpLeft = false;
                bool isLevelUp = false;

                // Max-level heroes are skipped, so they cannot keep the loop going.
                if (!heroSlot.isMaxLevel)
                    heroSlot.Refresh(expGain, out isExpLeft, out isLevelUp);

                if (isExpLeft)
                    shouldLoop = true;
                if (isLevelUp)
                    haveLevelUp = true;
            }

            // When nothing has experience left, skipping is closed before the final waits, so a
            // late tap cannot start ForceDone and a second FlowDone.
            if (!shouldLoop)
                canSkip = false;

            // A level-up holds the step for 0.8 s after its sound; otherwise the next step follows
            // after one fixedDeltaTime.
            if (haveLevelUp)
            {
                AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_level_up");
                yield return new WaitForSeconds(0.8f);
            }
            else
                yield return new WaitForSeconds(Time.fixedDeltaTime);
        }

        // Wait Time
        canSkip = false;
        yield return new WaitForSeconds(Time.fixedDeltaTime);
        FlowDone();
    }

    private IEnumerator ForceDone()
    {
        yield return null;

        // Each element reports whether it levelled up overall, so one level-up sound plays if any
        // did, and the bar sound plays otherwise.
        var haveLevelUp = userPanel.ForceDone();
        foreach (var heroSlot in heroSlots)
        {
            var _haveLevelUp = heroSlot.ForceDone();
            if (_haveLevelUp)
                haveLevelUp = true;
        }

        if (haveLevelUp)
            AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_level_up");
        else
            AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/blue_level_bar", 0f, true);

        // Wait Time
        yield return new WaitForSeconds(Time.fixedDeltaTime);
        FlowDone();
    }

    private void FlowDone()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_button_pop_up");
        // Reached from AutoPlay or ForceDone, and only once per run, because SkipPlease stops
        // AutoPlay before starting ForceDone.
        Tween.Add(gameObject, 0.26f - 0.17f, 0.26f + 0.1f, () =>
        {
            nextButton_T.localScale = Vector3.zero;
        }, (offset) =>
        {
            nextButton_T.localScale = new Vector3(offset, offset, offset);
        },
        EaseType.easeOutBack);
    }

    public void SkipPlease()
    {
        if (!canSkip)
            return;

        // Cleared first so that repeated taps cannot restart ForceDone.
        canSkip = false;

        StopAllCoroutines();
        StartCoroutine(ForceDone());
    }
}
