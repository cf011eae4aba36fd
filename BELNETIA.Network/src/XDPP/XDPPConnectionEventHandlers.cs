/*
 * Delegate signatures that hand a changed XDPPConnection, raw bytes or a DataPacket to handlers.
 */
namespace BELNETIA.Network.XDPP
{
    public delegate void XDPPConnectionChangedEventHandler(XDPPConnection connection);
    public delegate void XDPPConnectionRawDataEventHandler(byte[] rawData);
    public delegate void DataPacketEventHandler(DataPacket packet);
}
