// Stand-in for the Unity engine: the PNG reader and writer behind Texture2D.LoadImage and EncodeToPNG (rows top-down).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	static class ImageCodec
	{
		static readonly byte[] s_Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		static int BigEndian(byte[] d, int o) { return d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]; }

		/// <summary>Decodes a non-interlaced PNG of any colour type and bit depth.</summary>
		internal static bool DecodePng(byte[] data, out int width, out int height, out Color32[] pixels)
		{
			width = height = 0; pixels = null;
			if (data.Length < 33) return false;
			for (int i = 0; i < 8; i++) if (data[i] != s_Signature[i]) return false;
			int depth = 0, colorType = 0, interlace = 0;
			byte[] palette = null, alphas = null;
			var idat = new MemoryStream();
			for (int o = 8; o + 8 <= data.Length;)
			{
				int len = BigEndian(data, o);
				string type = System.Text.Encoding.ASCII.GetString(data, o + 4, 4);
				int d = o + 8;
				if (len < 0 || d + len > data.Length) return false;
				if (type == "IHDR") { width = BigEndian(data, d); height = BigEndian(data, d + 4); depth = data[d + 8]; colorType = data[d + 9]; interlace = data[d + 12]; }
				else if (type == "PLTE") { palette = new byte[len]; Array.Copy(data, d, palette, 0, len); }
				else if (type == "tRNS") { alphas = new byte[len]; Array.Copy(data, d, alphas, 0, len); }
				else if (type == "IDAT") idat.Write(data, d, len);
				else if (type == "IEND") break;
				o = d + len + 4;
			}
			int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
			if (width <= 0 || height <= 0 || channels == 0 || interlace != 0 || (colorType == 3 && palette == null)) return false;
			int bits = channels * depth, bpp = Math.Max(1, bits / 8), stride = (width * bits + 7) / 8;
			byte[] raw;
			try
			{
				idat.Position = 0;
				using (var z = new ZLibStream(idat, CompressionMode.Decompress))
				using (var output = new MemoryStream()) { z.CopyTo(output); raw = output.ToArray(); }
			}
			catch (InvalidDataException) { return false; }
			if (raw.Length < (stride + 1) * height) return false;

			pixels = new Color32[width * height];
			var prev = new byte[stride];
			var row = new byte[stride];
			int max = (1 << depth) - 1;
			for (int y = 0; y < height; y++)
			{
				int filter = raw[y * (stride + 1)];
				Array.Copy(raw, y * (stride + 1) + 1, row, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? row[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
					switch (filter)
					{
						case 1: row[i] += (byte)a; break;
						case 2: row[i] += (byte)b; break;
						case 3: row[i] += (byte)((a + b) / 2); break;
						case 4:
							int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
							row[i] += (byte)(pa <= pb && pa <= pc ? a : pb <= pc ? b : c);
							break;
					}
				}
				for (int x = 0; x < width; x++)
				{
					int Sample(int ch)
					{
						int index = x * channels + ch;
						if (depth == 8) return row[index];
						if (depth == 16) return row[index * 2];
						int bit = index * depth;
						return (row[bit / 8] >> (8 - depth - bit % 8)) & max;
					}
					byte Scale(int v) { return (byte)(depth >= 8 ? v : v * 255 / max); }
					Color32 px;
					switch (colorType)
					{
						case 0: { byte g = Scale(Sample(0)); px = new Color32(g, g, g, 255); break; }
						case 2: px = new Color32((byte)Sample(0), (byte)Sample(1), (byte)Sample(2), 255); break;
						case 3:
							{
								int i = Sample(0);
								if (i * 3 + 2 >= palette.Length) i = 0;
								px = new Color32(palette[i * 3], palette[i * 3 + 1], palette[i * 3 + 2], alphas != null && i < alphas.Length ? alphas[i] : (byte)255);
								break;
							}
						case 4: { byte g = (byte)Sample(0); px = new Color32(g, g, g, (byte)Sample(1)); break; }
						default: px = new Color32((byte)Sample(0), (byte)Sample(1), (byte)Sample(2), (byte)Sample(3)); break;
					}
					pixels[y * width + x] = px;
				}
				byte[] t = prev; prev = row; row = t;
			}
			return true;
		}

		/// <summary>The size of a JPEG, read from its start-of-frame marker.</summary>
		internal static bool JpegSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
			for (int o = 2; o + 9 < data.Length;)
			{
				if (data[o] != 0xFF) { o++; continue; }
				int marker = data[o + 1];
				if (marker == 0xFF) { o++; continue; }
				int len = data[o + 2] << 8 | data[o + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					height = data[o + 5] << 8 | data[o + 6];
					width = data[o + 7] << 8 | data[o + 8];
					return width > 0 && height > 0;
				}
				o += 2 + len;
			}
			return false;
		}

		/// <summary>An 8-bit RGBA PNG of the given rows.</summary>
		internal static byte[] EncodePng(int width, int height, Color32[] pixels)
		{
			var scan = new MemoryStream();
			using (var z = new ZLibStream(scan, CompressionLevel.Optimal, true))
			{
				var row = new byte[width * 4 + 1];
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						Color32 c = pixels[y * width + x];
						row[1 + x * 4] = c.r; row[2 + x * 4] = c.g; row[3 + x * 4] = c.b; row[4 + x * 4] = c.a;
					}
					z.Write(row, 0, row.Length);
				}
			}
			var png = new MemoryStream();
			png.Write(s_Signature, 0, 8);
			var header = new byte[13];
			WriteBigEndian(header, 0, width); WriteBigEndian(header, 4, height);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", scan.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteBigEndian(byte[] d, int o, int v) { d[o] = (byte)(v >> 24); d[o + 1] = (byte)(v >> 16); d[o + 2] = (byte)(v >> 8); d[o + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var buf = new byte[12 + data.Length];
			WriteBigEndian(buf, 0, data.Length);
			for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
			Array.Copy(data, 0, buf, 8, data.Length);
			WriteBigEndian(buf, 8 + data.Length, (int)Crc(buf, 4, 4 + data.Length));
			s.Write(buf, 0, buf.Length);
		}

		static uint[] s_CrcTable;
		static uint Crc(byte[] d, int offset, int count)
		{
			if (s_CrcTable == null)
			{
				var t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				s_CrcTable = t;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++) crc = s_CrcTable[(crc ^ d[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}
}
