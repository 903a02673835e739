using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The main menu (scene man2): page switching and back, the start-up routing, the alerts.</summary>
public class MainMenuTests : PlayerTest
{
	/// <summary>
	/// looked up on each read rather than kept, so after a scene is started again the new scene's
	/// controller is the one found
	/// </summary>
	static MainUIController Menu { get { return Object.FindObjectOfType<MainUIController>(); } }

	static MainUIController StartMenu()
	{
		Engine.Start(ScreenId.MAIN_SCREEN);
		Engine.Step(60);
		return Menu;
	}

	[Fact]
	public void BottomBarOpensItsPageAndBackReturns()
	{
		Serve();
		MainUIController menu = LogIn();

		menu.menuButtons[2].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Assert.False(menu.PageShow(MainUIController.MainUIPage.SHOP_MENU)); // refused during the switch
		Engine.Step(60);

		Assert.Equal(MainUIController.MainUIPage.EQUIPMENT_BAG, menu.currentPage);
		Assert.Equal(MainUIController.MainUIPage.EQUIPMENT_BAG, menu.currentMainUICanvas.mainUISetting.mainUICanvasId);
		Assert.Same(menu.mainContentLayer_RT, menu.currentMainUICanvas.transform.parent);
		Assert.False(menu.PageShow(MainUIController.MainUIPage.EQUIPMENT_BAG)); // the same page again

		menu.currentMainUICanvas.titleBar.back_Button.onClick.Invoke();
		Engine.Step(60);

		Assert.Equal(MainUIController.MainUIPage.MAIN, menu.currentPage);
		Assert.IsType<UIMainPage>(menu.currentPageObject);
		Assert.Equal(0, menu.mainContentLayer_RT.childCount); // the bag's canvas released

		((UIMainPage)menu.currentPageObject).onClickMap(); // no island picked yet: the islands page's first, The Old Road
		Engine.Step(60);
		Assert.Equal(MainUIController.MainUIPage.SELECTSTAGE, menu.currentPage);
		Assert.EndsWith("Slimes at the Gate", menu.uIStageSelect.stageList[0].stageNameText.text);
		Assert.EndsWith("Voices on the Hill", menu.uIStageSelect.stageList[1].stageNameText.text);
		menu.onClickBack();
		Engine.Step(60);
		Assert.Equal(MainUIController.MainUIPage.MAIN, menu.currentPage);

		menu.onClickBack(); // back on the main page: leave the game?
		Assert.Equal(StringDefine.ALERT_EXIT_GAME, menu.uIAlertPopup.mainText.text);
	}

	[Fact]
	public void APageSwitchGivesTheUIItsInputBack()
	{
		Serve();
		MainUIController menu = LogIn();
		UnityEngine.EventSystems.EventSystem events = EventSystemManager.GetEventSystem();

		menu.PageShow(MainUIController.MainUIPage.EQUIPMENT_BAG); // input is held back while the pages fade
		Engine.Step(60);

		Assert.Equal(MainUIController.MainUIPage.EQUIPMENT_BAG, menu.currentPage);
		Assert.True(events.enabled);
		Assert.Same(events, UnityEngine.EventSystems.EventSystem.current);
	}

	[Fact]
	public void APopupsButtonThatOpensAnotherPopupStillReleasesItsOwn()
	{
		Serve();
		LogIn();
		MainUIPopupData first = new MainUIPopupData("first");
		first.SetButton01(new MainUIGeneralPopup_ButtonData(StringDefine.OK, () => MainUIPopUpController.ShowSimple("second", null)));
		MainUIPopUpController.Show(first);
		MainUIGeneralPopup popup = null;
		// the popup must exist and no longer be busy before its button is pressed
		BattleTests.StepUntil(() => (popup = Object.FindObjectOfType<MainUIGeneralPopup>()) != null && !popup.isBusy);
		bool afterDismiss = false;
		// set on the first popup only; the second popup, opened by its button, is another object
		popup.onAfterDismiss = () => afterDismiss = true;

		popup.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button01.onClick.Invoke();
		Engine.Step(60);

		Assert.True(afterDismiss);
		// Unity's == makes a destroyed object equal null though the reference is still held
		Assert.True(popup == null); // destroyed, not only hidden
		Assert.Equal(Translate.T("second"), Object.FindObjectOfType<MainUIGeneralPopup>().message_Label.text);
	}

	[Fact]
	public void RecoverStageAlertOkLoadsTheBattleAndCancelDropsTheSavedStage()
	{
		using (GameServer server = new GameServer())
		{
			server.Start();
			ServerConnection.serverAddress = server.Address;
			// the file the game looks for: the md5 sum of the save name, under persistentDataPath
			string saved = Path.Combine(Application.persistentDataPath, DB.GetInstance().getMd5Sum(LevelSerializer.SAVE_STAGE_FILE_NAME));

			// an empty file is enough here; the login finds it and raises the recover alert
			File.WriteAllText(saved, string.Empty);
			MainUIController menu = LogInToTheMenu();
			UIAlertPopup alert = menu.uIAlertPopup;
			Assert.True(alert.gameObject.activeSelf);
			Assert.Equal(StringDefine.RECOVER_STAGE_DATA, alert.mainText.text);

			alert.leftButton.onClick.Invoke(); // cancel: nothing to submit, the saved stage goes
			Engine.Step(60);
			Assert.False(File.Exists(saved));
			Assert.Equal(MainUIController.MainUIPage.MAIN, menu.currentPage);

			// written again: the cancel above deleted it, and the second login needs it to raise
			// the alert again
			File.WriteAllText(saved, string.Empty);
			menu = LogInToTheMenu();
			menu.uIAlertPopup.rightButton.onClick.Invoke(); // OK: back to the battle, through the Loading scene
			// the team is set by the click itself, before any frame; the 10 frames then bring the
			// Loading scene in
			Assert.Equal(1, (int)GlobalData.GetInstance().currentTeamId);
			Engine.Step(10);
			Assert.Contains(ScreenId.LOADING_SCREEN, Engine.LoadedScenes);
		}
	}

	/// <summary>The saved player logs in through the game server stand-in and reaches the menu with the synced data.</summary>
	static MainUIController LogInToTheMenu()
	{
		PlayerPrefs.SetInt("UserId", 1001);
		PlayerPrefs.SetString("Secret", "seed-secret-1001");
		Engine.Start(Program.FirstScene);
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while ((Menu == null || string.IsNullOrEmpty(Menu.uIAlertPopup.mainText.text)) && clock.ElapsedMilliseconds < 10000) Engine.Step();
		Assert.NotNull(Menu);
		return Menu;
	}

	[Theory]
	[InlineData(ErrorHandler.ErrorHandle.RETRY, 2999, "ERROR_DEVICE_NO_NETWORK")]
	[InlineData(ErrorHandler.ErrorHandle.RESET, 1001, "GAME_TOKEN_EXPIRED")]
	[InlineData(ErrorHandler.ErrorHandle.HANDLE_BY_YOURSELF, 3994, "SERVER_MAINTAINANCE")]
	public void ErrorPopupTextFollowsTheHandleAndCode(ErrorHandler.ErrorHandle handle, int code, string text)
	{
		// the menu scene started directly: no cover page, no login, no server
		MainUIController menu = StartMenu();
		menu.showErrorPopup(new SCServer.ServerError { errorHandleCode = handle, errorCode = code });

		// the StringDefine property of that name, a format filled with the code
		string expected = (string)typeof(StringDefine).GetProperty(text).GetValue(null);
		Assert.StartsWith(string.Format(expected, code), menu.uIAlertPopup.mainText.text);
	}
}
