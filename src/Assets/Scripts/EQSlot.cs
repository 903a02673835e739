using UnityEngine;
using UnityEngine.UI;

/// <summary>An equipment slot of a hero's info panel: the rarity frame, the icon, the empty sprite and the level.</summary>
public class EQSlot : MonoBehaviour
{
	public Image bg;
	public Image eqIcon;
	public Image emptySprite;
	public Text rankText;

	/// <summary>Shows the equipment's level (MAX at its highest).</summary>
	public void setRankText(EquipmentsServerData equipment)
	{
		rankText.text = equipment.level >= equipment.maxLevel ? "MAX" : "+" + equipment.level;
		rankText.gameObject.SetActive(true);
	}
}
