/*
 * General no-argument void delegate, used by ICtiClient's PresenceReadyEvent.
 */
namespace CtiClientCommon
{
	public delegate void VoidEventHandler();
}
