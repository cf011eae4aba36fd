/*
 * No-answer actions; None is zero, so it is the default.
 */
namespace AcdCommon
{
	public enum NoAnswerActions
	{
		None,
		Logout,
		Break,
	}
}
