using UnityEngine;

/// <summary>
/// The layers of the main UI: new canvases and popups are made on the staging layer, shown popups sit on the popup layer
/// </summary>
public class MainUISystem : iMono
{
    public RectTransform stagingLayer_RT;
    public RectTransform popupLayer_RT;

    private static MainUISystem __instance = null;
    private static MainUISystem instance
    {
        get
        {
            if (__instance == null)
            {
                __instance = CreateGameObject<MainUISystem>("[MainUISystem]");
            }
            return __instance;
        }
    }

    public static RectTransform stagingLayer
    {
        get { return instance.stagingLayer_RT; }
    }

    public static RectTransform popupLayer
    {
        get { return instance.popupLayer_RT; }
    }
}
