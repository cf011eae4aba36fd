/*
 * Public header button types, with Standard as 0 and DropDown as 1.
 */
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum HeaderButtonTypes : int
	{
		Standard = 0,
		DropDown = 1
	}
}
