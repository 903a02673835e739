using System;

/// <summary>
/// The reward popup of a stage's end: the rewards, and when a rewarded video can play, a button to watch it for extra coins
/// </summary>
public class MainUIRewardVideoPopup : MainUIRewardPopup
{
    public new void SetupAndShow(UserAssetCollection userAssetCollection, Action onComplete)
    {
        base.SetupAndShow(userAssetCollection, onComplete);

        if (ServerConnection.GetInstance().HasVideo(JalnorexConfig.VideoType.STAGE_CLEAR))
        {
            var video = new MainUIGeneralPopup_ButtonData("MONETIZATION_BUTTON_EXTRA_COINS", () =>
            {
                new API.Monetization.StageComplete((UserAssetCollection videoRewards) =>
                {
                    MainUIConfig.GetInstance().GetRewardPopup().SetupAndShow(videoRewards);
                });
            }).SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.COLORFUL);

            SetupButton(video, new MainUIGeneralPopup_ButtonData("OK", null, true).SetBackAction());
        }
    }
}
