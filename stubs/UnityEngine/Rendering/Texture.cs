// Stand-in for the Unity engine: textures as data holders; a Texture2D keeps its pixels (rows bottom-up, as in Unity).
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, RGBA4444 = 13, BGRA32 = 14,
		PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36,
		ETC2_RGB = 45, ETC2_RGBA1 = 46, ETC2_RGBA8 = 47, ETC_RGB4_3DS = 60, ETC_RGBA8_3DS = 61
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		protected Texture() { }
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public sealed class Texture2D : Texture
	{
		TextureFormat m_Format;
		Color32[] m_Pixels;
		/// <summary>The bytes of a compressed or packed format, which are kept as given, not decoded.</summary>
		byte[] m_Raw;

		Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height, format, mipChain, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) { Reinitialize(width, height, format); }

		public TextureFormat format { get { return m_Format; } }

		void Reinitialize(int w, int h, TextureFormat f)
		{
			m_Width = Math.Max(1, w); m_Height = Math.Max(1, h); m_Format = f;
			m_Pixels = new Color32[m_Width * m_Height];
			m_Raw = null;
		}

		static int Channels(TextureFormat f)
		{
			switch (f)
			{
				case TextureFormat.Alpha8: return 1;
				case TextureFormat.RGB24: return 3;
				case TextureFormat.RGBA32: case TextureFormat.ARGB32: case TextureFormat.BGRA32: return 4;
				default: return 0;
			}
		}
		static int BitsPerPixel(TextureFormat f)
		{
			switch (f)
			{
				case TextureFormat.PVRTC_RGB2: case TextureFormat.PVRTC_RGBA2: return 2;
				case TextureFormat.ARGB4444: case TextureFormat.RGB565: case TextureFormat.RGBA4444: return 16;
				case TextureFormat.ATC_RGBA8: case TextureFormat.ETC2_RGBA8: case TextureFormat.ETC_RGBA8_3DS: return 8;
				default: return Channels(f) > 0 ? Channels(f) * 8 : 4;
			}
		}

		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		/// <summary>Nothing is rendered, so there is nothing to read: the pixels stay as they are.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		public byte[] GetRawTextureData()
		{
			int ch = Channels(m_Format);
			if (ch == 0) return (byte[])(m_Raw ?? new byte[Math.Max(1, m_Width * m_Height * BitsPerPixel(m_Format) / 8)]).Clone();
			var data = new byte[m_Pixels.Length * ch];
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				Color32 c = m_Pixels[i];
				int o = i * ch;
				switch (m_Format)
				{
					case TextureFormat.Alpha8: data[o] = c.a; break;
					case TextureFormat.RGB24: data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; break;
					case TextureFormat.RGBA32: data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; data[o + 3] = c.a; break;
					case TextureFormat.ARGB32: data[o] = c.a; data[o + 1] = c.r; data[o + 2] = c.g; data[o + 3] = c.b; break;
					case TextureFormat.BGRA32: data[o] = c.b; data[o + 1] = c.g; data[o + 2] = c.r; data[o + 3] = c.a; break;
				}
			}
			return data;
		}

		public void LoadRawTextureData(byte[] data)
		{
			if (data == null) throw new ArgumentNullException(nameof(data));
			int ch = Channels(m_Format);
			if (ch == 0) { m_Raw = (byte[])data.Clone(); return; }
			if (data.Length < m_Pixels.Length * ch) throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				int o = i * ch;
				switch (m_Format)
				{
					case TextureFormat.Alpha8: m_Pixels[i] = new Color32(255, 255, 255, data[o]); break;
					case TextureFormat.RGB24: m_Pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], 255); break;
					case TextureFormat.RGBA32: m_Pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]); break;
					case TextureFormat.ARGB32: m_Pixels[i] = new Color32(data[o + 1], data[o + 2], data[o + 3], data[o]); break;
					case TextureFormat.BGRA32: m_Pixels[i] = new Color32(data[o + 2], data[o + 1], data[o], data[o + 3]); break;
				}
			}
		}

		/// <summary>Reads a PNG or a JPG (decoding handed on to StbImageSharp); the texture takes the image's size.</summary>
		public bool LoadImage(byte[] data) { return LoadImage(data, false); }
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			if (data == null) return false;
			ImageResult image;
			try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			Reinitialize(image.Width, image.Height, TextureFormat.RGBA32);
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				int o = (((image.Height - 1 - i / image.Width) * image.Width) + i % image.Width) * 4;
				m_Pixels[i] = new Color32(image.Data[o], image.Data[o + 1], image.Data[o + 2], image.Data[o + 3]);
			}
			return true;
		}

		/// <summary>Writes the pixels as a PNG (encoding handed on to StbImageWriteSharp).</summary>
		public byte[] EncodeToPNG()
		{
			var rgba = new byte[m_Pixels.Length * 4];
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				Color32 c = m_Pixels[((m_Height - 1 - i / m_Width) * m_Width) + i % m_Width];
				rgba[i * 4] = c.r; rgba[i * 4 + 1] = c.g; rgba[i * 4 + 2] = c.b; rgba[i * 4 + 3] = c.a;
			}
			var stream = new MemoryStream();
			new ImageWriter().WritePng(rgba, m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; this.depth = depth; }
		public int depth { get; set; }
		public static RenderTexture active { get; set; }
	}
}
