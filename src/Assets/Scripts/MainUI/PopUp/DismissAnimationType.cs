/// <summary>
/// How a MainUIPopUp goes away
/// </summary>
public enum DismissAnimationType
{
    POP_DOWN,
}
