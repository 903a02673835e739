/*
 * Defines a prop with an on/off sprite that switches can hold on by group. setOn and setOff
 * without arguments act only on a real state change. The overloads taking a magic circle switch
 * record the switch's group in openGroupList. The prop turns off only once no group is left
 * holding it.
 */
using UnityEngine;
using System.Collections.Generic;


public class Props_OnOffConst : Props {
    
    public Sprite onSprite;
    public Sprite offSprite;
    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// Groups of switches currently holding this prop on; each group appears at most once.
    /// </summary>
    public List<int> openGroupList = new List<int>();
    public List<int> groupList = new List<int>();

    #region setup
    public override void setup(PropsServerData propsData)
    {

        base.setup(propsData);

        //group
        List<object> list = Common.getListObjectByKey(this.paramData, KEY_groupList);

        // A group list that is present but empty falls back to group 0. When the list key is
        // absent, the single group parameter (default 0) is used instead.
        if ( list != null) {
            for (int i = 0; i < list.Count; i++ ) {
                this.groupList.Add(Parser.JsonParse<int>(list[i]));
            }
            if ( this.groupList.Count == 0 ) {
                this.groupList.Add(0);
            }
        }else {
            this.groupList.Add(this.getIntParam(KEY_group, 0));
        }

        // setOn only acts when enable is false, so enable is cleared first to force onSprite to be
        // applied at setup.
        enable = false;
        this.setOn();

    }
    public void setOn() {
        if (!enable) {
            enable = true;
            spriteRenderer.sprite = onSprite;
        }
    }

    public void setOff() {
        if (enable) {
            enable = false;
            spriteRenderer.sprite = offSprite;
        }
    }

    protected override void setScale(float scale)
    {
        scaleObject.localScale = new Vector3(scale, scale, 1f);
        CircleCollider2D circleCol = this.GetComponent<CircleCollider2D>();

        if (circleCol != null) {
            // The radius grows with the scale, for example scale 2 gives 2 × 1.86 = 3.72.
            circleCol.radius = scale * 1.86f;
        }
        
    }
    #endregion setup

    public void setOff(Props_MagicCircleSwitch magicCircleSwitch) {
        if (this.openGroupList.Contains(magicCircleSwitch.group)) {
            this.openGroupList.Remove(magicCircleSwitch.group);
        }
        
        // With groups 1 and 3 held, removing 1 leaves 3 and the prop stays on; removing 3 as well
        // empties the list and turns it off.
        if ( this.openGroupList.Count == 0 ) {
            this.setOff();
        }
    }

    public void setOn(Props_MagicCircleSwitch magicCircleSwitch) {
        if (! this.openGroupList.Contains(magicCircleSwitch.group)) {
            this.openGroupList.Add(magicCircleSwitch.group);
        }

        this.setOn();
    }


}//Props_OnOffConst
