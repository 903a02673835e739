/*
 * Builds GridViewSetting instances from named presets. Every preset starts from 110 by 110 items,
 * five per row. Both named presets then set left margin 10, right 20, top and bottom 15,
 * horizontal padding 20, a mask and overflow of 5 each, and differ only in vertical padding, 40
 * for heroes and 20 for equipment.
 */
using UnityEngine;

public class GridViewPreset
{
    public enum Type
    {
        HERO_BASIC,
        EQUIPMENT_BASIC,
    }

    public GridViewPreset()
    {
       
    }

    public static GridViewSetting GetPreset(Type presetType, GameObject gridViewObjectPrefab, RectTransform gridViewParent_RT)
    {
        //set default.
        GridViewSetting gridViewSetting = new GridViewSetting(gridViewObjectPrefab, gridViewParent_RT, new Vector2(110, 110), 5);

        //HERO
        if (presetType == Type.HERO_BASIC)
        {
            gridViewSetting.marginLeft = 10;
            gridViewSetting.marginRight = 20;

            gridViewSetting.marginTop = 15;
            gridViewSetting.marginBottom = 15;

            gridViewSetting.objectsPaddingX = 20;
            gridViewSetting.objectsPaddingY = 40;

            gridViewSetting.haveMask = true;
            gridViewSetting.SetOverflow(5, 5);

            return gridViewSetting;
        }


        if (presetType == Type.EQUIPMENT_BASIC)
        {
            gridViewSetting.marginLeft = 10;
            gridViewSetting.marginRight = 20;

            gridViewSetting.marginTop = 15;
            gridViewSetting.marginBottom = 15;

            gridViewSetting.objectsPaddingX = 20;
            gridViewSetting.objectsPaddingY = 20;

            gridViewSetting.haveMask = true;
            gridViewSetting.SetOverflow(5, 5);

            return gridViewSetting;
        }

        // Any other preset value gets the defaults unchanged.
        return gridViewSetting;
    }
}
