/*
 * Coin pickup. On hero contact it builds a legacy clip that flies the coin from its battle-field
 * spot to the HUD coin position. After 70 percent of that flight time it adds its value to the HUD
 * and to the scene controller, then destroys itself. With no Animation the coin is credited at
 * once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class ItemCoin : Item
{
	
	private const float timePerDistance = 21f;
	
	public Image coinUISprite;
	private AnimationClip collectAnim;
	
	public GameObject flyCoin;
	
	protected override void ItemResponse()
	{
		flyCoin.layer = LayerMask.NameToLayer("UI");
		
		if(mAnim != null)
		{
			mAnim.gameObject.SetActive(true);
			AnimationCurve x = new AnimationCurve();
			AnimationCurve y = new AnimationCurve();
			AnimationCurve z = new AnimationCurve();
			// The world position goes to a screen point through the battle-field camera, then back
			// into the UI camera's world space, so both ends share one space.
			Vector3 from = TempSceneController.GetInstance().battleCamera.battleFieldCamera.WorldToScreenPoint(transform.position);

			from = TempSceneController.GetInstance().battleUIController.mCamera.ScreenToWorldPoint(from);
			
			from.z = -5;
			
			Vector3 to = TempSceneController.GetInstance().battleUIController.hud.GetCoinPosition();
			
			float distance = Vector3.Magnitude(from - to);
			
			//Fly Time
			float time = distance / timePerDistance;
			
			x.AddKey(0.0f, from.x);
			x.AddKey(time, to.x);
			y.AddKey(0.0f, from.y);
			y.AddKey(time, to.y);
			z.AddKey(0.0f, from.z);
			z.AddKey(time, to.z);
			
			collectAnim = new AnimationClip();
			collectAnim.legacy = true;
			
			collectAnim.SetCurve(string.Empty, typeof(Transform), "localPosition.x", x);
			collectAnim.SetCurve(string.Empty, typeof(Transform), "localPosition.y", y);
			collectAnim.SetCurve(string.Empty, typeof(Transform), "localPosition.z", z);
			
			mAnim.AddClip(collectAnim, "cA");
			mAnim.Play("cA");
			StartCoroutine(Complete(time * 0.7f));
		}
		else
		{
			StartCoroutine(Complete(0f));
		}
	}

	private IEnumerator Complete(float flyTime)
	{
		yield return new WaitForSeconds(flyTime);
		
		BattleUIController.getInstance().hud.AddCoin(value);
        TempSceneController.GetInstance().AddCoin(value);

		Destroy(gameObject);
	}
}
