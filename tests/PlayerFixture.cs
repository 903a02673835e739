using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player for each test: the engine forgets everything and the saved data starts empty.</summary>
public abstract class PlayerTest : IDisposable
{
	protected PlayerTest()
	{
		Engine.Reset();
		// the game keeps the boss prefabs it loaded for the life of the process; a fresh player has loaded none
		typeof(AttackEffectController).GetField("bossPrefabList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new System.Collections.Generic.List<Transform>());
		string data = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
		Program.Setup(data);
		PlayerPrefs.DeleteAll();
	}

	/// <summary>The game server stand-in of the test, when it has started one with Serve.</summary>
	protected GameServer server;
	string changedSeed;

	public virtual void Dispose()
	{
		server?.Dispose();
		if (changedSeed != null) File.Delete(changedSeed);
		Engine.Reset();
	}

	/// <summary>Starts the game server stand-in on the seed, its tables changed as asked, and points the game at it.</summary>
	protected void Serve(Action<JsonObject> changeTables = null)
	{
		string seed = Path.Combine(AppContext.BaseDirectory, "gameserver-seed.json");
		if (changeTables != null)
		{
			JsonObject json = JsonNode.Parse(File.ReadAllText(seed)).AsObject();
			changeTables(json["tables"].AsObject());
			seed = changedSeed = Path.Combine(Path.GetTempPath(), "seed-" + Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(seed, json.ToJsonString());
		}
		server = new GameServer(seed);
		server.Start();
		ServerConnection.serverAddress = server.Address;
	}

	/// <summary>The seeded player (its id and secret saved) starts the game: the cover page logs in and syncs, the main screen opens.</summary>
	internal static MainUIController LogIn()
	{
		PlayerPrefs.SetInt("UserId", 1001);
		PlayerPrefs.SetString("Secret", "seed-secret-1001");
		Engine.Start(Program.FirstScene);
		BattleTests.StepUntil(() => Game.mainUIController != null && Game.mainUIController.currentPage == MainUIController.MainUIPage.MAIN && !Game.mainUIController.fading);
		return Game.mainUIController;
	}
}
