/*
 * A one-shot circle prop that collects resting coins in its trigger and, after the heroes'
 * attacks, pulls them toward its centre and damages them. show places it at a random spot from
 * MagicCircleController and restores its size. The trigger callback keeps triggerList in step with
 * enter and exit events. afterAllHeroAttack runs action, which moves and damages each listed coin,
 * shrinks the circle to nothing, then clears the list and hides the prop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Props_PullCircle : Props {

    public Props_TriggerObject triggerObject;
    public bool triggered;
    private List<Coins> triggerList;
    private float atkp;
    private float circleScale;

    public override void setup(PropsServerData propsData)
    {
        base.setup(propsData);

        this.triggerObject.setup(this.triggerObjectCallback);

        this.atkp = this.getFloatParam(KEY_atkp, 0);

        this.triggerList = new List<Coins>();

        // The initial size is cached so that show can undo the shrink done in action.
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

        // The prop's scale sets both the pull strength and the shrink rate.
        float force = this.scale;

        foreach (Coins coin in this.triggerList) {
            if (!coin.isActiveAndEnabled) {
                continue;
            }

            Vector3 targetPos = transform.position - coin.transform.position;
            //數量影響力大小
            float distance = (Vector3.Distance(this.transform.position, coin.transform.position) - (float)coin.coinSize/4 - this.scale/4)* force;

            coin.ToMove(targetPos.normalized, distance,false);
            // atkp is a fraction of max HP: atkp 0.1 on 500 HP deals 50.
            coin.DirectDamage(coin.maxHP * this.atkp, true, DamageText.DamageType.NORMAL);
            battleFieldCamera.propsAttack(this, coin.transform);
        }


        float _scale = 1.0f;
        // Shrinks by 2 * scale per second, so scale 2 from size 1 reaches zero in 0.25 s; the last
        // step can overshoot below zero, hence the reset to 0 after the loop.
        while (this.scaleObject.localScale.x > 0 ) {
            _scale = this.scaleObject.localScale.x - Time.deltaTime * force * 2;
            this.scaleObject.localScale = new Vector3(_scale, _scale , 1);
            yield return 0;
        }
        this.scaleObject.localScale = new Vector3(0, 0, 1);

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

        // Accepts only surviving, spawned, non-monster, non-boss objects nearly at rest (speed at
        // most 0.1); a coin rejected for moving is added only on a later non-exit event.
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
}//Props_PullCircle
