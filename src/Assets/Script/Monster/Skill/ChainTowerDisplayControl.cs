/*
 * Extends the coin display for a chain tower. SetRange fetches an attack-range marker from
 * SceneResources, either plain, for a hero or for a monster, and parents it under the displayer.
 * It then scales the marker's first child renderer and hides the marker until it is shown.
 */
using UnityEngine;

public class ChainTowerDisplayControl : CoinsDisplayControl {

    public ChainTower mChainTower;

    public tk2dTextMesh mText;
    public MonsterRemainRound monsterRemainRound;

    public override void SetUp()
    {
        base.SetUp();
        // Runs after base.SetUp, so the text mesh reference ends up cleared whatever the base set.
        mText = null;
    }

    public void UpdateRemainRound(int remain) {
    }
 
    public  void SetRange(Coins.AttackType attackType, float factor, float factor2)
    {
        Transform range = SceneResources.GetInstance().GetRange(attackType);
       
        range.SetParent(displayer.transform);
    
        // ranger must be assigned before ResideRange is called, because ResideRange scales
        // ranger's transform rather than its rangeObj argument.
        ranger = range.GetChild(0).GetComponent<Renderer>();
        ResideRange(attackType, factor, factor2, ranger.transform);

        // Centres the marker on the displayer after reparenting, since SetParent keeps the world
        // position by default.
        range.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        HideRange();
    }

    public  void SetRange(Coins.AttackType attackType, float factor, float factor2,  Heros theHero)
    {
        Transform range = SceneResources.GetInstance().GetRange(attackType, theHero);

        range.SetParent(displayer.transform);

        ranger = range.GetChild(0).GetComponent<Renderer>();
        ResideRange(attackType, factor, factor2, range);

        range.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        HideRange();
    }

    public  void SetRange(Coins.AttackType attackType, float factor, float factor2, Monster theMonster)
    {
        Transform range = SceneResources.GetInstance().GetRange(attackType, theMonster);

        range.SetParent(displayer.transform);

        ranger = range.GetChild(0).GetComponent<Renderer>();
        ResideRange(attackType, factor, factor2, range);

        range.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        HideRange();
    }

    public void ResideRange(Coins.AttackType attackType, float factor, float factor2, Transform rangeObj) {
        ranger.transform.localScale = new Vector3(factor, factor, factor);            
    }
}
