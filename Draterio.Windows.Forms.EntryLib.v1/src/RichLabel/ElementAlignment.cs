/*
 * Alignment choices for a RichLabel element, with None the zero default before Near, Center and
 * Far.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	public enum ElementAlignment
	{
		None,
		Near,
		Center,
		Far
	}
}
