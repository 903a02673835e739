using System;
using System.Collections.Generic;

/// <summary>
/// One saved team of the player and its heroes.
/// </summary>
[Serializable]
public class Team
{
    public int teamId;
    public List<BagHeroes> heroes;

    [NonSerialized]
    bool mTotalCostSet;
    [NonSerialized]
    int mTotalCost;

    /// <summary>What the team's heroes cost together (counted from the heroes until a page changes it).</summary>
    public int totalCost
    {
        // Until set, the cost is counted again from the heroes on every read, skipping null
        // entries. No heroes, or a null list, gives 0.
        get
        {
            if (!mTotalCostSet)
            {
                mTotalCost = 0;
                if (heroes != null)
                {
                    foreach (BagHeroes hero in heroes)
                    {
                        if (hero != null)
                            mTotalCost += hero.cost;
                    }
                }
            }
            return mTotalCost;
        }
        // Once set, the given value wins over the heroes' costs for the life of this object.
        set
        {
            mTotalCost = value;
            mTotalCostSet = true;
        }
    }
}
