/*
 * Fills one status row with an icon and a label built from the status type, and for marking and
 * element-reduction statuses also from their element and level. It then places the row in a
 * two-column grid by its index.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusSlot : MonoBehaviour
{
    /// <summary>
    /// SLOT_X and SLOT_Y are the first slot's position, and SLOT_W and SLOT_H are the steps between
    /// columns and rows. SLOT_H is negative, so each row sits below the one before.
    /// </summary>
    const float SLOT_X = 82.9f;
    const float SLOT_Y = 169.9f;
    const float SLOT_W = 146.3f;
    const float SLOT_H = -40.1f;

    public Image icon;
    public Text name;

 
    public void setup(int i, CoinsStatus coinsStatus)
    {
        // Casts to StatusMarking. The sprite path ends with status, element and level, and levels
        // 1 to 4 get layer labels; any other level leaves the parentheses empty.
        if (coinsStatus.theStatus == CoinsStatus.status.Marking)
        {
            int level = (coinsStatus as StatusMarking).level;
            int elementInt = (int)(coinsStatus as StatusMarking).curElement;
            icon.sprite = Common.LoadSprite("CoinsStatus/status_" + (int)coinsStatus.theStatus + "_" + elementInt + "_"+level);
            string levelName = string.Empty;
            if (level == 1)
            {
                levelName = "一層";
            }
            if (level == 2)
            {
                levelName = "二層";
            }
            if (level == 3)
            {
                levelName = "三層";
            }
            if (level == 4)
            {
                levelName = "四層";
            }
            name.text = UIResource.GetStatusName(coinsStatus.theStatus, elementInt) + "(" + levelName + ")";
        }
        else if (coinsStatus.theStatus == CoinsStatus.status.ElementDamageDown)
        {
            // Elements 1 to 5 get a water, fire, wood, light or dark prefix, and any other value
            // gets no prefix.
            int elementInt = (int)(coinsStatus as StatusElementDeduction).element;
            icon.sprite = Common.LoadSprite("CoinsStatus/status_" + (int)coinsStatus.theStatus + "_" + elementInt);
            string elementName = string.Empty;
            if (elementInt == 1)
            {
                elementName = "水";
            }
            if (elementInt == 2)
            {
                elementName = "火";
            }
            if (elementInt == 3)
            {
                elementName = "木";
            }
            if (elementInt == 4)
            {
                elementName = "光";
            }
            if (elementInt == 5)
            {
                elementName = "暗";
            }
            name.text = elementName + UIResource.GetStatusName(coinsStatus.theStatus, elementInt);
        }
        else
        {
            // Any other status uses a sprite named by its status number and a name looked up with
            // element 0.
            icon.sprite = Common.LoadSprite("CoinsStatus/status_" + (int)coinsStatus.theStatus);
            name.text = UIResource.GetStatusName(coinsStatus.theStatus, 0);
        }

        // i = 3 gives column 1 and row 1, so x = 82.9 + 146.3 = 229.2 and y = 169.9 − 40.1 =
        // 129.8.
        int index_x = i % 2;
        int index_y = i / 2;
        transform.localPosition = new Vector3(SLOT_X + index_x * SLOT_W, SLOT_Y + index_y * SLOT_H, 0);
    }


}
