namespace DLC
{
    /// <summary>
    /// A downloadable content file as the server lists it.
    /// </summary>
    public class Data
    {
        public Data(DlContentSyncData dlcServerData)
        {
            this.dlcServerData = dlcServerData;
        }

        public DlContentSyncData dlcServerData { get; private set; }

        public int resourceID { get { return dlcServerData.resourceID; } }
        public int packID { get { return dlcServerData.packID; } }
        public string fileName { get { return dlcServerData.file; } }

        /// <summary>The file to download, as it is.</summary>
        public Asset ToAsset()
        {
            return new RawAsset(fileName);
        }
    }
}
