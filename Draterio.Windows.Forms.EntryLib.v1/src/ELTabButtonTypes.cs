/*
 * Internal tab button types Left, Right and Close, numbered 0 to 2.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal enum ELTabButtonTypes : int
	{
		Left = 0,
		Right = 1,
		Close = 2,
	}
}
