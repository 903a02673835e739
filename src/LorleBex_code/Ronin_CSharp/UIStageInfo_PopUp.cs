/// <summary>
/// The popup about a stage before it starts, made by MainUIConfig (its prefab holds the content)
/// </summary>
public class UIStageInfo_PopUp : MainUIPopUp
{
}
