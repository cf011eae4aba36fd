using System;

namespace Licensing
{
	/// <summary>
	/// Table-driven CRC used for activation codes and the stored licence data: CRC-32 as in
	/// zip/Ethernet (polynomial 0x04C11DB7 reflected, initial value and final xor 0xFFFFFFFF).
	/// </summary>
	public class CRCTool
	{
		public enum CRCCode { CRC32 }

		private ulong[] crctab;

		/// <summary>
		/// Builds the table for the chosen code.
		/// </summary>
		public void Init(CRCCode code)
		{
			crctab = new ulong[256];
			for (uint i = 0; i < 256; i++)
			{
				uint c = i;
				for (int k = 0; k < 8; k++)
				{
					c = ((c & 1) != 0) ? (0xEDB88320u ^ (c >> 1)) : (c >> 1);
				}
				crctab[i] = c;
			}
		}

		/// <summary>
		/// The CRC of the bytes, from the table built by Init.
		/// </summary>
		public ulong crctablefast(byte[] p)
		{
			ulong crc = 0xFFFFFFFF;
			foreach (byte b in p)
			{
				crc = crctab[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			return crc ^ 0xFFFFFFFF;
		}
	}
}
