/*
 * Callback states numbered 0 to 5; Ignore is zero, so it is the default value.
 */
namespace AcdCommon
{
	public enum CallbackStates
	{
		Ignore,
		Deleted,
		Pending,
		Returned,
		InProgress,
		Attempted
	}
}
