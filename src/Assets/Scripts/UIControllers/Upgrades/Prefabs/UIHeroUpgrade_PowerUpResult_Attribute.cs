/*
 * Counts one attribute up from its old value to its new one while showing the growing gain, driven
 * by an offset from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroUpgrade_PowerUpResult_Attribute : iMono {
	private int fromValue;
	private int toValue;
	private int valueGain;

	public Text titleLabel;
	public Text valueLabel;
	public Text valueGainLabel;
	
	public void Setup(string title, int fromValue, int toValue, int mod = 0) {
		titleLabel.text = Translate.T(title);
		this.fromValue = fromValue + mod;
		this.toValue = toValue + mod;
		// The gain uses the raw arguments, because mod cancels out. For example, 100 to 120 with
		// mod 5 still gives a gain of 20.
		this.valueGain = toValue - fromValue;

		valueLabel.text = this.fromValue.ToString();
		valueGainLabel.text = string.Empty;
	}

	public void Play(float offset) {
		// If the value did not change, the labels stay as Setup left them, with the gain blank.
		if(fromValue != toValue) {
			valueLabel.text = ((int)Mathf.Lerp(fromValue, toValue, offset)).ToString();
			valueGainLabel.text = "+" + ((int)Mathf.Lerp(0, valueGain, offset)).ToString();
		}
	}

	public void ForceDone() {
		Play(1f);
	}
}
