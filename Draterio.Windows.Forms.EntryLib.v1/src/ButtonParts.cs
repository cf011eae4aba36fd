/*
 * Internal enumeration of five button kinds, numbered explicitly from 1 to 5.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal enum ButtonParts: int
	{
		Button = 1,
		RadioButton = 2,
		CheckBox = 3,
		GroupBox = 4,
		UserButton = 5,
	}
}
