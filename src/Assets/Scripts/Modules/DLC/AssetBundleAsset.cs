namespace DLC
{
    /// <summary>
    /// An asset bundle (prefabs of a stage, monsters, effects) by its name.
    /// </summary>
    public class AssetBundleAsset : Asset
    {
        string bundleName;

        public AssetBundleAsset(string bundleName)
        {
            this.bundleName = bundleName;
        }

        public override string fileName
        {
            get { return bundleName; }
        }
    }
}
