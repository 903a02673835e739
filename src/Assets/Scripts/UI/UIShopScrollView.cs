/// <summary>
/// The scroll list of the older shop pages: the box scroll list (one slot a row, slotPadding apart; a tap on a
/// slot's button is a click, a long hold is a hold)
/// </summary>
public class UIShopScrollView : UIBoxScrollView
{
}
