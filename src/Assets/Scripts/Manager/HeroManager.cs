/*
 * Returns hero bag rows from the runtime database, either the table's own list or a new filtered
 * list. It also keeps a single HeroManager on the runtime data, which GetInstance creates the
 * first time it finds none.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeroManager
{
    public static bool isInit { get { return !(Game.runtimeData._heroManager == null); } }
    public HeroManager() { }
    public static HeroManager GetInstance()
    {
        if (!HeroManager.isInit)
        {
            Game.runtimeData._heroManager = new HeroManager();
        }
        return Game.runtimeData._heroManager;
    }

    public static List<UIHeroData> ListInventory()
    {
        return Game.runtimeData.db.heroBagTable.dataList;        
    }

    public static List<UIHeroData> ListInventory(Predicate<UIHeroData> match)
    {
        return Game.runtimeData.db.heroBagTable.dataList.FindAll(match);        
    }
}
