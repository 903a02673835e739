/*
 * Turns any serializable object into a compact byte array and back: Compress serializes with
 * BinaryFormatter and wraps the bytes with the LZ4 codec, while Decompress<T> unwraps,
 * deserializes and casts to T.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class LZ4Helper
{
    public static byte[] Compress(object obj)
    {
        using (var ms = new MemoryStream())
        {
            var formatter = new BinaryFormatter();
            formatter.Serialize(ms, obj);

            return Compress(ms.ToArray());
        }
    }


    public static T Decompress<T>(byte[] buffer)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            var compressBuffer = Decompress(buffer);
            ms.Write(compressBuffer, 0, compressBuffer.Length);
            // Rewinds after writing, since Deserialize reads from the current position, which is
            // the end.
            ms.Seek(0, SeekOrigin.Begin);

            var formatter = new BinaryFormatter();
            return (T)formatter.Deserialize(ms);
        }
    }

    private static byte[] Compress(byte[] inputBuffer)
    {
        return LZ4.LZ4Codec.Wrap(inputBuffer, 0, int.MaxValue);
    }

    private static byte[] Decompress(byte[] inputBuffer)
    {
        return LZ4.LZ4Codec.Unwrap(inputBuffer, 0);
    }

}
