/// <summary>
/// The object that shows one page of a SnapView
/// </summary>
public abstract class SnapViewObject : iMono
{
    public SnapViewData snapViewData { get; private set; }

    public void Setup(SnapViewData snapViewData)
    {
        this.snapViewData = snapViewData;
        Refresh(snapViewData);
    }

    protected abstract void Refresh(SnapViewData snapViewData);
}
