/*
 * Sets up the tutorial home canvas, where the adventure button leads into the tutorial world's
 * first available chapter and, once shown, a dialogue or pointer guides the player by tutorial
 * state.
 */
using UnityEngine;

public class UIHomeTutorial_MainUICanvas : MainUICanvas
{
	bool standBy = false;
	
	public UIHome_Button adventureButton;
	public GameObject pointerGO;
	
	public override void Setup ()
	{
		// Indexing [0] requires the tutorial world to have at least one available chapter.
		UIHome_Button.Setting adventureButtonSetting = new UIHome_Button.Setting(Game.runtimeData.db.tutorialWorld.GetAvailableChapters()[0].chapterName, OnClicked_Adventure);
		adventureButtonSetting.SetByWorlds(new UIWorldData[]{ Game.runtimeData.db.tutorialWorld });
		adventureButton.Setup(adventureButtonSetting);
		adventureButton.gameObject.SetActive(Game.tutorial.state == TutorialState.BASIC_TUTORIAL);
		// The pointer stays hidden until OnAfterShow decides when to reveal it.
		pointerGO.SetActive(false);

		base.Setup();
	}
	
	private void OnClicked_Adventure()
	{
		Game.mainUIController.PageShow(MainUIController.MainUIPage.STAGE_SELECTION_TUTORIAL, true, new object[] { Game.runtimeData.db.tutorialWorld.GetAvailableChapters()[0] });
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_castle_press");
	}

	public override void OnAfterShow ()
	{
		TaskController.RunAsync (() => {
			Translate.Clear();

			if (Game.tutorial.state == TutorialState.BASIC_TUTORIAL)
			{
				// With exactly one available stage a dialogue plays first and reveals the pointer
				// when it finishes.
				if (Game.runtimeData.db.tutorialWorld.GetAvailableChapters()[0].GetAvailableStage().Count == 1)
				{
					UIDialoguePopup.Create().SetupAndShow(1, () => pointerGO.SetActive(true));
				}
				else
				{
					pointerGO.SetActive(true);
				}
			}
			else if (Game.tutorial.state == TutorialState.DRAW_CARD)
			{
				UIDialoguePopup.Create().SetupAndShow(2, () => {});
			}
		});

		base.OnAfterShow ();
	}
}
