// The host's part (stands in for Unity's player): points the engine stand-in at the game's data,
// says which root components each scene holds (scenes are not written), loads the first scene and
// runs the player loop, driven by typed lines on standard input:
//   frames N          runs N frames
//   look              prints the scenes' visible labels, buttons and input fields by object name
//   click NAME        invokes that button
//   type NAME TEXT    fills that input field
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
		[ScreenId.BATTLE_SCREEN] = new[] { typeof(TempSceneController), typeof(BattleUIController), typeof(BattleFieldCamera), typeof(BattleFieldUICamera) },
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
	}

	public static void Main(string[] args)
	{
		Setup(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityPlayer"));
		StartGameServer();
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
				case "click": Click(words.Length > 1 ? words[1] : ""); break;
				case "type": Type(words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : ""); break;
				default: Console.WriteLine("? frames N | look | click NAME | type NAME TEXT"); break;
			}
		}
	}

	/// <summary>Starts the game server stand-in in this process, unless one already listens at its port.</summary>
	static void StartGameServer()
	{
		ServerConnection.serverAddress = "http://localhost:" + GameServer.DefaultPort;
		try
		{
			new GameServer().Start(GameServer.DefaultPort);
			Console.WriteLine("game server stand-in started at " + ServerConnection.serverAddress);
		}
		catch (Exception e) when (e is System.Net.HttpListenerException || e is System.Net.Sockets.SocketException)
		{
			Console.WriteLine("using the game server already at " + ServerConnection.serverAddress);
		}
	}

	static void Look()
	{
		Console.WriteLine("scenes " + string.Join(", ", Engine.LoadedScenes));
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine("  label " + t.name + ": " + t.text);
		foreach (tk2dTextMesh t in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>()) Console.WriteLine("  label " + t.name + ": " + t.text);
		foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>()) Console.WriteLine("  input " + f.name + ": " + f.text);
		foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>()) Console.WriteLine("  button " + b.name);
		foreach (tk2dButton b in UnityEngine.Object.FindObjectsOfType<tk2dButton>()) Console.WriteLine("  button " + b.name);
	}

	static void Click(string name)
	{
		Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
		tk2dButton touchButton = UnityEngine.Object.FindObjectsOfType<tk2dButton>().FirstOrDefault(b => b.name == name);
		if (button != null) button.onClick.Invoke();
		else if (touchButton != null) touchButton.OnPointerClick(null);
		else Console.WriteLine("no button " + name);
	}

	static void Type(string name, string text)
	{
		InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.name == name);
		if (field == null) { Console.WriteLine("no input field " + name); return; }
		field.text = text;
	}
}
