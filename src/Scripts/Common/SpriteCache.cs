using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sprites loaded from Resources by path (Common.LoadSprite), kept until cleared
/// </summary>
public static class SpriteCache
{
    static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public static Sprite Load(string path)
    {
        Sprite sprite;
        if (!sprites.TryGetValue(path, out sprite) || sprite == null)
        {
            sprite = Resources.Load<Sprite>(path);
            sprites[path] = sprite;
        }
        return sprite;
    }

    public static void ClearCache()
    {
        sprites.Clear();
    }
}
