using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>The hit and combo counters of the battle HUD, with the bonus and combo-damage effects.</summary>
public class BattleCombo : MonoBehaviour
{
	private const float COUNT_TIME = 0.5f;

	public Text hitText;
	public Text comboText;
	public GameObject fullTeamBonus;
	public GameObject passiveBonus;
	public GameObject hitEffect2;
	public GameObject hitEffect3;

	public void setHitText(int hit)
	{
		hitText.text = hit.ToString();
		hitText.gameObject.SetActive(hit > 0);
	}

	public void setComboText(int combo)
	{
		comboText.text = combo.ToString();
		comboText.gameObject.SetActive(combo > 0);
	}

	public void reduceCombo(int toCombo)
	{
		setComboText(toCombo);
	}

	public IEnumerator addFullTeamBonus(int toHit)
	{
		fullTeamBonus.SetActive(true);
		setHitText(toHit);
		yield return new WaitForSeconds(COUNT_TIME);
		fullTeamBonus.SetActive(false);
	}

	public IEnumerator addPassiveBonus(int toHit)
	{
		passiveBonus.SetActive(true);
		setHitText(toHit);
		yield return new WaitForSeconds(COUNT_TIME);
		passiveBonus.SetActive(false);
	}

	/// <summary>The round's hits join the combo; returns how long the count-up shows.</summary>
	public float addHitToCombo(int fromCombo, int toCombo)
	{
		setHitText(0);
		setComboText(toCombo);
		return toCombo > fromCombo ? COUNT_TIME : 0f;
	}

	public void comboReset()
	{
		setHitText(0);
		setComboText(0);
	}
}
