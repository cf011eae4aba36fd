/*
 * Overflow types; None comes last, so its value is 2, not 0.
 */
namespace AcdCommon
{
	public enum OverflowTypes
	{
		Calls,
		TimeInQueue,
		None
	}
}
