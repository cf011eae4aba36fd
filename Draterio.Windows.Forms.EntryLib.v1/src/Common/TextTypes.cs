/*
 * Three text drawing choices, with Default the zero value before DropShadow and BlockShadow.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	public enum TextTypes
	{
		Default,
		DropShadow,
		BlockShadow
	}
}
