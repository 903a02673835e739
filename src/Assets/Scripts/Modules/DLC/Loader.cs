/*
 * Gives static read access to asset content by file name. Each lookup goes through the
 * Controller's download record collection, so using Loader also creates the Controller singleton.
 * RESOURCE records load from Unity Resources by their resourcePath, DLC and NON_MANAGE records
 * load from their disk file, and any other type finds nothing. The typed helpers add a file
 * extension when it is missing and turn the bytes into textures, sprites, LZ4-decompressed bundles
 * or strings. When nothing is found they return null, an empty string or a default bundle that
 * carries only the name.
 */
using UnityEngine;
using System;
using System.IO;

namespace DLC
{
    public class Loader
    {
        public static DownloadRecordCollection downloadRecordCollection
        {
            get { return Controller.instance.downloadRecordCollection; }
        }

        /// <summary>
        /// The sprite covers the whole texture with its pivot at the centre. The string overload
        /// defaults to 64 pixels per unit, and the Asset overload passes 100.
        /// </summary>
        public static Sprite GetSprite(string assetName, int pixelPerUnit = 64)
        {
            Texture2D texture2D = GetTexture2D(assetName);
            if (texture2D != null)
            {
                return Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f), pixelPerUnit);
            }
            return null;
        }

        public static Sprite GetSprite(Asset asset)
        {
            return GetSprite(asset.fileName, 100);
        }

        public static TextureRawBundle GetTextureRawBundle(Asset asset)
        {
            return GetTextureRawBundle<TextureRawBundle>(asset.fileName);
        }

		public static TextureRawBundle GetTextureRawBundle(string assetName)
        {
            return GetTextureRawBundle<TextureRawBundle>(assetName);
        }

        public static T GetTextureRawBundle<T>(Asset asset) where T : TextureRawBundle, new()
        {
            return GetTextureRawBundle<T>(asset.fileName);
        }

        public static T GetTextureRawBundle<T>(string assetName) where T : TextureRawBundle, new()
        {
            string filename = GetFileName(assetName, ".lz4.bytes");
            byte[] bytes = ReadByteFile(filename);

            // A missing or empty file gives a new T with only its name set, so callers always get
            // a non-null bundle.
            if (bytes != null && bytes.Length > 0)
            {
                T object2Deserialize = LZ4Helper.Decompress<T>(bytes);

                return object2Deserialize;
            }
            else
            {
                T result = new T();
                result.name = assetName;
                return result;
            }
        }

        public static Texture2D GetTexture2D(string assetName)
        {
            byte[] bytes = ReadByteFile(GetFileName(assetName, ".png"));
            if (bytes != null)
            {
                // The 2x2 size is only a starting point; LoadImage resizes the texture to the
                // decoded image. Mipmaps are off.
                Texture2D texture = new Texture2D(2, 2,TextureFormat.RGBA4444,false);
                texture.name = assetName;
                texture.LoadImage(bytes);

                return texture;
            }
            else
            {
                return null;
            }
        }

        public static string GetJsonText(string assetName)
        {
            return ReadTextFile(GetFileName(assetName, ".json"));
        }

        public static string GetText(string assetName)
        {
            return ReadTextFile(GetFileName(assetName, ".txt"));
        }

        /// <summary>
        /// incldue resource file, outside DLC or inside DLC
        /// </summary>
        /// <returns>byte if exist, null if not exist</returns>
        static byte[] ReadByteFile(string assetName)
        {
            DownloadRecordData record = downloadRecordCollection.FindRecord(assetName);
            if (record.type == DownloadRecordData.Type.RESOURCE)//preload Resource, read it from Resources/[path]/[name]
            {
                // A missing Resources asset falls through to the final null.
                TextAsset preloadResource = Resources.Load<TextAsset>(record.resourcePath);
                if (preloadResource != null)
                {
                    return preloadResource.bytes;
                }
            }
            else if (record.type == DownloadRecordData.Type.DLC || record.type == DownloadRecordData.Type.NON_MANAGE)
            {// DLC(including non-manage DLC),  read it from disk user/data/dlc/[diskPath]
                // A record with an empty diskFullpath, or one whose file is gone, also returns
                // null.
                string fullpath = record.diskFullpath;
                if (!string.IsNullOrEmpty(fullpath) && File.Exists(fullpath))
                {
                    return File.ReadAllBytes(fullpath);
                }
            }

            return null;
        }

        /// <summary>
        /// incldue resource file, outside DLC or inside DLC
        /// </summary>
        /// <returns>text if exist, empty if not exist</returns>
        static string ReadTextFile(string assetName)
        {
            DownloadRecordData record = downloadRecordCollection.FindRecord(assetName);
            if (record.type == DownloadRecordData.Type.RESOURCE) //preload Resource, read it from Resources/[path]/[name]
            {
                TextAsset preloadResource = Resources.Load<TextAsset>(record.resourcePath);
                if (preloadResource != null)
                {
                    return preloadResource.text;
                }
            }
            else if (record.type == DownloadRecordData.Type.DLC || record.type == DownloadRecordData.Type.NON_MANAGE) 
            {// DLC(including non-manage DLC),  read it from disk user/data/dlc/[diskPath]
                string fullpath = record.diskFullpath;
                if (!string.IsNullOrEmpty(fullpath) && File.Exists(fullpath))
                {
                    return File.ReadAllText(fullpath);
                }

            }

            // Missing content and an empty file both give an empty string, so callers cannot tell
            // them apart.
            return string.Empty;
        }

        static string GetFileName(string assetName, string extension)
        {
            // Matches the extension anywhere in the name, not only at the end. "map" becomes
            // "map.json", while "map.json" and "map.json.bak" stay unchanged.
            if (assetName.IndexOf(extension) < 0)
            {
                assetName += extension;
            }
            return assetName;
        }

        public static bool CheckExists (Asset asset)
        {
			// Existence means only that some record is stored; whether the file is on disk or in
			// Resources is not checked.
			DownloadRecordData record = downloadRecordCollection.FindRecord(asset.fileName);
			return record.type != DownloadRecordData.Type.NONE;
		}
    }
}
