using UnityEngine;
using System.Collections;

/// <summary>A spark of SP a hero gains on the field: it flies to the hero's icon on the HUD, then the SP is added and the icon's ring shows it.</summary>
public class SoulPoint : MonoBehaviour
{
	private const float FLY_TIME = 0.5f;

	public static Camera BattleSceneCamera = null;
	public static Camera UICamera = null;

	public static void SetUp(Camera theUICamera, Camera theBattleSceneCamera)
	{
		UICamera = theUICamera;
		BattleSceneCamera = theBattleSceneCamera;
	}

	public void GoSoul(Heros hero, SuperSkills superSkill, BattleHeroIcon icon, int value)
	{
		StartCoroutine(fly(hero, superSkill, icon, value));
	}

	private IEnumerator fly(Heros hero, SuperSkills superSkill, BattleHeroIcon icon, int value)
	{
		Vector3 from = transform.position;
		Vector3 to = from;
		if (icon != null && UICamera != null && BattleSceneCamera != null)
		{
			to = BattleSceneCamera.ScreenToWorldPoint(UICamera.WorldToScreenPoint(icon.transform.position));
			to.z = from.z;
		}
		float time = 0;
		while (time < FLY_TIME)
		{
			transform.position = Vector3.Lerp(from, to, time / FLY_TIME);
			time += Time.deltaTime;
			yield return 0;
		}
		if (superSkill != null)
		{
			superSkill.GainSP(value);
		}
		if (hero != null)
		{
			hero.UpdateSPBar();
		}
		BattleFieldUICamera.GetInstance().ReportSpEnd(gameObject);
	}
}
