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
		Serve();
		MainUIController menu = LogIn();

		// the third bottom-bar button opens the equipment bag; 60 frames let the page switch
		// finish before its canvas is read
		menu.menuButtons[2].GetComponent<Button>().onClick.Invoke();
		Engine.Step(60);

		UIEquipmentBag_MainUICanvas bag = Assert.IsType<UIEquipmentBag_MainUICanvas>(menu.currentMainUICanvas);
		JsonNode seed = JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "gameserver-seed.json")))["tables"];
		int[] seeded = seed["equipBag"]["data"].AsArray().Select(r => (int)r["equipBagID"]).OrderBy(id => id).ToArray();
		Assert.Equal(seeded, bag.gridView.GetCurrentDatas().Select(d => d.equipmentData.bagID).OrderBy(id => id));
		// the count reads owned bags over the user's equipSlot: with 12 seeded bags and equipSlot
		// 50 it shows "12/50"
		Assert.Equal(seeded.Length + "/" + (int)seed["user"]["data"][0]["equipSlot"], bag.equipmentListContainer_RT.GetComponentInChildren<EquipmentListContainer>().countPanel.label.text);
	}
}
