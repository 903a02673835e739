namespace DLC
{
    /// <summary>
    /// A texture kept as a raw bundle (banners, profiles), by its name.
    /// </summary>
    public class TextureRawBundleAsset : Asset
    {
        string bundleName;

        public TextureRawBundleAsset(string bundleName)
        {
            this.bundleName = bundleName;
        }

        public override string fileName
        {
            get { return bundleName; }
        }
    }
}
