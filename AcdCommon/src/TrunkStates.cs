/*
 * Trunk states with explicit codes, declared out of numeric order.
 */
namespace AcdCommon
{
	public enum TrunkStates
	{
		Busy = 7,
		Hold = 2,
		Idle = 0,
		Ringing = 4
	}
}
