/*
 * Runs the battle result screen as a chain of popups. OnAfterShow picks the source of the result.
 * Pending hunting data is used directly; otherwise the stored match result is submitted and the
 * server's reply is used. The flow value then chooses the first popups: hunting, loot then team,
 * ranking then team, or none. Each path ends in AdvancePopups, which queues the follow-up popups.
 * Each queued task continues the chain by calling CheckResultFlow from its completion callback,
 * and FlowEnd runs once the queue is empty. resultData is shared by every step, so it must be set
 * before any popup is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UIBattleResult_MainUICanvas : MainUICanvas
{
    #region Setups.

    public RectTransform content_RT;

    public GameObject lootPopup_Prefab;
    public GameObject teamPopup_Prefab;
    public GameObject rankPopup_Prefab;
    public GameObject huntingPopup_Prefab;
    public GameObject huntingFriendPopup_Prefab;
    public GameObject mainUIRewardPopup_GO;

    private UIBattleResult_Loot_Popup lootPopUp;
    private UIBattleResult_Ranking_Popup rankPopup;
    private UIBattleResult_Team_Popup teamPopup;
    private UIBattleResult_Hunting_Popup huntingPopup;

    private UIBattleResult_Data resultData;
    /// <summary>
    /// Queue of follow-up popups, consumed from the front by CheckResultFlow.
    /// </summary>
    private List<Action> resultTasks = new List<Action>();

    #endregion
    #region MainUICanvas inherit.

    public override void Setup()
    {
        // Frees unreferenced assets before the base canvas setup runs.
        Resources.UnloadUnusedAssets();
        base.Setup();
    }

    public override void OnBeforeShow()
    {

    }

    public override void OnAfterShow()
    {
        #region Check if hunting.

        if (GlobalData.GetInstance().hunterMatchResultData != null)
        {
            // Hunting results are wrapped without auto or stage rewards, so those parts stay empty
            // for this path.
            resultData = new UIBattleResult_Data(new MatchResultReturnServerData(GlobalData.GetInstance().hunterMatchResultData));
            // Cleared after use, so the next time the screen is shown it takes the submit path
            // instead.
            GlobalData.GetInstance().hunterMatchResultData = null;
            ShowHuntingPopup();
        }
        #endregion
        else
        {
            // Nothing is shown until the server replies, because resultData is assigned only
            // inside this callback.
            new API.Battle.SubmitMatchResult(GlobalData.GetInstance().matchResultServerData, result =>
            {
                resultData = new UIBattleResult_Data(result.matchResultData, result.autoRewards, result.stageRewards);

                if (resultData.flow == UIBattleResult_Data.Flow.NORMAL)
                {
                    AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Score Board Music", loop: true);

                    ShowLootPopup();
                }
                else if (resultData.flow == UIBattleResult_Data.Flow.RANKING)
                {
                    AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Score Board Music", loop: true);

                    ShowRankingPopup();
                }
                else if (resultData.flow == UIBattleResult_Data.Flow.NO_RESULT)
                {
                    AdvancePopups();
                }
            });
        }
    }

    /// <summary>
    /// Passes a skip request to whichever result popups have been created. Popups that were never
    /// created stay null and are passed over.
    /// </summary>
    public void SkipPlease()
    {
        if (lootPopUp != null) { lootPopUp.SkipPlease(); }
        if (rankPopup != null) { rankPopup.SkipPlease(); }
        if (teamPopup != null) { teamPopup.SkipPlease(); }
        if (huntingPopup != null) { huntingPopup.SkipPlease(); }
    }

    #endregion
    #region Hunting Mode.

    private void ShowHuntingPopup()
    {
        huntingPopup = huntingPopup_Prefab.InstantiateAt<UIBattleResult_Hunting_Popup>(at: content_RT, groundOnly: true);
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");

        huntingPopup.Show(resultData, onAfterDismiss: () =>
        {
            AdvancePopups();
        });
    }
    #endregion
    #region Loots Screen.

    private void ShowLootPopup()
    {
        lootPopUp = lootPopup_Prefab.InstantiateAt<UIBattleResult_Loot_Popup>(at: content_RT, groundOnly: true);
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");

        lootPopUp.Show(resultData, onAfterDismiss: () =>
        {
            // In hunting chapters, the team exp popup is skipped after the loot screen.
            if (resultData.isHuntingMode)
            {
                AdvancePopups();
            }
            else
            {
                ShowTeamPopup();
            }
        });
    }
    #endregion
    #region Ranking Screen.

    private void ShowRankingPopup()
    {
        rankPopup = rankPopup_Prefab.InstantiateAt<UIBattleResult_Ranking_Popup>(at: content_RT, groundOnly: true);
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");

        rankPopup.Show(resultData, onAfterDismiss: () =>
        {
            ShowTeamPopup();
        });
    }
    #endregion
    #region Team Screen.

    private void ShowTeamPopup()
    {
        // The exp popup appears only when the user gained stage exp. Otherwise the chain goes
        // straight on.
        if (resultData.expData.stageExpGet > 0)
        {
            teamPopup = teamPopup_Prefab.InstantiateAt<UIBattleResult_Team_Popup>(at: content_RT, groundOnly: true);
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");

            teamPopup.Show(resultData, onAfterDismiss: () =>
            {
                AdvancePopups();
            });
        }
        else
        {
            AdvancePopups();
        }
    }
    #endregion
    #region After result.

    /// <summary>
    /// Rebuilds the queue each time, so the follow-up order is always: auto rewards, level up,
    /// friend, hunting friend, chapter unlock.
    /// </summary>
    private void AdvancePopups()
    {
        resultTasks = new List<Action>();

        resultTasks.Add(ShowAchievementPopup);
        resultTasks.Add(ShowLevelUpPopup);
        resultTasks.Add(ShowFriendPopup);
        resultTasks.Add(ShowHuntingFriendPopup);
        resultTasks.Add(ShowChapterUnlockPopup);

        CheckResultFlow();
    }

    /// <summary>
    /// Runs the next queued task. Each task is removed before it runs, so a task that calls back
    /// here at once moves on to the following one.
    /// </summary>
    private void CheckResultFlow()
    {
        if (resultTasks.Count > 0)
        {
            var next = resultTasks[0];
            resultTasks.RemoveAt(0);

            next();
        }
        else
        {
            FlowEnd();
        }
    }

    /// <summary>
    /// Unlike the other steps, this either loads the story scene or hands control back to the main
    /// UI.
    /// </summary>
    private void FlowEnd()
    {
        StageDataLoader.DestroyMe();

        if (resultData.haveStageStory)
        {
            // Only stories with two or more chapters loaded on the server open the story scene,
            // which returns to the main screen afterwards. Shorter stories go straight back to the
            // main UI.
            if (ServerConnection.GetInstance().GetStoryChapters(resultData.stageStory) >= 2)
            {
                var screenId = ScreenId.STORY_SCENE;
                var delay = 0f;
                var transitionDuration = 0f;
                var transitionColor = new Color(0, 0, 0);
                var isProcessingScreen = true;
                var args = new StorySceneParam()
                {
                    nextScene = ScreenId.MAIN_SCREEN,
                    autoNextScript = false,
                    scriptId = 1,
                    scriptName = resultData.stageStory,
                };

                AutoFade.LoadLevelAsync(screenId,
                               delay,
                               transitionDuration,
                               transitionColor,
                               isProcessingScreen,
                               args,
                               true);
            }
            else
            {
                Game.mainUIController.afterBattleResult();
            }
        }
        else
        {
            Game.mainUIController.afterBattleResult();
        }
    }
    #endregion
    #region 1. Level Up.

    private void ShowLevelUpPopup()
    {
        UserLevelUpPopup.Get().SetupAndShow(resultData.resultData, () =>
        {
            CheckResultFlow();
        });
    }
    #endregion
    #region 2. Chapter Unlock.

    private void ShowChapterUnlockPopup()
    {
        MainUIChapterUnlockPopup.Get().SetupAndShow(Game.runtimeData.db.stageTable.GetNewStages(), () =>
        {
            CheckResultFlow();
        });
        // Clears the new stage ids once the popup has been given the current new stages. The same
        // unlocks then won't show on a later result.
        Game.runtimeData.db.stageTable.newStageIDs = new List<int>();
    }
    #endregion
    #region 3. Friend.

    private void ShowFriendPopup()
    {
        // Shown only when the match gained pal points and partner data exists. Otherwise the chain
        // moves on at once.
        if (resultData.palGained > 0 && resultData.friendData != null)
        {
            // Current friends and users already in a friend request get a single OK popup.
            if (resultData.friendData.isFriend || ServerConnection.GetInstance().IsFriendRequest(resultData.friendData.userID))
            {
                MainUIPopUpController.ShowSimple(Translate.T("BATTLE_RESULT_PARTNER_FRIEND", StringDefine.GetNameHighlight(resultData.friendData.name), StringDefine.GetGainHighlight(resultData.palGained.ToNumberString())), "OK", () =>
                {
                    CheckResultFlow();
                });
            }
            else
            {
                var popup = new MainUIPopupData(Translate.T("BATTLE_RESULT_PARTNER_NOT_FRIEND", StringDefine.GetNameHighlight(resultData.friendData.name), StringDefine.GetGainHighlight(resultData.palGained.ToNumberString())));
                popup.SetButton01(new MainUIGeneralPopup_ButtonData("NOT_NOW", () =>
                {
                    CheckResultFlow();
                }).SetBackAction(true).SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK));

                popup.SetButton02(new MainUIGeneralPopup_ButtonData("ADD_FRIEND", () =>
                {
                    // With ADD_FRIEND, the chain continues only after the friend request call
                    // reports back.
                    new API.Social.FriendRequestSend(resultData.friendData, () =>
                    {
                        CheckResultFlow();
                    });
                }));

                MainUIPopUpController.Show(popup);
            }
        }
        else
        {
            CheckResultFlow();
        }
    }
    #endregion
    #region 4. Hunting Friend.

    private void ShowHuntingFriendPopup()
    {
        if (resultData.haveHuntingMembers)
        {
            var popup = huntingFriendPopup_Prefab.InstantiateAtStaging<MainUIHuntingResultFriendPopup>();
            popup.SetupAndShow(resultData.huntingMembers, onComplete: CheckResultFlow);
        }
        else
        {
            CheckResultFlow();
        }
    }
    #endregion
    #region 6. Achievement.

    public void ShowAchievementPopup()
    {
        if (resultData.haveAutoRewards)
        {
            var popup = mainUIRewardPopup_GO.InstantiateAtStaging<MainUIRewardVideoPopup>();
            popup.SetupAndShow(resultData.autoRewardCollection, onComplete: CheckResultFlow);
            AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_success");
        }
        else
        {
            CheckResultFlow();
        }
    }
    #endregion
}
