/*
 * Pickup that carries a Stage.BubbleType and keeps Item's contact handling.
 */
using UnityEngine;

public class ItemBuff : Item
{
	public Stage.BubbleType type;
}
