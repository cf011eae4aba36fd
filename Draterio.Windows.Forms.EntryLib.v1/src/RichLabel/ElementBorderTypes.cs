/*
 * Border line styles for a RichLabel element, with None the zero default.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	public enum ElementBorderTypes
	{		
		None,
		Solid,
		Dash,
		Dot
	}
}
