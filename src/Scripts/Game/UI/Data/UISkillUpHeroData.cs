/// <summary>
/// A hero offered as material to level up another hero's skill
/// </summary>
public class UISkillUpHeroData : UIHeroData
{
    public UISkillUpHeroData(BagHeroes heroServerData, UIHeroData targetHeroData) : base(heroServerData)
    {
        this.targetHeroData = targetHeroData;
    }

    public UIHeroData targetHeroData { get; private set; }

    /// <summary>How much (0 to 1) of a skill level up this hero gives as material: a copy of the target hero gives a whole one.</summary>
    public float GetAsMaterialPercentage()
    {
        return targetHeroData != null && targetHeroData.cardID == cardID ? 1f : 0f;
    }
}
