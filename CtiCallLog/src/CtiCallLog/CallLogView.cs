/*
 * Selects which calls the list shows: all, inbound, outbound or missed.
 */
namespace CtiCallLog
{
	public enum CallLogView
	{
		All,
		Inbound,
		Outbound,
		Missed,
	}
}
