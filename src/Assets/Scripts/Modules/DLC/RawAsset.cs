namespace DLC
{
    /// <summary>
    /// A content pack's file as the server lists it (downloaded as it is), by its file name.
    /// </summary>
    public class RawAsset : Asset
    {
        string name;

        public RawAsset(string fileName)
        {
            name = fileName;
        }

        public override string fileName
        {
            get { return name; }
        }
    }
}
