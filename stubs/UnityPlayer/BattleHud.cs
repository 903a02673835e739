// What the battle scene's HUD holds hidden until the battle shows it (scenes are not written; the player sets the
// battle UI's parts as the scene would hold them, on the battle scene's load): the popups and banners, and on the
// hero icon (the one the battle copies for each hero) the moved, dead, frozen, stunned and skip-skill marks, the
// skill-ready mark and the leader and partner badges. The hero icon's touch area is a box the UI camera's ray
// finds (its hold button, which names the icon and sends it the hold and the lift), the UI camera seeing the 1024-high HUD.
// The item popup's bomb button, its text and free mark are the bomb slot's; each slot's button uses its item.
// The hero card's hide clip, at its end, leaves the cards hidden (BattleInfoClips), as its last keys do.
using System.Linq;
using UnityEngine;

public static class BattleHud
{
	public static void Build()
	{
		BattleUIController ui = Object.FindObjectOfType<BattleUIController>();
		if (ui == null || ui.setuped) return;
		BattleHeroIcon icon = ui.battleHeroIconList[0];
		var hidden = new Component[] { ui.battleContinue, ui.battleItemPopup, ui.battleUseSkill, ui.battleWave, ui.battleStageName, ui.minigameRewardPopup }
			.Select(c => c.gameObject)
			.Concat(new[] { ui.loseObject, ui.winObject, ui.huntCompleteObject, ui.turnEndObject, ui.yourTurnObject, ui.bossObject, ui.skillAlert, ui.flickTextObject,
				ui.tutor_block_canvas, ui.tutorTipsTap_Icon, ui.tutorTipsTap_ConfirmSkill })
			.Concat(new[] { ui.battleTurn.heroTurn, ui.battleTurn.bigHeroTurn, ui.battleTurn.monsterTurn, ui.battleTurn.bigMonsterTurn, ui.battleCombo.fullTeamBonus, ui.battleCombo.passiveBonus })
			.Concat(new[] { icon.movedObject, icon.dieIcon, icon.frozenObject, icon.stunObject, icon.SkipSkillObject, icon.skillOkObject, icon.leaderObject, icon.friendObject, icon.statusIcon.gameObject });
		foreach (GameObject part in hidden.Where(p => p != null)) part.SetActive(false);
		icon.holdButton.gameObject.AddComponent<BoxCollider>().size = new Vector3(120f, 120f, 10f);
		icon.holdButton.obj = icon.gameObject;
		icon.holdButton.target = icon.gameObject;
		icon.holdButton.holdMessage = "onHoldIcon";
		icon.holdButton.upMessage = "onUpIcon";
		ui.mCamera.orthographicSize = 512f;
		BattleItemPopup items = ui.battleItemPopup;
		BattleItemSlot bomb = items.battleItemSlotList[0];
		foreach (Component part in new Component[] { bomb.button, bomb.buttonText, bomb.freeObject }) Object.DestroyImmediate(part.gameObject);
		bomb.button = items.bombButton;
		bomb.buttonText = items.bombButtonText;
		bomb.freeObject = items.bombButtonFree;
		foreach (Component part in new Component[] { bomb.button, bomb.buttonText, bomb.freeObject }) part.transform.SetParent(bomb.transform, false);
		foreach (BattleItemSlot slot in items.battleItemSlotList) slot.button.onClick.AddListener(slot.onClickUse);
		ui.battleInfoController.gameObject.AddComponent<BattleInfoClips>();
	}
}

/// <summary>The hero card's hide clip played to its end: the cards hidden, the clip done.</summary>
public class BattleInfoClips : MonoBehaviour
{
	void Update()
	{
		BattleInfoController info = GetComponent<BattleInfoController>();
		AnimationState hide = info.animation["battleInfoHide"];
		if (!hide.enabled || info.animation.isPlaying) return;
		foreach (BattleHeroInfo card in info.battleHeroInfoList) card.gameObject.SetActive(false);
		hide.enabled = false;
	}
}
