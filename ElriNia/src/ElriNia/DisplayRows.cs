/*
 * One bit per display row, so Row1 | Row3 = 5 selects rows 1 and 3.
 */
using System;

namespace ElriNia {
	[Flags]
	public enum DisplayRows {
		None = 0x00000000,
		Row1 = 0x00000001,
		Row2 = 0x00000002,
		Row3 = 0x00000004,
		Row4 = 0x00000008
  }
}
