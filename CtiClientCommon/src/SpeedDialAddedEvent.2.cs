/*
 * Callback type for ICtiClient.SpeedDialAdded, passing the ContactItem that was added.
 */
using TorvoTix.Directory;

namespace CtiClientCommon
{
    public delegate void SpeedDialAddedEvent( ContactItem entry );
}
