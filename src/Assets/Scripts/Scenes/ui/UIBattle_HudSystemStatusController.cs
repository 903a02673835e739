using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>The system messages shown over the battle for a while (co-op players joining or leaving).</summary>
public class UIBattle_HudSystemStatusController : MonoBehaviour
{
	public Text messageText;

	private BattleUIController battleUIController;

	public void Setup(BattleUIController battleUIController, GameData gameData)
	{
		this.battleUIController = battleUIController;
		messageText.gameObject.SetActive(false);
	}

	public void ShowMessage(string message, float liveTime)
	{
		messageText.text = message;
		messageText.gameObject.SetActive(true);
		StopCoroutine("hideMessage");
		StartCoroutine("hideMessage", liveTime);
	}

	private IEnumerator hideMessage(float liveTime)
	{
		yield return new WaitForSeconds(liveTime);
		messageText.gameObject.SetActive(false);
	}
}
