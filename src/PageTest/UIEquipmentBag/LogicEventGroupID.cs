/// <summary>
/// The groups of the classroom's lessons a page belongs to (MainUICanvas.GetLivClassroomGroupID)
/// </summary>
public class LogicEventGroupID
{
	public enum GROUP_ID
	{
		EQUIP,
	}
}
