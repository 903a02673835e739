/*
 * Draws one hero's experience bar, level icon and labels in the team result popup, and advances
 * them step by step as the popup feeds in experience. Progress is tracked as levels and experience
 * gained since levelFrom/expFrom, and each redraw asks the hero data for progress at that point.
 * GetClampedExpGain limits a step, Refresh(int, …) applies it and reports leftover experience and
 * level-ups, and ForceDone jumps to levelTo/expTo. Empty slots show a placeholder and return early
 * from every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattleResult_Team_Popup_HeroSlot : iMono
{
    public RectTransform heroIconContainer_RT;
    SlotIcon slotIcon;

    public Text left_Label;
    public Text middle_Label;
    public Text right_Label;

    public CanvasGroup progressBar_CanvasGroup;
    public Image progressBar_Image;

    UIBattleResult_Data.ExpData.HeroData heroData;
    /// <summary>
    /// levelGained and expGained are offsets from heroData.levelFrom and expFrom; the level shown
    /// is levelFrom + levelGained.
    /// </summary>
    int levelGained;
    int expGained;

    public Animator animator;
    public CanvasGroup overlay_CG;
    public GameObject levelUp_GO;

    /// <summary>
    /// Returns false when no data is set, so an unset slot is never skipped as maxed.
    /// </summary>
    public bool isMaxLevel { 
        get {
            if (this.heroData == null || this.heroData.heroData == null)
                return false;
            return this.heroData.heroData.isMaxLevel;
        } 
    }

    public void Setup(UIBattleResult_Data.ExpData.HeroData heroData)
    {
        this.heroData = heroData;
       
        if (heroData.isEmptySlot)
        {
            this.left_Label.text = string.Empty;
            this.right_Label.text = string.Empty;
            this.middle_Label.text = "EMPTY";
            this.progressBar_CanvasGroup.alpha = 0.25f;
            this.progressBar_Image.fillAmount = 0f;
        }
        else
        {
            // The icon is loaded only for filled slots; ForceDone and Refresh() return early for
            // empty ones before using it.
            slotIcon = SlotIcon.Load(heroIconContainer_RT);
            bool isLevelUp = true;
            // Both out values go to the same local and are thrown away; this call only draws the
            // starting state.
            Refresh(0, out isLevelUp, out isLevelUp);
        }
    }

    public int GetClampedExpGain(int gain)
    {
        if (heroData.isEmptySlot)
            return gain;

        // At max level the gain passes through unchanged, so this slot does not narrow the shared
        // step.
        if (heroData.heroData.maxLevel == heroData.levelFrom + levelGained)
            return gain;

        var currentLevelExp = DB.GetInstance().heroExp(heroData.heroData.cardID, heroData.levelFrom + levelGained);
        var nextLevelExp = DB.GetInstance().heroExp(heroData.heroData.cardID, heroData.levelFrom + levelGained + 1);

        // The step is 5% of the experience between the shown level and the next, at least 1 and at
        // most gain, rounded up. Example: 800 to 1000 gives 10; with gain 6 it returns 6.
        return Mathf.CeilToInt(Mathf.Clamp(((float)nextLevelExp - (float)currentLevelExp) * 0.05f, 1, gain));
    }

    public bool ForceDone()
    {
        if (heroData.isEmptySlot)
            return false;

        // Uses the final level and experience directly and ignores the running offsets.
        var progress = heroData.GetExpProgress(heroData.levelTo, heroData.expTo);
        this.progressBar_CanvasGroup.alpha = 1f;

        slotIcon.Setup(new SlotIconData(heroData.heroData.GetHeroByLevel(heroData.levelTo)).SetHeroLayoutType(SlotIcon.HeroLayoutType.FULL_INFO_2));
        if (progress.isMax)
        {
            this.left_Label.text = string.Empty;
            this.right_Label.text = string.Empty;
            this.middle_Label.text = "LEVEL MAX";
            this.progressBar_Image.fillAmount = 1f;
        }
        else
        {
            this.left_Label.text = "NEXT";
            this.right_Label.text = $"{progress.expRequiredToNext}";
            this.middle_Label.text = string.Empty;
            // NaN or infinite progress is drawn as a full bar instead of being passed to
            // fillAmount.
            this.progressBar_Image.fillAmount = float.IsNaN(progress.progress) || float.IsInfinity(progress.progress) ? 1f : progress.progress;
        }

        if (heroData.isLevelUp)
        {
            overlay_CG.alpha = 1f;
            animator.Play("LevelUp");
            levelUp_GO.gameObject.SetActive(true);
        }

        return heroData.isLevelUp;
    }

    public void Refresh(int expGain, out bool haveExpLeft, out bool isLevelUp)
    {
        if (heroData.isEmptySlot)
        {
            haveExpLeft = false;
            isLevelUp = false;
            return;
        }

        expGained += expGain;
        var progress = Refresh();

        // Compared against the hero's total gain before any overflow is subtracted below.
        haveExpLeft = expGained < heroData.expGain;
        isLevelUp = progress.isLevelUp;

        if (progress.isLevelUp)
        {
            levelGained++;
            overlay_CG.alpha = 1f;

            animator.Play("LevelUp");
            levelUp_GO.gameObject.SetActive(true);

            // The overflow is taken off the running total, and the slot is then redrawn at the new
            // level.
            if (progress.expOverflow > 0)
                expGained -= progress.expOverflow;

            Refresh();
        }
    }

    public UIBattleResult_Data.ExpData.HeroData.Progress Refresh()
    {
        if (heroData.isEmptySlot)
            return null;

        // Experience is capped at expGain, so a final step larger than the remainder cannot
        // overshoot.
        var progress = heroData.GetExpProgress(heroData.levelFrom + levelGained, heroData.expFrom + Mathf.Min(expGained, heroData.expGain));
        this.progressBar_CanvasGroup.alpha = 1f;

        slotIcon.Setup(new SlotIconData(heroData.heroData.GetHeroByLevel(heroData.levelFrom + levelGained)).SetHeroLayoutType(SlotIcon.HeroLayoutType.FULL_INFO_2));
        if (progress.isMax)
        {
            this.left_Label.text = string.Empty;
            this.right_Label.text = string.Empty;
            this.middle_Label.text = "LEVEL MAX";
            this.progressBar_Image.fillAmount = 1f;
        }
        else
        {
            this.left_Label.text = "NEXT";
            this.right_Label.text = $"{progress.expRequiredToNext}";
            this.middle_Label.text = string.Empty;
            this.progressBar_Image.fillAmount = float.IsNaN(progress.progress) || float.IsInfinity(progress.progress) ? 1f : progress.progress;
        }

        return progress;
    }
}
