/*
 * Terminal states; Null is zero, so it is the default.
 */
namespace AcdCommon
{
	public enum TerminalStates
	{
		Null,
		Capturing,
		InUse,
		WaitForGroups,
		WaitForID,
		WaitForLogin,
		WaitForOneTouchKeyLed,
		WaitForPassword,
		WaitForPrivilege
	}
}
