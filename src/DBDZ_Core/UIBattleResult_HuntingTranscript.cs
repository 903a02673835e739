/*
 * Shows the hunting-mode score breakdown in six number labels and hides its container outside
 * hunting mode. Nothing animates: Play only yields one frame and ForceDone has nothing to finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIBattleResult_HuntingTranscript : UIBattleResult_Component 
{
	// === SERIALIZED FIELDS === //
	public RectTransform mainContainer_RT;
	public Text[] value_Labels;

	// === PUBLIC METHODS === //

	public override void Setup(UIBattleResult_Data resultData) 
	{
		mainContainer_RT.gameObject.SetActive(resultData.isHuntingMode);

		if(resultData.isHuntingMode)
		{
			// Labels are filled by fixed index, so value_Labels needs at least six entries in this
			// order: total point, point, kill, die, damage, hurt.
			value_Labels[0].text = resultData.huntingPoint.totalPoint.ToNumberString();
			value_Labels[1].text = resultData.huntingPoint.point.ToNumberString();
			value_Labels[2].text = resultData.huntingPoint.kill.ToNumberString();
			value_Labels[3].text = resultData.huntingPoint.die.ToNumberString();
			value_Labels[4].text = resultData.huntingPoint.damage.ToNumberString();
			value_Labels[5].text = resultData.huntingPoint.hurt.ToNumberString();
		}
	}

	public override IEnumerator Play() 
	{
		yield return null;
	}

	public override void ForceDone() 
	{
		// DO NOTHING
	}
}
