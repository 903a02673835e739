/*
 * Builds one loot slot per looted item under the loot container, fills the coin and experience
 * totals, then reveals the slots one after another. canSkip starts true and becomes false when the
 * reveal ends, when ForceDone runs, or at Setup when there is no reward at all, so a skip touches
 * this component only while it still has something to finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIBattleResult_Loot : UIBattleResult_Component 
{
	// === SERIALIZED FIELDS === //
	public RectTransform mainContainer_RT;
	public RectTransform basicRewardContainer_RT;
	public Text rewardCoin_Label;
	public Text rewardExp_Label;
	public GameObject loot_Prefab;
	public RectTransform lootContainer_RT;

	// === PRIVATE FIELDS === //
	private List<UIBattleResult_LootSlot> lootItems = new List<UIBattleResult_LootSlot>();
	private bool canSkip = true;

	// === PUBLIC METHODS === //

	public override void Setup (UIBattleResult_Data resultData)
	{
		foreach(var loot in resultData.loots)
		{
			var lootItem = loot_Prefab.InstantiateAt<UIBattleResult_LootSlot>(lootContainer_RT, false);
			lootItem.Setup(loot);
			lootItems.Add(lootItem);
		}

		// Example: money 0, exp 0 and one loot item show the main container but hide the coin and
		// exp row.
		if(resultData.money > 0 || resultData.exp > 0 || lootItems.Count > 0)
		{
			mainContainer_RT.gameObject.SetActive(true);
			basicRewardContainer_RT.gameObject.SetActive(resultData.money > 0 || resultData.exp > 0);
			rewardCoin_Label.text = resultData.money.ToNumberString();
			rewardExp_Label.text = resultData.exp.ToNumberString();
		}
		else
		{
			mainContainer_RT.gameObject.SetActive(false);
			canSkip = false;
		}
	}

	public override IEnumerator Play ()
	{
		if(lootItems.Count > 0)
		{
			yield return new WaitForSeconds(0.2f);

			foreach(var lootItem in lootItems)
			{
				// Each slot's Play returns how long its reveal takes, so the slots play strictly
				// in sequence.
				yield return new WaitForSeconds(lootItem.Play());
			}

			canSkip = false;

			yield return new WaitForSeconds(0.2f);
		}

		canSkip = false;
	}

	public override void ForceDone ()
	{
		canSkip = false;

		foreach(var lootItem in lootItems)
		{
			lootItem.ForceDone();
		}
	}

	public override bool GetCanSkip ()
	{
		return canSkip;
	}
}
