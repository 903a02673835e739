using System;
using System.Collections.Generic;

/// <summary>
/// What a hero in the bag needs to evolve: the hero it becomes, the coins, the material heroes it needs and
/// those of them the bag holds.
/// </summary>
[Serializable]
public class EvolutionRequirementData
{
    public BagHeroes targetHero;
    public int requiredMoney;
    public List<BagHeroes> requireHeroes;
    /// <summary>
    /// Compare this with requireHeroes to see which materials the bag still lacks.
    /// </summary>
    public List<BagHeroes> inBagHeroes;
}
