/*
 * Shows a star for one objective: Setup hides it at zero scale and Play pops it in when the
 * objective is done. Play returns 0.3s for a done objective and 0 otherwise, so a caller waiting
 * on it moves past undone objectives at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattleResult_ObjectiveStar : iMono 
{
	// === SERIALIZED FIELDS === //
	public Image starImage;

	// === PRIVATE FIELDS === //
	private UIBattleResult_Data.Objective objective;
	private Tween tween;
	private bool isPlaying = false;

	// === PUBLIC METHODS === //

	public void Setup(UIBattleResult_Data.Objective objective)
	{
		this.objective = objective;

		starImage.transform.localScale = Vector3.zero;
		starImage.gameObject.SetActive(false);
	}

	public float Play()
	{
		isPlaying = true;
		starImage.gameObject.SetActive(objective.isDone);

		if(objective.isDone)
		{
			if(tween != null)
			{
				tween.Stop();
			}

			AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/star");

			tween = Tween.Add(gameObject, 0.25f, (offset) => 
			{
				// The star grows from 0.2 to full scale over the 0.25s tween, not from zero.
				var scale = Easing.linear(0.2f, 1f, offset);
				starImage.transform.localScale = new Vector3(scale, scale, scale);
			}, EaseType.easeOutBack);

			return 0.3f;
		}

		return 0f;
	}

	public void ForceDone()
	{
		// Only a star whose Play never ran is set to its final state.
		if(isPlaying)
			return;

		if(tween != null)
		{
			tween.Stop();
		}

		starImage.gameObject.SetActive(objective.isDone);
		starImage.transform.localScale = Vector3.one;
		AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/star", 0f, true);
	}
}
