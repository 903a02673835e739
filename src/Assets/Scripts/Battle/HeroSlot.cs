/*
 * Shows one hero choice in battle. The slot is dimmed to half brightness when marked selected and
 * restored to full brightness when unmarked, and it can show or hide a number badge. The selected
 * flag makes each change run only once, so repeated calls leave the colours as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroSlot : MonoBehaviour
{
	public Image elementIcon;
	public Image charIcon;
	public Image bg;
	public tk2dTextMesh label;
	public Image FavIcon;
	public tk2dTextMesh starLabel;
	public Animation anim;
	public int parentOrder = 11;
	public tk2dTextMesh number;
	public Image numberBg;
	public tk2dButton button;
	
	public bool selected = false;
	
	/// <summary>
	/// Inverted mapping: enable true restores full colour through SetUnselect, and false dims the
	/// slot through SetSelect.
	/// </summary>
	public void SetEnable(bool enable)
	{
		if (enable) {
			SetUnselect();
		} else {
			SetSelect();
		}
	}
	
	public void SetSelect()
	{
		if (selected)
			return;

		selected = true;
		float c = 0.5f;
		if (charIcon) {
			charIcon.color = new Color(c, c, c);
		}
		if (bg) {
			bg.color = new Color(c, c, c);
		}
		if (elementIcon) {
			elementIcon.color = new Color(c, c, c);
		}
		if (FavIcon) {
			FavIcon.color = new Color(c, c, c);
		}
	}
	
	public void SetUnselect()
	{
		if (!selected)
			return;
		

		selected = false;
		float c = 1f;
		if (charIcon) {
			charIcon.color = new Color(c, c, c);
		}
		if (bg) {
			bg.color = new Color(c, c, c);
		}
		if (elementIcon) {
			elementIcon.color = new Color(c, c, c);
		}
		if (FavIcon) {
			FavIcon.color = new Color(c, c, c);
		}
	}
	
	/// <summary>
	/// Unlike Reset, this dereferences numberBg and number without null checks, so both must be
	/// assigned. An id of -1 keeps the badge's previous text.
	/// </summary>
	public void SetNum(bool active, bool selected, int id = -1)
	{
		if (active) {
			numberBg.gameObject.SetActive(true);
			number.gameObject.SetActive(true);
			if (id != -1) {
				number.text = string.Empty + id;
			}
		} else {
			numberBg.gameObject.SetActive(false);
			number.gameObject.SetActive(false);
		}
		if (selected) {
			SetSelect();
		} else {
			SetUnselect();
		}
	}
	
	/// <summary>
	/// The null checks let Reset run on slots that have no number badge wired up.
	/// </summary>
	public void Reset()
	{
		SetUnselect();
		if (numberBg)
			numberBg.gameObject.SetActive(false);
		if (number)
			number.gameObject.SetActive(false);
	}
}
