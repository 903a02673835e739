using UnityEngine;
using UnityEngine.UI;

/// <summary>An equipment slot of a hero's info panel: the rarity frame, the icon, the empty sprite and the level.</summary>
public class EQSlot : MonoBehaviour
{
	public Image bg;
	public Image eqIcon;
	public Image emptySprite;
	public Text rankText;
	public Image FavIcon;
	public tk2dTextMesh label;
	public tk2dTextMesh number;
	public Image numberBg;
	public tk2dButton button;

	/// <summary>The level label (the older pages' name for it).</summary>
	public Text rankLabel
	{
		get { return rankText; }
	}

	/// <summary>Shows the equipment's level (MAX at its highest).</summary>
	public void setRankText(EquipmentsServerData equipment)
	{
		rankText.text = equipment.level >= equipment.maxLevel ? "MAX" : "+" + equipment.level;
		rankText.gameObject.SetActive(true);
	}

	public void setRankLabel(EquipmentsServerData equipment)
	{
		setRankText(equipment);
	}

	//greys the slot out (selected or locked in a list)
	public void SetSelect()
	{
		SetColor(new Color(0.5f, 0.5f, 0.5f));
	}

	public void SetUnselect()
	{
		SetColor(new Color(1f, 1f, 1f));
	}

	void SetColor(Color color)
	{
		if (eqIcon) {
			eqIcon.color = color;
		}
		if (bg) {
			bg.color = color;
		}
		if (FavIcon) {
			FavIcon.color = color;
		}
	}

	//shows the slot's number in the selection (active) and greys it out when selected
	public void SetNum(bool active, bool selected, int id = -1)
	{
		numberBg.gameObject.SetActive(active);
		number.gameObject.SetActive(active);
		if (active && id != -1) {
			number.text = string.Empty + id;
		}
		if (selected) {
			SetSelect();
		} else {
			SetUnselect();
		}
	}

	public void Reset()
	{
		SetUnselect();
		if (numberBg)
			numberBg.gameObject.SetActive(false);
		if (number)
			number.gameObject.SetActive(false);
	}
}
