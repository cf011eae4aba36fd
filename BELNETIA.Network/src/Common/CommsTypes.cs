/*
 * Declares the synchronous or asynchronous mode passed to comms calls.
 */
namespace BELNETIA.Network.Common
{
    public class CommsTypes
    {
        public enum SynchMode
        {
            Asynchronous,
            Synchronous
        }
    }
}
