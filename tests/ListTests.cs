using System.Diagnostics;
using System.Linq;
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
			Assert.Equal(new[] { 11, 12 }, bag.gridView.GetCurrentDatas().Select(d => d.equipmentData.bagID).OrderBy(id => id));
			Assert.Equal("2/50", bag.equipmentListContainer_RT.GetComponentInChildren<EquipmentListContainer>().countPanel.label.text);
		}
	}
}
