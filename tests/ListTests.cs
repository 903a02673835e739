using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The equipment bag page of the bottom bar and its list.</summary>
public class ListTests : PlayerTest
{
	[Fact]
	public void EquipmentBagPageListsTheBagsEquipment()
	{
		using (GameServer server = new GameServer())
		{
			server.Start();
			ServerConnection.serverAddress = server.Address;
			PlayerPrefs.SetInt("UserId", 1001);
			PlayerPrefs.SetString("Secret", "seed-secret-1001");
			Engine.Start(Program.FirstScene);
			var clock = Stopwatch.StartNew();
			MainUIController menu = null;
			while ((menu == null || menu.currentPage != MainUIController.MainUIPage.MAIN || menu.fading) && clock.ElapsedMilliseconds < 10000)
			{
				Engine.Step();
				menu = Object.FindObjectOfType<MainUIController>();
			}

			menu.menuButtons[2].GetComponent<Button>().onClick.Invoke();
			Engine.Step(60);

			UIEquipmentBag_MainUICanvas bag = Assert.IsType<UIEquipmentBag_MainUICanvas>(menu.currentMainUICanvas);
			JsonNode seed = JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "gameserver-seed.json")))["tables"];
			int[] seeded = seed["equipBag"]["data"].AsArray().Select(r => (int)r["equipBagID"]).OrderBy(id => id).ToArray();
			Assert.Equal(seeded, bag.gridView.GetCurrentDatas().Select(d => d.equipmentData.bagID).OrderBy(id => id));
			Assert.Equal(seeded.Length + "/" + (int)seed["user"]["data"][0]["equipSlot"], bag.equipmentListContainer_RT.GetComponentInChildren<EquipmentListContainer>().countPanel.label.text);
		}
	}
}
