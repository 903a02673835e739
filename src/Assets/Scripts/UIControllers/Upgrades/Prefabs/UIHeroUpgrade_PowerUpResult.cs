/*
 * Power-up result view with two parts: a play section that animates from the old stats to the new
 * ones, and a done section that shows the final state. Only the play section starts visible; Done
 * swaps to the done section and forces its attributes to their end values.
 */
using UnityEngine;
using System.Collections;

public class UIHeroUpgrade_PowerUpResult : UIHeroUpgrade_ResultBase {
	public UIHeroUpgrade_PowerUpResult_Play playSection;
	public UIHeroUpgrade_PowerUpResult_Done doneSection;

	#region Base
	protected override void SetupUI() {
		playSection.Setup(fromHeroData);
		doneSection.Setup(fromHeroData);
		playSection.SetActive(true);
		doneSection.SetActive(false);
	}

	protected override void SetupResult() {
		playSection.SetupResult(toHeroData);
		doneSection.SetupResult(toHeroData);
	}
	
	protected override IEnumerator PlayAnimation() {
		yield return StartCoroutine(playSection.Play());
	}

	protected override void Done() {
		doneSection.SetActive(true);
		doneSection.ForceDone();
		playSection.SetActive(false);
	}
	#endregion
}
