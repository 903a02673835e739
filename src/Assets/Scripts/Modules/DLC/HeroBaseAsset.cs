namespace DLC
{
    /// <summary>
    /// The picture of a hero base (the stand a hero shows on), big or as an icon.
    /// </summary>
    public class HeroBaseAsset : Asset
    {
        int baseID;
        bool isIcon;

        public HeroBaseAsset(int baseID, bool isIcon)
        {
            this.baseID = baseID;
            this.isIcon = isIcon;
        }

        public override string fileName
        {
            get { return "base_" + (isIcon ? "icon_" : string.Empty) + baseID; }
        }
    }
}
