/// <summary>
/// Stage ids the battle treats apart. The tutorial battles number their stages from 1 (Tutorial2..5 set
/// GlobalData.currentStage to 2..5), so the first, newbie stage is 1: its camera starts at the default size.
/// </summary>
public static class STAGE_TYPE
{
	public const int NEWBIE_NORMAL = 1;
}
