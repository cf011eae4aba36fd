/*
 * Internal enumeration of twelve explorer bar parts, numbered 1 to 12: header pieces, a menu, and
 * normal and special group pieces.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal enum ExplorerBarParts : int
	{
		HeaderBackground = 1,
		HeaderClose = 2,
		HeaderPin = 3,
		IEBarMenu = 4,
		NormalGroupBackground = 5,
		NormalGroupCollapse = 6,
		NormalGroupExpand = 7,
		NormalGroupHead = 8,
		SpecialGroupBackground = 9,
		SpecialGroupCollapse = 10,
		SpecialGroupExpand = 11,
		SpecialGroupHead = 12,
	}
}
