using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game menu's pages (player info, linkage, settings, terms, purchase records), the story books and the story scene.</summary>
public class AccountTests : PlayerTest
{
	/// <summary>
	/// xUnit builds a new instance of the class for every test, so Serve runs again before each
	/// one.
	/// </summary>
	public AccountTests()
	{
		Serve();
	}

	/// <summary>The seeded player logs in from the cover page; the main menu opens.</summary>
	static MainUIController StartMenu()
	{
		return LogIn();
	}

	static void WaitPage(MainUIController menu, MainUIController.MainUIPage page)
	{
		// A matching page is not enough: fading must also be false, so the transition has ended
		// before the test touches the page. The second lambda describes the current page for a
		// failed wait.
		BattleTests.StepUntil(() => menu.currentPage == page && !menu.fading, () => menu.currentPage.ToString());
	}

	/// <summary>The top bar's settings button opens the game menu; its entry of this title is clicked.</summary>
	static void OpenFromGameMenu(MainUIController menu, string title, MainUIController.MainUIPage page)
	{
		menu.OnClickMenuButton(6);
		WaitPage(menu, MainUIController.MainUIPage.GAME_MENU);
		Assert.IsType<UIMenu>(menu.currentPageObject);
		// Single fails if no visible menu entry, or more than one, has this title.
		// FindObjectsOfType returns only active objects.
		UnityEngine.Object.FindObjectsOfType<MenuButton>().Single(b => b.titleLabel.text == title).button.onClick.Invoke();
		WaitPage(menu, page);
	}

	static void ClickButton(string name)
	{
		// First matches by name across the whole scene. It throws when no active button has the
		// name, and takes whichever comes first when several do.
		UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == name).onClick.Invoke();
	}

	/// <summary>The popup's OK (its second button).</summary>
	static void ClickOk(MainUIPopUp popup)
	{
		// First throws if the popup has no button named button02.
		popup.GetComponentsInChildren<Button>().First(b => b.name == "button02").onClick.Invoke();
	}

	static bool Alerted(string text)
	{
		// Only an exact match on a Text named mainText counts, so a reworded alert fails the wait.
		return UnityEngine.Object.FindObjectsOfType<Text>().Any(t => t.name == "mainText" && t.text == text);
	}

	bool Sent(string endpoint, string action)
	{
		return server.Received.Any(r => r.endpoint == endpoint && r.action == action);
	}

	[Fact]
	public void PlayerInfoRenamesTheTitleAndTheBase()
	{
		MainUIController menu = StartMenu();
		OpenFromGameMenu(menu, StringDefine.TITLE_PROFILE, MainUIController.MainUIPage.PLAYERDETAIL);
		var info = Assert.IsType<PlayerInfo_MainUICanvas>(menu.currentMainUICanvas);
		Assert.Equal("1001", info.uid_Label.text);
		Assert.Equal("--", info.title_Label.text);
		// the player's coins, diamonds, candy, then the battle items: bomb, HP, SP, shield
		Assert.Equal(new[] { "x 5,000", "x 50", "x 30", "x 1", "x 2", "x 1", "x 1" },
			info.GetComponentsInChildren<PlayerInfo_UserAssetRow>().Select(r => r.quantity_Label.text));

		info.OnClicked_ChangeName();
		// This is a fixed count of frames, not a wait on a condition.
		Engine.Step(30); // the popup pops up
		var popup = UnityEngine.Object.FindObjectOfType<MainUIChangeNamePopup>();
		popup.name_InputField.text = "Bob Two";
		ClickOk(popup);
		BattleTests.StepUntil(() => info.username_Label.text == "Bob Two");
		Assert.Equal("Bob Two", DB.GetInstance().getUser().name);

		info.OnClicked_ChangeTitle();
		Engine.Step(30);
		UnityEngine.Object.FindObjectsOfType<NickNameSlot>().Single(s => s.nameLabel.text == Translate.T("TITLE_1702")).GetComponent<Button>().onClick.Invoke();
		BattleTests.StepUntil(() => info.title_Label.text == Translate.T("TITLE_1702"));
		Assert.Equal(Translate.T("TITLE_1702"), DB.GetInstance().getUser().nickname);

		// the next base is held until the page is left: then it is sent, and the menu goes on
		info.characterControl.OnClicked_BaseNext();
		// Checked before leaving the page: clicking only picks the base, and nothing goes to the
		// server yet.
		Assert.False(Sent("acc", "base"));
		info.OnClickBack();
		WaitPage(menu, MainUIController.MainUIPage.GAME_MENU);
		// Last takes the most recent base request, so an earlier one cannot satisfy this check.
		Assert.Equal(1711, (int)server.Received.Last(r => r.action == "base").body["baseID"]);
		Assert.Equal(1711, GlobalData.GetInstance().playerProfile.ingameBase);
		Assert.Equal(1711, DB.GetInstance().getUser().ingameBase);
	}

	[Theory]
	[InlineData("")]
	[InlineData("ABCDEFGHIJKLMNOPQRSTU")] // 21 bytes
	[InlineData("Bob!")]
	public void AWrongNameIsRefusedAndTheNameStays(string name)
	{
		MainUIController menu = StartMenu();
		OpenFromGameMenu(menu, StringDefine.TITLE_PROFILE, MainUIController.MainUIPage.PLAYERDETAIL);
		var info = (PlayerInfo_MainUICanvas)menu.currentMainUICanvas;
		string before = info.username_Label.text;

		info.OnClicked_ChangeName();
		Engine.Step(30); // the popup pops up
		var popup = UnityEngine.Object.FindObjectOfType<MainUIChangeNamePopup>();
		popup.name_InputField.text = name;
		ClickOk(popup);
		// All three inputs, empty, too long and with punctuation, must give the same alert.
		BattleTests.StepUntil(() => Alerted(StringDefine.ALERT_CREATE_ACCOUNT_WRONG_NAME));
		Assert.Equal(before, info.username_Label.text);
		Assert.Equal(before, DB.GetInstance().getUser().name);
	}

	[Fact]
	public void LinkageBindsTheGameToAnEmail()
	{
		MainUIController menu = StartMenu();
		OpenFromGameMenu(menu, StringDefine.TITLE_LINKAGE, MainUIController.MainUIPage.LINKAGE);
		var linkage = Assert.IsType<UILinkage>(menu.currentPageObject);
		linkage.emailField.text = "ann@example.com";
		linkage.passwordField.text = linkage.confirmField.text = "secret";
		linkage.onClickLink();
		BattleTests.StepUntil(() => Alerted(StringDefine.ALERT_LINKAGE_SUCCESS));
		ClickButton("centreButton");
		WaitPage(menu, MainUIController.MainUIPage.LINKAGESUCCESS);
		var success = Assert.IsType<UILinkageSuccess>(menu.currentPageObject);
		Assert.Equal("Email", success.linkageTypeLabel.text);
		Assert.Equal("ann@example.com", success.linkageIdLabel.text);
		Assert.Equal(UserAccountData.UserAccountType.EMAIL, ServerConnection.GetInstance().GetUserAccount().type);
		Assert.False(menu.uILoading.gameObject.activeSelf);
		menu.onClickBack();
		WaitPage(menu, MainUIController.MainUIPage.MENU);
	}

	/// <summary>What each mistake gets: the alert, and whether the server was asked.</summary>
	[Theory]
	[InlineData("email", "ann@example", "a", "a", false)]
	[InlineData("email", "ann@example.com", "a", "b", false)]
	[InlineData("email", "mika@example.com", "a", "a", true)] // another player's game is bound to it
	[InlineData("facebook", "", "", "", false)] // not signed in
	[InlineData("google", "", "", "", false)]
	public void LinkageMistakesAreToldAndBindNothing(string way, string email, string password, string confirm, bool asked)
	{
		MainUIController menu = StartMenu();
		OpenFromGameMenu(menu, StringDefine.TITLE_LINKAGE, MainUIController.MainUIPage.LINKAGE);
		var linkage = (UILinkage)menu.currentPageObject;
		linkage.emailField.text = email;
		linkage.passwordField.text = password;
		linkage.confirmField.text = confirm;
		if (way == "facebook") linkage.onClickLinkFacbook();
		else if (way == "google") linkage.onClickLinkGoogle();
		else linkage.onClickLink();

		// The expected alert follows the order the checks are made in. Any way other than email
		// gets the failed-linkage alert, Google too. An email then fails on its format
		// ("ann@example"), then on a password mismatch ("a" against "b"). Only an email that
		// passes both reaches the server and is refused as used.
		string alert = way != "email" ? StringDefine.ALERT_FB_LINKAGE_FAILED
			: !Common.IsEmail(email) ? StringDefine.ALERT_LINKAGE_NOT_EMAIL
			: password != confirm ? StringDefine.ALERT_LINKAGE_PW_WRONG : StringDefine.ALERT_LINKAGE_ID_USED;
		BattleTests.StepUntil(() => Alerted(alert));
		// The server is asked only in the row whose email passed the local checks.
		Assert.Equal(asked, server.Received.Any(r => r.endpoint == "acc"));
		// No mistake may change the account from guest.
		Assert.Equal(UserAccountData.UserAccountType.GUEST, ServerConnection.GetInstance().GetUserAccount().type);
	}

	[Fact]
	public void SettingsKeepTheSoundAndNotifications()
	{
		MainUIController menu = StartMenu();
		OpenFromGameMenu(menu, StringDefine.TITLE_SETTING, MainUIController.MainUIPage.SETTING);
		var setting = Assert.IsType<UISetting>(menu.currentPageObject);

		setting.bgmScroll.value = 0.25f;
		setting.onBgmValueChange();
		setting.soundEffectScroll.value = 0.5f;
		setting.onSoundEffectValueChange();
		setting.notificationScroll.value = 0f;
		setting.onNotificationValueChange();

		Assert.Equal(0.25f, PlayerPrefs.GetFloat("BGM"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SFX"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("notificationEnable"));
		// The bar's width follows the value: 0.25 gives a scale of 0.25.
		Assert.Equal(0.25f, setting.bgmBar.localScale.x);
		Assert.True(setting.notificationClose.activeSelf);
		Assert.False(setting.notificationOpen.activeSelf);
	}

	[Fact]
	public void TermsAndPurchaseRecordsShowTheirContent()
	{
		MainUIController menu = StartMenu();
		OpenFromGameMenu(menu, StringDefine.TITLE_TERMS, MainUIController.MainUIPage.TERMS);
		var terms = Assert.IsType<UIPrivacyPolicy_MainUICanvas>(menu.currentMainUICanvas);
		Assert.StartsWith("Terms of Service", terms.content_Label.text);

		menu.PageShow(MainUIController.MainUIPage.PURCHASE_RECORD);
		WaitPage(menu, MainUIController.MainUIPage.PURCHASE_RECORD);
		// Rows are sorted by their date text. This matches date order only while the dates share a
		// year and the month-first format.
		var rows = UnityEngine.Object.FindObjectsOfType<UIPurchaseRecord_ListViewObject>().OrderBy(r => r.purchaseDateLabel.text).ToList();
		Assert.Equal(new[] { "01/03/2024 18:20", "01/05/2024 09:05" }, rows.Select(r => r.purchaseDateLabel.text));
		Assert.Equal("A bag of 60 diamonds", rows[0].nameLabel.text);
		Assert.Equal("Monthly card: 10 diamonds a day", rows[1].nameLabel.text); // no name: the description
		Assert.Equal("02/04/2024 09:05", rows[1].expireDateLabel.text);
	}

	[Fact]
	public void ClassroomListsTheTutorialsByArea()
	{
		MainUIController menu = StartMenu();
		OpenFromGameMenu(menu, StringDefine.TITLE_TUTORIAL, MainUIController.MainUIPage.TUTORIAL);
		Assert.IsType<UIClassroom_MainUICanvas>(menu.currentMainUICanvas);
		var areas = UnityEngine.Object.FindObjectsOfType<UIClassroom_Section>().Select(s => s.sectionTitle_Label.text).ToList();
		Assert.Contains("Battle", areas);
		Assert.Contains("Heroes", areas);
	}

	[Fact]
	public void AStoryOfTheStoryBookPlaysItsLinesAndSkipsBackToTheMenu()
	{
		MainUIController menu = StartMenu();
		menu.PageShow(MainUIController.MainUIPage.STORYBOOK_BOOK_SELECTION);
		WaitPage(menu, MainUIController.MainUIPage.STORYBOOK_BOOK_SELECTION);
		// FindObjectsOfType gives no set order. The ordinal comparer keeps the expected order the
		// same under every culture.
		Assert.Equal(new[] { "Ember Coast", "Frost Bay", "Green Meadow", "Proving Grounds", "River Lands", "The Old Road", "Training Camp" },
			UnityEngine.Object.FindObjectsOfType<StoryIsland>().Select(i => i.nameLabel.text).OrderBy(n => n, StringComparer.Ordinal));
		UnityEngine.Object.FindObjectsOfType<StoryIsland>().Single(i => i.nameLabel.text == "The Old Road").onClickButton();
		WaitPage(menu, MainUIController.MainUIPage.STORY);
		var slots = UnityEngine.Object.FindObjectsOfType<StorySlot>().Where(s => s.gameObject.activeInHierarchy).ToList();
		Assert.Equal(new[] { "Slimes at the Gate", "Voices on the Hill" }, slots.Select(s => s.nameLabel.text).OrderBy(n => n));
		Assert.True(slots.Single(s => s.nameLabel.text == "Slimes at the Gate").btn2.activeSelf); // two parts: before and after the stage

		slots.Single(s => s.nameLabel.text == "Slimes at the Gate").onClickStory(0);
		BattleTests.StepUntil(() => Engine.ActiveScene == ScreenId.STORY_SCENE && DialogueText() == "Player, the old road runs past the meadow gate.Slimes have taken the gate. We clear it before dark.", () => Engine.ActiveScene + " " + DialogueText());
		DialogueUI dialogue = UnityEngine.Object.FindObjectOfType<DialogueUI>();
		Assert.Equal("Aqua Knight", dialogue.nameTextObject.text);
		// The 350 ms wait leaves 50 ms beyond the 0.3 s window.
		System.Threading.Thread.Sleep(350); // taps within 0.3 s are ignored
		dialogue.nextButtonComponent.onClick.Invoke();
		BattleTests.StepUntil(() => DialogueText() == "Leave the big one to my arrows.");
		Assert.Equal("Flame Archer", dialogue.nameTextObject.text);

		UnityEngine.Object.FindObjectOfType<StoryDialogueHandler>().skipButton.GetComponent<Button>().onClick.Invoke();
		BattleTests.StepUntil(() => Engine.ActiveScene == ScreenId.MAIN_SCREEN && UnityEngine.Object.FindObjectOfType<MainUIController>() != null);
	}

	/// <summary>
	/// With no DialogueUI this gives "", so it can be polled before the story scene has loaded
	/// without throwing.
	/// </summary>
	static string DialogueText()
	{
		DialogueUI dialogue = UnityEngine.Object.FindObjectOfType<DialogueUI>();
		return dialogue == null ? "" : dialogue.dialogueTextObject.text;
	}

	[Fact]
	public void AStageWithAStoryAndATutorialPlaysThemAndTheBattleGoesOn()
	{
		MainUIController menu = StartMenu();
		menu.selectedWorldId = 2;
		menu.selectedStageId = 1701;
		GlobalData.GetInstance().currentTeamId = 2;
		menu.GoBattleScene();
		// Length > 0 waits for the first line to be shown, not only for the scene to load.
		BattleTests.StepUntil(() => Engine.ActiveScene == ScreenId.STORY_SCENE && DialogueText().Length > 0);
		UnityEngine.Object.FindObjectOfType<StoryDialogueHandler>().SkipDialogue();

		TheFirstContent tutorial = null;
		TempSceneController battle = null;
		// The assignments inside the lambda capture battle and tutorial for the asserts below. The
		// && order stops at the first null, and the non-empty title waits for the first page's
		// text.
		BattleTests.StepUntil(() => (battle = TempSceneController.GetInstance()) != null && (tutorial = battle.theTutorScript) != null && tutorial.Dialogue.activeSelf && tutorial.titleLabel.text != "");
		Assert.Equal("Drag a hero and let go to flick it", tutorial.titleLabel.text);
		tutorial.onClickNext();
		Assert.Equal("A hero that hits a monster attacks it", tutorial.titleLabel.text);
		// Between the tutorial's pages the battle must not have reached its round loop.
		Assert.NotEqual(BattleProcess.BattleStates.ROUNDLOOP, battle.battleState);
		tutorial.onClickNext();
		Assert.False(tutorial.Dialogue.activeSelf);
		BattleTests.StepUntil(() => battle.battleState == BattleProcess.BattleStates.ROUNDLOOP, () => battle.battleState.ToString());
	}
}
