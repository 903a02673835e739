using UnityEngine;

namespace DLC
{
    /// <summary>
    /// A file of the game's content (bundled or downloaded), by its file name, and how to read it.
    /// </summary>
    public abstract class Asset
    {
        public bool canIgnore = false;

        public abstract string fileName { get; }

        public virtual bool isValid
        {
            get { return !string.IsNullOrEmpty(fileName); }
        }

        public Sprite LoadSprite()
        {
            return Loader.GetSprite(this);
        }

        public Sprite LoadSprite(float pixelsPerUnit)
        {
            return Loader.GetSprite(fileName, (int)pixelsPerUnit);
        }

        public Texture2D LoadTexture()
        {
            return Loader.GetTexture2D(fileName);
        }

        public T LoadTextureRawBundle<T>() where T : TextureRawBundle, new()
        {
            return Loader.GetTextureRawBundle<T>(this);
        }
    }
}
