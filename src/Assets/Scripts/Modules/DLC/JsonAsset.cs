namespace DLC
{
    /// <summary>
    /// A JSON file of the game's content (a tutorial list, a story script), by its file name.
    /// </summary>
    public class JsonAsset : Asset
    {
        string name;

        public JsonAsset(string fileName)
        {
            name = fileName;
        }

        public override string fileName
        {
            get { return name; }
        }
    }
}
