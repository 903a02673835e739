/// <summary>
/// The data of one page of a SnapView
/// </summary>
public abstract class SnapViewData
{
}
