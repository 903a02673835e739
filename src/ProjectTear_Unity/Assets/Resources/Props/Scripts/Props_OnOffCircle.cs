/*
 * Turns a switch into a circle that tracks which hero-side objects are standing on it and plays
 * step and release sounds as the first one arrives and the last one leaves. Unlike the wall
 * switch, entering does not change the sprite. The sprite's visibility comes only from the
 * showSprite parameter at setup and from setSprite calls.
 */
using UnityEngine;

public class Props_OnOffCircle : Props_Switch {

    public override void setup(PropsServerData propsData)
    {
        base.setup(propsData);
        // With no showSprite parameter the circle starts hidden, since the default is false.
        bool showSprite = this.getBoolParam("showSprite", false);
        this.setSprite(showSprite);
    }//setup()

    protected override void triggerObjectCallback(Props_TriggerObject triggerObject, Props_TriggerObject.TriggerType triggerType, Collider2D other)
    {
        switch (triggerType)
        {
        case Props_TriggerObject.TriggerType.ENTER:
        case Props_TriggerObject.TriggerType.STAY:

            // Objects with no BattleObject, or of any type other than HERO, HERO_NPC or SUMMON,
            // are ignored.
            BattleObject battleObject = other.GetComponent<BattleObject>();

            //只有HERO可以行動
            if (battleObject == null ||
                  (battleObject.battleObjectType != BattleObject.BattleObjectType.HERO &&
                   battleObject.battleObjectType != BattleObject.BattleObjectType.HERO_NPC &&
                   battleObject.battleObjectType != BattleObject.BattleObjectType.SUMMON))
            {
                return;
            }

            // STAY fires repeatedly, so an object already counted is skipped to avoid adding it
            // twice.
            if (this.triggerList.Contains(other.gameObject))
            {
                return;
            }

            if (this.triggerList.Count == 0)
            {
                AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_button_step_on");
            }
            this.triggerList.Add(other.gameObject);

            break;
        case Props_TriggerObject.TriggerType.EXIT:
            this.removeTrigger(other.gameObject);
            break;
        }
    }//triggerObjectCallback()

    protected override void setSprite(bool on)
    {
        // Turning off disables the renderer, so the grey tint set below only shows if something
        // enables the renderer again.
        this.switchSprite.enabled = on;

        if ( on ) {
            this.switchSprite.color = new Color(1, 0, 0);
        }else {
            this.switchSprite.color = new Color(0.5f, 0.5f, 0.5f);
        }
    }//setSprite()

    protected override void removeTrigger(GameObject gameObject)
    {
        base.removeTrigger(gameObject);
        // The release sound plays only when the list empties, so leaving while another object
        // remains on the circle is silent.
        if (this.triggerList.Count <= 0)
        {
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_button_release");
        }
    }//removeTrigger()
}
