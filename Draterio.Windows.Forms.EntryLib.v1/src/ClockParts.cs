/*
 * Internal enumeration of clock parts, with Time, numbered 1, as its only member.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal enum ClockParts: int
	{
		Time = 1,
	}
}
