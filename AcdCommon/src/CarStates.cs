/*
 * Car call states, numbered 0 to 3 in declaration order.
 */
namespace AcdCommon
{
	public enum CarStates
	{
		Answering,
		Holding,
		Idle,
		Ringing
	}
}
