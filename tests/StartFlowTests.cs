using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start of the game, Splash → CoverPage → main screen, through the game server stand-in.</summary>
public class StartFlowTests : PlayerTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test here starts against a freshly
	/// served game server.
	/// </summary>
	public StartFlowTests()
	{
		Serve();
	}

	/// <summary>
	/// Steps the engine until done holds or ten seconds of wall time pass. A condition still false
	/// then fails the test instead of hanging it.
	/// </summary>
	static void StepUntil(Func<bool> done)
	{
		var clock = Stopwatch.StartNew();
		while (!done() && clock.ElapsedMilliseconds < 10000) Engine.Step();
		Assert.True(done(), "timed out");
	}

	static UICreateAccount StartAtTheCreateAccountPopup()
	{
		Engine.Start(Program.FirstScene);
		StepUntil(() => UnityEngine.Object.FindObjectOfType<UICreateAccount>() != null);
		return UnityEngine.Object.FindObjectOfType<UICreateAccount>();
	}

	static void Click(string name)
	{
		// First throws when no button has that name, so a renamed button fails here rather than
		// clicking nothing.
		UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == name).onClick.Invoke();
	}

	static string AlertText()
	{
		UIAlertPopup alert = UnityEngine.Object.FindObjectOfType<UIAlertPopup>();
		// Null while no alert is shown, so a test can wait on it.
		return alert == null ? null : alert.mainText.text;
	}

	string[] Requests()
	{
		// Endpoint and action joined by a space. The sync call has an empty action, hence "sync "
		// with a trailing space.
		return server.Received.Select(r => r.endpoint + " " + r.action).ToArray();
	}

	[Fact]
	public void NewPlayerRegistersLogsInSyncsAndReachesTheMainScreen()
	{
		UICreateAccount popup = StartAtTheCreateAccountPopup();
		popup.nameField.text = "Ann";
		Click("OK");

		StepUntil(() => Engine.LoadedScenes.Contains(ScreenId.MAIN_SCREEN));
		Assert.Equal(new[] { "auth register", "auth login", "sync " }, Requests());
		// The expected bag comes from the seed file the server serves, translated as the game
		// does, so seed changes need no edit here.
		JsonArray seedBag = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gameserver-seed.json")))["tables"]["bag"]["data"].AsArray();
		Assert.Equal(seedBag.Select(h => StringDefine.Translate((string)h["name"])), Game.runtimeData.db.heroBagTable.dataList.Select(h => h.name));
		Assert.Equal(1001, PlayerPrefs.GetInt("UserId"));
		Engine.Step();
		Assert.Equal("英雄", UnityEngine.Object.FindObjectOfType<MainUIController>().menuButtons[1].title_Label.text); // the synced text table's, not the key MAINUI_BUTTON_HERO
	}

	[Fact]
	public void SavedPlayerLogsInWithoutThePopup()
	{
		PlayerPrefs.SetInt("UserId", 1001);
		PlayerPrefs.SetString("Secret", "seed-secret-1001");
		Engine.Start(Program.FirstScene);

		// By the first request the start flow has taken the saved-login path, so checking for no
		// popup from then on means something.
		StepUntil(() => server.Received.Count > 0);
		Assert.Null(UnityEngine.Object.FindObjectOfType<UICreateAccount>());
		StepUntil(() => Engine.LoadedScenes.Contains(ScreenId.MAIN_SCREEN));
		Assert.Equal(new[] { "auth login", "sync " }, Requests());
		Engine.Step(3); // the game's clock follows the server's, frame after frame
		Assert.InRange(TimerController.getInstance().getCurrentTime(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
	}

	[Theory]
	[InlineData("   ")]
	[InlineData("ABCDEFGHIJKLMNOPQRSTU")] // 21 bytes
	public void EmptyOrLongNameShowsTheAlertAndSendsNothing(string name)
	{
		// With both tables empty the alert shows the raw key, which is what the assertion
		// compares.
		StringDefine.Clear(); // a new install: no text table synced yet
		Translate.Clear();
		UICreateAccount popup = StartAtTheCreateAccountPopup();
		popup.nameField.text = name;
		Click("OK");
		Engine.Step(3);

		Assert.Equal(StringDefine.ALERT_CREATE_ACCOUNT_WRONG_NAME, AlertText());
		Assert.Empty(server.Received);
	}

	[Fact]
	public void ServerErrorCodeReachesErrorHandler()
	{
		// a saved player the server does not know: error 3001, which the game cannot go on from
		PlayerPrefs.SetInt("UserId", 999);
		PlayerPrefs.SetString("Secret", "forgotten");
		Engine.Start(Program.FirstScene);

		// The error stops the flow, so this waits for the alert rather than the main screen. Only
		// the login goes out, with no sync after it.
		StepUntil(() => AlertText() != null);
		Assert.Equal(StringDefine.GAME_ERROR_NEED_RESTART, AlertText());
		Assert.Equal(new[] { "auth login" }, Requests());
	}
}
