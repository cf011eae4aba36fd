/*
 * No-argument signal type for the ReloadSpeedDials event on ICtiClient.
 */
namespace CtiClientCommon
{
	public delegate void ReloadSpeedDialsEvent();
}
