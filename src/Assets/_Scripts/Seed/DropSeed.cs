using UnityEngine;
using System.Collections;

/// <summary>A hero card a monster dropped: it pops on the field, then flies to the chest icon of the HUD.</summary>
public class DropSeed : MonoBehaviour
{
	private const float FLY_TIME = 0.7f;
	private const float DROP_TIME = 1.0f;

	public static Camera BattleSceneCamera = null;
	public static Camera UICamera = null;

	public static void SetUp(Camera theUICamera, Camera theBattleSceneCamera)
	{
		UICamera = theUICamera;
		BattleSceneCamera = theBattleSceneCamera;
	}

	public void GoSeed(Vector3 battleFieldPosition, int rarity)
	{
		battleFieldPosition.z = battleFieldPosition.z - 5;
		transform.position = battleFieldPosition;
		transform.localScale = Vector3.one * (1f + 0.1f * rarity);
		StartCoroutine(collect());
	}

	private IEnumerator collect()
	{
		yield return new WaitForSeconds(DROP_TIME);
		Vector3 from = transform.position;
		Vector3 to = from;
		if (UICamera != null && BattleSceneCamera != null)
		{
			to = BattleSceneCamera.ScreenToWorldPoint(UICamera.WorldToScreenPoint(BattleUIController.getInstance().hud.GetBoxPosition()));
			to.z = from.z;
		}
		float time = 0;
		while (time < FLY_TIME)
		{
			transform.position = Vector3.Lerp(from, to, time / FLY_TIME);
			time += Time.deltaTime;
			yield return 0;
		}
		BattleFieldUICamera.GetInstance().reportDropEnd(gameObject);
	}
}
