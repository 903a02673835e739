namespace DLC
{
    /// <summary>
    /// A picture of a hero: its icon, slot icon, profile or battle pictures.
    /// </summary>
    public class HeroAsset : Asset
    {
        int cardID;
        UIHeroData.AssetType assetType;

        public HeroAsset(int cardID, UIHeroData.AssetType assetType)
        {
            this.cardID = cardID;
            this.assetType = assetType;
        }

        public HeroAsset(UIHeroData heroData, UIHeroData.AssetType assetType) : this(heroData.cardID, assetType)
        {
        }

        public override string fileName
        {
            get { return "hero_" + assetType.ToString().ToLower() + "_" + cardID; }
        }

        public override bool isValid
        {
            get { return cardID > 0 && assetType != UIHeroData.AssetType.ALL; }
        }
    }
}
