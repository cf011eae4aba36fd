/*
 * Job kinds numbered 0 to 2: voice, email and chat.
 */
namespace AcdCommon
{
	public enum JobTypes
	{
		Voice,
		EMail,
		Chat,
	}
}
