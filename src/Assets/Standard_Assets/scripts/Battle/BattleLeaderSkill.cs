/*
 * Skill popup that sizes its background to the skill description and plays the friend or leader
 * show and hide animations, guarded by a showing flag so each runs once.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleLeaderSkill : MonoBehaviour
{
    public Animation animation;
    public Text nameLabel;
    public Text desLabel;
    public RectTransform bg;

    bool showing;
    /// <summary>
    /// Kept so hide plays the same variant that show used.
    /// </summary>
    bool isPlayer;

    public void show(SkillServerData data, bool isPlayer, bool isFriend)
    {
        if (!showing)
        {
            this.isPlayer = isPlayer;
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/character_press_flip_card");
            nameLabel.text = data.name;
            desLabel.text = string.Empty;
            float offset = desLabel.preferredHeight;
            desLabel.text = data.description;
            // Height is the description's extra height plus 142.9, at least 175; e.g. 20 extra
            // gives 162.9, raised to 175.
            offset = desLabel.preferredHeight - offset + 142.9f;
            if (offset < 175)
            {
                offset = 175;
            }

            bg.sizeDelta = new Vector2(659.8f, offset);
            // Stop first so a running clip cannot overlap the new one.
            animation.GetComponent<Animation>().Stop();
            animation.GetComponent<Animation>()
                .Play(isPlayer ? "ShowBattleFriendSkill" : "ShowBattleLeaderSkill");
            showing = true;
        }
    }

    public void hide()
    {
        if (showing)
        {
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/character_let_go_flip_card");
            animation.GetComponent<Animation>().Stop();
            animation.GetComponent<Animation>()
                .Play(isPlayer ? "HideBattleFriendSkill" : "HideBattleLeaderSkill");
            showing = false;
        }
    }
}
