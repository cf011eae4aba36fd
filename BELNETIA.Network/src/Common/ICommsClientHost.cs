using System.Net.Sockets;

namespace BELNETIA.Network.Common
{
    // This interface should be supported by the client objects in the communications stack, to allow it to actively connect to a remote endpoint.
    public interface ICommsClientHost
    {
        /// <summary>
        /// The spec is untyped; its expected shape is up to the implementing host.
        /// </summary>
        void MakeConnection(object makeConnectionSpec, CommsTypes.SynchMode mode);
    }
}
