/*
 * Makes a tower that flips between on and off each time a Coins object collides with it, tinting
 * its sprite white when on and grey when off. hitedList together with the one-frame _next
 * coroutine makes sure one coin toggles the tower at most once per frame. The state is stored in
 * save data and restored on load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Props_OnOffTower : Props {

    /// <summary>
    /// True means on; the collision handler flips it and save/load carry it.
    /// </summary>
    public bool collidsed;
    private List<Coins> hitedList;

    public SpriteRenderer sr;
    public int group;

    public override void setup(PropsServerData propsData)
    {

        base.setup(propsData);

        this.group = getIntParam(KEY_group, 0);

        this.setOff();

        this.hitedList = new List<Coins>();

    }//setup()

    void OnCollisionEnter2D(Collision2D coll) {

        //機關暫停的時候無法觸發效果
        if ( !this.collPropsCanApplyEffect() ) {
            return;
        }

        Coins hitObject = coll.gameObject.GetComponent<Coins>();

        // Non-coin colliders are ignored. A coin already in hitedList this frame is also ignored,
        // so several contacts from one coin toggle only once.
        if ( hitObject == null ||
            this.hitedList.Contains(hitObject) ) {
            return;
        }

        this.hitedList.Add(hitObject);

        // The first hit after a clear restarts _next. Two different coins hitting in the same
        // frame still each toggle, so the tower ends where it started.
        if ( this.hitedList.Count == 1) {
            StopCoroutine("_next");
            StartCoroutine("_next");
        }

        if (this.collidsed) {
            this.setOff();
        }else {
            this.setOn();
        }


    }//OnCollisionEnter2D()

    private IEnumerator _next() {
        // Waits one frame before clearing, so the same coin can toggle again from the next frame
        // on.
        yield return 0;
        this.hitedList.Clear();
    }//_next()

    private void setOn() {
        this.collidsed = true;
        this.sr.color = new Color(1f, 1f, 1f);
    }//seton()

    private void setOff() {
        this.collidsed = false;
        this.sr.color = new Color(0.5f, 0.5f, 0.5f);
    }//setoff()

    #region save / load
    protected override PropsSaveData getSaveData() {
        PropsSaveData data = base.getSaveData();
        
        //記錄是否為開啟狀態
        data.b1 = this.collidsed;
        
        return data;
    }//getSaveData()

    public override void load(PropsSaveData saveData)
    {
        base.load(saveData);
        
        // The tint is set again from the loaded flag so the sprite matches the restored state.
        collidsed = saveData.b1;

        if (collidsed) {
            this.setOn();
        }else {
            this.setOff();
        }

    }//load()
    #endregion save / load
} //Props_OnOffTower()
