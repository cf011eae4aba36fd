using NLog;

namespace BELNETIA.Network.Repartee.VMInterface
{
    //
    // This interface is used to support persistence
    //
    internal interface IStreamable
	{
		// Returns serialized bytes
		byte[] Bytes
		{
			// Read-only; callers get the serialized form of the object.
			get;
		}
	}
}
