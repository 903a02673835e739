/*
 * Fills and fades a minigame result popup. `show` calls `setup` to write each round's score,
 * reward text and reward icon, then the total. When the total equals the bonus score, it also
 * fills the last box with the bonus reward, switches to the bonus header and turns on the particle
 * effect. Fade-in and fade-out run as named coroutines that stop each other. The sound and effect
 * methods are public so they can be triggered from outside.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MinigameResultPopup : MonoBehaviour
{

    public CanvasGroup canvasGroup;

    public Text headerText;

    public List<Text> rewardList;
    public List<Text> scoreList;
    public Text totalScoreText;
    public List<RectTransform> boxList;
    public List<GameObject> boxEffectList;
    public GameObject particleEffect;

    #region Logic

    /// <summary>
    /// scoreList, rewardList, resultRewardDataList and boxList are indexed by round, so each must
    /// be at least as long as scoreNumList.
    /// </summary>
    public void setup(List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> scoreNumList, int totalScore, int bonusScore, List<Text> rewardStringList, List<StageGameRewardData> resultRewardDataList, StageGameRewardData bounsRewardData) 

    {
        for (int i = 0; i < scoreNumList.Count; i++)
        {
            scoreList[i].text = scoreNumList[i].ToString();
            // The reward text is chosen by the score value itself; for example, a score of 2 uses
            // rewardStringList[2].
            rewardList[i].text = rewardStringList[(int)scoreNumList[i]].text;

            setBox(resultRewardDataList[i], boxList[i]);
        }

        totalScoreText.text = totalScore.ToString();

        // Only an exact match triggers the bonus; a total above or below bonusScore takes the
        // normal header.
        if (totalScore == bonusScore)
        {
            print("isBonus");
            setBox(bounsRewardData, boxList[boxList.Count - 1]);
            headerText.text = Translate.T("MINIGAME_REWARD_POPUP_DESCRIPTION_BONUS", bonusScore.ToString(), totalScoreText.text);
            particleEffect.SetActive(true);
        }else{
            headerText.text = Translate.T("MINIGAME_REWARD_POPUP_DESCRIPTION", bonusScore.ToString(), totalScoreText.text);
        }


    }

    void setBox(StageGameRewardData reward, RectTransform box)
    {
        // The reward id is looked up in the reward table, and the box's slot icon is set to show
        // quantity for items and level for equipment.
        UserAsset userAsset = Game.runtimeData.db.rewardTable.FindByKey((int)reward.rewardID);

        SlotIcon slotIcon = SlotIcon.Load(box);
        slotIcon.Setup(new SlotIconData(userAsset).SetItemLayoutType(SlotIcon.ItemLayoutType.DISPLAY_QUANTITY).SetEquipmentValueType(SlotIcon.EquipmentValueType.LEVEL).SetEquipmentLayoutType(SlotIcon.EquipmentLayoutType.STANDARD));
    }

    public void show(List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> scoreNumList, int totalScore, int bonusScore, List<Text> rewardStringList, List<StageGameRewardData> resultRewardDataList, StageGameRewardData bounsRewardData)
    {
        setup(scoreNumList, totalScore, bonusScore, rewardStringList, resultRewardDataList, bounsRewardData);
        AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/tick_page_slide_up");

        gameObject.SetActive(true);
        // Any running fade-out is stopped, so it cannot disable the popup after the fade-in
        // starts.
        StopCoroutine("hideAnim");
        StartCoroutine("showAnim");
    }

    public void hide()
    {
        StopCoroutine("showAnim");
        StartCoroutine("hideAnim");
    }

    #region Animation

    /// <summary>
    /// Alpha rises linearly over 0.3 seconds in fixed-update steps, about 15 steps at a 0.02 fixed
    /// timestep, and is set to exactly 1 at the end.
    /// </summary>
    IEnumerator showAnim()
    {
        float _time = 0.3f;

        float time = 0;

        while (time < _time)
        {
            float i = time / _time;
            canvasGroup.alpha = i;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
        }

        canvasGroup.alpha = 1;
    }

    /// <summary>
    /// Fades alpha to 0 over the same 0.3 seconds, then deactivates the popup.
    /// </summary>
    IEnumerator hideAnim()
    {
        float _time = 0.3f;

        float time = 0;

        while (time < _time)
        {
            float i = time / _time;
            canvasGroup.alpha = 1 - i;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
        }

        canvasGroup.alpha = 0;

        gameObject.SetActive(false);
    }

    public void showScoreSound(){
        AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/star");
    }
    public void showItemSound(){
        AudioController.Play("Sounds/SFX Master/ogg/UI/Gacha/character_coin_flip");
    }
    public void showItemEffect(int i)
    {
        // The effect at index 3 plays only when the particle effect is active, which `setup` turns
        // on when the bonus is reached. It adds a stamp sound.
        if (i == 3)
        {
            if (particleEffect.activeSelf)
            {
                boxEffectList[i].SetActive(true);
                showItemSound();
                AudioController.Play("Sounds/SFX Master/ogg/UI/1.4/UI_daily_reward_stamp");
            }
        }
        else{
            boxEffectList[i].SetActive(true);
            showItemSound();
        }
    }

    #endregion

    #endregion
}
