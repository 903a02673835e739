using UnityEngine;
using System;
using System.Collections.Generic;
using DLC;

/// <summary>
/// The base of each main menu page (a canvas made from its prefab by MainUIController.PageShow):
/// Setup builds the page and, by base.Setup(), tells the controller it is ready to be shown;
/// the controller then runs the show steps, and the dismiss steps when it leaves the page.
/// </summary>
public class MainUICanvas : iMono
{
	public MainUICanvasSetting mainUISetting;
	public object[] parameters;
	//made by Setup from SetupTitleBar (not part of the page's prefab)
	public MainUITitleBar titleBar { get; private set; }

	private Action onSetupComplete;

	//the scroll position of each kind of page is kept for the next time it is shown (at first: the top)
	private static Dictionary<Type, float> storedScrollPositions = new Dictionary<Type, float>();
	public float storedScrollPosition
	{
		get
		{
			float position;
			return storedScrollPositions.TryGetValue(GetType(), out position) ? position : 1f;
		}
		set { storedScrollPositions[GetType()] = value; }
	}

	public ServerConnection serverConnection
	{
		get { return ServerConnection.GetInstance(); }
	}

	public void SetSetupCompleteAction(Action onSetupComplete)
	{
		this.onSetupComplete = onSetupComplete;
	}

	#region Parameters
	public T GetParameter<T>()
	{
		if (parameters != null)
		{
			foreach (object parameter in parameters)
			{
				if (parameter is T)
				{
					return (T)parameter;
				}
			}
		}
		return default(T);
	}

	public T GetParameter<T>(int index)
	{
		if (parameters != null && index >= 0 && index < parameters.Length && parameters[index] is T)
		{
			return (T)parameters[index];
		}
		return default(T);
	}
	#endregion

	#region Setup
	public virtual bool ShouldSetupAndShow()
	{
		return true;
	}

	/// <summary>
	/// Builds the page; a page calls base.Setup() when it is ready
	/// </summary>
	public virtual void Setup()
	{
		MainUITitleBar.Setting titleBarSetting = SetupTitleBar();
		if (titleBarSetting != null && titleBar == null)
		{
			titleBar = MainUIConfig.GetInstance().GetTitleBar(titleBarSetting);
			titleBar.transform.SetParent(transform);
			titleBar.transform.localPosition = Vector3.zero;
			titleBar.transform.localScale = Vector3.one;
		}

		if (onSetupComplete != null)
		{
			Action action = onSetupComplete;
			onSetupComplete = null;
			action();
		}
	}

	//every page but the main one has a title bar (with the back button), titled after the page unless the page says
	public virtual MainUITitleBar.Setting SetupTitleBar()
	{
		if (mainUISetting == null || mainUISetting.mainUICanvasId == MainUIController.MainUIPage.MAIN)
		{
			return null;
		}
		return new MainUITitleBar.Setting("TITLE_" + mainUISetting.mainUICanvasId);
	}

	public virtual int GetLivClassroomGroupID()
	{
		return -1;
	}
	#endregion

	#region Show
	public virtual void OnBeforeShow()
	{
		alpha = 0f;
	}

	public virtual void OnShow(float offset)
	{
		alpha = offset;
	}

	public virtual void OnAfterShow()
	{
		alpha = 1f;
	}
	#endregion

	#region Dismiss
	public virtual bool ShouldDismiss(MainUIController.MainUIPage nextCanvasId, params object[] parameters)
	{
		return true;
	}

	public virtual void OnBeforeDismiss()
	{
	}

	public virtual void OnDismiss(float offset)
	{
		alpha = 1f - offset;
	}

	public virtual void OnAfterDismiss()
	{
		alpha = 0f;
	}
	#endregion

	//back from the main page asks to leave the game; from another page it returns to the last one
	public virtual void OnClickBack()
	{
		if (mainUISetting != null && mainUISetting.mainUICanvasId == MainUIController.MainUIPage.MAIN)
		{
			Game.mainUIController.askExitGame();
		}
		else
		{
			Game.mainUIController.LastPageShow();
		}
	}

	#region Helpers
	public void ShowSortingPopUp(MainUISortingPopup.Setting setting)
	{
		MainUIConfig.GetInstance().GetSortingPopup().SetupAndShow(setting);
	}

	public void AddDownloadAsset(Asset asset)
	{
		Controller.AddAsset(asset);
	}

	public void StartDownload(Action onCompleted, DownloadType downloadType = DownloadType.SHORT_DOWNLOAD)
	{
		Controller.StartDownload((assets) => {
			onCompleted();
		}, downloadType);
	}
	#endregion
}
