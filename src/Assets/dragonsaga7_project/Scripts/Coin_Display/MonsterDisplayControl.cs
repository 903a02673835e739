using UnityEngine;

/// <summary>A monster's display: the range and face (CoinsDisplayControl), the dust it raises when moving and the rounds left before it acts.</summary>
public class MonsterDisplayControl : CoinsDisplayControl
{
	ParticleSystem movingPar;
	public TextMesh remainRoundText;

	public void SetUp(ParticleSystem movingParticle)
	{
		base.SetUp();
		movingPar = movingParticle;
		movingPar.transform.SetParent(transform);
		movingPar.transform.localPosition = new Vector3(0, 0, 5);
		movingPar.gameObject.SetActive(false);
	}

	public void StartDust()
	{
		movingPar.gameObject.SetActive(true);
		movingPar.Play();
	}

	public void StopDust()
	{
		movingPar.Stop();
	}

	/// <summary>Shows how many rounds are left before the monster acts.</summary>
	public void UpdateRemainRound(int remainRound)
	{
		remainRoundText.text = remainRound.ToString();
		remainRoundText.gameObject.SetActive(remainRound > 0);
	}
}
