/*
 * Shows a before/after pair of value/max readouts and plays a gain animation with a pop-up sound
 * when any of the four numbers differ. Refresh stores the numbers, fills both labels and clears
 * the animator's isGain flag. Play is a coroutine meant to run after Refresh, because it reads the
 * values Refresh stored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIHeroUpgrade_BonusControl : iMono {
	public Animator animator;
	public Text valueFromLabel;
	public Text valueToLabel;
	private int valueBefore;
	private int valueAfter;
	private int valueMaxBefore;
	private int valueMaxAfter;

	private bool haveChange {
		get { return valueBefore != valueAfter || valueMaxBefore != valueMaxAfter; }
	}

	public void Setup(string title) {
		valueBefore = 0;
		valueAfter = 0;
		valueMaxBefore = 0;
		valueMaxAfter = 0;
	}

	public void Refresh(int valueBefore, int valueAfter, int valueMaxBefore, int valueMaxAfter) {
		this.valueBefore = valueBefore;
		this.valueAfter = valueAfter;
		this.valueMaxBefore = valueMaxBefore;
		this.valueMaxAfter = valueMaxAfter;

		valueFromLabel.text = valueBefore.ToString() + "/" + valueMaxBefore.ToString();
		valueToLabel.text = valueAfter.ToString() + "/" + valueMaxAfter.ToString();
		animator.SetBool("isGain", false);
	}
	
	public IEnumerator Play() {
		// When nothing changed, the sound and animation are skipped and the coroutine ends after
		// one frame.
		if(haveChange) {
			AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/score_board_pop_up", 0f, false);
			animator.SetBool("isGain", haveChange);
			yield return new WaitForSeconds(0.1f);
		}
		yield return null;
	}
}
