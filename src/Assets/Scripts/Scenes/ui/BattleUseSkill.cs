using UnityEngine;
using UnityEngine.UI;

/// <summary>The super skill panel while a skill is aimed: its name and the ok and cancel buttons.</summary>
public class BattleUseSkill : MonoBehaviour
{
	public Text skillNameText;
	public Transform okButton;
	public Transform cancelButton;
	public bool blockCancelButton;

	public void show(SkillServerData skill)
	{
		skillNameText.text = skill != null ? skill.name : string.Empty;
		blockCancelButton = false;
		gameObject.SetActive(true);
		check();
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>The ok button is offered when the aimed skill can fire.</summary>
	public void check()
	{
		TempSceneController scene = TempSceneController.GetInstance();
		Heros hero = scene.heroesList[(int)scene.currentHeroID];
		bool canFire = hero != null && hero.mSuperSkillControl != null && hero.mSuperSkillControl.canFire;
		okButton.gameObject.SetActive(canFire);
		cancelButton.gameObject.SetActive(!blockCancelButton);
	}
}
