using System.Net.Sockets;

namespace BELNETIA.Network.Common
{
    // This is the interface to the parent of a group of ICommsConnection objects, listening passively for clients to connect to it.
    public interface ICommsServerHost
    {
        /// <summary>
        /// Passive counterpart of MakeConnection; the spec is untyped and defined by the host.
        /// </summary>
        void AcceptConnections(object acceptConnectionsSpec, CommsTypes.SynchMode mode);
    }
}
