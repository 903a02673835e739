using UnityEngine;

/// <summary>The hyper-space backdrop's fade: mStatus 0 fades it in, 1 fades it out (then it hides).</summary>
public class MixSpaceEffect : MonoBehaviour
{
	private const float FADE_SPEED = 2f;

	public float alpha;
	public int mStatus;

	private void Update()
	{
		if (mStatus == 0)
		{
			alpha = Mathf.Min(1f, alpha + FADE_SPEED * Time.deltaTime);
		}
		else
		{
			alpha = Mathf.Max(0f, alpha - FADE_SPEED * Time.deltaTime);
			if (alpha == 0)
			{
				transform.parent.parent.gameObject.SetActive(false);
			}
		}
		Renderer r = GetComponent<Renderer>();
		if (r != null)
		{
			Color c = r.material.color;
			c.a = alpha;
			r.material.color = c;
		}
	}
}
