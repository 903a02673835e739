using UnityEngine;

/// <summary>
/// The setting of each main menu page (MainUIConfig.canvasSetting)
/// </summary>
public class GameConfig_CanvasSetting : ScriptableObject
{
	public MainUICanvasSetting[] settings;

	public MainUICanvasSetting GetSetting(MainUIController.MainUIPage mainUIPage)
	{
		if (settings != null)
		{
			foreach (MainUICanvasSetting setting in settings)
			{
				if (setting != null && setting.mainUICanvasId == mainUIPage && setting.mainUICanvas_Prefab != null)
				{
					return setting;
				}
			}
		}
		return null;
	}
}
