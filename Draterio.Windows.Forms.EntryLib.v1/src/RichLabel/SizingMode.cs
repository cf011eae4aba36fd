/*
 * Three ways of giving a size, Percent, Fixed or Remain, with Percent the zero default.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	public enum SizingMode
	{
		Percent,
		Fixed,
		Remain
	}
}
