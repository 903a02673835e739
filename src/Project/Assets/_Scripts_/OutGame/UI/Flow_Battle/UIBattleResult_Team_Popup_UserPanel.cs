/*
 * Shows the player's rank, experience bar and gain labels in the team result popup, advancing them
 * as the popup feeds in experience steps. Like the hero slots, it tracks levels and experience
 * gained since levelFrom/expFrom and redraws from userData's progress at that point. ForceDone
 * jumps straight to the final values. Setup must run first, because every other member reads
 * userData.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattleResult_Team_Popup_UserPanel : iMono
{
    int levelGained;
    int expGained;

    public Text userRank_Label;
    public Text userExpUp_Label;
    public Text userExpNext_Label;
    public Image userLevelProgressImage;
    public Image userLevelUpImage;

    UIBattleResult_Data.ExpData.UserData userData;

    public int GetClampedExpGain(int gain)
    {
        // The level thresholds come from ServerConnection's level-up preview for the shown level
        // and the next one.
        var currentLevelExp = ServerConnection.GetInstance().UserLevelupPreview(userData.levelFrom + levelGained);
        var nextLevelExp = ServerConnection.GetInstance().UserLevelupPreview(userData.levelFrom + levelGained + 1);

        // When the next threshold is not above the current one, the gain is returned unchanged.
        if (nextLevelExp <= currentLevelExp)
            return gain;

        // The step is 2% of the level span, kept between 1 and gain and rounded up. Example: a
        // span of 1000 gives 20; with gain 50 it returns 20.
        return Mathf.CeilToInt(Mathf.Clamp(((float)nextLevelExp - (float)currentLevelExp) * 0.02f, 1, gain));
    }

    public void Setup(UIBattleResult_Data.ExpData.UserData userData)
    {
        this.userData = userData;
        bool dummy = true;
        Refresh(0, out dummy, out dummy);
    }

    public bool ForceDone()
    {
        var progress = userData.GetExpProgress(userData.levelTo, userData.expTo);
        userLevelProgressImage.fillAmount = float.IsNaN(progress.progress) || float.IsInfinity(progress.progress) ? 1f : progress.progress;
        userRank_Label.text = $"{userData.levelTo}";
        if (progress.isMaxLevel)
        {
            userExpUp_Label.text = "--";
            userExpNext_Label.text = "--";
        }
        else
        {
            userExpUp_Label.text = $"+{userData.expGain}";
            userExpNext_Label.text = $"{progress.expRequiredToNext.ToNumberString()}";
        }

        userLevelUpImage.gameObject.SetActive(userData.isLevelUp);
        return userData.isLevelUp;
    }

    public void Refresh(int expGain, out bool haveExpLeft, out bool isLevelUp)
    {
        expGained += expGain;
        var progress = Refresh();

        // At max level the panel reports no experience left and no level-up, so it stops keeping
        // AutoPlay running.
        if (progress.isMaxLevel)
        {
            haveExpLeft = false;
            isLevelUp = false;
        }
        else
        {
            haveExpLeft = expGained < userData.expGain;
            isLevelUp = progress.isLevelUp;

            if (progress.isLevelUp)
            {
                levelGained++;

                // The overflow is taken off the running total before redrawing at the new level.
                if (progress.expOverflow > 0)
                    expGained -= progress.expOverflow;

                userLevelUpImage.gameObject.SetActive(true);
                Refresh();
            }
        }
    }

    public UIBattleResult_Data.ExpData.UserData.Progress Refresh()
    {
        var progress = userData.GetExpProgress(userData.levelFrom + levelGained, userData.expFrom + Mathf.Min(expGained, userData.expGain));
        userLevelProgressImage.fillAmount = float.IsNaN(progress.progress) || float.IsInfinity(progress.progress) ? 1f : progress.progress;
        userRank_Label.text = $"{userData.levelFrom + levelGained}";

        if (progress.isMaxLevel)
        {
            userExpUp_Label.text = "--";
            userExpNext_Label.text = "--";
        }
        else
        {
            // Shows the gain so far, capped at the total gain.
            userExpUp_Label.text = $"+{Mathf.Min(expGained, userData.expGain).ToNumberString()}";
            userExpNext_Label.text = $"{progress.expRequiredToNext.ToNumberString()}";
        }

        return progress;
    }
}
