/*
 * Contract for hosts that make a connection from an untyped spec, in either synch mode.
 */
namespace PelraVio.Network.Common
{
	public interface IAvCommsClientHost
	{
		void MakeConnection( object makeConnectionSpec, AvCommsTypes.SynchMode mode );
	}
}
