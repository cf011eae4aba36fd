/*
 * Parameterless void callback type; ICtiClient.PresenceReadyEvent is declared with it.
 */
namespace CtiClientCommon
{
	public delegate void VoidEventHandler();
}
