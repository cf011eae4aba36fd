/*
 * Internal edit parts, with EditText as 1 and Caret as 2.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal enum EditParts: int
	{
		EditText = 1,
		Caret = 2,
	}
}
