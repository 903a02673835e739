/// <summary>
/// Holds two world enums: WorldID assigns fixed, non-consecutive numbers to modes, and WorldType
/// numbers world kinds by position, starting from NO at 0.
/// </summary>
public class World {
    public enum WorldID
    {
        STORY_MODE = 2,
        TUTORIAL_MODE = 3,
        HARD_MODE = 6,

        DAILY_MODE = 7,
        RANKING_MODE = 8,
        HUNTING_MODE = 13,
    }
    public enum WorldType
    {
        NO,
        STORY,
        SPECIAL,
        PERIOD,
        TUTORIAL,
        HARDSTORY,
        RANK,
        NORMAL,
        SIDESTORY,
        PVP,
        HUNTING,
        GAME,
        MAZE
    }
}
