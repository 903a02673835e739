/*
 * Freeze status for a hero coin. Install hides its base effect, blocks action, stops movement,
 * marks its UI icon and swaps the face sprite to an ice material; uninstall reverses each step and
 * plays a break effect. It lasts one count, checked at end of turn while alive, and can break
 * early at each round end or extra hero move when the random value is below 0.33.
 */
using UnityEngine;

public class StatusFrozen : CoinsStatus {
    private   Material defaultMaterial;
    private   Material FrozenMaterial;

    public StatusFrozen(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusFrozen(Coins myMaster, int lifeCircle) {
        mStatus = CoinsStatus.status.Frozen;
        // It always starts at one count, whatever lifeCircle is.
        mRemain = 1;
        mMaster = myMaster;

    }

    public override void OnInstall() {

        // The effect is found by path (second child, then Base, then its first child), so the
        // prefab must keep that layout.
        GameObject baseEffect = mMaster.transform.GetChild(1).Find("Base").GetChild(0).gameObject;
        if (baseEffect.activeSelf) {
            baseEffect.SetActive(false);
        }
        // A Heros component is required. On a non-hero master, heroCoin is null here.
        Heros heroCoin = mMaster.GetComponent<Heros>();
        BattleUIController.getInstance().setIconFrozen(heroCoin, true);
        heroCoin.canAction = false;
        heroCoin.stopMove();

        base.OnInstall();
        // effect is read only after base.OnInstall has run, and it is scaled to match the coin's
        // display.
        effect.transform.localScale = mMaster.objectDisplay.localScale;
        // The current face material is saved before the swap so OnUninstall can put it back.
        defaultMaterial =
            mMaster.gameObject.GetComponent<HeroDisplayControl>().CoinFaceSprite.material;

        // The material is loaded from Resources at most once per instance.
        if (FrozenMaterial == null)
            FrozenMaterial = (Material)Resources.Load<Material>("EffectsFX/Materials/IceBlockingEffect");

        mMaster.gameObject.GetComponent<HeroDisplayControl>().CoinFaceSprite.material =
             FrozenMaterial;

    }


    public override void OnUninstall() {

        GameObject baseEffect = mMaster.transform.GetChild(1).Find("Base").GetChild(0).gameObject;
        if (!baseEffect.activeSelf) {
            baseEffect.SetActive(true);
        }
        AttackEffectController.getInstance().playFrozenDisappearEffect(mMaster.transform);
        base.OnUninstall();

        Heros heroCoin = mMaster.GetComponent<Heros>();
        BattleUIController.getInstance().setIconFrozen(heroCoin, false);
        heroCoin.canAction = true;
        mMaster.gameObject.GetComponent<HeroDisplayControl>().CoinFaceSprite.material =
         defaultMaterial;

    }

    


    public override void onEndTurn() {
        if (mMaster.surival) {
            UpdateStatus();
        }
    }
    /// <summary>
    /// Re-applies the display scale whenever the effect is added again.
    /// </summary>
    public override void Addeffect() {
        base.Addeffect();
        effect.transform.localScale = mMaster.objectDisplay.localScale;
    }
    public override void onHeroMoveAgain() {
        if (TempSceneController.GetInstance().getRandomValue() < 0.33f)
            mMaster.RemoveStatus(this);
    }
    public override void OnEndRound() {
        if (TempSceneController.GetInstance().getRandomValue() < 0.33f)
            mMaster.RemoveStatus(this);
    }
}
