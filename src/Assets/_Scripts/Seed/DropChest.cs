/*
 * Animates a dropped treasure chest in battle. GoSeed picks the chest model by rarity, places it
 * at the battlefield position and plays that model's drop animation. After the drop animation's
 * length, a legacy clip built at runtime flies the chest toward the HUD box icon while shrinking
 * it. At 70% of that flight, one box is added to the HUD and the drop end is reported. SetUp must
 * assign both static cameras before any collect flight, since the flight's target is computed
 * through them.
 */
using System.Collections;
using UnityEngine;

public class DropChest : MonoBehaviour
{
	/// <summary>
	/// Local distance covered per second of flight; a distance of 82 gives a 2 second flight.
	/// </summary>
	private const float timePerDistance = 41f;

	private Transform mT;
	private Animation mAnim;
	public GameObject mCloseMat;
	public GameObject goldChestCloseMat;
	public GameObject woodChestCloseMat;
	public GameObject normalChestCloseMat;
	public AnimationClip dropAnim;
	private AnimationClip collectAnim;
	private static Vector3 UISeedPos = new Vector3(-17, 16, -5);
	public static Camera BattleSceneCamera = null;
	public static Camera UICamera = null;
	/// <summary>
	/// Stays at 1 second when the chosen chest model has no Animation component.
	/// </summary>
	private float dropAnimTime = 1.0f;
	private float collectAnimTime = 1.0f;

	public void Start()
	{
		mT = transform;
		mAnim = gameObject.GetComponent<Animation>();
		if (mAnim == null)
		{
			mAnim = transform.GetComponentInChildren<Animation>();
		}

		// The wood chest is the default until GetChestPic picks another.
		mCloseMat = woodChestCloseMat;
	}


	public static void SetUp(Camera theUICamera, Camera theBattleSceneCamera)
	{
		BattleSceneCamera = theBattleSceneCamera;
		UICamera = theUICamera;
	}


	public void GoSeed(Vector3 battleFieldPosition, int Raility)
	{
		mT = transform;
		gameObject.layer = LayerMask.NameToLayer("CoinsUI");
		// Must run before the layer change below, because it switches mCloseMat. A rarity outside
		// 1 to 3 changes nothing and keeps the previous model.
		GetChestPic (Raility);
		mCloseMat.layer = LayerMask.NameToLayer("CoinsUI");
		transform.SetParent(BattleFieldCamera.getInstance().transform.parent);
		// Moves the chest 5 units along z from the given position.
		battleFieldPosition.z = battleFieldPosition.z + -5;
		transform.position = battleFieldPosition;
		PlayDropSeed(battleFieldPosition);
	}

	public void GetChestPic(int Raility)
	{
		switch(Raility)
		{
		case 1:
			woodChestCloseMat.SetActive (true);
			normalChestCloseMat.SetActive (false);
			goldChestCloseMat.SetActive (false);
			mCloseMat = woodChestCloseMat;
			break;
		case 2:
			woodChestCloseMat.SetActive (false);
			normalChestCloseMat.SetActive (true);
			goldChestCloseMat.SetActive (false);
			mCloseMat = normalChestCloseMat;
			break;
		case 3:
			woodChestCloseMat.SetActive (false);
			normalChestCloseMat.SetActive (false);
			goldChestCloseMat.SetActive (true);
			mCloseMat = goldChestCloseMat;
			break;
		}
	}

	private void PlayDropSeed(Vector3 performPos)
	{
		if (mCloseMat.GetComponent<Animation>() != null)
		{
			// A missing clip gives a wait of 0, so the flight starts at once.
			dropAnimTime = mCloseMat.GetComponent<Animation> ().clip == null ? 0 : mCloseMat.GetComponent<Animation> ().clip.length;
			mCloseMat.GetComponent<Animation>().Play();
		}
		StartCoroutine(WaitForCollect());
	}

	private IEnumerator WaitForCollect()
	{
		yield return new WaitForSeconds(dropAnimTime);
		PlayCollectSeed();
	}

	private void PlayCollectSeed()
	{
		if (mAnim != null)
		{
			mAnim.gameObject.SetActive(true);
			var posX = new AnimationCurve();
			var posY = new AnimationCurve();
			var posZ = new AnimationCurve();
			var s = new AnimationCurve();

			// Parenting to the battlefield camera makes localPosition camera-relative. The HUD box
			// position is converted from UI world space to screen space, then to battle world
			// space, then to camera-local space, so both endpoints share one space.
			this.transform.SetParent(BattleFieldCamera.getInstance().transform);
			var localBatteFieldPosition = transform.localPosition;
			// this is ui point
			Vector3 seedPos = UICamera.WorldToScreenPoint(BattleUIController.getInstance().hud.GetBoxPosition());
			// in this camera
			seedPos = BattleSceneCamera.ScreenToWorldPoint(seedPos);
			seedPos = BattleSceneCamera.transform.InverseTransformPoint(seedPos);

			// Both z values are set to 5, so the distance, and with it the flight time, depends on
			// x and y alone.
			seedPos.z = 5f;
			localBatteFieldPosition.z = 5f;

			mCloseMat.transform.localPosition = Vector3.zero;

			float distance = Vector3.Magnitude(localBatteFieldPosition - seedPos);
			float playTime = distance / timePerDistance;
			posX.AddKey(0f, localBatteFieldPosition.x);
			posX.AddKey(playTime, seedPos.x);
			posY.AddKey(0f, localBatteFieldPosition.y);
			posY.AddKey(playTime, seedPos.y);
			posZ.AddKey(0f, localBatteFieldPosition.z);
			posZ.AddKey(playTime, seedPos.z);
			// Scale shrinks from 1 to 0.1 over the same time as the movement.
			s.AddKey(0f, 1f);
			s.AddKey(playTime, 0.1f);
			collectAnim = new AnimationClip();
			collectAnim.legacy = true;
			collectAnim.SetCurve(string.Empty, typeof(Transform), "localPosition.x", posX);
			collectAnim.SetCurve(string.Empty, typeof(Transform), "localPosition.y", posY);
			collectAnim.SetCurve(string.Empty, typeof(Transform), "localPosition.z", posZ);
			collectAnim.SetCurve(string.Empty, typeof(Transform), "localScale.x", s);
			collectAnim.SetCurve(string.Empty, typeof(Transform), "localScale.y", s);
			collectAnim.SetCurve(string.Empty, typeof(Transform), "localScale.z", s);
			mAnim.AddClip(collectAnim, "cA");
			mAnim.Play("cA");
			// Completion fires at 70% of the flight; for a 2 second flight, that is after 1.4
			// seconds.
			StartCoroutine(Complete(playTime * 0.7f));
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/enemy_chest_fly_out", 0f, false);
		}
		else
		{
			// Without an Animation, there is no flight and completion is immediate.
			StartCoroutine(Complete(0f));
		}
	}

	private IEnumerator Complete(float flyTime)
	{
		yield return new WaitForSeconds(flyTime);
		BattleUIController.getInstance().hud.AddBox(1);
		// Restores full scale, undoing the shrink from the collect clip.
		transform.localScale = new Vector3(1, 1, 1);
		BattleFieldUICamera.GetInstance().reportDropEnd(gameObject);
	}


}
