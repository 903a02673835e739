/// <summary>
/// A panel of a general popup made by MainUIConfig (its prefab holds the content)
/// </summary>
public class MainUIGeneralPopup_AssetPanel : iMono
{
}
