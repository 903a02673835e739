/*
 * Drives one home-screen button from a Setting. Setup copies the setting's title, lock, new and
 * visibility flags onto an optional title panel, the active contents and the button. OnClicked
 * later either explains the lock in a popup or runs the setting's callback. The lock is read again
 * from chapter data each time isLocked is evaluated.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHome_Button : iMono
{
	public Button button;
	
	public RectTransform titlePanelContainer_RT;
	public RectTransform[] activeContents;
	
	public bool isAlwaysVisible;

	protected UIHome_TitlePanel titlePanel;
	protected Setting setting;

	/// <summary>
	/// Locked only while a positive chapter ID names a chapter that exists and is not yet cleared;
	/// zero or a negative ID means never locked.
	/// </summary>
	protected bool isLocked
	{ 
		get
		{
			if (setting.lockedByChapterID <= 0)
				return false;
			
			UIChapterData lockChapter = UIChapterData.Get(setting.lockedByChapterID);
			return lockChapter != null && !lockChapter.isClear;
		}
	}

	public virtual void Setup(Setting setting)
	{
		this.setting = setting;

		if (titlePanelContainer_RT != null)
		{
			titlePanel = UIHome_TitlePanel.CreateAt(titlePanelContainer_RT);
			titlePanel.Setup(setting.title, setting.isVisible);
			titlePanel.SetLock (isLocked);
			titlePanel.SetNew (setting.isNew);
		}
		
		// Contents are shown when the setting is visible, or always when isAlwaysVisible is set;
		// null entries are skipped.
		foreach (RectTransform activeContent in activeContents)
		{
			if (activeContent != null)
				activeContent.gameObject.SetActive(setting.isVisible || isAlwaysVisible);
		}

		button.interactable = setting.isVisible;
	}

	public void OnClicked()
	{
		if (isLocked)
		{
			MainUIPopupData popupData = new MainUIPopupData(Translate.T("WORLDMAP_WORLD_LOCKED", UIChapterData.Get(setting.lockedByChapterID).chapterName));
			popupData.SetButton01 (new MainUIGeneralPopup_ButtonData ());
			MainUIPopUpController.Show(popupData);
		}
		else if (setting.isVisible)
		{
			setting.onClicked ();
		}
	}
	
	public class Setting
	{
		public int lockedByChapterID;
		public bool isNew;
		public bool isVisible = true;

		public Setting(string title, System.Action onClicked)
		{
			this.title = title;
			this.onClicked = onClicked;
		}

		public string title { get; private set; }
		public System.Action onClicked { get; private set; }

		/// <summary>
		/// Resets both flags first, so null or empty worlds leave the button hidden and not new.
		/// </summary>
		public Setting SetByWorlds(params UIWorldData[] worlds)
		{
			isNew = false;
			isVisible = false;
			// During the tutorial only a single world of type TUTORIAL counts; any other input
			// leaves the button hidden.
			if (Game.tutorial.isTutorial)
			{
				if (worlds != null && worlds.Length == 1 && worlds[0].worldType == World.WorldType.TUTORIAL)
				{
					isNew = worlds[0].haveNewChapter;
					isVisible = worlds[0].haveAvailableChapters;
				}
			}
			else if (worlds != null)
			{
				bool newChapter = false;
				bool availableChapter = false;
				// Flags are ORed across worlds: {new, unavailable} and {not new, available} give
				// isNew and isVisible both true; null entries are skipped.
				foreach (UIWorldData world in worlds)
				{
					if (world != null)
					{
						if (world.haveNewChapter)
							newChapter = true;
						if (world.haveAvailableChapters)
							availableChapter = true;
					}
				}
				isNew = newChapter;
				isVisible = availableChapter;
			}

			return this;
		}
	}
}
