/*
 * Battle item button that is enabled, with its cross hidden, only when the battle UI allows items,
 * and opens the item popup on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleItem : MonoBehaviour
{
    public Button button;
    public GameObject cross;

    public void setup()
    {
        if (BattleUIController.getInstance().canUseItem())
        {
            button.enabled = true;
            cross.gameObject.SetActive(false);
        }
        else
        {
            button.enabled = false;
            cross.gameObject.SetActive(true);
        }
    }

    public void hideButton()
    {
        button.gameObject.SetActive(false);
    }

    public void onClickUse()
    {
        if (canUse())
        {
            BattleUIController.getInstance().showBattleItemPopup();
        }
    }

    private bool canUse()
    {
        // Rechecked at click time: the UI flow must be NORMAL and the scene must still allow
        // items.
        return BattleUIController.getInstance().battleUIFlow == BattleUIController.BattleUIFlow.NORMAL &&
               TempSceneController.GetInstance().canUseItem();
    }
}
