using System;

namespace Unity.IO.Compression
{
	/// <summary>
	/// Writes a stored, uncompressed deflate block: a 3-bit header, alignment to a byte boundary,
	/// LEN and its complement NLEN, then the raw bytes.
	/// </summary>
	internal class CopyEncoder
	{
		private const int PaddingSize = 5;
		private const int MaxUncompressedBlockSize = 65536;
		public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
		{
			int num = 0;
			if (input != null)
			{
				// 5 bytes are reserved for the header and the LEN/NLEN words. The count is capped
				// at 65531 so it fits in 16 bits.
				num = Math.Min(input.Count, output.FreeBytes - 5 - output.BitsInBuffer);
				if (num > 65531)
				{
					num = 65531;
				}
			}
			if (isFinal)
			{
				output.WriteBits(3, 1u);
			}
			else
			{
				output.WriteBits(3, 0u);
			}
			// A stored block's length fields must start byte-aligned.
			output.FlushBits();
			this.WriteLenNLen((ushort)num, output);
			if (input != null && num > 0)
			{
				output.WriteBytes(input.Buffer, input.StartIndex, num);
				input.ConsumeBytes(num);
			}
		}
		private void WriteLenNLen(ushort len, OutputBuffer output)
		{
			output.WriteUInt16(len);
			ushort v = (ushort)~len;
			output.WriteUInt16(v);
		}
	}
}
