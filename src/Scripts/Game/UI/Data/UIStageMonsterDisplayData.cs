/*
 * Pairs a stage monster's server display record with the hero card it shows and with a loot
 * collection built from its rewards, and exposes its stats as ints for the UI. A second
 * constructor fills the same shape without a server record, using hero card 1, fixed stat values
 * and four preset loot assets.
 */
using UnityEngine;

public class UIStageMonsterDisplayData {
	public UserAssetCollection lootCollection = new UserAssetCollection(false);

	public UIStageMonsterDisplayData(UIStageData stageData, StageMonsterDisplayData stageMonsterDisplayServerData) {
		this.stageData = stageData;
		this.stageMonsterDisplayServerData = stageMonsterDisplayServerData;
		// Looks up the card by the record's monsterID, with the second argument fixed at 1.
		heroData = new UIHeroData(ServerConnection.GetInstance().GetHeroCard(stageMonsterDisplayServerData.monsterID, 1));

		lootCollection = new UserAssetCollection(false);
		// Each reward is parsed into an asset and added with the flag set to true; an empty reward
		// list leaves the loot empty.
		foreach(RewardSyncData rewardServerData in stageMonsterDisplayServerData.rewards) {
			lootCollection.AddAsset(UserAsset.Parse(rewardServerData), true);
		}
	}

	public UIStageMonsterDisplayData(UIStageData stageData) {
		this.stageData = stageData;
		heroData = new UIHeroData(ServerConnection.GetInstance().GetHeroCard(1, 1));

		// Builds the record from the stage's id and the card id, with an empty reward list; the
		// loot below is added directly instead.
		stageMonsterDisplayServerData = new StageMonsterDisplayData(
			stageData.stageId, 
			heroData.cardID, 
			9999f,
			8888,
			7777,
			6666,
			heroData.cardID,
			heroData.cardID,
			1,
			new System.Collections.Generic.List<RewardSyncData>());

		lootCollection = new UserAssetCollection(false);
		lootCollection.AddAsset(new UserAsset(UserAsset.Type.CANDY, new long[]{100}), true);
		lootCollection.AddAsset(new UserAsset(UserAsset.Type.BATTLE_BOMB, new long[]{100}), true);
		lootCollection.AddAsset(new UserAsset(UserAsset.Type.COIN, new long[]{100}), true);
		lootCollection.AddAsset(new UserAsset(UserAsset.Type.DIAMOND, new long[]{100}), true);
	}

	public UIStageData stageData { get; private set; }
	public StageMonsterDisplayData stageMonsterDisplayServerData { get; private set; }
	public UIHeroData heroData { get; private set; }


	/// <summary>
	/// The server hp is a float and is floored, so 120.9 shows as 120.
	/// </summary>
	public int hp { get { return Mathf.FloorToInt(stageMonsterDisplayServerData.hp); } }
	public int def { get { return stageMonsterDisplayServerData.def; } }
	public int atk { get { return stageMonsterDisplayServerData.attack; } }
	public int rcv { get { return stageMonsterDisplayServerData.recover; } }
}
