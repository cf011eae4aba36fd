/*
 * Public display types Text and TextAndImage, numbered 0 and 1.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum DisplayTypes: int
	{
		Text = 0,
		TextAndImage = 1,
	}
}
