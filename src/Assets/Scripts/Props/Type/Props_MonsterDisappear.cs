/*
 * A ground area that acts on monsters and bosses entering it, with the behaviour chosen by the
 * type parameter. Type 0 marks monsters to disappear while they are inside and clears the mark on
 * exit. Type 1 kills the monster outright, and type 2 ends the game. Monsters with zero hP are
 * ignored, and so are callbacks during the monster spawn state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Props_MonsterDisappear : Props
{
	public Props_TriggerObject triggerObject;

	private int type;
	public List<Coins> inAreaList = new List<Coins>();
	public List<GameObject> image = new List<GameObject>();

	public override void setup(PropsServerData propsData) {
		base.setup(propsData);

		triggerObject.setup(new Props_TriggerObject.TriggerObjectCallback(triggerObjectCallback));
		setPositionToGround();

		type = getIntParam(KEY_type, 0);
		// Activates the image at index type only when the list is long enough; otherwise no image
		// is activated.
		if (image.Count > type) {
			image[type].SetActive(true);
		}
	}

	protected void triggerObjectCallback(Props_TriggerObject triggerObject, Props_TriggerObject.TriggerType triggerType, Collider2D other) {
		Monster monster = other.GetComponent<Monster>();
		if (monster == null) return;
		if ((float)monster.hP == 0) return;
		if(tempSceneController.battleState == BattleProcess.BattleStates.MONSTERSPAWN)
			return;
		if (monster.battleObjectType == BattleObject.BattleObjectType.MONSTER ||
			monster.battleObjectType == BattleObject.BattleObjectType.BOSS) {
			switch(triggerType) {
			case Props_TriggerObject.TriggerType.ENTER:
				// Each monster is kept in inAreaList only once, so a repeated ENTER does not add
				// it again.
				if (type == 0 && !inAreaList.Contains(monster)) {
					inAreaList.Add(monster);
					monster.willDisappear = true;
				} else if (type == 1) {// for boss disappear type
					monster.mHP = 0;
					tempSceneController.MonsterKilled(monster);
					monster.EndAction();
				} else if (type == 2) {
					BattleUIController.getInstance().setSkipContinue(true);
					tempSceneController.GameOver();
				}
				break;
			case Props_TriggerObject.TriggerType.EXIT:
				if (inAreaList.Contains(monster)) {
					inAreaList.Remove(monster);
					monster.willDisappear = false;
				}
				break;
			}
			// The stat is counted for every callback that passes the checks above, whatever its
			// trigger type, exits included.
			StatisticController.GetInstance().AddToBattleStat(BattleStatName.Enemy_Land_On_Circle);
		}
	}

	public override void load (PropsSaveData saveData) {
		base.load(saveData);
		// Re-grounds the prop after the saved data is restored, as setup does.
		setPositionToGround();
	}
}
