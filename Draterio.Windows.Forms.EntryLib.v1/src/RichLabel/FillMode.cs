/*
 * Internal choice between Solid and Gradient fill, with Solid the zero default.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	internal enum FillMode
	{
		Solid,
		Gradient
	}
}
