/*
 * A one-shot circle prop that collects resting coins in its trigger and, after the heroes'
 * attacks, knocks them away from its centre and damages them. show places it at a random spot from
 * MagicCircleController and restores its size. The trigger callback keeps triggerList in step with
 * enter and exit events. afterAllHeroAttack runs action, which pushes and damages each listed
 * coin, grows the circle, then clears the list and hides the prop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Props_PushCircle : Props {

    public Props_TriggerObject triggerObject;

    public bool triggered;

    private List<Coins>  triggerList;

    private float atkp;

    private float circleScale;

    public override void setup(PropsServerData propsData)
    {
        base.setup(propsData);

        this.triggerObject.setup(this.triggerObjectCallback);

        this.atkp = this.getFloatParam(KEY_atkp, 0);

        this.triggerList = new List<Coins>();

        // The initial size is cached so that show can undo the growth done in action.
        this.circleScale = this.scaleObject.localScale.x;

    }//setup()

    public void show( ) {

        this.triggerList.Clear();
        Vector3 circlePos = MagicCircleController.getInstance().getCircleRandomPos(this.scale);
        transform.position = new Vector3( circlePos.x, circlePos.y, tempSceneController.GetDepth(new Vector3(circlePos.x ,circlePos.y, 0)));
        this.setPositionToGround();

        this.scaleObject.localScale = new Vector3(circleScale, circleScale, 1.0f);

        this.gameObject.SetActive(true);
    }//show()

    public void hide() {
        this.gameObject.SetActive(false);
    }//hide()

    public override void afterAllHeroAttack()
    {
        if ( this.triggerList.Count == 0 ) {
            return ;
        }

        StartCoroutine(action());
    }
 
    private IEnumerator action() {
        foreach (Coins coin in this.triggerList) {

            // The knockback force is fixed and does not depend on scale or distance.
            float force = 200f;

            if (!coin.isActiveAndEnabled) {
                continue;
            }

            // Points from the circle's centre to the coin, so coins are pushed outward.
            Vector3 targetPos = coin.transform.position - transform.position;

            coin.KnockedBack(targetPos.normalized, force);
            // atkp is a fraction of max HP: atkp 0.1 on 500 HP deals 50.
            coin.DirectDamage(coin.maxHP * this.atkp, true, DamageText.DamageType.NORMAL);
            battleFieldCamera.propsAttack(this, coin.transform);
        }
        
        float _scale = 1.0f;
        // Grows by 3 * scale per second until it reaches 1.7 times the cached size; circleScale 1
        // with scale 2 takes about 0.12 s.
        while (this.scaleObject.localScale.x < this.circleScale * 1.7f) {
            _scale = this.scaleObject.localScale.x + Time.deltaTime * this.scale * 3;
            this.scaleObject.localScale = new Vector3(_scale, _scale, 1);
            yield return 0;
        }
        this.scaleObject.localScale = new Vector3(_scale, _scale, 1);

        yield return new WaitForSeconds(1.0f);
        this.triggerList.Clear();
        hide();
        
        
    }//action()

    protected void triggerObjectCallback(Props_TriggerObject triggerObject, Props_TriggerObject.TriggerType triggerType,
        Collider2D other)
    {
        Coins coin = other.GetComponent<Coins>();

        // An exit removes a listed coin; a non-coin gives null, which is never in the list.
        if (triggerType == Props_TriggerObject.TriggerType.EXIT) {
            if (this.triggerList.Contains(coin)) {
                this.triggerList.Remove(coin);
            }
            return;
        }

        //檢查觸發物是否為金幣
        if (this.triggerList.Contains(coin)) {
            return;
        }

        // Accepts only surviving, spawned, non-monster, non-boss objects nearly at rest; a coin
        // rejected for moving is added only on a later non-exit event.
        if ( coin == null ||
            !coin.surival              ||
            !coin.spawned ||
            coin.battleObjectType == BattleObject.BattleObjectType.MONSTER ||
            coin.battleObjectType == BattleObject.BattleObjectType.BOSS ||
            other.GetComponent<Rigidbody2D>().velocity.magnitude > 0.1f ) {
            return ;
        }

        this.triggerList.Add(coin);

    }//triggerObjectCallback()
}//Props_PushCircle
