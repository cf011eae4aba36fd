/*
 * Contract for one connection: send bytes, request a bounded receive, disconnect, and report
 * available bytes.
 */
namespace PelraVio.Network.Common
{
	public interface IAvCommsConnection
	{
		void Send( byte[] buffer, AvCommsTypes.SynchMode mode );
		void Receive( int maxBytesToReceive, AvCommsTypes.SynchMode mode );
		void Disconnect( AvCommsTypes.SynchMode mode );
		int AvailableBytes
		{
			get;
		}
	}
}
