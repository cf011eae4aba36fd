/*
 * Internal control states Default, Pressed, Hover, Focus and Disabled, numbered 0 to 4.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal enum ControlStates: int
	{
		Default = 0,
		Pressed = 1,
		Hover = 2,
		Focus = 3,
		Disabled = 4,
	}
}
