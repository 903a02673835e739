using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class ResultTests : PlayerTest
{
	/// <summary>
	/// Each test here starts with the seed served as it is; a test that needs a changed seed serves
	/// it again with its change.
	/// </summary>
	public ResultTests()
	{
		Serve();
	}

	/// <summary>
	/// A won battle goes back to the main screen, whose start opens the battle-result page: it submits the match result,
	/// the saved battle is dropped, the loot popup shows the coins (the stage's and those picked up), the experience and
	/// the drops the server gave, then the team popup, then the stage's first-clear auto rewards; the teams show the
	/// heroes' new levels.
	/// </summary>
	[Fact]
	public void WonBattleOpensTheResultPageWithTheServersRewards()
	{
		// here stage 1's weak monster drops an Iron Sword too, besides the seed's 30 coins
		Serve(tables => tables["stageMonster"]["data"].AsArray().First(m => (int)m["stageMonsterID"] == 2)["reward"].AsArray()
			.Add(JsonNode.Parse("{\"rewardID\":3,\"rewardType\":4,\"value\":201}")));
		TempSceneController battle = BattleTests.StartStage();
		// The 40 turns bound the loop, so a battle that never ends fails on the WINGAME assert
		// below instead of stepping forever.
		for (int turn = 0; turn < 40 && !BattleTests.Ended(battle); turn++)
		{
			BattleTests.WaitHeroTurn(battle);
			// The wait can end because the battle ended, with no hero turn left to take.
			if (BattleTests.Ended(battle)) break;
			Heros hero = battle.heroesList[(int)battle.currentHeroID];
			Monster target = battle.getActiveMonsterList().OrderBy(m => Vector3.Distance(m.transform.position, hero.transform.position)).First();
			BattleTests.Flick(battle, hero.transform.position, hero.transform.position + (target.transform.position - hero.transform.position).normalized * 3);
			// The flick counts as taken once the round leaves HEROSTART.
			BattleTests.StepUntil(() => battle.roundState != BattleProcess.RoundStates.HEROSTART || BattleTests.Ended(battle));
		}
		Assert.Equal(BattleProcess.BattleStates.WINGAME, battle.battleState);
		Assert.Equal("30", battle.battleUIController.hud.coinText.text); // the coins picked up

		// the main screen's start opens the result page (its popups open in its content)
		UIBattleResult_MainUICanvas shown = null;
		UIBattleResult_Loot_Popup loot = null;
		// The assignments inside the lambda keep the canvas and its loot popup for the asserts
		// below. The popup is looked for only once the canvas is current.
		BattleTests.StepUntil(() => (shown = Game.mainUIController?.currentMainUICanvas as UIBattleResult_MainUICanvas) != null
			&& (loot = shown.content_RT.GetComponentInChildren<UIBattleResult_Loot_Popup>()) != null);
		Assert.Equal(1, server.Received.Count(r => r.endpoint == "stage" && r.action == "result"));
		Assert.False(LevelSerializer.HasStageData()); // nothing left to recover
		UIBattleResult_Loot panel = loot.GetComponentInChildren<UIBattleResult_Loot>();
		// 130 is the stage's 100 coins plus the 30 picked up.
		Assert.Equal("130", panel.rewardCoin_Label.text);
		Assert.Equal("40", panel.rewardExp_Label.text);
		Assert.Equal(new[] { 201 }, loot.GetComponentsInChildren<UIBattleResult_LootSlot>().Where(s => s.loot.type == UIBattleResult_Data.Loot.Type.EQUIP).Select(s => s.loot.equipmentData.equipmentID));

		// OK (once the loot has played): the team popup, as the stage gave experience
		BattleTests.StepUntil(() => loot.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().localScale >= 1f);
		loot.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button01.onClick.Invoke();
		UIBattleResult_Team_Popup team = null;
		BattleTests.StepUntil(() => (team = shown.content_RT.GetComponentInChildren<UIBattleResult_Team_Popup>()) != null);

		// next (once the team popup has played): the first clear's auto rewards (seed: 250 coins, 2 diamonds), given by the server
		BattleTests.StepUntil(() => team.nextButton_T.localScale.x >= 1f);
		team.OnClickedNext();
		MainUIRewardVideoPopup autoRewards = null;
		BattleTests.StepUntil(() => (autoRewards = Object.FindObjectOfType<MainUIRewardVideoPopup>()) != null);
		Assert.Equal(new[] { "x250", "x2" }, autoRewards.GetComponentsInChildren<MainUIRewardPopup_ItemRow>().Select(r => r.quantity_Label.text));
		// 5000 + 100 + 30 + 250 = 5380.
		Assert.Equal(5000 + 100 + 30 + 250, DB.GetInstance().getUser().money); // the stage's coins, those picked up and the auto reward's
		Assert.Equal(7 + 1, ServerConnection.GetInstance().NumberOfEquips()); // the seed's pieces and the sword
		// the team pages read the synced teams: team 2's Aqua Knight (bag 1, 120 + 40 exp) at level 6
		Assert.Equal(6, ServerConnection.GetInstance().GetTeamList()[1].heroes.Single(h => h.bagID == 1).level);
	}
}
