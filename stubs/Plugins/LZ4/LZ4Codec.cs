// Stands in for lz4net's LZ4.LZ4Codec (Wrap/Unwrap): the block work is handed on to K4os.Compression.LZ4.
// Wrap's format is lz4net's: two little-endian uint32 (original length, stored length), then the block,
// stored as it is when compressing would not make it smaller.
using System;
using System.Buffers.Binary;

namespace LZ4
{
	public static class LZ4Codec
	{
		const int WrapLength = 8;

		public static byte[] Wrap(byte[] inputBuffer, int inputOffset, int inputLength)
		{
			inputLength = Math.Min(inputBuffer.Length - inputOffset, inputLength);
			if (inputOffset < 0 || inputLength < 0) throw new ArgumentException("Offset and length are invalid");

			byte[] buffer = new byte[K4os.Compression.LZ4.LZ4Codec.MaximumOutputSize(inputLength)];
			int outputLength = K4os.Compression.LZ4.LZ4Codec.Encode(inputBuffer, inputOffset, inputLength, buffer, 0, buffer.Length);
			bool stored = outputLength <= 0 || outputLength >= inputLength;
			if (stored) outputLength = inputLength;

			byte[] result = new byte[outputLength + WrapLength];
			BinaryPrimitives.WriteUInt32LittleEndian(result.AsSpan(0), (uint)inputLength);
			BinaryPrimitives.WriteUInt32LittleEndian(result.AsSpan(4), (uint)outputLength);
			Buffer.BlockCopy(stored ? inputBuffer : buffer, stored ? inputOffset : 0, result, WrapLength, outputLength);
			return result;
		}

		public static byte[] Unwrap(byte[] inputBuffer, int inputOffset)
		{
			if (inputBuffer.Length - inputOffset < WrapLength) throw new ArgumentException("inputBuffer size is invalid");
			int outputLength = (int)BinaryPrimitives.ReadUInt32LittleEndian(inputBuffer.AsSpan(inputOffset));
			int inputLength = (int)BinaryPrimitives.ReadUInt32LittleEndian(inputBuffer.AsSpan(inputOffset + 4));
			if (inputLength < 0 || outputLength < 0 || inputLength > inputBuffer.Length - inputOffset - WrapLength)
				throw new ArgumentException("inputBuffer size is invalid or has been corrupted");

			byte[] result = new byte[outputLength];
			if (inputLength >= outputLength)
			{
				Buffer.BlockCopy(inputBuffer, inputOffset + WrapLength, result, 0, outputLength);
				return result;
			}
			int decoded = K4os.Compression.LZ4.LZ4Codec.Decode(inputBuffer, inputOffset + WrapLength, inputLength, result, 0, outputLength);
			if (decoded != outputLength) throw new ArgumentException("inputBuffer has been corrupted");
			return result;
		}
	}
}
