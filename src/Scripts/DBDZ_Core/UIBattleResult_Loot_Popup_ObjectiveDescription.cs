/*
 * Shows one objective line with a tick. For a done objective, Play shows the tick, runs the
 * Complete animation with a sound and returns 0.3s; for an undone one it returns 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattleResult_Loot_Popup_ObjectiveDescription : iMono  
{
	// === SERIALIZED FIELDS === //
	public Animator animator;
	public Image tick_Image;
	public Text description_Label;

	// === PRIVATE FIELDS === //
	private UIBattleResult_Data.Objective objective;
	public bool isPlaying = false;

	// === PUBLIC METHODS === //
	public void Setup(UIBattleResult_Data.Objective objective)
	{
		this.objective = objective;
		description_Label.text = objective.description;

		tick_Image.transform.localScale = Vector3.zero;
		tick_Image.gameObject.SetActive(false);
	}

	public float Play()
	{
		tick_Image.gameObject.SetActive(objective.isDone);

		if(objective.isDone)
		{
			isPlaying = true;

			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_tick");

			animator.Play("Complete");

			return 0.3f;
		}

		return 0f;
	}

	public void ForceDone()
	{
		// isPlaying is set only for done objectives, so ForceDone still runs for undone ones,
		// where it just keeps the tick hidden.
		if(isPlaying)
			return;

		tick_Image.gameObject.SetActive(objective.isDone);

		if(objective.isDone)
		{
			animator.Play("Complete");
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_tick", 0f, true);
		}
	}
}
