/*
 * Compresses a string to gzip bytes and returns them as Base64, and reverses that, by layering
 * SharpZipLib gzip streams over an in-memory buffer. CompressString writes through a StreamWriter
 * into a GZipOutputStream, and DecompressString reads back through the matching input chain, so
 * the two only work as a pair.
 */
using ICSharpCode.SharpZipLib.GZip;
using System;
using System.IO;
using UnityEngine;

namespace CompressString
{
  internal static class StringCompressor
  {
    /// <summary>
    /// Compresses the string.
    /// </summary>
    /// <param name="text">The text.</param>
    public static string CompressString(string text)
    {
      // Null input gives null instead of an encoded empty payload.
      if (text == null)
        return null;
      using (Stream baseOutputStream = (Stream) new MemoryStream())
      {
        using (GZipOutputStream gzipOutputStream = new GZipOutputStream(baseOutputStream))
        {
          using (StreamWriter streamWriter = new StreamWriter((Stream) gzipOutputStream))
          {
            streamWriter.Write(text);
            streamWriter.Flush();
            // Finish writes the gzip trailer; without it the copied bytes would be an incomplete
            // gzip stream.
            gzipOutputStream.Finish();
            byte[] buffer = new byte[baseOutputStream.Length];
            // Writing leaves the position at the end, so rewind before copying the whole buffer
            // out.
            baseOutputStream.Seek(0L, SeekOrigin.Begin);
            baseOutputStream.Read(buffer, 0, buffer.Length);
            return Convert.ToBase64String(buffer);
          }
        }
      }
    }

    /// <summary>
    /// Decompresses the string.
    /// </summary>
    /// <param name="text">The text.</param>
    public static string DecompressString(string text)
    {
      // Null or malformed Base64 throws here rather than returning null.
      byte[] buffer = Convert.FromBase64String(text);
      if (buffer == null)
        return null;
      using (Stream stream = (Stream) new MemoryStream(buffer))
      {
        using (GZipInputStream gzipInputStream = new GZipInputStream(stream))
        {
          using (StreamReader streamReader = new StreamReader((Stream) gzipInputStream))
            return streamReader.ReadToEnd();
        }
      }
    }
  }
}
