/*
 * Wires a floor switch to moving walls that share its group number, and opens those walls only
 * while every switch in that group is occupied. afterSetup must run once all props exist, because
 * it scans the controller's prop list to collect the same-group switches and the walls. The
 * trigger callback keeps triggerList, the set of objects standing on this switch, which the other
 * switches also read. Each walk-on checks the other switches' lists before opening. When the last
 * object leaves, removeTrigger closes the linked walls.
 */
using UnityEngine;
using System.Collections.Generic;


public class Props_MoveWallSwitch : Props_Switch {

    /// <summary>
    /// Walls whose groupList contains this switch's group; every wall here is opened or closed
    /// together.
    /// </summary>
    private List<Props_MoveWall> moveWallList = new List<Props_MoveWall>();
    /// <summary>
    /// Other switches with the same group, not counting this one; all of them must hold an object
    /// before walls open.
    /// </summary>
    private List<Props_MoveWallSwitch> moveWallSwitchList = new List<Props_MoveWallSwitch>();

    public override void afterSetup()
    {
        //尋找其他元件

        for ( int  i = 0 ; i < this.propsController.propsList.Count; i++ ) {

            Props prop = this.propsController.propsList[i];

            //排除自身
            if ( prop == (Props)this ) {
                continue;
            }

            if ( prop.propsType == Stage.PropsType.MOVE_DOOR_SWITCH) {

                Props_MoveWallSwitch moveWallSwitch = prop as Props_MoveWallSwitch;
                if ( this.group == moveWallSwitch.group ) {
                    this.moveWallSwitchList.Add( moveWallSwitch );
                }

            }else if ( prop.propsType == Stage.PropsType.MOVE_DOOR) {

                Props_MoveWall moveWall = prop as Props_MoveWall;

                for ( int j = 0; j < moveWall.groupList.Count; j++ ) {
                    // The break adds a wall only once, even if its groupList repeats this group.
                    if ( this.group == moveWall.groupList[j] ) {
                        this.moveWallList.Add (moveWall);
                        break;
                    }
                }
            }
        }//loop .. each props

    }//afterSetup()

    protected override void triggerObjectCallback(Props_TriggerObject triggerObject,
                                                  Props_TriggerObject.TriggerType triggerType, 
                                                  Collider2D other)
    {
        switch (triggerType) {
        case Props_TriggerObject.TriggerType.ENTER :
        // STAY repeats every frame, so the Contains check below keeps the sound and the wall
        // opening from running again for an object already on the switch.
        case Props_TriggerObject.TriggerType.STAY :
            
            Heros heros = other.GetComponent<Heros>();
            
            //空中中的角色無法觸發
            if ( heros != null && heros.isFlying) {
                return;
            }
            
            if (this.triggerList.Contains(other.gameObject)) {
                return;
            }
            
            this.setSprite(true);
            // The sound plays only for the first occupant, so a second object joining does not
            // play it again.
            if ( this.triggerList.Count == 0 ) {
                AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_button_step_on");
            }
            this.triggerList.Add(other.gameObject);

            //判定moveWallSwithList 裡面是否也有物件撞到，有的話打開moveWallList
            for ( int i = 0; i < this.moveWallSwitchList.Count; i++ ) {
                if (this.moveWallSwitchList[i].triggerList.Count <= 0) {
                    return;
                }
            }//loop.. i
            
            //開啟
            for ( int i = 0; i < this.moveWallList.Count; i++ ) {
                this.moveWallList[i].open(this);
            }//loop .. i

            break;

        case Props_TriggerObject.TriggerType.EXIT :
            this.removeTrigger(other.gameObject);
            break;
        }



    }//triggerObjectCallback()

    protected override void removeTrigger(GameObject gameObject)
    {
        base.removeTrigger(gameObject);
        if ( this.triggerList.Count <= 0 ) {
            this.setSprite(false);
            AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_button_release");
            // close runs for every linked wall whenever this switch empties, whether or not the
            // walls had been opened.
            for ( int i = 0; i < this.moveWallList.Count; i++ ) {
                this.moveWallList[i].close(this);
            }
        }
    }//removeTrigger()

    public override void setPosition(float x, float y)
    {
        // The scene controller is fetched lazily here, so later code can use it even if
        // setPosition runs before anything else set it.
        if ( this.tempSceneController == null ) {
            this.tempSceneController = TempSceneController.GetInstance();
        }
        
        // Only x and y change; the existing z is kept so draw depth is preserved.
        this.transform.localPosition = new Vector3 ( x, y, transform.localPosition.z);
    }//setPosition()
}
