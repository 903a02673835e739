// The host's part (stands in for Unity's player): points the engine stand-in at the game's data,
// says which root components each scene holds (scenes are not written), loads the first scene and
// runs the player loop, driven by typed lines on standard input:
//   frames N          runs N frames
//   look              prints the scenes' visible labels, buttons and input fields by object name (in a battle: the units,
//                     their HP, SP and statuses, the team bar's icons and the bombs with their screen points; practice mode's circle)
//   click NAME        invokes that button, unless it is off (click Type[i]: taps that item of a list, as look numbers them)
//   click Type.Method [ARG...]  calls that method on the active component of that type (Type[i]: the i-th one, as
//                     look numbers them), with its arguments, each an int, true/false, an int list 1,2 or else a string,
//                     as the scene's button or page would (an int for a component parameter: the i-th active one of its
//                     type; a tk2d button comes as tapped)
//   type NAME TEXT    fills that input field
//   drag X1 Y1 X2 Y2 [N]  the finger pressed at that screen point, moved to the second, held there N frames (1) and released
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const string FirstScene = "Splash";

	/// <summary>The root components of each scene in the build, one line a scene.</summary>
	public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
	{
		[FirstScene] = new[] { typeof(SplashScreen) },
		[ScreenId.COVER_PAGE] = new[] { typeof(CoverPageController), typeof(CoverPageScene) },
		[ScreenId.MAIN_SCREEN] = new[] { typeof(MainUIController), typeof(MainUILoadingController) }, // the main menu; the loading sign of its server calls
		[ScreenId.LOADING_SCREEN] = new[] { typeof(UILoadingController) }, // between scenes: downloads what the next one needs
		[ScreenId.STORY_SCENE] = new[] { typeof(StoryScene), typeof(StoryDialogueHandler) }, // the story's dialogue, its black screen, history and buttons
		[ScreenId.BATTLE_SCREEN] = new[] { typeof(TempSceneController), typeof(BattleUIController), typeof(BattleFieldCamera), typeof(BattleFieldUICamera) },
		[ScreenId.HUNTER] = new[] { typeof(TempSceneController_Hunter), typeof(BattleUIController), typeof(BattleUIController_Hunter), typeof(BattleFieldCamera), typeof(BattleFieldUICamera) }, // the co-op battle
		[ScreenId.MINI_GAME] = new[] { typeof(MinigameSceneController), typeof(BattleUIController), typeof(BattleFieldCamera), typeof(BattleFieldUICamera), typeof(MinigameScene) },
		[ScreenId.PRACTICE_MODE] = new[] { typeof(PracticeModeSceneController), typeof(BattleUIController), typeof(BattleFieldCamera), typeof(BattleFieldUICamera) },
		[ScreenId.NEWTUTORIAL] = new[] { typeof(NewTutorialSceneController), typeof(BattleUIController), typeof(BattleFieldCamera), typeof(BattleFieldUICamera), typeof(NewTutorialScene) },
	};

	/// <summary>How many elements a scene gives a root component's serialized array ("Class.field"), where the code needs them.</summary>
	public static readonly Dictionary<string, int> SceneArrays = new Dictionary<string, int>
	{
		["BattleUIController.battleHeroIconList"] = 1, // the team bar's icon, copied for each hero
		["BattleHeroIcon.spBarList"] = 5, // the SP bar of each element
		["BattleInfoController.battleHeroInfoList"] = 1, // the hero info panel, copied for each hero
		["BattleHeroInfo.eqSlotList"] = 2,
		["BattleHeroInfo.passiveSkillIconList"] = 4, // 2 passive skills, 2 equipment skills
		["BattleHeroInfo.statusSlotList"] = 1,
		["HpBar.statusIconList"] = 1,
		["CommonBoss.hpBarPosPoint"] = 3, // the HP bar's point of each of the boss's shapes (whole, out, broken), where its hunter part sits
		["BattleItemPopup.battleItemSlotList"] = 4, // bomb, shield, HP, SP
		["BattleCutScene.contentList"] = 5, // one a team slot
		["BattleCutScene.characterList"] = 5,
		["BattleCutScene.skillNameText1List"] = 5,
		["BattleCutScene.skillNameText2List"] = 5,
		["MainUIController.menuButtons"] = 6, // the bottom bar: world, hero, equipment, gacha, shop, social
		["MainUIController.menuSprites"] = 6,
		["UIPlayerInfo.menuButton"] = 6, // the player info bar's menu buttons, as the bottom bar's
		["SlotIconEquipmentControl.panels"] = 4, // the equipment icon's panel of each rarity
		["SlotIconEquipmentControl.thinPanels"] = 4,
		["SlotIconHeroControl.avatarImages"] = 1, // the hero icon's avatar
		["SlotIconHeroControl.panels"] = 4, // the hero icon's panel of each rarity
		["UISocial.iconList"] = 4, // the social menu's icons: friends, requests, referral, search
		["UIMenuScroll.menuButtonList"] = 1, // the old menu's button, copied for each entry
		["UISortingPopup.orderButtonList"] = 1, // the sorting popup's order button, copied for each order
		["RankingSlot.rankBgSprite"] = 2, // a leaderboard row's rank badge: top ten, others
		["RankingSlot.heroSlotList"] = 1, // a ranking row's reward icons, copied for each reward
		["RankingSlot.eqSlotList"] = 1,
		["UIShop.iconList"] = 6, // the shop menu's six doors
		["UIShopBuyCoin.diamondLabel"] = 2, // a label and its shadow
		["UIShopBuyCoin.coinLabel"] = 2,
		["UIShopBuySlot.desLabel"] = 2, // hero slots, equipment slots
		["UIShopBuySlot.btn"] = 2,
		["ShopSlot.nameLabel"] = 2, // a label and its shadow
		["ShopSlot.price"] = 2,
		["BuyDiamondSlot.nameLabel"] = 2,
		["BuyDiamondSlot.price"] = 2,
		["UIShopLuckyBagPage.heroSlotList"] = 1, // copied for each hero and equipment the bag gives
		["UIShopLuckyBagPage.eqSlotList"] = 1,
		["UIShopLuckyBagPage.iconList"] = 10,
		["UIGacha.gachaSlotList"] = 1, // copied for each kind of draw
		["GachaController.heroSlotList"] = 1, // copied for each hero drawn
		["GachaController.pattern"] = 2, // friend-point draw, diamond draw
		["GachaController.eyes2"] = 2,
		["GachaController.nutBreakParticleList"] = 3, // up to 5, up to 10, more
		["GachaController.resultSprite"] = 3, // 1-2 stars, 3 stars, 4-5 stars
		["GachaController.nutTexture"] = 3,
		["GachaController.beanSprite"] = 2, // friend-point draw, diamond draw
		["GachaController.bg1Sprite"] = 2,
		["GachaController.bg2Sprite"] = 2,
		["GachaController.leaf1Sprite"] = 2,
		["GachaController.leaf2Sprite"] = 2,
		["GachaController.leaf3Sprite"] = 2,
		["GachaController.mouthSprite"] = 2,
		["GachaController.treeSprite"] = 2,
		["GachaController.bottomLeafSprite"] = 2,
		["BattleUIController_Hunter.teammateSlots"] = 4, // the co-op battle's teammates panel: a slot a player
		["BattleUIController_Hunter.messages"] = 4, // a chat bubble and an emoji a player
		["BattleUIController_Hunter.emojis"] = 4,
		["BattleUIHunterTeammatePopupSlot.iconList"] = 1, // a player's hero, copied for each hero
		["BattleUIHunterTeammatePopupIcon.statusIconList"] = 1,
		["UIBattleResult_HuntingTranscript.value_Labels"] = 6, // the hunt's total points, points, kills, deaths, damage, hurt
		["UIStorySelectIsland.islandList"] = 1, // the story book's chapter button, copied for each chapter
		["UIStorySelect.storySlotList"] = 1, // a chapter's story row, copied for each stage that has a story
		["UIMenu.iconList"] = 7, // the game menu's icons: news, profile, linkage, setting, bonus code, terms, tutorial
		["UILogbook.iconList"] = 4, // the logbook's icons: achievements, story, hero gallery, equipment gallery
		["UIHero.iconList"] = 8, // the hero page's menu icons
		["UIHeroFav.passiveSkillBg"] = 2, // two passive skills
		["UIHeroFav.passiveSkillIcon"] = 2,
		["UIHeroProfile.passiveSkillIconList"] = 4, // two passive skills, two equipment skills
		["UIHeroProfile.passiveSkillIconBgList"] = 4,
		["UIHeroProfile.eqSlotList"] = 2,
		["UIHeroProfile.evoBallBall"] = 5, // the evolution's materials
		["UIHeroProfile.rareSprite"] = 4,
		["UIHeroProfile.starList"] = 6,
		["UIHeroLevelUp.selectedHeroSlotList"] = 5, // the heroes fed
		["UIHeroConfirm.heroSlotList"] = 1, // copied for each hero
		["UIHeroConfirm.slotBg"] = 2, // the first and the second row
		["UIEquipConfirm.eqSlotList"] = 1, // copied for each piece sold
		["UIHeroLevelUpPage.content"] = 2,
		["UIHeroLevelUpPage.successList"] = 3, // the result's success type
		["UIHeroLevelUpPage.nameLabel"] = 2,
		["UIHeroLevelUpPage.hpLabel"] = 2, // the value and the gain
		["UIHeroLevelUpPage.atkLabel"] = 2,
		["UIHeroLevelUpPage.defLabel"] = 2,
		["UIHeroLevelUpPage.rcvLabel"] = 2,
		["UIHeroLevelUpPage.boostLabel"] = 3, // the value, the max and the gain
		["UIHeroLevelUpPage.skillLabel"] = 2,
		["UIHeroLevelUpPage.heroSlotList"] = 5,
		["UIEvolution.fromPassiveBg"] = 2,
		["UIEvolution.fromPassiveIcon"] = 2,
		["UIEvolution.toPassiveBg"] = 2,
		["UIEvolution.toPassiveIcon"] = 2,
		["UIEvolution.needHeroSlotList"] = 5, // the materials
		["UISortingPopup.filterButtonList"] = 14, // 5 elements, 6 races, 3 attack types
		["UIHeroProfilePopup_Attribute.starImages"] = 6, // the rarity's stars
		["UIHeroProfilePopup_Attribute.breakThroughImages"] = 5, // the breaks
		["UIHeroProfilePopup_Attribute.skillIconContainer_RTs"] = 4, // two passive skills, two equipment skills
		["UIHeroProfilePopup_Attribute.equipmentContainer_RTs"] = 2,
		["UIHeroProfilePopup_MoreInfo.boost_Labels"] = 4, // HP, ATK, DEF, RCV
		["UIHeroProfilePopup_MoreInfo.owned_Labels"] = 4, // the favourite equipment
		["UIHeroProfilePopup_MoreInfo.equipmentContainer_RTs"] = 4,
		["UIHeroProfilePopup_MoreInfo.sections"] = 5,
		["UIStage.star"] = 3, // a stage's rating stars
		["UISpecialEvent.specialSlotList"] = 1, // the special events' banner, copied for each event
		["UISpecialEventStage.stageSlotList"] = 1, // an event's stage row, copied for each stage
		["UITeamFormation.heroSlotList"] = 4, // the team page: each member's slot, stats and two equipment slots
		["UITeamFormation.hpLabelList"] = 4,
		["UITeamFormation.atkLabelList"] = 4,
		["UITeamFormation.defLabelList"] = 4,
		["UITeamFormation.revLabelList"] = 4,
		["UITeamFormation.costLabelList"] = 4,
		["UITeamFormation.heroEmptyList"] = 4,
		["UITeamFormation.eqSlotList"] = 8,
		["UITeamFormation.passiveIcon1"] = 4, // each member's two skills and two equipment skills
		["UITeamFormation.passiveIcon2"] = 4,
		["UITeamFormation.passiveIcon3"] = 4,
		["UITeamFormation.passiveIcon4"] = 4,
		["UITeamFormation.buttonList"] = 5, // a button and a dot a team
		["UITeamFormation.dotList"] = 5,
		["UIFormation.heroSlotList"] = 4, // the members being chosen
		["UIEquipSelectEQ.eqSlotList"] = 2, // the hero's two equipment slots
		["UIEquipSelectEQ.arrowSpriteList"] = 2, // same, up
		["UIEquipSelectEQ.passiveSkillBgList"] = 4,
		["UIEquipSelectEQ.passiveSkillIconList"] = 4,
		["UIStage.heroSlotList"] = 1, // the stage's drop icons, copied for each drop
		["UIStage.eqSlotList"] = 1,
		["MinigameSceneController.moveCheck"] = 3, // the three circles of a round and their point labels
		["MinigameSceneController.pointTextController"] = 3,
		["UIBattle_HudMiniGame.scoreTextList"] = 3, // the points of each of the three throws
		["MinigameRewardPopup.boxList"] = 10, // the reward of each point value, 0 to 9
		["MinigameRewardPopup.rewardTitleList"] = 10,
		["MinigameResultPopup.scoreList"] = 3, // each throw's points and reward, then the bonus's box
		["MinigameResultPopup.rewardList"] = 3,
		["MinigameResultPopup.boxList"] = 4,
		["MinigameResultPopup.boxEffectList"] = 4,
	};

	/// <summary>The serialized references a scene leaves empty ("Class.field"): the code never reads them, and a placeholder would run.</summary>
	public static readonly HashSet<string> SceneEmpty = new HashSet<string>
	{
		"MinigameSceneController.dialogue", // the minigame and practice scenes hold no story dialogue
		"PracticeModeSceneController.dialogue",
	};

	/// <summary>Points the engine at the game's data folder and this scene table.</summary>
	public static void Setup(string persistentDataPath)
	{
		string root = AppContext.BaseDirectory;
		while (root != null && !File.Exists(Path.Combine(root, "Assembly-CSharp.csproj"))) root = Path.GetDirectoryName(root);
		UnityEngine.Application.dataPath = Path.Combine(root ?? ".", "src", "Assets");
		UnityEngine.Application.persistentDataPath = persistentDataPath;
		Engine.SceneRoots = name => Scenes.TryGetValue(name, out Type[] roots) ? roots : null;
		Engine.SceneNames = () => Scenes.Keys.ToList();
		Engine.SceneArrayLength = field => SceneArrays.TryGetValue(field, out int length) ? length : 0;
		Engine.SceneLeavesEmpty = SceneEmpty.Contains;
		Engine.SceneLoaded -= OnSceneLoaded;
		Engine.SceneLoaded += OnSceneLoaded;
	}

	static void OnSceneLoaded(string scene) { HideLoading(scene); BattlePrefabs.Build(); MenuPrefabs.Build(); TeamPrefabs.Build(); AccountPrefabs.Build(); BattleHud.Build(); ResultPrefabs.Build(); FieldPrefabs.Build(); }

	/// <summary>The loading sign and the download popup of the scene's UIController wait hidden, as the scene holds them, until it shows them.</summary>
	static void HideLoading(string scene)
	{
		foreach (UIController ui in UnityEngine.Object.FindObjectsOfType<UIController>().Where(ui => Scenes[scene].Contains(ui.GetType())))
		{
			ui.uILoading.gameObject.SetActive(false);
			ui.uIDownloading.gameObject.SetActive(false);
		}
	}

	public static void Main(string[] args)
	{
		Setup(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityPlayer"));
		StartGameServer(args.Length > 0 ? int.Parse(args[0]) : GameServer.DefaultPort);
		Engine.Start(FirstScene);
		string line;
		while ((line = Console.ReadLine()) != null && !UnityEngine.Application.quitRequested)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			switch (words[0])
			{
				case "frames": Engine.Step(words.Length > 1 ? int.Parse(words[1]) : 1); break;
				case "look": Look(); break;
				case "click": Click(words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : null); break;
				case "type": Type(words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : ""); break;
				case "drag": Drag(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(float.Parse).ToArray()); break;
				default: Console.WriteLine("? frames N | look | click NAME | click Type.Method [ARG...] | type NAME TEXT | drag X1 Y1 X2 Y2 [N]"); break;
			}
		}
	}

	/// <summary>Starts the game server stand-in in this process at this port (and the co-op server at port + 100), unless one already listens there.</summary>
	static void StartGameServer(int port)
	{
		ServerConnection.serverAddress = "http://localhost:" + port;
		SocketController.serverAddress = "ws://localhost:" + (port + 100);
		var server = new GameServer();
		try
		{
			server.Start(port);
			Console.WriteLine("game server stand-in started at " + ServerConnection.serverAddress);
		}
		catch (Exception e) when (e is System.Net.HttpListenerException || e is System.Net.Sockets.SocketException)
		{
			Console.WriteLine("using the game server already at " + ServerConnection.serverAddress);
			return;
		}
		try
		{
			new CoopServer(server).Start(port + 100);
			Console.WriteLine("co-op server stand-in started at " + SocketController.serverAddress);
		}
		catch (Exception e) when (e is System.Net.HttpListenerException || e is System.Net.Sockets.SocketException)
		{
			Console.WriteLine("using the co-op server already at " + SocketController.serverAddress);
		}
	}

	static void Look()
	{
		Console.WriteLine("scenes " + string.Join(", ", Engine.LoadedScenes));
		MainUIController menu = UnityEngine.Object.FindObjectOfType<MainUIController>();
		if (menu != null) Console.WriteLine("  page " + menu.currentPage);
		var items = new List<Component>();
		foreach (System.Type listed in new[] { typeof(GridViewObject), typeof(ListViewObject), typeof(SlotIcon), typeof(EQSlot), typeof(HeroSlot), typeof(UIIsland), typeof(UIStage), typeof(SpecialEventSlot) })
			foreach (var group in UnityEngine.Object.FindObjectsOfType(listed).Cast<Component>().Where(c => !(c is SlotIcon icon) || icon.slotIconData != null).GroupBy(c => c.GetType()))
				items.AddRange(group.Where(c => !items.Any(i => Within(c, i))));
		Func<Component, bool> inItem = c => items.Any(i => Within(c, i));
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !inItem(t))) Console.WriteLine("  label " + t.name + ": " + t.text);
		foreach (tk2dTextMesh t in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>().Where(t => !inItem(t))) Console.WriteLine("  label " + t.name + ": " + t.text);
		foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>()) Console.WriteLine("  input " + f.name + ": " + f.text);
		foreach (Button b in Buttons().Where(b => !inItem(b))) Console.WriteLine("  button " + b.name + (b.interactable && b.enabled ? "" : " (off)"));
		tk2dButton[] touchButtons = UnityEngine.Object.FindObjectsOfType<tk2dButton>();
		for (int i = 0; i < touchButtons.Length; i++) if (!inItem(touchButtons[i])) Console.WriteLine("  button " + touchButtons[i].name + " (tk2dButton[" + i + "])");
		foreach (Component item in items)
		{
			var shown = item.GetComponentsInChildren<SlotIcon>().Where(i => i.slotIconData != null).Select(i => Describe(i.slotIconData))
				.Concat(item is EQSlot slot ? new[] { Describe(slot) } : item is HeroSlot hero ? new[] { Describe(hero) } : new string[0])
				.Concat(item.GetComponentsInChildren<Text>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.name + " " + t.text))
				.Concat(item.GetComponentsInChildren<tk2dTextMesh>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.name + " " + t.text));
			Console.WriteLine("  item " + item.GetType().Name + "[" + Array.IndexOf(Active(item.GetType()), item) + "]: " + string.Join(", ", shown) + (item is HeroSlot heroSlot && heroSlot.selected ? " (dimmed)" : ""));
		}
		TempSceneController battle = TempSceneController.GetInstance();
		if (battle == null || battle.mCamera == null) return;
		foreach (Coins unit in battle.heroesList.Where(h => h != null).Concat<Coins>(battle.monstersList.Where(m => m != null && !m.isDie())))
		{
			Vector3 at = battle.mCamera.WorldToScreenPoint(unit.transform.position);
			string name = unit is Heros hero ? "hero " + HeroName(hero) + " (bag " + (int)hero.bagID + ")" : "monster " + (int)unit.characterID;
			Console.WriteLine("  " + name + " at " + Mathf.RoundToInt(at.x) + " " + Mathf.RoundToInt(at.y)
				+ " hp " + Mathf.CeilToInt(unit.hP) + "/" + Mathf.CeilToInt(unit.maxHP) + (unit.isDie() ? " dead" : "")
				+ (unit is Heros h && h.mSuperSkillControl != null ? " sp " + h.mSuperSkillControl.currentSP + "/" + h.mSuperSkillControl.maxSP : "")
				+ (unit.statusList.Count > 0 ? " statuses " + string.Join(", ", unit.statusList.Select(st => st.theStatus + " " + st.remain)) : "")
				+ (battle.heroesList.IndexOf(unit as Heros) == (int)battle.currentHeroID ? " (its turn)" : ""));
		}
		BattleUIController ui = battle.battleUIController;
		for (int i = 0; ui != null && i < ui.battleHeroIconList.Count; i++)
		{
			BattleHeroIcon icon = ui.battleHeroIconList[i];
			if (!icon.gameObject.activeInHierarchy || !icon.holdButton.gameObject.activeInHierarchy) continue;
			Vector3 at = ui.UICamera.WorldToScreenPoint(icon.holdButton.transform.position);
			Heros hero = battle.getMyHeroList()[icon.teamId];
			Console.WriteLine("  icon " + i + " (" + HeroName(hero) + ") at " + Mathf.RoundToInt(at.x) + " " + Mathf.RoundToInt(at.y) + (icon.skillOkObject.activeSelf ? " (skill ready)" : ""));
		}
		foreach (Bomb bomb in battle.bombList.Where(b => b != null && b.gameObject.activeInHierarchy))
		{
			Vector3 at = battle.mCamera.WorldToScreenPoint(bomb.transform.position);
			Console.WriteLine("  bomb at " + Mathf.RoundToInt(at.x) + " " + Mathf.RoundToInt(at.y));
		}
		if (battle is PracticeModeSceneController practice && practice.moveCheck1.gameObject.activeInHierarchy)
		{
			Vector3 circle = battle.mCamera.WorldToScreenPoint(practice.moveCheck1.position);
			Console.WriteLine("  circle at " + Mathf.RoundToInt(circle.x) + " " + Mathf.RoundToInt(circle.y));
		}
	}

	/// <summary>A battle hero's name: its bag hero's, or its card's (a partner's hero).</summary>
	static string HeroName(Heros hero) { return ServerConnection.GetInstance().GetHeroById(hero.bagID)?.translatedName ?? UIHeroData.Create(hero.characterID).name; }

	static bool Within(Component c, Component item)
	{
		for (Transform t = c.transform; t != null; t = t.parent) if (t == item.transform) return true;
		return false;
	}

	/// <summary>What a slot shows: the hero's or equipment's name and bag id and its level, or the item and its count.</summary>
	static string Describe(SlotIconData data)
	{
		switch (data.type)
		{
			case SlotIconData.Type.HERO: return "hero " + data.heroData.name + " (bag " + data.heroData.bagID + ") Lv " + data.heroData.level + (data.isShowQuestionMark ? " ?" : "");
			case SlotIconData.Type.EQUIPMENT: return "equipment " + data.equipmentData.equipmentID + " (bag " + data.equipmentData.bagID + ") Lv " + data.equipmentData.level
				+ (data.equipmentData.isFavourited ? " favourite" : "") + (data.equipmentData.isEquipped ? " worn" : "");
			default: return data.userAsset == null ? data.type.ToString() : data.userAsset.type + " x" + data.userAsset.value1;
		}
	}

	/// <summary>What an older list's equipment slot shows: the equipment of its list at the slot's place (its button's tag),
	/// dimmed (greyed out) or shut (its button off: a gallery's unknown equipment).</summary>
	static string Describe(HeroSlot slot)
	{
		UIHeroScrollView list = slot.GetComponentInParent<UIHeroScrollView>();
		var heroes = list == null ? null : typeof(UIHeroScrollView).GetField("bagHeros", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list) as List<BagHeroes>;
		if (heroes == null || slot.button.buttonTag >= heroes.Count) return "hero";
		BagHeroes h = heroes[slot.button.buttonTag];
		return "hero " + h.translatedName + " (bag " + h.bagID + ")";
	}

	static string Describe(EQSlot slot)
	{
		UIEQScrollView list = slot.GetComponentInParent<UIEQScrollView>();
		var equips = list == null ? null : typeof(UIEQScrollView).GetField("equipList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list) as List<EquipmentsServerData>;
		if (equips == null || slot.button.buttonTag >= equips.Count) return "equipment";
		EquipmentsServerData e = equips[slot.button.buttonTag];
		return "equipment " + e.equipmentID + (e.equipBagID != 0 ? " (bag " + e.equipBagID + ")" : "") + " Lv " + e.level
			+ (e.isFavourite ? " favourite" : "") + (e.isEquipped ? " worn" : "") + (slot.bg.color.r < 1f ? " dimmed" : "") + (slot.button.enabled ? "" : " shut");
	}

	/// <summary>The active components of a type by its name, in the scene's order.</summary>
	static Component[] Active(System.Type type) { return UnityEngine.Object.FindObjectsOfType(type).Cast<Component>().ToArray(); }

	/// <summary>The buttons of the active objects, a disabled one too (shown, it takes no tap).</summary>
	static Button[] Buttons() { return UnityEngine.Object.FindObjectsOfType<Transform>().SelectMany(t => t.GetComponents<Button>()).ToArray(); }

	static void Click(string name, string arg)
	{
		Button button = Buttons().FirstOrDefault(b => b.name == name);
		tk2dButton touchButton = UnityEngine.Object.FindObjectsOfType<tk2dButton>().FirstOrDefault(b => b.name == name);
		if (button != null && !(button.interactable && button.enabled)) Console.WriteLine("button " + name + " is off");
		else if (button != null) button.onClick.Invoke();
		else if (touchButton != null) touchButton.OnPointerClick(null);
		else if (name.Contains('.')) Call(name, arg);
		else if (name.IndexOf('[') > 0 && name.EndsWith("]")) Tap(name);
		else Console.WriteLine("no button " + name);
	}

	/// <summary>The finger taps item Type[i] as look numbers the items: the first thing in it that takes a tap.</summary>
	static void Tap(string item)
	{
		int bracket = item.IndexOf('[');
		System.Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == item.Substring(0, bracket) && typeof(Component).IsAssignableFrom(t));
		Component[] found = type == null ? new Component[0] : Active(type);
		int index = int.TryParse(item.Substring(bracket + 1, item.Length - bracket - 2), out int i) ? i : -1;
		UnityEngine.EventSystems.IPointerClickHandler handler = index >= 0 && index < found.Length ? found[index].GetComponentsInChildren<UnityEngine.EventSystems.IPointerClickHandler>().FirstOrDefault() : null;
		if (handler == null) { Console.WriteLine("no item " + item); return; }
		handler.OnPointerClick(null);
	}

	/// <summary>Calls Type.Method (or Type[i].Method) on that active component with the typed arguments, as a scene's button does.</summary>
	static void Call(string target, string arg)
	{
		string[] given = arg == null ? new string[0] : arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int dot = target.LastIndexOf('.'), bracket = target.IndexOf('[');
		string typeName = target.Substring(0, bracket > 0 && bracket < dot ? bracket : dot), methodName = target.Substring(dot + 1);
		int index = bracket > 0 && bracket < dot ? int.Parse(target.Substring(bracket + 1, target.IndexOf(']') - bracket - 1)) : 0;
		System.Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
		Component[] found = type == null ? new Component[0] : Active(type);
		if (index >= found.Length) { Console.WriteLine("no active " + typeName + (index > 0 ? "[" + index + "]" : "")); return; }
		object[] args = null;
		var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(m => m.Name == methodName).FirstOrDefault(m => (args = Arguments(m.GetParameters(), given)) != null);
		if (method == null) { Console.WriteLine("no method " + typeName + "." + methodName + "(" + string.Join(", ", given) + ")"); return; }
		try
		{
			object result = method.Invoke(method.IsStatic ? null : found[index], args);
			if (result is System.Collections.IEnumerator routine && found[index] is MonoBehaviour owner) owner.StartCoroutine(routine);
		}
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
	}

	/// <summary>The call's arguments: the typed ones for the first parameters (a last string one takes the rest of the line), the defaults for the rest; null if they don't fit.</summary>
	static object[] Arguments(ParameterInfo[] parameters, string[] given)
	{
		if (given.Length > parameters.Length && parameters.Length > 0 && parameters[parameters.Length - 1].ParameterType == typeof(string))
			given = given.Take(parameters.Length - 1).Append(string.Join(" ", given.Skip(parameters.Length - 1))).ToArray();
		if (parameters.Length < given.Length || parameters.Skip(given.Length).Any(p => !p.IsOptional && !p.IsDefined(typeof(ParamArrayAttribute), false))) return null;
		var args = parameters.Select(p => p.IsDefined(typeof(ParamArrayAttribute), false) ? Array.CreateInstance(p.ParameterType.GetElementType(), 0) : p.DefaultValue).ToArray();
		for (int i = 0; i < given.Length; i++)
			if ((args[i] = Argument(parameters[i].ParameterType, given[i])) == null) return null;
		return args;
	}

	/// <summary>A typed argument for a parameter of that type (an int, true/false, an int list 1,2, or a string); null if it doesn't fit.</summary>
	static object Argument(System.Type type, string arg)
	{
		bool number = int.TryParse(arg, out int value);
		if (type == typeof(string)) return arg;
		if (type == typeof(bool) && bool.TryParse(arg, out bool flag)) return flag;
		if (number && type.IsEnum) return Enum.ToObject(type, value);
		if (number && (type.IsPrimitive || type == typeof(decimal))) return Convert.ChangeType(value, type);
		if (number && typeof(Component).IsAssignableFrom(type) && value >= 0 && value < Active(type).Length) return Touched(Active(type)[value]);
		if (type == typeof(List<int>) && arg.Split(',').All(n => int.TryParse(n, out _))) return arg.Split(',').Select(int.Parse).ToList();
		return null;
	}

	/// <summary>A component handed to a button's method (Type[i] as look numbers them); a tk2d button is handed as a finished tap.</summary>
	static Component Touched(Component c)
	{
		if (c is tk2dButton button) { button.touchEvent = tk2dButton.TouchEvent.UP; button.holdTime = 0f; button.touchOutside = false; }
		return c;
	}

	/// <summary>The finger pressed at a screen point (a frame), moved to another and held there N frames (1 if not given), then released (a frame).</summary>
	static void Drag(float[] points)
	{
		if (points.Length != 4 && points.Length != 5) { Console.WriteLine("? drag X1 Y1 X2 Y2 [N]"); return; }
		Input.SimulateMouse(new Vector2(points[0], points[1]), true);
		Engine.Step();
		Input.SimulateMouse(new Vector2(points[2], points[3]), true);
		Engine.Step(points.Length > 4 ? (int)points[4] : 1);
		Input.SimulateMouse(new Vector2(points[2], points[3]), false);
		Engine.Step();
	}

	static void Type(string name, string text)
	{
		InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.name == name);
		Text typed = UnityEngine.Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.name == name); // a field's text the page reads as a label
		if (field != null) field.text = text;
		else if (typed != null) typed.text = text;
		else Console.WriteLine("no input field " + name);
	}
}
