/*
 * Shows one mission row with a description, a tick and an animator. Setup shows a mission cleared
 * in an earlier run with its tick already visible at 30% opacity. Play runs the Complete animation
 * and the tick sound only for a mission cleared this time, then waits 0.25s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIBattleResult_MissionRow : iMono 
{
	// === SERIALIZED FIELDS === //
	public Text descriptionLabel;
	public Image tickImage;
	public CanvasGroup canvasGroup;
	public Animator animator;

	// === PRIVATE FIELDS === //
	private UIStageMissionData missionData;

	// === ACCESSORS === //
	public bool isClearThisTime { get; private set; }
	public bool isPlayed { get; private set; }

	// === PUBLIC METHODS === //

	public void Setup(UIStageMissionData missionData, bool isClearThisTime)
	{
		this.missionData = missionData;
		this.isClearThisTime = isClearThisTime;

		descriptionLabel.text = missionData.name;

		if(missionData.clear && !isClearThisTime)
		{
			tickImage.transform.localScale = Vector3.one;
			canvasGroup.alpha = 0.3f;
		}
		else
		{
			tickImage.transform.localScale = Vector3.zero;
			canvasGroup.alpha = 1f;
		}
	}

	public IEnumerator Play()
	{
		if(missionData.clear && isClearThisTime)
		{
			isPlayed = true;

			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_tick");

			animator.Play("Complete");

			yield return new WaitForSeconds(0.25f);
		}

		yield return null;
	}

	public void ForceDone()
	{
		// isPlayed turns true here even for rows with nothing to animate, and that lets the
		// mission component report that nothing is left to skip.
		StopAllCoroutines();

		isPlayed = true;

		if(missionData.clear && isClearThisTime)
		{
			animator.Play("Complete");
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_tick");
		}
	}
}
