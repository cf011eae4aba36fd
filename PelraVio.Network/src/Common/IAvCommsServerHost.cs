/*
 * Contract for hosts that accept connections described by an untyped spec, in a given synch mode.
 */
namespace PelraVio.Network.Common
{
	public interface IAvCommsServerHost
	{
		void AcceptConnections( object acceptConnectionsSpec, AvCommsTypes.SynchMode mode );
	}
}
