/*
 * Signature for the SpeedDialAdded event, passing a ContactItem to its handlers.
 */
using TorvoTix.Directory;

namespace CtiClientCommon
{
	public delegate void SpeedDialAddedEvent(ContactItem entry);
}
