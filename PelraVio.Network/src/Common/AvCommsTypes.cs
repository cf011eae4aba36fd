/*
 * Declares SynchMode, whose two values tell asynchronous from synchronous operation.
 */
namespace PelraVio.Network.Common
{
    public class AvCommsTypes
    {
        public AvCommsTypes()
        {
        }

        public enum SynchMode : int
        {
            Asynchronous = 0,
            Synchronous = 1,
        }
    }
}
