using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Friends and ranking: the social page and its friend pages, the friend actions, mission help, the ranking pages and their rewards.</summary>
public class SocialTests : PlayerTest
{
	readonly GameServer server = new GameServer();

	public SocialTests()
	{
		server.Start();
		ServerConnection.serverAddress = server.Address;
	}

	public override void Dispose()
	{
		server.Dispose();
		base.Dispose();
	}

	/// <summary>The seeded player logs in from the cover page and the main menu opens.</summary>
	static MainUIController StartMenu()
	{
		PlayerPrefs.SetInt("UserId", 1001);
		PlayerPrefs.SetString("Secret", "seed-secret-1001");
		Engine.Start(Program.FirstScene);
		MainUIController menu = null;
		BattleTests.StepUntil(() => (menu = UnityEngine.Object.FindObjectOfType<MainUIController>()) != null && menu.currentPage == MainUIController.MainUIPage.MAIN && !menu.fading);
		return menu;
	}

	[Fact]
	public void Scratch()
	{
		MainUIController menu = StartMenu();
		menu.menuButtons[5].GetComponent<Button>().onClick.Invoke();
		Engine.Step(60);
		Assert.Equal(MainUIController.MainUIPage.SOCIAL, menu.currentPage);
		Assert.False(menu.fading, "fading");
		Assert.True(menu.PageShow(MainUIController.MainUIPage.FRIENDLIST));
		Engine.Step(60);
		Assert.Equal(MainUIController.MainUIPage.FRIENDLIST, menu.currentPage);
		foreach (var slot in UnityEngine.Object.FindObjectsOfType<FriendSlot>())
		{
			string path = ""; for (var t = slot.transform; t != null; t = t.parent) path = t.name + "/" + path;
			Console.WriteLine("SLOT " + path + " " + slot.nameLabel.text);
		}
	}
}
