/// <summary>
/// How a MainUIPopUp comes in
/// </summary>
public enum ShowAnimationType
{
    POP_UP,
}
