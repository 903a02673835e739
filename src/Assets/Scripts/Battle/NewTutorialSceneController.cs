/*
 * Runs a tutorial battle on top of TempSceneController and shows tutorial pages from a downloaded
 * JSON list at set waves or hero moves. SetupTutorial parses the list, hands the entries whose id
 * matches the stage's tutorial ids to classRoom, and then either shows an opening range of pages
 * or ends the objective display. EnterWave and HeroStart then call SpawnTutorialBasedWave and
 * SpawnTutorialBasedMove. These show the page range whose trigger value equals the current 1-based
 * wave or the move count. Stages whose rating is above zero skip these triggered pages. On a loss,
 * _ShowLose fills retryClassRoom from the same JSON and wires up its retry and give-up callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class NewTutorialSceneController : TempSceneController
{
    public NewTutorialLivClassroom classRoom;
    public NewTutorialRetry retryClassRoom;

    protected override void setupMagicCircle()
    {
        magicCircleController.setup(false);
    }

    /// <summary>
    /// The empty body replaces the base behaviour, so this call shows no magic circle in this
    /// scene.
    /// </summary>
    protected override void showMagicCircle(bool randomMagicCircle)
    {
    }


    /// <summary>
    /// Plays the lose effect for 2.5 seconds, then locks the camera and user input before showing
    /// the retry screen.
    /// </summary>
    protected override IEnumerator _ShowLose()
    {
        battleUIController.showLoseEffect();
        yield return new WaitForSeconds(2.5f);

        // The coroutine is started by name on battleUIController, so a rename of _checkSkipWinLose
        // breaks it without a compile error.
        battleUIController.StartCoroutine("_checkSkipWinLose");
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button", 0f, false);
        BattleFieldCamera.getInstance().setCameraUserMove(false);
        userInputController.SetDisable();

        string json = DLC.Loader.GetJsonText("tutorial" + ServerConnection.GetInstance().GetSuffix());
        List<object> list = MiniJSON.Json.Deserialize(json) as List<object>;
        if (list != null)
        {
            retryClassRoom.SetGiveupCallback(this.GiveupButtonFunction);

            retryClassRoom.SetRetryCallBack(this.RetryButtonFunction);

            if (gameData.stageInfo.tutorials.Count > 0)
            {
                foreach (int t in gameData.stageInfo.tutorials)
                {
                    // There is no break here, unlike in SetupTutorial, so every entry whose id
                    // matches is passed to retryClassRoom.setup.
                    foreach (Dictionary<string, object> data in list)
                    {
                        TutorialData ts = TutorialData.Parse(data);
                        if (ts.id == t)
                        {
                            retryClassRoom.setup(ts);
                        }
                    }
                }
            }

        }
        // Runs even when the JSON did not parse, in which case the retry screen is shown without
        // any tutorial data.
        retryClassRoom.show();
    }

    private void RetryButtonFunction()
    {
        // The flag is cleared before the NEWTUTORIAL screen is reloaded with an instant black
        // fade.
        StageDataLoader.GetInstance().canSelfDestroy = false;
        AutoFade.LoadLevelAsync(ScreenId.NEWTUTORIAL, 0.0f, 0.0f, new Color(0.0f, 0.0f, 0.0f), true);
    }

    private void GiveupButtonFunction()
    {
        battleUIController.notContinue();
    }

    public override void SetupTutorial(bool success)
    {
        // A failed download only shows the error prompt, and no tutorial is set up.
        if (!success)
        {
            UIController.getInstance().PromptDownloadError();
            return;
        }

        string json = DLC.Loader.GetJsonText("tutorial" + ServerConnection.GetInstance().GetSuffix());
        List<object> list = MiniJSON.Json.Deserialize(json) as List<object>;
        if (list != null)
        {
            
            closeInfo();
            classRoom.SetupCallBack(this.EndDisplayObjective);

            if (gameData.stageInfo.tutorials.Count > 0)
            {
                foreach (int t in gameData.stageInfo.tutorials)
                {
                    foreach (Dictionary<string, object> data in list)
                    {
                        TutorialData ts = TutorialData.Parse(data);
                        if (ts.id == t)
                        {
                            classRoom.setup(ts);
                            // Only the first list entry with each id is used.
                            break;
                        }
                    }
                }
            }

            // A stage rated above zero shows no pages: the objective display ends and classRoom
            // stops listening.
            if (ServerConnection.GetInstance().GetStage(TempSceneController.GetInstance().gameData.stageInfo.stageID).rating > 0)
            {
                this.EndDisplayObjective();
                classRoom.StopListening();
            }
            else if (this.gameData.stageInfo.theParams.tutorialWave != null)
            {
                int fromIndex = 0;
                int toIndex = 0;
                // Scans for the first trigger above the next wave number, or for the last index.
                // For example, with tutorialWave [1,1,2] and wave 0, index 2 holds 2 > 1, so
                // show(0,2) runs.
                for (int j = 0; j < this.gameData.stageInfo.theParams.tutorialWave.Count; j++)
                    if ((this.gameData.stageInfo.theParams.tutorialWave[j] > (int)this.wave + 1) || j == this.gameData.stageInfo.theParams.tutorialWave.Count - 1)
                    {
                        toIndex = j;

                        break;
                    }

                classRoom.show(fromIndex, toIndex);
            }
            else if (this.gameData.stageInfo.theParams.tutorialWave == null && this.gameData.stageInfo.theParams.tutorialMove != null)
            {
                this.EndDisplayObjective();
                classRoom.StopListening();
            }
            else
            {
                classRoom.show();
            }
        }
        else
        {
            this.EndDisplayObjective();
        }
    }

    private void SpawnTutorialBasedMove()
    {

        if (ServerConnection.GetInstance().GetStage(TempSceneController.GetInstance().gameData.stageInfo.stageID).rating <= 0 && this.gameData.stageInfo.theParams.tutorialMove != null)
        {
            // Once moveCount is past the last trigger, no page can match.
            if (this.moveCount > this.gameData.stageInfo.theParams.tutorialMove[this.gameData.stageInfo.theParams.tutorialMove.Count - 1])
            {
                return;
            }
            int fromIndex = 0;
            int toIndex = 0;
            bool pass = false;
            // For example, with tutorialMove [0,2,2,5] and moveCount 2, index 1 sets fromIndex to
            // 1, index 2 is another match, and index 3 (5 > 2) sets toIndex to 3, so show(1,3)
            // runs.
            for (int i = 0; i < this.gameData.stageInfo.theParams.tutorialMove.Count; i++)
            {
                if (this.gameData.stageInfo.theParams.tutorialMove[i] == this.moveCount)
                {
                    if (!pass)
                    {
                        fromIndex = i;
                        pass = true;
                    }
                }
                else if ((this.gameData.stageInfo.theParams.tutorialMove[i] > this.moveCount) || i == this.gameData.stageInfo.theParams.tutorialMove.Count - 1)
                {
                    toIndex = i;

                    break;
                }
            }

            // Nothing is shown unless some trigger equals moveCount.
            if (!pass)
            {
                return;
            }
            classRoom.show(fromIndex, toIndex);

        }

    }

    private void SpawnTutorialBasedWave()
    {
        // Wave 0 is left out because SetupTutorial already handles the opening range; wave + 1
        // turns the wave into the 1-based numbers in tutorialWave.
        if (ServerConnection.GetInstance().GetStage(TempSceneController.GetInstance().gameData.stageInfo.stageID).rating <= 0
            && this.gameData.stageInfo.theParams.tutorialWave != null && wave != 0)
        {
            if ((int)wave + 1 > this.gameData.stageInfo.theParams.tutorialWave[this.gameData.stageInfo.theParams.tutorialWave.Count - 1])
            {
                return;
            }
            int fromIndex = 0;
            int toIndex = 0;
            bool pass = false;
            for (int i = 0; i < this.gameData.stageInfo.theParams.tutorialWave.Count; i++)
            {
                if (this.gameData.stageInfo.theParams.tutorialWave[i] == (int)this.wave + 1)
                {
                    if (!pass)
                    {
                        fromIndex = i;
                        pass = true;
                    }
                }
                else if ((this.gameData.stageInfo.theParams.tutorialWave[i] > (int)this.wave + 1) || i == this.gameData.stageInfo.theParams.tutorialWave.Count - 1)
                {
                    toIndex = i;

                    break;
                }
            }
            // Called without checking pass, so when no trigger matches, fromIndex stays 0.
            classRoom.show(fromIndex, toIndex);

        }

    }

    protected override IEnumerator EnterWave()
    {
        // The tutorial check runs first, and then the base coroutine is returned for the caller to
        // run.
        SpawnTutorialBasedWave();
        return base.EnterWave();
    }

    protected override void HeroStart()
    {
        // The move trigger is checked before the base hero start logic runs.
        SpawnTutorialBasedMove();
        base.HeroStart();
    }

    public override void ShowTutorialPopup()
    {
        // Shows the classroom with no index range, unlike the triggered calls above, and plays the
        // settings button sound.
        classRoom.show();
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_setting_button", 0f, false);
    }
}
