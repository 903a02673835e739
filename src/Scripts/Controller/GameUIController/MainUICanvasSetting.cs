using System;

/// <summary>
/// How a main menu page is made: its page id, its canvas prefab, and whether it shows and leaves without the fade
/// </summary>
[Serializable]
public class MainUICanvasSetting
{
	public MainUIController.MainUIPage mainUICanvasId;
	public MainUICanvas mainUICanvas_Prefab;
	public bool isInstantShow;
	public bool isInstantDismiss;
}
