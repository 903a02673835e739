/*
 * Prepares and fades the minigame reward preview popup. `setup` places each game reward in the box
 * matching its point value, fills the bonus box and bonus point text, then leaves the popup hidden
 * until `show` fades it in. Going back spawns the first hero once and closes the battle item
 * popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MinigameRewardPopup : MonoBehaviour
{
	public CanvasGroup canvasGroup;

	public List<RectTransform> boxList;
	public RectTransform bonusbox;
	public Text bonusboxTitle;
	public Text zeroboxTitle;
	public Text bonusPoint;
	public List<Text> rewardTitleList;

	public Text bonusrewardTitle;

	#region Logic
	private bool heroSpawned;

	public void setup(List<StageGameRewardData> gameReward, StageGameRewardData bonusReward, int gameBonusPoint)
	{
		for (int i = 0; i < gameReward.Count; i++)
		{
			// Rewards are placed by point value, so a reward with point p goes into boxList[p].
			// The point-0 reward also writes its title into zeroboxTitle.
			if( gameReward[i].point == 0 ){
				setBox(gameReward[i],boxList[(int)gameReward[i].point], zeroboxTitle);
			}else{
				setBox(gameReward[i],boxList[(int)gameReward[i].point]);
			}
		}

		setBox(bonusReward, bonusbox, bonusboxTitle);

		bonusPoint.text = gameBonusPoint.ToString();


		// `setup` leaves the popup inactive; `show` must be called to make it visible.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Only boxes given a title Text have their reward title written.
	/// </summary>
	void setBox(StageGameRewardData reward, RectTransform box, Text title = null) 
	{
		UserAsset userAsset = Game.runtimeData.db.rewardTable.FindByKey((int)reward.rewardID);

		SlotIcon slotIcon = SlotIcon.Load(box);
		slotIcon.Setup(new SlotIconData(userAsset).SetItemLayoutType(SlotIcon.ItemLayoutType.DISPLAY_QUANTITY).SetEquipmentValueType(SlotIcon.EquipmentValueType.LEVEL).SetEquipmentLayoutType(SlotIcon.EquipmentLayoutType.STANDARD));
	
		if (title != null)
		{
			title.text = userAsset.title;
		}
	}

	public void onClickBack()
	{
		// heroSpawned makes sure the first hero is activated and spawned only once, even if back
		// is pressed more than once.
		if(!heroSpawned)
		{
			TempSceneController.GetInstance().heroesList[0].gameObject.SetActive(true);
			TempSceneController.GetInstance().heroesList[0].StartCoroutine("StartEffect",0.5f);
			heroSpawned = true;
			BattleFieldCamera.getInstance().spawnHero(TempSceneController.GetInstance().heroesList[0]);
		}
		BattleUIController.getInstance().hideBattleItemPopup();
	}

	public void show()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/tick_page_slide_up");

		gameObject.SetActive(true);
		// Any running fade-out is stopped, so it cannot deactivate the popup during the fade-in.
		StopCoroutine("hideAnim");
		StartCoroutine("showAnim");
	}

	public void hide()
	{
		StopCoroutine("showAnim");
		StartCoroutine("hideAnim");
	}

	#endregion

	#region Animation

	/// <summary>
	/// Fades in over 0.3 seconds in fixed-update steps and ends at alpha 1.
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
	/// Fades out over 0.3 seconds, then deactivates the popup.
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

	#endregion
}
