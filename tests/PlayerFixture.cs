using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player for each test: the engine forgets everything and the saved data starts empty.</summary>
public abstract class PlayerTest : IDisposable
{
	/// <summary>
	/// the engine, PlayerPrefs and the server address are static and shared by every test, which is
	/// why the assembly runs them one at a time
	/// </summary>
	protected PlayerTest()
	{
		// reset before the setup, so nothing of the last test's engine remains
		Engine.Reset();
		// the game keeps the boss prefabs it loaded for the life of the process; a fresh player has loaded none
		typeof(AttackEffectController).GetField("bossPrefabList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new System.Collections.Generic.List<Transform>());
		// a new data folder for each test under temp, so the saved data starts empty
		string data = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
		Program.Setup(data);
		// no saved id or secret from another test can log this one in
		PlayerPrefs.DeleteAll();
	}

	static readonly string SeedFile = Path.Combine(AppContext.BaseDirectory, "gameserver-seed.json");

	/// <summary>The game server stand-in of the test, when it has started one with Serve, and the seed it serves.</summary>
	protected GameServer server;
	protected string seedPath = SeedFile;

	public virtual void Dispose()
	{
		server?.Dispose();
		// only a seed written for this test is deleted; the shared seed file stays
		if (seedPath != SeedFile) File.Delete(seedPath);
		Engine.Reset();
	}

	/// <summary>(Re)starts the game server stand-in on the seed, its tables changed as asked.</summary>
	protected void Serve(Action<JsonObject> changeTables)
	{
		JsonObject seed = JsonNode.Parse(File.ReadAllText(SeedFile)).AsObject();
		changeTables(seed["tables"].AsObject());
		Start(seed.ToJsonString());
	}

	/// <summary>(Re)starts it on the seed's text with these replacements (a text of the seed, what it becomes, ...).</summary>
	protected void Serve(params string[] replacements)
	{
		string text = File.ReadAllText(SeedFile);
		// read in pairs; an odd last string is ignored
		for (int i = 0; i + 1 < replacements.Length; i += 2)
		{
			// each text must be in the seed, so a replacement that no longer matches fails instead
			// of changing nothing
			Assert.Contains(replacements[i], text);
			// applied in order, each on the text the last one left
			text = text.Replace(replacements[i], replacements[i + 1]);
		}
		// no replacements: the shared seed file itself, no copy written
		Start(replacements.Length == 0 ? null : text);
	}

	/// <summary>Starts the server on the seed (or on this text of it, written to a file of the test's) and points the game at it.</summary>
	void Start(string seedText)
	{
		// the previous server and its written seed go first
		server?.Dispose();
		if (seedPath != SeedFile) File.Delete(seedPath);
		seedPath = SeedFile;
		if (seedText != null)
		{
			seedPath = Path.Combine(Path.GetTempPath(), "seed-" + Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(seedPath, seedText);
		}
		server = new GameServer(seedPath);
		server.Start();
		// the game's connection is pointed at the new server's address
		ServerConnection.serverAddress = server.Address;
	}

	/// <summary>The seeded player (its id and secret saved) starts the game: the cover page logs in and syncs, the main screen opens.</summary>
	internal static MainUIController LogIn()
	{
		PlayerPrefs.SetInt("UserId", 1001);
		PlayerPrefs.SetString("Secret", "seed-secret-1001");
		Engine.Start(Program.FirstScene);
		// ready once the main page is current and no longer fading
		BattleTests.StepUntil(() => Game.mainUIController != null && Game.mainUIController.currentPage == MainUIController.MainUIPage.MAIN && !Game.mainUIController.fading);
		return Game.mainUIController;
	}
}
