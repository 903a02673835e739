/// <summary>
/// The tutorial the player is in (NONE: none is running).
/// </summary>
public enum TutorialState
{
    NONE,
    BASIC_TUTORIAL,
    DRAW_CARD
}
