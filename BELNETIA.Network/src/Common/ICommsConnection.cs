namespace BELNETIA.Network.Common
{
    // ICommsConnection - full duplex connection to a communications partner (client or service)
    public interface ICommsConnection
    {
        /// <summary>
        /// Mode picks blocking or non-blocking behaviour; completion is reported through the
        /// ICommsService callbacks.
        /// </summary>
        void Send(byte[] buffer, CommsTypes.SynchMode mode);
        void Receive(int maxBytesToReceive, CommsTypes.SynchMode mode);
        void Disconnect(CommsTypes.SynchMode mode);
        int AvailableBytes { get; }
    }
}
