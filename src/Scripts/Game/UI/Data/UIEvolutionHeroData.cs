/// <summary>
/// A hero offered for an evolution
/// </summary>
public class UIEvolutionHeroData : UIHeroData
{
    public UIEvolutionHeroData(BagHeroes heroServerData) : base(heroServerData)
    {
    }
}
