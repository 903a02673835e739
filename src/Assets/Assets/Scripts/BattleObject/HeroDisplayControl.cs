/*
 * Controls a hero coin's visual extras. These are a moving-dust particle system parented beside
 * the face sprite, a red arrow marking that the hero can move, and the sound and range animation
 * played when showing attack range. SetUp must run before the dust or arrow methods, since it
 * assigns movingPar and the arrow.
 */
using UnityEngine;

public class HeroDisplayControl : CoinsDisplayControl
{		
    ParticleSystem movingPar;
    public Transform redArrowLayer;
    public GameObject redArrow;



    /// <summary>
    /// The arrow is fetched only when none is assigned, using the hero's hunterPlayerIndex, and is
    /// then parented under redArrowLayer.
    /// </summary>
    public void SetUp(ParticleSystem movingParticle,Heros hero)
    {
        base.SetUp();
        movingPar = movingParticle;

        movingPar.transform.SetParent(CoinFaceSprite.transform.parent);
        movingPar.transform.localPosition = new Vector3(0, 0, 5);
        movingPar.gameObject.SetActive(false);

        if (redArrow == null)
        {
            redArrow = TempSceneController.GetInstance().getHeroRedArrow(hero.hunterPlayerIndex);
            redArrow.transform.SetParent(redArrowLayer);
            redArrow.transform.localScale = new Vector3(1, 1, 1);
        }

        float scaleFactor = redArrow.transform.parent.localScale.x;
        // Counter-scales the arrow against its parent's x scale, so a parent scale of 2 gives the
        // arrow 0.5.
        redArrow.transform.localScale = new Vector3(1 / scaleFactor, 1 / scaleFactor, 1);
        float coinHeight = 0;
        if (CoinFaceSprite != null && CoinFaceSprite.sprite != null)
        {
            // Places the arrow above the face sprite by half the sprite's pixel height divided by
            // 128, plus 0.5. A 256-pixel-high sprite gives 1 + 0.5 = 1.5 above its y. With no
            // sprite the arrow sits at world y 0.
            coinHeight = CoinFaceSprite.transform.position.y + CoinFaceSprite.sprite.rect.height / 128 / 2 + 0.5f;
        }


        redArrow.transform.position = new Vector3(redArrow.transform.parent.position.x, coinHeight, redArrow.transform.position.z);
    }



    public void SetTrailWidth(float size)
    {

    }

    public void DisplayCanMove()
    {
        redArrow.SetActive(true);
    }
    public void HideCanMove()
    {
        // In a TempSceneController_Hunter scene the arrow stays visible.
        if (!(TempSceneController.GetInstance() is TempSceneController_Hunter))
        {
            redArrow.SetActive(false);
        }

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

    public override void DisplayCanAttack()
    {
        // An enabled ranger means the range is already shown, so the sound and animation are not
        // replayed.
        if (ranger.enabled == true)
        {
            return;
        }

        // Heroes whose teamID differs from the current hero ID get the secondary targeting sound.
        if ((int)GetComponent<Heros>().teamID != (int)TempSceneController.GetInstance().currentHeroID)
        {
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/alt/targeting_area_secondary");
        }
        else
        {
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_attack_blue_area");
        }
        DisplayRangeWithAnim();
    }
    public void ResetDust()
    {
        // Deactivates the particle, resets its local position and reactivates it, so the dust
        // restarts from the coin.
        movingPar.gameObject.SetActive(false);
        movingPar.transform.localPosition = new Vector3(0, 0, 5);
        movingPar.gameObject.SetActive(true);
    }
}
