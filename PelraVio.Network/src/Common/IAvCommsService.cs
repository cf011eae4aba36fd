/*
 * Callbacks a service implements to learn of connect, receive, send and disconnect events;
 * AvTCPIPServerHost raises OnConnected for each accepted socket.
 */
namespace PelraVio.Network.Common
{
	public interface IAvCommsService
	{
		void OnConnected( AvCommsEventArgs connectEventArgs );
		void OnReceived( AvCommsEventArgs receivedEventArgs );
		void OnSent( AvCommsEventArgs sentEventArgs );
		void OnDisconnected( AvCommsEventArgs disconnectEventArgs );
	}
}
