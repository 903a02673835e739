using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>The "wave n / total" banner.</summary>
public class BattleWave : MonoBehaviour
{
	public Text waveText;

	public void show(int currentWave, int totalWave)
	{
		waveText.text = currentWave + "/" + totalWave;
		gameObject.SetActive(true);
		StopCoroutine("hide");
		StartCoroutine("hide");
	}

	private IEnumerator hide()
	{
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}
}
