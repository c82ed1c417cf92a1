/*
 * Writes one stored (uncompressed) deflate block: a 3-bit header, padding to a byte boundary, the
 * length and its one's complement, then up to 65531 raw bytes from the input. Null input writes an
 * empty block.
 */
using System;

namespace Unity.IO.Compression
{
	internal class CopyEncoder
	{
		private const int PaddingSize = 5;
		private const int MaxUncompressedBlockSize = 65536;
		public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
		{
			int count = 0;
			if (input != null)
			{
				count = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);
				if (count > MaxUncompressedBlockSize - PaddingSize)
				{
					count = MaxUncompressedBlockSize - PaddingSize;
				}
			}
			if (isFinal)
			{
				// Bit 0 is BFINAL, and the following two zero bits mark block type 00, stored.
				output.WriteBits(3, 1u);
			}
			else
			{
				output.WriteBits(3, 0u);
			}
			output.FlushBits();
			this.WriteLenNLen((ushort)count, output);
			if (input != null && count > 0)
			{
				output.WriteBytes(input.Buffer, input.StartIndex, count);
				input.ConsumeBytes(count);
			}
		}
		private void WriteLenNLen(ushort len, OutputBuffer output)
		{
			output.WriteUInt16(len);
			output.WriteUInt16((ushort)~len);
		}
	}
}
