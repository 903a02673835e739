/*
 * Extends the coin display with bomb visuals. These are a dust particle system moved beside the
 * coin face and a range marker from SceneResources, placed under the displayer, scaled and then
 * hidden. SetUp must run before StartDust or StopDust, because both use the particle system it
 * stores.
 */
using UnityEngine;

public class BombDisplayControl : CoinsDisplayControl
{
    private ParticleSystem movingPar;
    public GameObject redArrow;

    public void SetUp(ParticleSystem movingParticle)
    {

        base.SetUp();

        movingPar = movingParticle;

        // Parenting the particle beside the coin face makes it follow the coin, and the local z of
        // 5 sets its depth.
        movingPar.transform.parent = CoinFaceSprite.transform.parent;
        movingPar.transform.localPosition = new Vector3(0, 0, 5);

        // The dust starts off and is played only while the bomb moves.
        StopDust();

    }

    /// <summary>
    /// The three overloads differ only in which GetRange variant supplies the marker: plain, per
    /// hero or per monster. Each one parents the marker to the displayer, scales it, centers it and
    /// hides it.
    /// </summary>
    public void SetRange(Coins.AttackType attackType, float factor, float factor2)
    {
        Transform rangeObj = SceneResources.GetInstance().GetRange(attackType);
        rangeObj.SetParent(displayer.transform);

        // The marker's first child carries the renderer that ResideRange scales.
        ranger = rangeObj.GetChild(0).GetComponent<Renderer>();
        ResideRange(attackType, factor, factor2, ranger.transform);

        rangeObj.localPosition = new Vector3(0, 0, 0);

        HideRange();
    }
    public void SetRange(Coins.AttackType attackType, float factor, float factor2, Heros theHero)
    {
        Transform rangeObj = SceneResources.GetInstance().GetRange(attackType, theHero);
        rangeObj.SetParent(displayer.transform);

        ranger = rangeObj.GetChild(0).GetComponent<Renderer>();
        ResideRange(attackType, factor, factor2, rangeObj);

        rangeObj.localPosition = new Vector3(0, 0, 0);

        HideRange();
    }

    public void SetRange(Coins.AttackType attackType, float factor, float factor2, Monster theMonster)
    {
        Transform rangeObj = SceneResources.GetInstance().GetRange(attackType, theMonster);
        rangeObj.SetParent(displayer.transform);

        ranger = rangeObj.GetChild(0).GetComponent<Renderer>();
        ResideRange(attackType, factor, factor2, rangeObj);

        rangeObj.localPosition = new Vector3(0, 0, 0);

        HideRange();
    }
    /// <summary>
    /// Scales the ranger renderer's transform uniformly by factor, so factor 2 gives (2, 2, 2).
    /// </summary>
    public void ResideRange(Coins.AttackType attackType, float factor, float factor2, Transform rangeObj)
    {
        ranger.transform.localScale = new Vector3(factor, factor, factor);
    }

    public void StartDust()
    {
        movingPar.Play();
    }
    public void StopDust()
    {
        movingPar.Stop();
    }

}
