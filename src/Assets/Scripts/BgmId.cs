/// <summary>
/// The background musics that AudioController.PlayBGM(BgmId) plays
/// </summary>
public enum BgmId
{
    NONE,
    UI_MAIN,
    UI_SHOP,
    UI_ISLAND_DAY,
    UI_ISLAND_NIGHT,
    COVER,
    COVER_TREE,
}
