/*
 * Serialisable snapshots of a texture's raw pixel bytes with size, format, pixels-per-unit, an MD5
 * of the bytes and a memory estimate. Texture2D and Sprite objects can be rebuilt from them.
 * Constructing from a texture or sprite calls Setup, which copies the data and runs Calculate. The
 * subclasses add layout offsets that are scaled by pixels-per-unit or have Y flipped.
 * TextureRawBundleHelper rebuilds textures without the bundle's cache.
 */
using System;
using UnityEngine;

[Serializable]
public class HeroBattle_TextureRawBundle : TextureRawBundle
{
    public float offsetX;
    public float offsetY;

    public HeroBattle_TextureRawBundle() : base() { }

    public HeroBattle_TextureRawBundle(Texture2D tex2D) : base(tex2D) { }

    public HeroBattle_TextureRawBundle(Sprite sprite) : base(sprite) { }

    /// <summary>
    /// Y is negated, so a positive offsetY moves down.
    /// </summary>
    public Vector2 offset { get { return new Vector2(offsetX, -offsetY); } }
}

[Serializable]
public class HeroProfile_TextureRawBundle : TextureRawBundle
{
    public float dialogueOffsetX;
    public float dialogueOffsetY;
    public float dialogueScale;
    public float profileOffsetX;
    public float profileOffsetY;
    public float shadowWidth;
    public float shadowHeight;

    public HeroProfile_TextureRawBundle() : base() { }

    public HeroProfile_TextureRawBundle(Texture2D tex2D) : base(tex2D) { }

    public HeroProfile_TextureRawBundle(Sprite sprite) : base(sprite) { }

    /// <summary>
    /// Factor relative to 100 pixels per unit: at 200 it is 2, so shadowWidth 50 becomes 25.
    /// </summary>
    private float ppu { get { return pixelsPerUnit / 100f; } }

    public Vector2 GetFixedShadowSize()
    {
        return new Vector2(shadowWidth / ppu, shadowHeight / ppu);
    }

    public Vector2 GetFixedProfileOffset()
    {
        return new Vector2(profileOffsetX / ppu, -profileOffsetY / ppu);
    }
}

[Serializable]
public class TextureRawBundle
{
    public string guid = String.Empty;
    public int version = 1;
    public int width = 0;
    public int height = 0;
    public string name = String.Empty;
    public int textureFormat = 0;
    public float pixelsPerUnit = 100;
    public bool is2X = false;
    public string parameter = String.Empty;
    public int estimatedMemorySize = 0;
    public string md5 = String.Empty;
    public byte[] rawData = null;

    /// <summary>
    /// Filled on the first GetTexture call and then reused, so later edits to rawData or size are
    /// not reflected.
    /// </summary>
    private Texture2D _cachedTexture = null;

    public TextureRawBundle()
    {
        Setup(new Texture2D(128, 128));
    }

    public TextureRawBundle(Texture2D tex2D)
    {
        Setup(tex2D);
    }

    /// <summary>
    /// Copies the whole sprite.texture, not just the sprite's rect, and keeps the sprite's pixels
    /// per unit.
    /// </summary>
    public TextureRawBundle(Sprite sprite)
    {
        pixelsPerUnit = sprite.pixelsPerUnit;
        Setup(sprite.texture);
    }

    public Vector2 size { get { return new Vector2(width, height); } }

    void Setup(Texture2D tex2D)
    {
        // Every construction gets a new guid, even for identical pixels, whereas md5 is
        // content-based.
        guid = System.Guid.NewGuid().ToString();
        rawData = tex2D.GetRawTextureData();
        width = tex2D.width;
        height = tex2D.height;
        name = tex2D.name;
        textureFormat = (int)tex2D.format;
        Calculate();
    }

    /// <summary>
    /// Call this again after changing rawData, width, height or textureFormat directly, because md5
    /// and estimatedMemorySize are not updated by themselves.
    /// </summary>
    public void Calculate()
    {
        if (rawData != null)
        {
            System.Security.Cryptography.MD5 hasher = System.Security.Cryptography.MD5.Create();
            byte[] hash = hasher.ComputeHash(rawData);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            md5 = sb.ToString();
        }
        else
        {
            md5 = String.Empty;
        }

        var bitsPerPixel = (TextureFormat)textureFormat;
        // Formats not listed keep this 32-bit default.
        var bpp = 32;
        switch (bitsPerPixel)
        {
            case TextureFormat.PVRTC_RGB2:
            case TextureFormat.PVRTC_RGBA2:
                bpp = 2;
                break;
            case TextureFormat.PVRTC_RGB4:
            case TextureFormat.PVRTC_RGBA4:
            case TextureFormat.ETC_RGB4:
            case TextureFormat.ATC_RGB4:
            case TextureFormat.ETC2_RGB:
            case TextureFormat.ETC2_RGBA1:
            case TextureFormat.ETC_RGB4_3DS:
                bpp = 4;
                break;
            case TextureFormat.ATC_RGBA8:
            case TextureFormat.ETC2_RGBA8:
            case TextureFormat.Alpha8:
            case TextureFormat.ETC_RGBA8_3DS:
                bpp = 8;
                break;
            case TextureFormat.ARGB4444:
            case TextureFormat.RGB565:
            case TextureFormat.RGBA4444:
                bpp = 16;
                break;
            case TextureFormat.RGB24:
                bpp = 24;
                break;
            case TextureFormat.RGBA32:
            case TextureFormat.ARGB32:
            case TextureFormat.BGRA32:
                bpp = 32;
                break;
        }
        // The estimate is in bits, because bpp counts bits: 256×256 RGBA32 gives 2,097,152.
        estimatedMemorySize = width * height * bpp;
    }

    public Sprite GetSprite()
    {
        return GetSprite(pixelsPerUnit);
    }

    public Sprite GetSprite(float overridedPixelsPerUnit)
    {
        Texture2D tex = GetTexture();
        // Each call creates a new Sprite with a centre pivot over the shared cached texture.
        Sprite spr = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), overridedPixelsPerUnit);
        spr.name = name;
        return spr;
    }

    public Texture2D GetTexture()
    {
        if (_cachedTexture == null)
        {
            _cachedTexture = new Texture2D(width, height, (TextureFormat)textureFormat, false, false);
            _cachedTexture.LoadRawTextureData(rawData);
            _cachedTexture.name = name;
            // makeNoLongerReadable is true, so the CPU copy is released and pixels cannot be read
            // back from this texture.
            _cachedTexture.Apply(false, true);
        }
        return _cachedTexture;
    }
}

public class TextureRawBundleHelper
{
    /// <summary>
    /// Builds a new texture on every call with no caching, so each caller gets its own instance. A
    /// null bundle returns null.
    /// </summary>
    public static Texture2D GetTexture(TextureRawBundle bundle)
    {
        if (bundle == null) return null;
        Texture2D tex = new Texture2D(bundle.width, bundle.height, (TextureFormat)bundle.textureFormat, false, false);
        tex.LoadRawTextureData(bundle.rawData);
        tex.name = bundle.name;
        tex.Apply(false, true);
        return tex;
    }

    public static Sprite GetSprite(TextureRawBundle bundle)
    {
        if (bundle == null) return null;
        Texture2D tex = GetTexture(bundle);
        Sprite spr = Sprite.Create(tex, new Rect(0, 0, bundle.width, bundle.height), new Vector2(0.5f, 0.5f), bundle.pixelsPerUnit);
        return spr;
    }
}
