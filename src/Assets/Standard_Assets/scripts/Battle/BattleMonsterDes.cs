/*
 * Monster name and description panel whose background height grows with the description.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleMonsterDes : MonoBehaviour
{
    public RectTransform bg;
    public Text nameText;
    public Text desText;

    public void show(string name, string des)
    {
        this.gameObject.SetActive(true);
        nameText.text = name;
        
        desText.text =string.Empty;
        float value = desText.preferredHeight;
        desText.text = des;
        value = desText.preferredHeight - value;
        // Height is 110 plus how far the description exceeds empty text, e.g. 40 gives 150.
        bg.sizeDelta = new Vector2(bg.sizeDelta.x, 110 + value);
    }

    public void hide()
    {
        this.gameObject.SetActive(false);
    }
}
