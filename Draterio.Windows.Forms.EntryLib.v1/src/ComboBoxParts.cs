/*
 * Internal enumeration of combo box parts, with DropDownButton, numbered 1, as its only member.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal enum ComboBoxParts: int
	{
		DropDownButton = 1,
	}
}
