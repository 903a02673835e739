/// <summary>
/// A main menu popup made by MainUIConfig (its prefab holds the content)
/// </summary>
public class UIIapPackage_Login_Popup : MainUIPopUp
{
}
