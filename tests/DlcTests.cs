using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Page = MainUIController.MainUIPage;

/// <summary>
/// The downloadable content (the loading scene between scenes, a stage's story, the settings' download-all, the gacha
/// banners: files of the server stand-in's DLC folder saved under the game's DLC path and read from there), the runtime
/// DB's tables kept by the sync's replace, insert, update and delete, and the save files of a battle.
/// </summary>
public class DlcTests : PlayerTest
{
	public DlcTests()
	{
		Serve();
	}

	static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "dlc", "android"); } }

	/// <summary>The seeded player logs in and reaches the main screen.</summary>
	static MainUIController StartMenu()
	{
		return LogIn();
	}

	/// <summary>The file the game keeps under its DLC path for a downloaded file of that name.</summary>
	static string Saved(string file)
	{
		return Path.Combine(ServerConnection.GetInstance().dlcDiskPath, DB.GetInstance().getMd5Sum(file));
	}

	/// <summary>The DLC index of the server's seed (every file is in the android folder).</summary>
	static JsonArray Index()
	{
		return JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gameserver-seed.json")))["tables"]["dlContent"]["data"].AsArray();
	}

	bool Asked(string path) { return server.Received.Any(r => r.endpoint == "resource/" + path); }

	/// <summary>The stage with a story (2300), chosen with team 2 as the team select confirms it: the story comes first.</summary>
	static void ChooseStoryStage(MainUIController menu)
	{
		menu.selectedWorldId = 2;
		menu.selectedStageId = 2300;
		GlobalData.GetInstance().currentTeamId = 2;
		menu.GoBattleScene();
	}

	[Fact]
	public void TheLoadingSceneGetsTheBattlesArtThenOnTheWayBackTheLoginsPacks()
	{
		TempSceneController battle = BattleTests.StartStage();

		// to the battle: the stage's map bundle and the pictures of its heroes and monsters (none in the DLC index,
		// nor in the folder: blank placeholders), saved under the DLC path and recorded as unmanaged files
		GameData stage = StageDataLoader.GetInstance().GetGameData();
		int hero = stage.heroesList[0].cardNo, monster = stage.waves.Last().enermyList[0].monsterNo;
		foreach (string file in new[] { stage.stageInfo.prefabName, "hero_ingame_normal_" + hero, "hero_profile_" + hero, "hero_ingame_hurt_" + monster })
		{
			Assert.True(Asked(file), file);
			Assert.True(File.Exists(Saved(file)), file);
			Assert.Equal(DownloadRecordData.Type.NON_MANAGE, DLC.Controller.instance.downloadRecordCollection.FindRecord(file).type);
		}
		Assert.False(Asked("android/story_2300.json"));

		// back to the menu (the battle given up): the loading scene gets the packs the login named, from the index
		UnityEngine.Object.FindObjectOfType<BattleUIController>().giveUp();
		BattleTests.StepUntil(() => Engine.ActiveScene == ScreenId.MAIN_SCREEN && UnityEngine.Object.FindObjectOfType<MainUIController>() != null);
		foreach (string file in Index().Select(r => (string)r["file"]))
		{
			Assert.True(Asked("android/" + file), file);
			Assert.Equal(File.ReadAllBytes(Path.Combine(Folder, file)), File.ReadAllBytes(Saved(file)));
			DownloadRecordData record = DLC.Controller.instance.downloadRecordCollection.FindRecord(file);
			Assert.Equal(DownloadRecordData.Type.DLC, record.type);
			Assert.Equal(Game.runtimeData.db.dlcTable.GetByFilename(file).dlcServerData.hash, record.hash);
		}
		Assert.Equal(File.ReadAllText(Path.Combine(Folder, "story_2300.json")), DLC.Loader.GetJsonText("story_2300.json"));
		Sprite banner = DLC.Loader.GetSprite("banner_gacha_1401.png", 100);
		Assert.Equal(new[] { 8, 3 }, new[] { banner.texture.width, banner.texture.height });
	}

	[Fact]
	public void AStagesStoryIsDownloadedByTheLoadingSceneAndReadFromTheDlcPath()
	{
		ChooseStoryStage(StartMenu());
		BattleTests.StepUntil(() => GlobalData.GetInstance().paramToNextScene is StorySceneParam, () => Engine.ActiveScene);

		// the stage's story (read from the stage's data through Parser), then the pictures of the heroes it preloads
		Assert.Equal("story_2300.json", StageDataLoader.GetInstance().GetGameData().stageInfo.story);
		Assert.True(Asked("android/story_2300.json"));
		Assert.True(Asked("hero_profile_103") && Asked("hero_profile_101"));
		Assert.Equal(File.ReadAllBytes(Path.Combine(Folder, "story_2300.json")), File.ReadAllBytes(Saved("story_2300.json")));
		Assert.Equal(2, ServerConnection.GetInstance().GetStoryChapters("story_2300.json")); // before and after the stage

		// the loading scene hands the story on to the Story scene, which reads it from the DLC path as well
		var story = (StorySceneParam)GlobalData.GetInstance().paramToNextScene;
		Assert.Equal("story_2300.json", story.scriptName);
		Assert.Equal(ScreenId.BATTLE_SCREEN, story.nextScene);

		// the story opens on its black screen, which rolls its line away, then the first dialogue
		BlackScreenDialogue black = null;
		BattleTests.StepUntil(() => Engine.ActiveScene == ScreenId.STORY_SCENE && (black = UnityEngine.Object.FindObjectOfType<BlackScreenDialogue>()) != null && black.enable);
		Assert.Equal("Three days of rain. The river rose over the ford.", black.dialogueTextObject.text);
		BattleTests.StepUntil(() => !black.enable && UnityEngine.Object.FindObjectOfType<DialogueUI>().nameTextObject.text == "Forest Sage");
	}

	[Theory]
	[InlineData("missing", "DLC_ISSUE_HTTP_RESPONSE_ERROR")]
	[InlineData("changed", "DLC_ISSUE_FILE_NOT_MATCH")]
	public void AStoryTheServerCannotGiveShowsTheDownloadErrorAndRetryGetsIt(string fault, string issue)
	{
		string folder = Path.Combine(Path.GetTempPath(), "dlc-" + Guid.NewGuid().ToString("N"));
		string story = Path.Combine(folder, "android", "story_2300.json");
		Directory.CreateDirectory(Path.GetDirectoryName(story));
		try
		{
			if (fault == "changed") File.WriteAllText(story, "{\"scripts\":[]}");
			server.DlcFolder = folder;
			ChooseStoryStage(StartMenu());
			DLCCanvas canvas = null;
			BattleTests.StepUntil(() => (canvas = UnityEngine.Object.FindObjectOfType<DLCCanvas>()) != null && canvas.retryButton.gameObject.activeSelf);

			Assert.Equal(Translate.T(issue, 404), canvas.statusLabel.text);
			Assert.Equal("story_2300.json", canvas.fileLabel.text);
			Assert.False(File.Exists(Saved("story_2300.json")));
			Engine.Step(30);
			Assert.Equal(ScreenId.LOADING_SCREEN, Engine.ActiveScene); // it waits for the file
			Assert.False(GlobalData.GetInstance().paramToNextScene is StorySceneParam);

			// the server gets the file right; the retry button downloads it and the loading scene goes on
			File.Copy(Path.Combine(Folder, "story_2300.json"), story, true);
			canvas.retryButton.onClick.Invoke();
			BattleTests.StepUntil(() => GlobalData.GetInstance().paramToNextScene is StorySceneParam);
			Assert.Equal(2, server.Received.Count(r => r.endpoint == "resource/android/story_2300.json"));
			Assert.Equal(2, ServerConnection.GetInstance().GetStoryChapters("story_2300.json"));
		}
		finally
		{
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void AStoryWithoutAScriptNamePassesTheLoadingSceneAndGoesOn()
	{
		StartMenu();
		AutoFade.LoadLevelAsync(ScreenId.STORY_SCENE, 0f, 0f, Color.black, true, new StorySceneParam { nextScene = ScreenId.MAIN_SCREEN }, true);
		List<string> seen = new List<string>();
		BattleTests.StepUntil(() => { seen.Add(Engine.ActiveScene); return seen.Contains(ScreenId.STORY_SCENE) && Engine.ActiveScene == ScreenId.MAIN_SCREEN; },
			() => Engine.ActiveScene);
	}

	[Fact]
	public void DownloadAllOfTheSettingsGetsEveryFileOfTheIndexThenFindsNothingNew()
	{
		MainUIController menu = StartMenu();
		// the settings page is the older UISetting (SETTING opens it through the menu's old path once the settings
		// area is in); here it is made from its prefab as that path makes it
		menu.PageShow(Page.SETTING);
		BattleTests.StepUntil(() => menu.currentPage == Page.SETTING && !menu.fading);
		UISetting settings = menu.currentPageObject as UISetting;
		if (settings == null)
		{
			settings = UnityEngine.Object.Instantiate(Common.GetResources("Prefabs/UI/MainUI/UISetting")).GetComponent<UISetting>();
			settings.transform.SetParent(menu.transform);
			settings.Show();
		}

		settings.onClickDownload();
		BattleTests.StepUntil(() => menu.uIAlertPopup.gameObject.activeSelf && menu.uIAlertPopup.mainText.text != "");
		Assert.Equal(StringDefine.DOWNLOAD_COMPLETED_POPUP, menu.uIAlertPopup.mainText.text);
		Assert.True(settings.downloadingBtn.interactable);
		Assert.Contains(server.Received, r => r.endpoint == "dlc" && r.action == "all");
		foreach (JsonNode row in Index())
		{
			string file = (string)row["file"];
			Assert.Equal(1, server.Received.Count(r => r.endpoint == "resource/" + (string)row["platform"] + "/" + file));
			Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "dlc", (string)row["platform"], file)), File.ReadAllBytes(Saved(file)));
		}

		// again: every file of the index is on the device, nothing is downloaded
		menu.uIAlertPopup.centreButton.onClick.Invoke();
		int asked = server.Received.Count;
		settings.onClickDownload();
		BattleTests.StepUntil(() => menu.uIAlertPopup.gameObject.activeSelf && menu.uIAlertPopup.mainText.text == StringDefine.NOTHING_TO_DOWNLOAD_POPUP);
		Assert.Equal(new[] { "dlc" }, server.Received.Skip(asked).Select(r => r.endpoint));
		Assert.True(settings.downloadingBtn.interactable); // the button is back for a later try
	}

	[Fact]
	public void TheGachaPageShowsItsBannersFromTheDlcPath()
	{
		MainUIController menu = StartMenu();
		menu.menuButtons[3].GetComponent<Button>().onClick.Invoke();
		BattleTests.StepUntil(() => menu.currentPage == Page.GACHA && !menu.fading);
		UIGacha gacha = (UIGacha)menu.currentPageObject;
		BattleTests.StepUntil(() => gacha.gachaSlotList.Count(s => s.gameObject.activeSelf) == 2);

		Assert.True(Asked("android/banner_gacha_1401.png") && Asked("android/banner_gacha_1402.png"));
		foreach (GachaSlot slot in gacha.gachaSlotList)
		{
			Assert.Equal(new[] { 8, 3 }, new[] { slot.banner.sprite.texture.width, slot.banner.sprite.texture.height }); // the folder's picture
		}
	}

	// the runtime DB's table of each synced table (RuntimeDB.TableUpdated)
	static readonly Dictionary<string, string> RuntimeTables = new Dictionary<string, string>
	{
		["achievement"] = "achievementTable", ["gift"] = "giftTable", ["bag"] = "heroBagTable", ["equipBag"] = "equipmentBagTable",
		["card"] = "cardTable", ["userCardHistory"] = "cardHistoryTable", ["userEquipmentHistory"] = "equipmentHistoryTable",
		["world"] = "worldTable", ["chapter"] = "chapterTable", ["stage"] = "stageTable", ["base"] = "coinTable", ["userBase"] = "userCoinTable",
		["shop"] = "shopTable", ["shopItem"] = "shopItemTable", ["userExplorer"] = "explorerTable", ["userLoginReward"] = "userLoginRewardTable",
		["reward"] = "rewardTable", ["stageRank"] = "stageRankTable", ["stageRankScore"] = "stageRankScoreTable",
		["stageRankReward"] = "stageRankRewardTable", ["userStageRank"] = "userStageRankTable", ["userStageRankReward"] = "userStageRankRewardTable",
		["message"] = "friendMessageTable", ["friendRequest"] = "friendRequestTable", ["iap"] = "iapTable", ["stageMission"] = "stageMissionTable",
		["friend"] = "friendTable", ["skillUp"] = "skillUpTable", ["userSkillUp"] = "skillUpRecordTable", ["dlContent"] = "dlcTable",
	};

	/// <summary>The server's rows of a runtime table (by its key), as the runtime table holds them.</summary>
	static List<string> Keys(object table, string key)
	{
		IList rows = (IList)table.GetType().GetField("dataList").GetValue(table);
		MethodInfo raw = table.GetType().GetMethod("GetRawObject");
		return rows.Cast<object>().Select(r => raw.Invoke(table, new[] { r }))
			.Select(o => o.GetType().IsPrimitive ? o.ToString() : o.GetType().GetField(key).GetValue(o).ToString()).OrderBy(k => k).ToList();
	}

	[Fact]
	public void TheLoginSyncFillsEachRuntimeTableWithTheServersRows()
	{
		StartMenu();
		JsonObject seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gameserver-seed.json")))["tables"].AsObject();
		foreach (var table in RuntimeTables.Where(t => seed.ContainsKey(t.Key)))
		{
			string key = (string)seed[table.Key]["key"];
			IEnumerable<JsonNode> rows = seed[table.Key]["data"].AsArray();
			if (table.Key == "friend") rows = rows.Where(r => (bool?)r["isFriend"] == true); // the friend table keeps friends only
			object runtime = typeof(RuntimeDB).GetField(table.Value).GetValue(Game.runtimeData.db);
			Assert.True(rows.Select(r => (r is JsonObject o ? o[key] : r).ToString()).OrderBy(k => k).SequenceEqual(Keys(runtime, key)), table.Key);
		}

		// the UI dialogue table comes from the game's own JSON list (JsonHelper.GetJsonArray)
		List<JsonNode> dialogues = JsonNode.Parse(Resources.Load<TextAsset>("Data/UIDialogueData").text).AsArray().ToList();
		Assert.Equal(dialogues.Select(d => (int)d["dialogueID"]).OrderBy(i => i), Game.runtimeData.db.uiDialogueTable.dataList.Select(d => d.id).OrderBy(i => i));
	}

	[Fact]
	public void ChangedRowsComeAsInsertUpdateAndDeleteAndTheOtherRowsStay()
	{
		MainUIController menu = StartMenu();
		RuntimeDB db = Game.runtimeData.db;
		UIEquipmentData shield = db.equipmentBagTable.FindByKey(1304), sword = db.equipmentBagTable.FindByKey(1301);
		UIHeroData sage = db.heroBagTable.FindByKey(3);
		int money = DB.GetInstance().getUser().money, pieces = db.equipmentBagTable.dataList.Count;

		// a sold piece is deleted (and the player's money updated); the others are the same rows as before
		bool sold = false;
		new API.Equipment.Sell(new List<UIEquipmentData> { shield }, () => sold = true);
		BattleTests.StepUntil(() => sold);
		Assert.Null(db.equipmentBagTable.FindByKey(1304));
		Assert.Equal(pieces - 1, db.equipmentBagTable.dataList.Count);
		Assert.Same(sword, db.equipmentBagTable.FindByKey(1301));
		Assert.DoesNotContain(ServerConnection.GetInstance().GetEquipmentList(), e => e.equipBagID == 1304);
		Assert.Equal(money + 160, DB.GetInstance().getUser().money);

		// a drawn hero is inserted; the bag's heroes stay
		int heroes = db.heroBagTable.dataList.Count;
		ServerConnection.GetInstance().Gacha(1401, 1);
		BattleTests.StepUntil(() => db.heroBagTable.dataList.Count == heroes + 1);
		Assert.Same(sage, db.heroBagTable.FindByKey(3));
		Assert.Equal(db.heroBagTable.dataList.Max(h => h.bagID), ServerConnection.GetInstance().GetHeroesList().Max(h => h.bagID));
		Assert.Equal(50 - 5, DB.GetInstance().getUser().diamond); // a draw of 1401 costs 5 diamonds

		// a read message is updated in place of the unread one
		UIFriendMessageData other = db.friendMessageTable.FindByKey(1502);
		Assert.False(db.friendMessageTable.FindByKey(1501).serverIsRead);
		ServerConnection.GetInstance().ReadMessage(new List<int> { 1501 });
		BattleTests.StepUntil(() => db.friendMessageTable.FindByKey(1501).serverIsRead);
		Assert.Same(other, db.friendMessageTable.FindByKey(1502));
		Assert.True(ServerConnection.GetInstance().GetMessageList().Find(m => m.messageID == 1501).read);
	}

	[Fact]
	public void TheBattleKeepsItsStageAndEachRoundInItsSaveFiles()
	{
		TempSceneController battle = BattleTests.StartStage();
		BattleTests.WaitHeroTurn(battle);

		// the stage as the server gave it, with the chosen team, and the battle at the start of the hero's turn
		Assert.True(LevelSerializer.HasStageData());
		GameDataData stage = LevelSerializer.LoadStageData();
		Assert.Equal(1, stage.mStageInfo.stageID);
		Assert.Equal(2, stage.mGlobalData.mCurrentTeamId);
		Assert.True(LevelSerializer.HasBattleData());
		TempSceneControllerData saved = LevelSerializer.LoadBattleData();
		Assert.Equal((int)battle.wave, saved.mCurrentWave);
		Assert.Equal(battle.getActiveMonsterList().Select(m => (float)m.hP).OrderBy(h => h), saved.mMonsterList.Where(m => m.active).Select(m => m.mHP).OrderBy(h => h));

		// a hero hits a monster: the save of the next turn holds the monster's lower HP
		float hp = battle.getActiveMonsterList().Sum(m => (float)m.hP);
		Heros hero = battle.heroesList[(int)battle.currentHeroID];
		Monster target = battle.getActiveMonsterList().OrderBy(m => Vector3.Distance(m.transform.position, hero.transform.position)).First();
		BattleTests.Flick(battle, hero.transform.position, hero.transform.position + (target.transform.position - hero.transform.position).normalized * 3);
		BattleTests.StepUntil(() => battle.roundState != BattleProcess.RoundStates.HEROSTART);
		BattleTests.WaitHeroTurn(battle);
		saved = LevelSerializer.LoadBattleData();
		Assert.Equal(battle.getActiveMonsterList().Select(m => (float)m.hP).OrderBy(h => h), saved.mMonsterList.Where(m => m.active).Select(m => m.mHP).OrderBy(h => h));
		Assert.True(saved.mMonsterList.Where(m => m.active).Sum(m => m.mHP) < hp);
	}

	/// <summary>
	/// The stage's save loaded back as a recovered battle loads it (StageDataLoader.LoadStageData), on stage 1801 with
	/// team 3 and the partner Rin (her team 1), a bomb from round 3 and a hero of level 3 that the water monster drops.
	/// </summary>
	[Fact]
	public void TheStagesSaveLoadsBackWithThePartnersAndHeroesTeamsTheBombsRoundAndTheDropsLevel()
	{
		Serve(tables =>
		{
			RulesTests.Row(tables, "stage", "stageID", 1801)["param"] = "{\"bomb\":{\"atk\":100,\"range\":4,\"round\":3}}";
			RulesTests.Row(tables, "stageMonster", "stageMonsterID", 1803)["reward"] =
				new JsonArray(new JsonObject { ["rewardID"] = 1803, ["rewardType"] = 3, ["value"] = 1801, ["param"] = "{\"level\":3}" });
		});
		BattleTests.StartStage(1801, 3, partner: "Rin");
		GameData served = StageDataLoader.GetInstance().GetGameData();
		StageDataLoader.LoadStageData();
		GameData loaded = StageDataLoader.GetInstance().GetGameData();
		Assert.NotSame(served, loaded);
		Assert.Equal(1, loaded.friendTeamID);
		Assert.Equal(new[] { 3, 3, 3, 3, 0 }, loaded.heroesList.Select(h => (int)h.teamID));
		Assert.Equal(3, (int)loaded.stageInfo.theParams.bomb.round);
		Assert.Equal(3, loaded.waves[0].enermyList.Single(m => m.rewardList.Count > 0 && m.rewardList[0].reward == Stage.RewardType.HERO).rewardList[0].param.level);
	}

	[Theory]
	[InlineData("12", "int", "12")]
	[InlineData("\"12\"", "int", "12")]
	[InlineData("null", "int", "0")]
	[InlineData("6.5", "float", "6.5")]
	[InlineData("\"6.5\"", "float", "6.5")]
	[InlineData("1", "bool", "True")]
	[InlineData("0", "bool", "False")]
	[InlineData("true", "bool", "True")]
	[InlineData("\"TRUE\"", "bool", "True")]
	[InlineData("null", "bool", "False")]
	[InlineData("7", "string", "7")]
	[InlineData("null", "string", "")]
	[InlineData("\"\"", "list", "0")]
	[InlineData("\"2024-01-02 10:00:00\"", "date", "2024-01-02 10:00")]
	public void ParserReadsAValueHoweverTheServerWritesIt(string json, string type, string read)
	{
		object value = ((Dictionary<string, object>)MiniJSON.Json.Deserialize("{\"v\":" + json + "}"))["v"];
		string got;
		switch (type)
		{
			case "int": got = Parser.JsonParse<int>(value).ToString(); break;
			case "float": got = Parser.JsonParse<float>(value).ToString(System.Globalization.CultureInfo.InvariantCulture); break;
			case "bool": got = Parser.JsonParse<bool>(value).ToString(); break;
			case "string": got = Parser.JsonParse<string>(value); break;
			case "list": got = Parser.JsonParse<List<object>>(value).Count.ToString(); break;
			default: got = Parser.JsonParse<DateTime>(value).ToString("yyyy-MM-dd HH:mm"); break;
		}
		Assert.Equal(read, got);
	}
}
