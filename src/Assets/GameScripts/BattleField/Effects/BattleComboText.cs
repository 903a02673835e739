/*
 * Writes a fixed one-character string into the tk2d text label whenever setCombo is called.
 */
using UnityEngine;

public class BattleComboText : MonoBehaviour
{
	public	tk2dTextMesh				label;

	public void setCombo(int combo)
	{
		label.text						= "c";
	}
}
