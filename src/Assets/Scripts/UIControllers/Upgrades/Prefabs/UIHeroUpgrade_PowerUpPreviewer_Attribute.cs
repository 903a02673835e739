/*
 * Shows one attribute's predicted value and its gain over the current value, and sets the
 * animator's isGain flag when the value rises.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroUpgrade_PowerUpPreviewer_Attribute : iMono {
	public Text titleLabel;
	public Text valueLabel;
	public Text valueGainLabel;
	public Animator animator;

	public void Setup(string title) {
		titleLabel.text = Translate.T(title);
	}

	public void RefreshUI(int value) {
		RefreshUI(value, value);
	}
	
	public void RefreshUI(int fromValue, int toValue, int mod = 0) {
		// mod shifts both ends equally, so it changes the shown total but not the gain. For
		// example, 100 to 120 with mod 5 shows 125 and +20.
		fromValue += mod;
		toValue += mod;

		valueLabel.text = toValue.ToString();
		if(fromValue != toValue) {
			valueGainLabel.text = string.Format("+{0}", toValue - fromValue);
		} else {
			valueGainLabel.text = string.Empty;
		}

		animator.SetBool("isGain", fromValue < toValue);
	}
}
