/*
 * Drives magic circles and on/off constants from a pressure switch that works together with the
 * other switches in its group. afterSetup collects the peer switches that share this group, plus
 * the circles and constants whose group lists contain it. Stepping on the switch records the
 * occupant. Once every peer switch is also occupied, the circles are hidden and the constants
 * turned off. When this switch empties, it restores them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Props_MagicCircleSwitch : Props_Switch
{
	private List<Props_MagicCircle> magicCircleList = new List<Props_MagicCircle>();
	private List<Props_OnOffConst> onOffConstList = new List<Props_OnOffConst>();
	private List<Props_MagicCircleSwitch> magicCircleSwitchList = new List<Props_MagicCircleSwitch>();

	public override void afterSetup() {
		// 一個魔法陣開關，必須控制到所有對應魔法陣的Group裡，
		// 包含相同Group的魔法陣開關
		// 因此這裡取出
		for (int i = 0; i < propsController.propsList.Count; i++) {
			Props props = propsController.propsList[i];
			// Skipping itself keeps this switch out of its own peer list, so the all-occupied
			// check looks only at the other switches.
			if (props == this) continue;
			if (props.propsType == Stage.PropsType.MAGIC_CIRCLE_SWITCH) {
				Props_MagicCircleSwitch magicCircleSwitch = props as Props_MagicCircleSwitch;
				if (group == magicCircleSwitch.group) {
					magicCircleSwitchList.Add(magicCircleSwitch);
				}
			} else if (props.propsType == Stage.PropsType.MAGIC_CIRCLE) {
				Props_MagicCircle magicCircle = props as Props_MagicCircle;
				// A circle can list several groups; break stops it being added twice if this group
				// appears more than once.
				for (int j = 0; j < magicCircle.groupList.Count; j++) {
					if (group == magicCircle.groupList[j]) {
						magicCircleList.Add(magicCircle);
						break;
					}
				}

			} else if (props.propsType == Stage.PropsType.ON_OFF_CONST) {
				Props_OnOffConst onOffConst = props as Props_OnOffConst;
				for (int j = 0; j < onOffConst.groupList.Count; j++) {
					if (group == onOffConst.groupList[j]) {
						onOffConstList.Add(onOffConst);
						break;
					}
				}
			}
		}
	}

	protected override void triggerObjectCallback(Props_TriggerObject triggerObject, Props_TriggerObject.TriggerType triggerType, Collider2D other) {
		switch(triggerType) {
		case Props_TriggerObject.TriggerType.ENTER:
		// STAY takes the same path as ENTER, but an object already in triggerList returns early,
		// so repeated STAY calls change nothing.
		case Props_TriggerObject.TriggerType.STAY:
			Heros hero = other.GetComponent<Heros>();
			if (hero != null) {	// 飛行狀態不會觸發開關
				if (hero.isFlying) {
					return;
				}
			}
			if (triggerList.Contains(other.gameObject)) {
				return;
			}
			setSprite(true);
			if (triggerList.Count == 0) {// only first time trigger sound play
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_button_step_on");
			}
			triggerList.Add(other.gameObject);
			// 確認開關需要的數量都到位了
			for (int i = 0; i < magicCircleSwitchList.Count; i++) {
				if (magicCircleSwitchList[i].triggerList.Count <= 0) {
					return;
				}
			}
			// Once all peers are held, this runs again for each new occupant, and this switch is
			// passed to hide.
			for (int i = 0; i < magicCircleList.Count; i++) {
				magicCircleList[i].hide(this);
			}
			for (int i = 0; i < onOffConstList.Count; i++) {
				onOffConstList[i].setOff();
			}
			break;
		case Props_TriggerObject.TriggerType.EXIT:
			removeTrigger(other.gameObject);
			break;
		}
	}

	protected override void removeTrigger(GameObject gameObject) {
		base.removeTrigger(gameObject);
		// Restores the circles and constants as soon as this switch's last occupant leaves, even
		// if peer switches are still occupied.
		if (triggerList.Count <= 0) {
			setSprite(false);
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_button_release");
			for (int i = 0; i < magicCircleList.Count; i++) {
				magicCircleList[i].show(this);
			}
			for (int i = 0; i < onOffConstList.Count; i++) {
				onOffConstList[i].setOn(this);
			}
		}
	}
}
