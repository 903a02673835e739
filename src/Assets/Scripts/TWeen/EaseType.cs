/// <summary>
/// The easing curves a Tween can follow (see Easing.GetMethod)
/// </summary>
public enum EaseType
{
    linear,
    easeInCubic,
    easeOutCubic,
    easeInOutCubic,
    easeOutCirc,
    easeOutBack,
}
