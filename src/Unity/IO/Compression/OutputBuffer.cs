using System;

namespace Unity.IO.Compression
{
	/// <summary>
	/// Writes bits, least significant first, and bytes into a byte array.
	/// </summary>
	internal class OutputBuffer
	{
		private readonly byte[] byteBuffer;
		private int pos;
		private uint bitBuf;
		private int bitCount;

		public OutputBuffer(byte[] output)
		{
			byteBuffer = output;
		}

		public int BytesWritten
		{
			get { return pos; }
		}

		public int FreeBytes
		{
			get { return byteBuffer.Length - pos; }
		}

		public int BitsInBuffer
		{
			get { return bitCount; }
		}

		public void WriteBits(int n, uint bits)
		{
			bitBuf |= bits << bitCount;
			bitCount += n;
			while (bitCount >= 8)
			{
				byteBuffer[pos++] = (byte)bitBuf;
				bitBuf >>= 8;
				bitCount -= 8;
			}
		}

		// Writes the bits left over, padded with zeros to a byte boundary.
		public void FlushBits()
		{
			if (bitCount > 0)
			{
				byteBuffer[pos++] = (byte)bitBuf;
			}
			bitBuf = 0;
			bitCount = 0;
		}

		public void WriteUInt16(ushort value)
		{
			byteBuffer[pos++] = (byte)value;
			byteBuffer[pos++] = (byte)(value >> 8);
		}

		public void WriteBytes(byte[] byteArray, int offset, int count)
		{
			Array.Copy(byteArray, offset, byteBuffer, pos, count);
			pos += count;
		}
	}
}
