/*
 * Collectible egg that adds itself to PropsController on Start and, in its parameterless setup,
 * fetches the scene singletons and hooks its trigger. The first Coins object reported by the
 * trigger marks it triggered, plays the disappear animation and sound, adds item and object battle
 * stats, and deactivates it two seconds later. The triggered flag is saved in b1, and loading a
 * triggered egg deactivates it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Props_Egg : Props
{
	public Props_TriggerObject triggerObject;

	public bool triggered;

	public Animation anim;

	private void Start()
	{
		PropsController.getInstance().add(this);
	}

	public override void setup()
	{
		this.tempSceneController = TempSceneController.GetInstance();
		this.battleFieldCamera = BattleFieldCamera.getInstance();
		this.propsController = PropsController.getInstance();
		this.propsType = Stage.PropsType.EGG;
		this.triggered = false;
		this.triggerObject.setup(new Props_TriggerObject.TriggerObjectCallback(this.triggerObjectCallback));
	}

	protected void triggerObjectCallback(Props_TriggerObject triggerObject, Props_TriggerObject.TriggerType triggerType, Collider2D other)
	{
		Coins component = other.gameObject.GetComponent<Coins>();
		// Any trigger type counts, enter or exit; triggered makes only the first coin collect it.
		if (component != null && !this.triggered)
		{
			this.hide();
		}
	}

	protected void show()
	{
		base.gameObject.SetActive(true);
	}

	protected void hide()
	{
		this.triggered = true;
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Tutorial/character_water_drainer_obtain");
		this.anim.Play("easterEggDisappear");
		base.StartCoroutine(this._hide());
		StatisticController.GetInstance().AddToBattleStat(BattleStatName.Get_Item, 1);
        StatisticController.GetInstance().AddToBattleStat(BattleStatName.Get_Object, 1);
	}

	private IEnumerator _hide()
	{
		// Waits so the disappear animation can play before the object is deactivated.
		yield return new WaitForSeconds(2f);
		base.gameObject.SetActive(false);
		yield break;
	}

	protected override PropsSaveData getSaveData()
	{
		PropsSaveData saveData = base.getSaveData();
		saveData.b1 = this.triggered;
		return saveData;
	}

	public override void load(PropsSaveData saveData)
	{
		base.load(saveData);
		this.triggered = saveData.b1;
		if (this.triggered)
		{
			base.gameObject.SetActive(false);
		}
	}
}
