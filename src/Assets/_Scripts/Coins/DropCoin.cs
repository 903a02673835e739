/*
 * Shows a dropped coin: Play places the coin at a battlefield position and spawns a damage-text
 * prefab that displays the coin value. It then starts WaitForCollect, which plays the drop sound
 * and waits dropAnimTime. After that, Complete credits dropValue to the HUD and reports the object
 * to BattleFieldUICamera. SetUp fills static cameras shared by every instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class DropCoin : MonoBehaviour
{
	/// <summary>
	/// Seconds WaitForCollect waits between the drop sound and crediting the coin.
	/// </summary>
	private const float dropAnimTime = 1.0f;
	private const float timePerDistance = 41f;

	private Transform mT;
	private static Vector3 UISeedPos = new Vector3(-17, 16, -5);
	public static Camera BattleSceneCamera = null;
	public static Camera UICamera = null;
	private Animation mAnim;
	private Material mMat;
	public AnimationClip dropAnim;
	private AnimationClip collectAnim;
	private int dropValue;
	private float collectAnimTime = 1.0f;

	/// <summary>
	/// Static fields, so one call configures both cameras for every DropCoin.
	/// </summary>
	public static void SetUp(Camera theUICamera, Camera theBattleSceneCamera)
	{
		BattleSceneCamera = theBattleSceneCamera;
		UICamera = theUICamera;
	}

	/// <summary>
	/// Entry point: it fills mT, mAnim, mMat and dropValue before any coroutine reads them.
	/// </summary>
	public void Play(Vector3 battleFieldPosition, int coinValue)
	{
		mT = transform;
		mAnim = GetComponent<Animation>();
		mMat = GetComponent<Renderer>().material;
		dropValue = coinValue;
		transform.position = battleFieldPosition;
		PlayDropCoin(battleFieldPosition, coinValue);
	}

	///coin動畫
	private void PlayDropCoin(Vector3 performPos, int coinValue)
	{
		string eff_path = "EffectsFX/Prefabs/BattleAttack/DamageDisplay";
		if (eff_path.CompareTo(string.Empty) != 0)
		{
			// The text prefab is parented under the scene controller, apart from this coin, and
			// set inactive before Setup and PlayCoinText get the same position and value.
			Transform obj = Common.GetPrefab(eff_path);
            obj.SetParent(TempSceneController.GetInstance().transform);
			obj.gameObject.SetActive(false);
			obj.GetComponent<DamageText>().Setup();
			obj.GetComponent<DamageText>().PlayCoinText(performPos, coinValue);
		}

		StartCoroutine(WaitForCollect());
	}

	private IEnumerator WaitForCollect()
	{
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_money_drop", 0.0f, false);
		yield return new WaitForSeconds(dropAnimTime);
		StartCoroutine(Complete(0));
	}

	/// <summary>
	/// Called with 0, so crediting happens one frame after the 1 second drop wait.
	/// </summary>
	private IEnumerator Complete(float flyTime)
	{
		yield return new WaitForSeconds(flyTime);

		// dropValue is credited once per Play, before the end of the drop is reported.
		BattleUIController.getInstance().hud.AddCoin(dropValue);
		BattleFieldUICamera.GetInstance().reportDropEnd(gameObject);
	}
}
