using UnityEngine;
using System.Collections;

/// <summary>The number that pops up over a coin when it is hurt (or a coin drop's value).</summary>
public class DamageText : MonoBehaviour
{
	/// <summary>
	/// BLOCK and BLOCKCRI are the only types Play draws grey; every other type is drawn white.
	/// </summary>
	public enum DamageType
	{
		NORMAL,
		MAGIC_CIRCLE,
		BLOCK,
		BLOCKCRI,
		DAMAGE,
		NORMAL_ATTACK,
		PROPS,
		NONE,
	}

	private const int ANIM_AMOUNT = 3;
	private const float SHOW_TIME = 1f;

	public tk2dTextMesh text;

	public void Setup()
	{
		gameObject.SetActive(false);
	}

	public int getANIM_AMOUNT()
	{
		return ANIM_AMOUNT;
	}

	public void Play(Vector3 fromPos, int damage, Nature.Element element, DamageType damageType, int isEffectDamage, string clipName)
	{
		// Shifted one unit up and one unit lower on z, e.g. (2, 3, 0) becomes (2, 4, -1).
		transform.position = new Vector3(fromPos.x, fromPos.y + 1f, fromPos.z - 1f);
		text.text = damage.ToString();
		text.color = damageType == DamageType.BLOCK || damageType == DamageType.BLOCKCRI ? new Color(0.5f, 0.5f, 0.5f, 1f) : Color.white;
		show(clipName);
	}

	public void PlayCoinText(Vector3 fromPos, int value)
	{
		transform.position = new Vector3(fromPos.x, fromPos.y + 1f, fromPos.z - 1f);
		text.text = "+" + value;
		text.color = Color.yellow;
		show(string.Empty);
	}

	private void show(string clipName)
	{
		gameObject.SetActive(true);
		Animation anim = GetComponent<Animation>();
		// PlayCoinText passes an empty clip name, so coin texts show without an animation.
		if (anim != null && !string.IsNullOrEmpty(clipName))
		{
			anim.Play(clipName);
		}
		// Restarting the timer lets a repeat hit keep the text up for a full SHOW_TIME.
		StopCoroutine("hide");
		StartCoroutine("hide");
	}

	private IEnumerator hide()
	{
		yield return new WaitForSeconds(SHOW_TIME);
		gameObject.SetActive(false);
	}
}
