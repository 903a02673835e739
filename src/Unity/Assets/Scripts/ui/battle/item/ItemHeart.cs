/*
 * Heart pickup whose empty ItemResponse leaves Item's reporting and removal as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemHeart : Item
{
	public Image coinUISprite;

	protected override void ItemResponse()
	{
	}
}
