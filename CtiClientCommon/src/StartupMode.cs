/*
 * Startup roles are numbered 0 to 3 in declared order, so reordering them changes their integer
 * values.
 */
namespace CtiClientCommon
{
	public enum StartupMode
	{
		Attendant,
		Assistant,
		Admin,
		Softphone
	}
}
