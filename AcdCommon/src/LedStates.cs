/*
 * LED states with explicit codes; the values 1 and 6 have no name.
 */
namespace AcdCommon
{
	public enum LedStates
	{
		Off,
		Wink = 2,
		Ringing = 3,
		InterruptedWink1 = 4,
		InterruptedWink2 = 5,
		_On = 7
	}
}
