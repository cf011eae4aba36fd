/*
 * Public entry box button parts, with Top as 0 and Bottom as 1.
 */
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum ELEntryBoxButtonParts: int
	{
		Top = 0,
		Bottom = 1
	}
}
