/*
 * Delegate types for XDPP events: connection changes, raw byte data, and data packets.
 */
namespace PelraVio.Network.XDPP
{
	public delegate void XDPPConnectionChangedEventHandler( XDPPConnection connection );
	public delegate void XDPPConnectionRawDataEventHandler( byte[] rawData );
	public delegate void DataPacketEventHandler( DataPacket packet );
}
