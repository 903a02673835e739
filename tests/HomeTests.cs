using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tutorial home (HOME_TUTORIAL) and its NPC dialogue popups (UIDialoguePopup, rows of
/// Resources/Data/UIDialogueData.json), the classroom's tutorial pages (UILivClassroomPopup) and the camp's buttons,
/// against the seed's tutorial world (chapter 2100) and tutorial rows. No page of the first commit opens HOME_TUTORIAL or CAMP
/// and nothing sets the tutorial state: the tests open the pages with PageShow and set the synced step (passTutorial) as the
/// tutorial flow would.
/// </summary>
public class HomeTests : PlayerTest
{
	/// <summary>The seeded player logs in from the cover page (the seed's text changed when asked); the main menu opens.</summary>
	MainUIController StartMenu(params string[] seedChanges)
	{
		// Each test starts its own server here, because tests pass different seed changes.
		Serve(seedChanges);
		return LogIn();
	}

	static void Open(MainUIController menu, MainUIController.MainUIPage page)
	{
		// PageShow returns false when it does not open the page.
		Assert.True(menu.PageShow(page));
		BattleTests.StepUntil(() => menu.currentPage == page && !menu.fading, () => menu.currentPage.ToString());
	}

	/// <summary>The tutorial home after it has shown (its OnAfterShow runs a frame later).</summary>
	UIHomeTutorial_MainUICanvas OpenTutorialHome(MainUIController menu, TutorialState state)
	{
		// BASIC_TUTORIAL maps to 0, DRAW_CARD to 1, and any other state to 2. The profile and the
		// DB user are both set, so whichever one the page reads agrees.
		GlobalData.GetInstance().playerProfile.passTutorial = DB.GetInstance().getUser().passTutorial = state == TutorialState.BASIC_TUTORIAL ? 0 : state == TutorialState.DRAW_CARD ? 1 : 2; // the player's synced step
		Open(menu, MainUIController.MainUIPage.HOME_TUTORIAL);
		// The extra frames let OnAfterShow run before anything is checked.
		Engine.Step(5);
		return Assert.IsType<UIHomeTutorial_MainUICanvas>(menu.currentMainUICanvas);
	}

	/// <summary>The popup once its line is typed out to the end (the next arrow shown).</summary>
	static void WaitTyped(UIDialoguePopup popup, string line)
	{
		// The arrow shows only once typing ends, so text alone could match a line still being
		// typed.
		BattleTests.StepUntil(() => popup.dialogueLabel.text == line && popup.nextArrowGO.activeSelf, () => popup.dialogueLabel.text);
	}

	[Fact]
	public void TutorialHomeNpcTypesItsLinesATapAdvancesThenThePointerAndTheAdventure()
	{
		MainUIController menu = StartMenu(); // the seed's tutorial chapter: one stage open (2100; its clear opens 2102)
		UIHomeTutorial_MainUICanvas home = OpenTutorialHome(menu, TutorialState.BASIC_TUTORIAL);
		UIChapterData chapter = UIChapterData.Get(2100);
		Assert.Equal("Home", home.titleBar.title_Label.text);
		Assert.True(home.adventureButton.gameObject.activeSelf);
		Assert.Equal(chapter.chapterName, home.adventureButton.GetComponentInChildren<UIHome_TitlePanel>().title_Text.text);
		Assert.False(home.pointerGO.activeSelf);

		UIDialogData dialog = Game.runtimeData.db.uiDialogueTable.FindByKey(1);
		UIDialoguePopup popup = null;
		// Wait until the popup exists and has typed at least one letter.
		BattleTests.StepUntil(() => (popup = UnityEngine.Object.FindObjectOfType<UIDialoguePopup>()) != null && popup.dialogueLabel.text.Length > 0);
		Assert.Equal(dialog.name, popup.nameLabel.text);
		string typing = popup.dialogueLabel.text; // letter by letter: a first part of the line, no arrow yet
		Assert.True(typing.Length < dialog.messages[0].Length && dialog.messages[0].StartsWith(typing), typing);
		// A frame later the line is still typing.
		Engine.Step();
		Assert.False(popup.nextArrowGO.activeSelf);
		popup.OnClicked_BackButton(); // a tap while typing: the line goes on
		WaitTyped(popup, dialog.messages[0]);

		popup.OnClicked_BackButton();
		WaitTyped(popup, dialog.messages[1]);
		Assert.False(home.pointerGO.activeSelf);
		popup.OnClicked_BackButton(); // after the last line it dismisses and calls back: the pointer
		// Unity's == reports a destroyed popup as null.
		BattleTests.StepUntil(() => popup == null);
		Assert.True(home.pointerGO.activeSelf);

		home.adventureButton.OnClicked();
		BattleTests.StepUntil(() => menu.currentPage == MainUIController.MainUIPage.STAGE_SELECTION_TUTORIAL && !menu.fading);
		BattleTests.StepUntil(() => UnityEngine.Object.FindObjectsOfType<UIIsland>().Any(i => i.nameLabel.text == chapter.chapterName)); // the islands' page shows the tutorial world
	}

	/// <summary>
	/// DRAW_CARD: the second NPC's dialogue, no adventure; two stages open in the basic tutorial: only the pointer;
	/// no tutorial: nothing.
	/// </summary>
	[Theory]
	[InlineData(TutorialState.DRAW_CARD, false, 2, false)]
	[InlineData(TutorialState.BASIC_TUTORIAL, true, 0, true)]
	[InlineData(TutorialState.NONE, false, 0, false)]
	public void TutorialHomeShowsTheDialogueOfItsState(TutorialState state, bool twoStages, int dialogID, bool pointer)
	{
		string stage = "{ \"stageID\": 2100, \"chapterID\": 2100,";
		// The first string is replaced by the second: a row for stage 1751 is put before stage
		// 2100's row, both in chapter 2100, so two stages are open.
		MainUIController menu = twoStages ? StartMenu(stage, "{ \"stageID\": 1751, \"chapterID\": 2100, \"type\": 1 },\n      " + stage) : StartMenu();
		UIHomeTutorial_MainUICanvas home = OpenTutorialHome(menu, state);
		Assert.Equal(state == TutorialState.BASIC_TUTORIAL, home.adventureButton.gameObject.activeSelf);
		// Time for a popup to appear if the state has one.
		Engine.Step(10);
		UIDialoguePopup popup = UnityEngine.Object.FindObjectOfType<UIDialoguePopup>();
		// dialogID 0 stands for no dialogue in these rows.
		Assert.Equal(dialogID > 0, popup != null);
		if (popup != null)
		{
			UIDialogData dialog = Game.runtimeData.db.uiDialogueTable.FindByKey(dialogID);
			WaitTyped(popup, dialog.messages[0]);
			Assert.Equal(dialog.name, popup.nameLabel.text);
			popup.OnClicked_BackButton();
			BattleTests.StepUntil(() => popup == null);
		}
		Assert.Equal(pointer, home.pointerGO.activeSelf);
	}

	[Fact]
	public void AMissingDialogueIsDestroyedAtOnceAndStillCallsBack()
	{
		StartMenu();
		int called = 0;
		UIDialoguePopup popup = UIDialoguePopup.Create();
		// There is no dialogue row 99. The popup must still destroy itself and call back exactly
		// once.
		popup.SetupAndShow(99, () => called++);
		Engine.Step();
		Assert.True(popup == null);
		Assert.Equal(1, called);
	}

	[Fact]
	public void ClassroomTitleOpensItsPageAndNextClosesIt()
	{
		MainUIController menu = StartMenu();
		// Menu button 6 opens GAME_MENU.
		menu.OnClickMenuButton(6);
		BattleTests.StepUntil(() => menu.currentPage == MainUIController.MainUIPage.GAME_MENU && !menu.fading);
		UnityEngine.Object.FindObjectsOfType<MenuButton>().Single(b => b.titleLabel.text == StringDefine.TITLE_TUTORIAL).button.onClick.Invoke();
		BattleTests.StepUntil(() => menu.currentPage == MainUIController.MainUIPage.TUTORIAL && !menu.fading);

		UIClassroom_Section battle = UnityEngine.Object.FindObjectsOfType<UIClassroom_Section>().Single(s => s.sectionTitle_Label.text == "Battle");
		// Contents are built only when the section is expanded.
		Assert.Empty(battle.GetComponentsInChildren<UIClassroom_Content>()); // shut until expanded
		battle.OnClickedExpand();
		UIClassroom_Content[] contents = battle.GetComponentsInChildren<UIClassroom_Content>();
		TutorialData elements = Game.runtimeData.db.tutorialDataTable.FindByKey(1712);
		// One content for each tutorial row of area Battle.
		Assert.Equal(Game.runtimeData.db.tutorialDataTable.dataList.Count(t => t.area == "Battle"), contents.Length);
		contents.Single(c => c.title_Label.text == elements.title).OnClicked();

		UILivClassroomPopup popup = null;
		// Wait until the popup is no longer busy, so that next is not pressed mid-transition.
		BattleTests.StepUntil(() => (popup = UnityEngine.Object.FindObjectOfType<UILivClassroomPopup>()) != null && !popup.isBusy);
		Assert.Equal(StringDefine.Translate(elements.title), popup.title_Text.text);
		// Row 1712 has a single page, so next closes the popup and leaves the TUTORIAL page open.
		Assert.Equal("1/1", popup.page_Text.text);
		popup.next_Button.onClick.Invoke();
		BattleTests.StepUntil(() => popup == null);
		Assert.Equal(MainUIController.MainUIPage.TUTORIAL, menu.currentPage);
	}

	[Fact]
	public void CampButtonsGoToTheTeamsAndTheMinigameTheCollectBoxDoesNothing()
	{
		MainUIController menu = StartMenu();
		Open(menu, MainUIController.MainUIPage.CAMP);
		UICamp_MainUICanvas camp = Assert.IsType<UICamp_MainUICanvas>(menu.currentMainUICanvas);
		// The count is taken so that any request the collect box sends would show.
		int sent = server.Received.Count;
		camp.collectBoxButton.OnClicked();
		Engine.Step(30);
		Assert.Equal(MainUIController.MainUIPage.CAMP, menu.currentPage);
		Assert.Equal(sent, server.Received.Count);

		camp.teamButton.OnClicked();
		BattleTests.StepUntil(() => menu.currentPage == MainUIController.MainUIPage.TEAM_OVERVIEW && !menu.fading, () => menu.currentPage.ToString());

		Open(menu, MainUIController.MainUIPage.CAMP);
		((UICamp_MainUICanvas)menu.currentMainUICanvas).miniGameButton.OnClicked();
		BattleTests.StepUntil(() => menu.currentPage == MainUIController.MainUIPage.CHAPTER_SELECTION && !menu.fading, () => menu.currentPage.ToString());
		// the islands' page of the game world: its one chapter, whose stage is played in the Minigame scene
		Assert.Same(menu.uIIslandSelect, menu.currentPageObject);
		Assert.Equal("Game Island", Assert.Single(UnityEngine.Object.FindObjectsOfType<UIIsland>()).nameLabel.text);
		BattleTests.EnterStage(2101);
		// The stage runs in the Minigame scene with its own controller.
		BattleTests.StepUntil(() => Engine.ActiveScene == ScreenId.MINI_GAME && TempSceneController.GetInstance() is MinigameSceneController);
	}
}
