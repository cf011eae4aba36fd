/*
 * Public casing options Normal, Proper, Upper and Lower, numbered 0 to 3.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum CharacterCasing: int
	{
		Normal = 0,
		Proper = 1,
		Upper = 2,
		Lower = 3,
	}
}
