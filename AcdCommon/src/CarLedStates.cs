/*
 * Car LED states; Ringing is pinned to 4, while Idle takes 0.
 */
namespace AcdCommon
{
	public enum CarLedStates
	{
		Idle,
		Ringing = 4
	}
}
